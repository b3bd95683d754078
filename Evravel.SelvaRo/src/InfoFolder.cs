/*
 * Holds one folder record keyed by a Guid, together with the Templete of fields it uses. The
 * shorter constructors supply a new Guid, an empty note and zero tags. ToString returns the name,
 * so list controls display it.
 */
using System;
using System.Windows.Forms;

namespace Evravel.SelvaRo
{
	public class InfoFolder
	{
		private const string defname = "";
		private const short deffoldertag = 0;
		private const short deftag = 0;

		public Guid guid;
		public string name;
		public string note;
		public short foldertag;
		public short tag;
		public Templete templete;

		public InfoFolder(Guid key,string name, string note, short foldertag, short tag,Templete templete)
		{
			this.templete = templete;
			this.guid = key;
			this.name = name;
			this.note = note;
			this.foldertag = foldertag;
			this.tag = tag;
		}

		public InfoFolder(string name,Templete templete) : this(Guid.NewGuid(), name, String.Empty,deffoldertag,deftag,templete)
		{}

		public InfoFolder():this(String.Empty,new Templete())
		{}

		public override String ToString()
		{
			return name;
		}
	}
}
