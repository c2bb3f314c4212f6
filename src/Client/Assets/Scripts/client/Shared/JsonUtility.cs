/*
 * Typed lookups of single keys in dictionaries decoded by MiniJSON. Every GetData overload funnels
 * into GetData<T>, which defers to JsonHelper.ConvertValue. getStringValue and getLongValue first
 * parse JSON text and return a fallback instead of false. Dump writes a nested, tab-indented text
 * form of the data to the Unity log.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using MiniJSON;

/// <summary>
/// Json(MiniJSONで読んだもの)から値を取り出す.
/// キーが無い時、型が違う時はfalse.
/// </summary>
public static class JsonUtility
{
	public static bool IsKeyData(IDictionary data, object key)
	{
		return data != null && key != null && data.Contains(key);
	}

	public static bool GetData(IDictionary data, object key, out IDictionary ret)
	{
		return GetData<IDictionary>(data, key, out ret);
	}

	public static bool GetData(IDictionary data, object key, out List<object> ret)
	{
		return GetData<List<object>>(data, key, out ret);
	}

	public static bool GetData(IDictionary data, object key, out string ret)
	{
		return GetData<string>(data, key, out ret);
	}

	public static bool GetData(IDictionary data, object key, out int ret)
	{
		return GetData<int>(data, key, out ret);
	}

	public static bool GetData(IDictionary data, object key, out bool ret)
	{
		return GetData<bool>(data, key, out ret);
	}

	/// <summary>
	/// 値を型Tで取り出す.
	/// nullの値はnullを許す型(クラス、int?など)ならnull、そうでなければfalse.
	/// </summary>
	public static bool GetData<T>(IDictionary data, object key, out T ret)
	{
		ret = default(T);
		if (!IsKeyData(data, key))
		{
			return false;
		}

		object value = data[key];
		if (value == null)
		{
			// A null value succeeds only for types that can hold null. Example: null read as int
			// returns false; read as int? or string it returns true with ret null.
			return !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null;
		}

		object obj;
		try
		{
			if (!JsonHelper.ConvertValue(value, typeof(T), out obj))
			{
				return false;
			}
		}
		catch (Exception)
		{
			return false;
		}
		ret = (T)obj;
		return true;
	}

	/// <summary>
	/// Jsonのテキストから文字列の値を取り出す、無ければ空文字列.
	/// </summary>
	public static string getStringValue(string json, string key)
	{
		string ret;
		// Null text is treated as empty. Text whose top level is not an object gives the empty
		// string, and so does a null value.
		if (!GetData(Json.Deserialize(json ?? string.Empty) as IDictionary, key, out ret) || ret == null)
		{
			return string.Empty;
		}
		return ret;
	}

	/// <summary>
	/// Jsonのテキストから数値の値を取り出す、無ければ-1.
	/// </summary>
	public static long getLongValue(string json, string key)
	{
		long ret;
		if (!GetData(Json.Deserialize(json ?? string.Empty) as IDictionary, key, out ret))
		{
			// Because -1 is the fallback, a stored value of -1 can't be told apart from a missing
			// key.
			return -1;
		}
		return ret;
	}

	/// <summary>
	/// 中身をログに出す.
	/// </summary>
	public static void DumpLog(ICollection data, string indent)
	{
		StringBuilder sb = new StringBuilder();
		Dump(sb, data, indent ?? string.Empty);
		UnityEngine.Debug.Log(sb.ToString());
	}

	static void Dump(StringBuilder sb, object value, string indent)
	{
		IDictionary dic = value as IDictionary;
		if (dic != null)
		{
			sb.Append("{\n");
			foreach (DictionaryEntry e in dic)
			{
				// Each level adds one tab, and child dumps get the deeper indent so their closing
				// bracket lines up under their key.
				sb.Append(indent).Append("\t").Append(e.Key).Append(" : ");
				Dump(sb, e.Value, indent + "\t");
				sb.Append("\n");
			}
			sb.Append(indent).Append("}");
			return;
		}

		IList list = value as IList;
		if (list != null)
		{
			sb.Append("[\n");
			foreach (object v in list)
			{
				sb.Append(indent).Append("\t");
				Dump(sb, v, indent + "\t");
				sb.Append("\n");
			}
			sb.Append(indent).Append("]");
			return;
		}

		sb.Append(value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture));
	}
}
