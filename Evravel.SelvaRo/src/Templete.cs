using System;
using System.Collections;
using System.Collections.Generic;

namespace Evravel.SelvaRo
{
	/// <summary>
	/// 信息模板（信息的结构，由字段组成）
	/// </summary>
	public class Templete
	{
		private const string defname = "";

		/// <summary>
		/// 这个模板的字段
		/// </summary>
		public List<Field> FieldList;

		/// <summary>
		/// 模板的唯一ID
		/// </summary>
		public Guid templetename;

		/// <summary>
		/// 模板的名字
		/// </summary>
		public string name;

		/// <summary>
		/// 构造
		/// </summary>
		/// <param name="name"></param>
		public Templete(string name)
		{
			FieldList = new List<Field>();
			// Every construction draws a new ID, so templates with equal names stay distinct.
			templetename = Guid.NewGuid();
			this.name = name;
		}

		/// <summary>
		/// 构造
		/// </summary>
		public Templete() : this(defname) { }

		/// <summary>
		/// 添加一个字段
		/// </summary>
		/// <param name="field"></param>
		public void AddField(Field field)
		{
			// Duplicates are not checked, and GetField returns the first field with a matching ID.
			FieldList.Add(field);
		}

		/// <summary>
		/// 返回一个字段，如果参数string所代表的字段不存在，则返回默认字段
		/// </summary>
		/// <param name="guid"></param>
		/// <param name="deffield"></param>
		/// <returns></returns>
		public Field GetField(Guid guid, Field deffield)
		{
			foreach (Field field in FieldList)
			{
				if (field.fieldName == guid)
				{
					return field;
				}
			}
			// The default is returned as given, so a null default yields null.
			return deffield;
		}
		/// <summary>
		/// eunm
		/// </summary>
		/// <returns></returns>
		public IEnumerator GetEnumerator()
		{
			// Fields come back in insertion order.
			return FieldList.GetEnumerator();
		}
	}
}
