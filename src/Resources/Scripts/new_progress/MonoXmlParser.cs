using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using UnityEngine;

// 데이터 테이블 읽기: Resources/<name> 의 XML. 루트의 자식 요소 하나가 한 행이고,
// 속성 하나가 같은 이름의 public 필드나 set 가능한 프로퍼티 값이다 (invariant culture).
// 없는 속성은 기본값 그대로, 모르는 속성은 건너뛴다. 파일이 없으면 빈 리스트.
public static class MonoXmlParser
{
	public static List<T> Read<T>(string name)
	{
		return Read<T>(name, false, false);
	}

	public static List<T> Read<T>(string name, bool isEncrypted, bool isCached)
	{
		List<T> list = new List<T>();
		TextAsset asset = Resources.Load<TextAsset>(name);
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			return list;
		}

		XmlDocument doc = new XmlDocument();
		doc.LoadXml(asset.text);
		foreach (XmlNode node in doc.DocumentElement.ChildNodes)
		{
			if (node.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			T row = Activator.CreateInstance<T>();
			foreach (XmlAttribute attr in node.Attributes)
			{
				SetMember(row, attr.Name, attr.Value);
			}
			list.Add(row);
		}
		return list;
	}

	private static void SetMember(object row, string name, string text)
	{
		Type type = row.GetType();
		FieldInfo field = type.GetField(name, BindingFlags.Public | BindingFlags.Instance);
		if (field != null)
		{
			field.SetValue(row, ConvertValue(text, field.FieldType));
			return;
		}
		PropertyInfo property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
		if (property != null && property.CanWrite && property.GetSetMethod() != null)
		{
			property.SetValue(row, ConvertValue(text, property.PropertyType));
		}
	}

	private static object ConvertValue(string text, Type type)
	{
		if (type == typeof(string))
		{
			return text;
		}
		if (type == typeof(bool))
		{
			return text == "1" || string.Equals(text, "true", StringComparison.OrdinalIgnoreCase);
		}
		return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
	}
}
