/*
 * Keeps a list of InfoTable records and saves them to, or loads them from, a block file opened
 * through FileAccess. Saving writes a header block made from the password, a version block, and a
 * data block that holds the tables as XML encrypted with RC4Crypto.RC4.EncryptEx. Loading compares
 * the version block with PublicUnit.fileversion, decrypts the data block into a stream and passes
 * each XML node to LoadXmlExe, which rebuilds the tables through shared parser-state fields.
 * Folder GUIDs are resolved through the InfoFolders passed to the constructor, so it must already
 * hold every folder the file refers to.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace Evravel.SelvaRo
{
	/// <summary>
	/// 加载和保存一个文件
	/// </summary>
	public class InfoTables
	{
		private const string fileerror = "The loaded file version is {0}, but the program version is {1}, please update the program.";
		private const string fileerrortitle = "File version error";

		/// <summary>
		/// Block ids for FileAccess: save writes each block under the same id that load reads it
		/// back with, so the two sides stay matched.
		/// </summary>
		private const ushort fileheader = 0x0001;
		private const ushort fileversion = 0x0004;
		private const ushort filedata = 0x0002;
		private const ushort filehash = 0x0003;

		private const string xmltables = "tables";
		private const string xmlinfolists = "infolists";

		private const string xmltable = "infotable";
		private const string xmltableguid = "tableguid";
		private const string xmltablename = "tablename";
		private const string xmltablenote = "tablenote";
		private const string xmltabletype = "tablefolder";
		private const string xmltableicon = "tableicon";

		private const string xmlinfolist = "infolist";
		private const string xmlinforow = "inforow";
		private const string xmlfield = "field";
		private const string xmlfieldname = "fieldname";
		private const string xmlfieldlabel = "fieldlabel";
		private const string xmlfieldnote = "fieldnote";
		private const string xmlfieldlength = "fieldlength";
		private const string xmlfieldnonull = "fieldnotnull";
		private const string xmlfieldtype = "fieldtype";
		private const string xmlinfocontent = "content";
		/// <summary>
		/// 256字节
		/// </summary>
		private const int Max_Size = 256;

		/// <summary>
		/// 信息种子
		/// </summary>
		private List<InfoTable> tables;

		private InfoFolders folders;

		/// <summary>
		/// 保存密码
		/// </summary>
		public string password;

		/// <summary>
		/// Parser state kept between LoadXmlExe calls: tmptag names the element whose text comes
		/// next, infocontent holds a row's content until its inforow closes, and the parent fields
		/// hold the table, folder and field being built.
		/// </summary>
		private string tmptag = string.Empty;
		private string infocontent = string.Empty;
		private Field parentfield;
		private InfoTable parenttable;
		private InfoFolder parentfolder;

		/// <summary>
		/// 构造一个种子
		/// </summary>
		/// <param name="folders"></param>
		/// <param name="password"></param>
		public InfoTables(InfoFolders folders, string password)
		{
			tables = new List<InfoTable>();
			this.folders = folders;
			this.password = password;
		}
		/// <summary>
		/// eunm
		/// </summary>
		/// <returns></returns>
		public IEnumerator<InfoTable> GetEnumerator()
		{
			return tables.GetEnumerator();
		}
		/// <summary>
		/// 添加一个信息到种子
		/// </summary>
		/// <param name="table"></param>
		public void Add(InfoTable table)
		{
			tables.Add(table);
		}
		/// <summary>
		/// 从种子删除一个信息
		/// </summary>
		/// <param name="table"></param>
		public void Delete(InfoTable table)
		{
			tables.Remove(table);
		}
		/// <summary>
		/// 清空种子
		/// </summary>
		public void Clear()
		{
			tables.Clear();
		}
		/// <summary>
		/// 返回种子头字符串
		/// </summary>
		/// <param name="password"></param>
		/// <returns></returns>
		public string MakeHeader(string password)
		{
			// The header is PublicUnit.MD5Ex of the argument, not of the password field;
			// SaveToFile passes the field.
			return PublicUnit.MD5Ex(password);
		}
		public string MakeData()
		{
			StringBuilder sup = new StringBuilder();
			foreach (InfoTable item in tables)
			{

			}
			return sup.ToString();
		}

		/// <summary>
		/// 返回头
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static string GetHeader(string filename)
		{
			// Each static reader opens its own FileAccess, reads one block and closes it, so no
			// InfoTables instance is needed.
			FileAccess file = new FileAccess(filename, PublicUnit.filemark);
			string header = file.GetBlock(fileheader);
			file.Close();
			return header;
		}
		/// <summary>
		/// 返回版本
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public static string GetVesion(string filename)
		{
			FileAccess file = new FileAccess(filename, PublicUnit.filemark);
			string version = file.GetBlock(fileversion);
			file.Close();
			return version;
		}
		/// <summary>
		/// 返回数据
		/// </summary>
		/// <param name="filename"></param>
		/// <param name="password"></param>
		/// <returns></returns>
		public static Stream GetData(string filename, string password)
		{
			FileAccess file = new FileAccess(filename, PublicUnit.filemark);
			Stream mem = new MemoryStream();
			byte[] data = RC4Crypto.RC4.DecryptEx(file.GetBlock(filedata, true), password);
			mem.Write(data, 0, data.Length);

			file.Close();
			return mem;
		}
		/// <summary>
		/// Writes one infotable element per table with its GUID, name, note, folder GUID and icon,
		/// then an infolist with one inforow per InfoList key. Each row stores only the field's
		/// GUID and its content, so no other field data goes into the file.
		/// </summary>
		private bool SaveXmlExe(XmlWriter writer)
		{
			writer.WriteStartElement(xmlinfolists);
			foreach (InfoTable table in tables)
			{
				writer.WriteStartElement(xmltable);
				writer.WriteElementString(xmltableguid, table.tableName.ToString());
				writer.WriteElementString(xmltablename, PublicUnit.XmltextConvert(table.tablename));
				writer.WriteElementString(xmltablenote, PublicUnit.XmltextConvert(table.note));
				writer.WriteElementString(xmltabletype, table.foldertype.guid.ToString());
				writer.WriteElementString(xmltableicon, table.icon.ToString());
				writer.WriteStartElement(xmlinfolist);
				foreach (Field field in table.InfoList.Keys)
				{
					writer.WriteStartElement(xmlinforow);
					writer.WriteStartElement(xmlfield);
					writer.WriteElementString(xmlfieldname, field.fieldName.ToString());
					writer.WriteEndElement();
					writer.WriteElementString(xmlinfocontent, PublicUnit.XmltextConvert(table.GetContent(field)));
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();

			return true;
		}

		/// <summary>
		/// 保存到XML文件
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool SaveToFile(string filename)
		{
			if ((tables.Count <= 0) && (password == "" || password == String.Empty))
			{
				return false;
			}

			FileAccess file = new FileAccess(filename, PublicUnit.filemark);
			// Header and version blocks are added first; the data block is added later by
			// CryBlock, which SaveXmlFile calls with this same FileAccess, and the file is closed
			// only after SaveXmlFile returns.
			file.AddBlock(fileheader, MakeHeader(password));
			file.AddBlock(fileversion, PublicUnit.fileversion);

			XMLFile xmlfile = new XMLFile(filename, false);
			xmlfile.SaveXmlFile(xmltables, new XMLFile.SaveXmlCallBack(SaveXmlExe), new XMLFile.CryBlock(CryBlock), file);
			file.Close();
			return true;
		}

		/// <summary>
		/// Callback for SaveXmlFile: encrypts the serialized XML bytes with the password field and
		/// stores them as the data block.
		/// </summary>
		private void CryBlock(FileAccess myfile, byte[] databytes)
		{
			myfile.AddBlock(filedata, RC4Crypto.RC4.EncryptEx(databytes, password));
		}

		/// <summary>
		/// Called once per node and keeps no stack, so nesting is tracked only through the shared
		/// fields. An element start records its name in tmptag, and the next text node is assigned
		/// by that tag; for example, a tablename start sets tmptag, then its text becomes
		/// parenttable.tablename.
		/// </summary>
		private bool LoadXmlExe(XmlReader reader)
		{
			switch (reader.NodeType)
			{
				case XmlNodeType.Element:
					{
						if (reader.Name == xmltable)
						{
							// A non-empty infotable starts a fresh InfoTable with a new GUID and a
							// default folder, which the following texts overwrite; an empty one
							// leaves parenttable as it was.
							InfoTable table = new InfoTable();
							if (!reader.IsEmptyElement)
							{
								parenttable = table;
							}
						}
						else if (reader.Name == xmltableguid)
						{
							tmptag = xmltableguid;
						}
						else if (reader.Name == xmltablename)
						{
							tmptag = xmltablename;
						}
						else if (reader.Name == xmltablenote)
						{
							tmptag = xmltablenote;
						}
						else if (reader.Name == xmltabletype)
						{
							tmptag = xmltabletype;
						}
						else if (reader.Name == xmltableicon)
						{
							tmptag = xmltableicon;
						}
						else if (reader.Name == xmlinfolist)
						{
						}
						else if (reader.Name == xmlinforow)
						{
						}
						else if (reader.Name == xmlfield)
						{
							Field field = null;
							if (!reader.IsEmptyElement)
							{
								parentfield = field;
							}
						}
						else if (reader.Name == xmlfieldname)
						{
							tmptag = xmlfieldname;
						}
						else if (reader.Name == xmlinfocontent)
						{
							tmptag = xmlinfocontent;
						}
						break;
					}
				case XmlNodeType.Text:
					{
						switch (tmptag)
						{
							case xmltableguid:
								// new Guid and short.Parse below throw on malformed text; tables
								// whose end element was already read stay in the list.
								parenttable.tableName = new Guid(reader.Value);
								break;
							case xmltablename:
								parenttable.tablename = reader.Value;
								break;
							case xmltablenote:
								parenttable.note = reader.Value;
								break;
							case xmltabletype:
								// The folder is remembered in parentfolder because field GUIDs
								// later in this table are resolved through its templete.
								parenttable.foldertype = folders.GetFolder(new Guid(reader.Value));
								parentfolder = parenttable.foldertype;
								break;
							case xmltableicon:
								parenttable.icon = short.Parse(reader.Value);
								break;
							case xmlfieldname:
								// A GUID that the templete lacks yields a new blank Field, so the
								// row is still kept under that blank key.
								parentfield = parentfolder.templete.GetField(new Guid(reader.Value), new Field());
								break;
							case xmlinfocontent:
								infocontent = reader.Value;
								break;
						}
						break;
					}
				case XmlNodeType.EndElement:
					{
						if (reader.Name == xmltable)
						{
							this.Add(parenttable);
							parenttable = null;
						}
						else if (reader.Name == xmlfield)
						{

						}
						else if (reader.Name == xmlinforow)
						{
							// A closing inforow stores the pending content under parentfield,
							// replacing any earlier value for the same key, then resets both; a
							// row with no content element stores an empty string.
							parenttable.AddInfo(parentfield, infocontent);
							infocontent = string.Empty;
							parentfield = null;
						}
						else if (reader.Name == xmlfieldname)
						{
							tmptag = "";
						}
						break;
					}
				case XmlNodeType.Attribute:
					break;
			}
			return true;
		}

		/// <summary>
		/// 从文件加载
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool LoadFromFile(string filename)
		{
			if (filename == "" || filename == string.Empty)
			{
				return false;
			}

			string fvesion = GetVesion(filename);

			// Only an exact string match loads; any other version shows a message box and returns
			// false with the tables untouched.
			if (fvesion == PublicUnit.fileversion)
			{
				// Placeholder parents are set before reading and cleared afterwards. Existing
				// tables are not cleared, so a load appends to them.
				parentfield = new Field();
				parenttable = new InfoTable();
				XMLFile xmlfile = new XMLFile(filename, true);
				Stream xmlfilestream = GetData(filename, password);
				xmlfile.ReadXmlFile(new XMLFile.ReadXmlElement(LoadXmlExe), xmlfilestream);
				parentfield = null;
				parenttable = null;
				return true;
			}

			MessageBox.Show(String.Format(fileerror, fvesion, PublicUnit.fileversion), fileerrortitle, MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

			return false;
		}

	}
}
