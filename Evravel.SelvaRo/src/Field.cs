/*
 * Holds the description of one template field in public fields that only the full constructor
 * sets. The shorter constructors all chain into it and take unspecified values from the private
 * defaults, so a Field built from just a name and a label is nullable, shown, 20 long and of the
 * default type.
 */
using System;

namespace Evravel.SelvaRo
{
	public class Field
	{
		private const string deffieldlabel = "";
		private const string defnote = "";
		private const short deffieldlenght = 20;
		private const bool defnotnull = false;
		private const bool defshow = true;
		private const PublicUnit.FieldType deffieldtype = PublicUnit.FieldType.deftype;

		public Guid fieldName;
		public string fieldLabel;
		public string note;
		public short fieldLenght;
		public bool notnull;
		public bool show;
		public PublicUnit.FieldType fieldType;

		public Field(Guid fieldname, string fieldlabel, string note,
			short fieldlenght, bool notnull, PublicUnit.FieldType fieldtype,bool show)
		{
			this.fieldName = fieldname;
			this.fieldLabel = fieldlabel;
			this.note = note;
			this.fieldLenght = fieldlenght;
			this.notnull = notnull;
			this.show = show;
			this.fieldType = fieldtype;
		}

		public Field(Guid fieldname, string fieldlabel)
			: this(fieldname, fieldlabel, defnote, deffieldlenght, defnotnull, deffieldtype,defshow)
		{ }

		public Field(Guid fieldname, string fieldlabel,PublicUnit.FieldType fieldtype)
			: this(fieldname, fieldlabel, defnote, deffieldlenght, defnotnull, fieldtype, defshow)
		{ }

		/// <summary>
		/// Gives each parameterless Field a new Guid. InfoFolders builds fields this way and then
		/// overwrites their values from XML.
		/// </summary>
		public Field():this(Guid.NewGuid(), deffieldlabel)
		{ }
	}
}
