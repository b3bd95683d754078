/*
 * Keeps a list of folders keyed by Guid and moves it to and from an XML file. Loading hands
 * LoadExe to XMLFile.ReadXmlFile, and LoadExe handles one reader node per call as a small state
 * machine over the shared parentfolder, parenttemplete, parentfield and temptag fields. It fills
 * objects in place as text nodes arrive, adds each folder when its element closes, and the list is
 * then sorted by name. Saving hands SaveExe to XMLFile.SaveXmlFile and writes the same folder,
 * templete, fields, field nesting that LoadExe reads.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace Evravel.SelvaRo
{
	public class InfoFolders
	{
		private const string fileTag = "Folders";
		private const string xmlfolder = "folder";
		private const string xmlfoldername = "foldername";
		private const string xmlfolderguid = "folderguid";
		private const string xmlfoldernote = "foldernote";
		private const string xmlfoldertag = "foldertag";
		private const string xmltag = "tag";
		private const string xmltemplete = "templete";
		private const string xmltempletename = "templetename";
		private const string xmlfields = "fields";
		private const string xmlfield = "field";
		private const string xmlfieldname = "fieldname";
		private const string xmlfieldlabel = "fieldlabel";
		private const string xmlfieldnote = "fieldnote";
		private const string xmlfieldlenght = "fieldlenght";
		private const string xmlfieldnotnull = "fieldnotnull";
		private const string xmlfieldtype = "fieldtype";
		
		public List<InfoFolder> infoFolders;

		public int Count
		{
			get { return infoFolders.Count; }
		}

		/// <summary>
		/// Current objects being filled during a load. Each is set when its element opens and
		/// cleared when it closes, so they only have meaning inside LoadFormFile.
		/// </summary>
		private Field parentfield = new Field();
		private Templete parenttemplete = new Templete();
		private InfoFolder parentfolder = new InfoFolder();
		/// <summary>
		/// Name of the last child element opened; the next text node is stored into the matching
		/// member. It is not reset at end tags.
		/// </summary>
		private string temptag = string.Empty;
		
		public InfoFolders()
		{
			infoFolders = new List<InfoFolder>();
		}

		public bool Add(InfoFolder folder)
		{
			// A folder with the same Guid is removed first, so Add replaces rather than
			// duplicates. The new folder goes to the end of the list, not to the old position, and
			// the method always returns true.
			InfoFolder oldfolder = GetFolder(folder.guid);
			if (oldfolder != null)
				if(infoFolders.Contains(oldfolder))
					Remove(oldfolder);

			infoFolders.Add(folder);
			return true;
		}

		public bool Remove(InfoFolder folder)
		{
			infoFolders.Remove(folder);
			return true;
		}

		public InfoFolder GetFolder(Guid guid)
		{
			foreach (InfoFolder folder in infoFolders)
			{
				if (folder.guid == guid)
					return folder;
			}
			return null;
		}

		public void Clear()
		{
			infoFolders.Clear();
		}

		/// <summary>
		/// Culture-sensitive name order, used to sort the list after loading.
		/// </summary>
		private int ComparerFoldername(InfoFolder t1, InfoFolder t2)
		{
			return String.Compare(t1.name, t2.name);
		}

		public IEnumerator<InfoFolder> GetEnumerator()
		{
			return infoFolders.GetEnumerator();
		}

		#region LoadXmlExe

		private bool LoadExe(XmlReader reader)
		{
			switch (reader.NodeType)
			{
				case XmlNodeType.Element:
					if (reader.Name == xmlfolder)//element:folder
					{
						// Only a non-empty folder element becomes the current folder. An empty
						// folder element has nothing to fill and produces no end element, so it is
						// never added.
						InfoFolder temp = new InfoFolder();
						if (!reader.IsEmptyElement)
							parentfolder = temp;
					}
					else if (reader.Name == xmlfolderguid)//element:folderguid
						temptag = xmlfolderguid;
					else if (reader.Name == xmlfoldername)//element:foldername
						temptag = xmlfoldername;
					else if (reader.Name == xmlfoldernote)//element:foldernote
						temptag = xmlfoldernote;
					else if (reader.Name == xmlfoldertag)//element:foldertag
						temptag = xmlfoldertag;
					else if (reader.Name == xmltag)//element:tag
						temptag = xmltag;
					else if (reader.Name == xmltemplete)//element:templete
					{
						Templete t = new Templete();
						// The new templete replaces the one the folder got from InfoFolder() and
						// becomes the target for templetename and field elements.
						if (!reader.IsEmptyElement)
						{
							parentfolder.templete = t;
							parenttemplete = t;
						}
					}
					else if (reader.Name == xmltempletename)//element:templetename
						temptag = xmltempletename;
					else if (reader.Name == xmlfield)//element:field
					{
						Field field = new Field();
						// The field is added to the templete at once and filled in by the text
						// nodes that follow, since both refer to the same object.
						if (!reader.IsEmptyElement)
						{
							parenttemplete.AddField(field);
							parentfield = field;
						}
					}
					else if (reader.Name == xmlfieldname)//element:fieldname
						temptag = xmlfieldname;
					else if (reader.Name == xmlfieldlabel)//element:fieldlabel
						temptag = xmlfieldlabel;
					else if (reader.Name == xmlfieldnote)//element:fieldnote
						temptag = xmlfieldnote;
					else if (reader.Name == xmlfieldlenght)//element:fieldlenght
						temptag = xmlfieldlenght;
					else if (reader.Name == xmlfieldnotnull)//element:fieldnotnull
						temptag = xmlfieldnotnull;
					else if (reader.Name == xmlfieldtype)//element:fieldtype
						temptag = xmlfieldtype;
					break;
				case XmlNodeType.Text:
					// Text goes to whichever child element opened last. Text arriving while
					// temptag is still empty, before any known child element has opened, throws.
					switch (temptag)
					{
						case xmlfolderguid:
							parentfolder.guid = new Guid(reader.Value);
							break;
						case xmlfoldername:
							parentfolder.name = reader.Value;
							break;
						case xmlfoldernote:
							parentfolder.note = reader.Value;
							break;
						case xmltag:
							parentfolder.tag = short.Parse(reader.Value);
							break;
						case xmlfoldertag:
							parentfolder.foldertag = short.Parse(reader.Value);
							break;
						case xmltempletename:
							parenttemplete.templetename = new Guid(reader.Value);
							break;
						case xmlfieldname:
							parentfield.fieldName = new Guid(reader.Value);
							break;
						case xmlfieldlabel:
							parentfield.fieldLabel = reader.Value;
							break;
						case xmlfieldnote:
							parentfield.note = reader.Value;
							break;
						case xmlfieldlenght:
							parentfield.fieldLenght = short.Parse(reader.Value);
							break;
						case xmlfieldnotnull:
							parentfield.notnull = bool.Parse(reader.Value);
							break;
						case xmlfieldtype:
							// The type is stored as its integer value; any integer parses, even
							// one that names no FieldType member.
							parentfield.fieldType = (PublicUnit.FieldType)int.Parse(reader.Value);
							break;
						default: throw new Exception("folders file error");
					}
					break;
				case XmlNodeType.EndElement:
					if (reader.Name == xmlfolder)//element:folder
					{
						// Add replaces any folder already loaded with the same Guid, so the later
						// one in the file wins.
						Add(parentfolder);
						parentfolder = null;
					}
					else if (reader.Name == xmlfield)//element:field						
						parentfield = null;
					else if (reader.Name == xmltemplete)//element:templete									
						parenttemplete = null;							
					break;
				case XmlNodeType.EndEntity:
					break;
				case XmlNodeType.XmlDeclaration:
					break;
			}
			return true;
		}

		public bool LoadFormFile(string filename)
		{
			XMLFile xmlfile = new XMLFile(filename, true);
			xmlfile.ReadXmlFile(LoadExe);
			// The existing folders are not cleared first, so loading merges into the list and
			// replaces folders with matching Guids.
			infoFolders.Sort(ComparerFoldername);
			return true;
		}
		#endregion		

		#region SaveXmlExe

		private bool SaveExe(XmlWriter writer)
		{
			foreach (InfoFolder folder in infoFolders)
			{
				writer.WriteStartElement(xmlfolder);
				writer.WriteElementString(xmlfolderguid, folder.guid.ToString());
				// Free text goes through PublicUnit.XmltextConvert; Guids, tags and numbers are
				// written with ToString.
				writer.WriteElementString(xmlfoldername, PublicUnit.XmltextConvert(folder.name));
				writer.WriteElementString(xmlfoldernote, PublicUnit.XmltextConvert(folder.note));
				writer.WriteElementString(xmltag, folder.tag.ToString());
				writer.WriteElementString(xmlfoldertag, folder.foldertag.ToString());
				writer.WriteStartElement(xmltemplete);
				writer.WriteElementString(xmltempletename, folder.templete.templetename.ToString());
				writer.WriteStartElement(xmlfields);
				foreach (Field fld in folder.templete.FieldList)
				{
					writer.WriteStartElement(xmlfield);
					writer.WriteElementString(xmlfieldname, fld.fieldName.ToString());
					writer.WriteElementString(xmlfieldlabel, PublicUnit.XmltextConvert(fld.fieldLabel));
					writer.WriteElementString(xmlfieldnote, PublicUnit.XmltextConvert(fld.note));
					writer.WriteElementString(xmlfieldlenght, fld.fieldLenght.ToString());
					// bool.ToString writes True or False, which bool.Parse reads back. The show
					// flag is not written, so loaded fields keep the true default from Field().
					writer.WriteElementString(xmlfieldnotnull, fld.notnull.ToString());
					writer.WriteElementString(xmlfieldtype, ((int)fld.fieldType).ToString());
					writer.WriteEndElement();
				}
				// These three calls close fields, templete and folder, in that order.
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			return true;
		}

		public bool SaveToFile(string filename)
		{
			XMLFile xmlfile = new XMLFile(filename, false);
			xmlfile.SaveXmlFile(fileTag, SaveExe);
			return true;
		}
		#endregion		
	}
}
