using System;
using System.Collections;

namespace Evravel.SelvaRo
{
	/// <summary>
	/// 信息表单
	/// </summary>
	public class InfoTable
	{
		private const string deftablename = "";
		private const string defnote = "";

		/// <summary>
		/// 信息列表
		/// </summary>
		public Hashtable InfoList;

		/// <summary>
		/// 表单的唯一ID
		/// </summary>
		public Guid tableName;

		/// <summary>
		/// 表单的名字，主要用于显示
		/// </summary>
		public string tablename;

		/// <summary>
		/// 备注说明
		/// </summary>
		public string note;

		/// <summary>
		/// 表单类型
		/// </summary>
		public InfoFolder foldertype;

		/// <summary>
		/// 表单图标
		/// </summary>
		public short icon;

		/// <summary>
		/// 使用次数
		/// </summary>
		public int usetimes;

		/// <summary>
		/// 信息数量
		/// </summary>
		public int Count
		{
			get { return InfoList.Count; }
		}

		/// <summary>
		/// eunm
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			// Enumeration yields the Field keys, not their contents, and follows hash table order
			// rather than insertion order.
			return InfoList.Keys.GetEnumerator();
		}

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="tableName"></param>
		/// <param name="tablename"></param>
		/// <param name="note"></param>
		/// <param name="foldertype"></param>
		public InfoTable(Guid tableName, string tablename, string note, InfoFolder foldertype)
		{
			InfoList = new Hashtable();
			this.tableName = tableName;
			this.tablename = tablename;
			this.note = note;
			this.foldertype = foldertype;
			// The icon is copied once from the folder tag, so later changes to foldertype leave it
			// as is.
			this.icon = foldertype.tag;
			this.usetimes = 0;
		}

		/// <summary>
		/// 构造
		/// </summary>
		public InfoTable() : this(Guid.NewGuid(), deftablename, defnote, new InfoFolder()) { }

		/// <summary>
		/// 获取表单中指定的信息
		/// </summary>
		/// <param name="field"></param>
		/// <returns></returns>
		public string GetContent(Field field)
		{
			if (InfoList.ContainsKey(field))
			{
				// A field stored with null content returns null here. Only a missing field returns
				// an empty string.
				return (string)InfoList[field];
			}
			return string.Empty;
		}

		/// <summary>
		/// 往表单添加信息
		/// </summary>
		/// <param name="field"></param>
		/// <param name="content"></param>
		public void AddInfo(Field field, string content)
		{
			// The indexer overwrites an existing field instead of throwing as Add would, and a
			// null field throws.
			InfoList[field] = content;
		}

		/// <summary>
		/// 删除表单中指定的信息
		/// </summary>
		/// <param name="field"></param>
		public void DeleteInfo(Field field)
		{
			InfoList.Remove(field);
		}
	}
}
