/*
 * Converts between objects and the IDictionary, List and primitive values that MiniJSON produces,
 * using reflection on fields. FromJson selects the whole dictionary or one keyed sub-dictionary
 * and passes it to ConvertValue. ConvertValue dispatches on the target type and recurses into
 * arrays, lists, dictionaries and field-filled classes, then calls AfterSetup on objects that
 * implement IDataAfterSetup. ToJson and ObjectToJson go the other way, over the same field set
 * that GetFields returns, with base-class fields first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// Json(MiniJSONの IDictionary / List / long / double / string / bool)とクラスの相互変換.
/// クラスの全フィールド(private、readonly、継承元のものも)が対象、[JsonNonSerialized]が付いたものは対象外.
/// </summary>
public static class JsonHelper
{
	/// <summary>
	/// DeclaredOnly is set because GetFields walks each type in the inheritance chain itself;
	/// without it, inherited public fields would be listed twice.
	/// </summary>
	const BindingFlags FIELD_FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	/// <summary>
	/// Jsonからクラスを作る.
	/// </summary>
	/// <param name="data">Json.</param>
	/// <param name="value">作ったもの.</param>
	/// <param name="key">nullでなければdata[key]から作る.</param>
	/// <returns>成否.</returns>
	public static bool FromJson<T>(IDictionary data, out T value, string key = null)
	{
		value = default(T);
		if (data == null)
		{
			return false;
		}

		IDictionary src = data;
		if (key != null)
		{
			if (!data.Contains(key))
			{
				return false;
			}
			if (data[key] == null)
			{
				// null: the reply has none (the caller tests the value for null)
				return true;
			}
			// A key whose value is present but is not an object, such as a number or a list,
			// fails.
			src = data[key] as IDictionary;
			if (src == null)
			{
				return false;
			}
		}

		object obj;
		try
		{
			// Conversion either returns false or throws; both paths log a warning and leave value
			// at default(T).
			if (!ConvertValue(src, typeof(T), out obj))
			{
				UnityEngine.Debug.LogWarning("JsonHelper.FromJson fail type=" + typeof(T) + " key=" + key);
				return false;
			}
		}
		catch (Exception e)
		{
			UnityEngine.Debug.LogWarning("JsonHelper.FromJson fail type=" + typeof(T) + " key=" + key + " e=" + e);
			return false;
		}
		value = (T)obj;
		return true;
	}

	/// <summary>
	/// クラスをJsonにする.
	/// </summary>
	public static IDictionary ToJson(object obj)
	{
		return ToJson(obj, null);
	}

	/// <summary>
	/// クラスをJsonにしてintoに追加する.
	/// </summary>
	/// <param name="obj">クラス.</param>
	/// <param name="into">追加先、nullなら新しく作る.</param>
	/// <returns>追加先.</returns>
	public static IDictionary ToJson(object obj, IDictionary into)
	{
		if (into == null)
		{
			into = new Dictionary<string, object>();
		}
		if (obj == null)
		{
			return into;
		}

		// A dictionary is copied entry by entry with its keys turned into strings; any other
		// object is written field by field, overwriting same-named keys in into.
		IDictionary dic = obj as IDictionary;
		if (dic != null)
		{
			foreach (DictionaryEntry e in dic)
			{
				into[e.Key.ToString()] = ObjectToJson(e.Value);
			}
			return into;
		}

		foreach (FieldInfo field in GetFields(obj.GetType()))
		{
			into[field.Name] = ObjectToJson(field.GetValue(obj));
		}
		return into;
	}

	/// <summary>
	/// 値をJsonの値にする、列挙型は数値、リストはList、クラスはIDictionary.
	/// </summary>
	public static object ObjectToJson(object obj)
	{
		if (obj == null || obj is string)
		{
			return obj;
		}
		if (obj is Enum)
		{
			// Example: an enum whose underlying type is int is written as that int, so enums go
			// out as numbers, not names.
			return Convert.ChangeType(obj, Enum.GetUnderlyingType(obj.GetType()), CultureInfo.InvariantCulture);
		}
		// This test comes before IDictionary and IEnumerable, so primitives, decimal and DateTime
		// pass through unchanged.
		if (obj is IConvertible)
		{
			return obj;
		}
		if (obj is IDictionary)
		{
			return ToJson(obj, null);
		}
		IEnumerable list = obj as IEnumerable;
		if (list != null)
		{
			List<object> ret = new List<object>();
			foreach (object v in list)
			{
				ret.Add(ObjectToJson(v));
			}
			return ret;
		}
		return ToJson(obj, null);
	}

	/// <summary>
	/// Jsonの値をtypeの値にする(JsonUtility.GetData<T>でも使う).
	/// nullはtypeの既定値.
	/// </summary>
	internal static bool ConvertValue(object value, Type type, out object result)
	{
		result = null;

		if (value == null)
		{
			// Null becomes the default of a non-nullable value type (0 for int) and null for
			// reference and Nullable types.
			if (type.IsValueType && Nullable.GetUnderlyingType(type) == null)
			{
				result = Activator.CreateInstance(type);
			}
			return true;
		}

		Type nullable = Nullable.GetUnderlyingType(type);
		if (nullable != null)
		{
			type = nullable;
		}

		// A value already of the target type is returned as it is, except for field-filled types,
		// which go on to the field path below.
		if (type == typeof(object) || (type.IsInstanceOfType(value) && !IsFilledClass(type)))
		{
			result = value;
			return true;
		}

		if (type.IsEnum)
		{
			string name = value as string;
			long number;
			// An enum accepts a member name matched without regard to case, or a number given
			// either as a number or as numeric text. Example: "2" and 2 both become the member
			// whose value is 2.
			if (name != null && !long.TryParse(name, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
			{
				result = Enum.Parse(type, name, true);
				return true;
			}
			result = Enum.ToObject(type, Convert.ToInt64(value, CultureInfo.InvariantCulture));
			return true;
		}

		if (type == typeof(string))
		{
			if (!(value is IConvertible))
			{
				return false;
			}
			result = Convert.ToString(value, CultureInfo.InvariantCulture);
			return true;
		}

		if (type == typeof(bool))
		{
			string text = value as string;
			if (text != null)
			{
				bool flag;
				if (bool.TryParse(text, out flag))
				{
					result = flag;
					return true;
				}
			}
			if (!(value is IConvertible))
			{
				return false;
			}
			result = Convert.ToDouble(value, CultureInfo.InvariantCulture) != 0.0;
			return true;
		}

		if (type.IsPrimitive || type == typeof(decimal) || type == typeof(DateTime))
		{
			if (!(value is IConvertible))
			{
				return false;
			}
			try
			{
				// MiniJSON numbers arrive as long or double. Example: 3000000000 to int overflows
				// and returns false, while 1.5 to int becomes 2 under Convert's rounding.
				result = Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
			}
			catch (FormatException)
			{
				return false;
			}
			catch (OverflowException)
			{
				return false;
			}
			return true;
		}

		if (type.IsArray)
		{
			IList list = value as IList;
			if (list == null)
			{
				return false;
			}
			Type elementType = type.GetElementType();
			// The array is sized from the list, and one element that fails to convert fails the
			// whole array.
			Array array = Array.CreateInstance(elementType, list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				object element;
				if (!ConvertValue(list[i], elementType, out element))
				{
					return false;
				}
				array.SetValue(element, i);
			}
			result = array;
			return true;
		}

		if (type.IsGenericType)
		{
			Type definition = type.GetGenericTypeDefinition();
			Type[] arguments = type.GetGenericArguments();
			if (definition == typeof(List<>) || definition == typeof(IList<>) || definition == typeof(ICollection<>) || definition == typeof(IEnumerable<>))
			{
				IList list = value as IList;
				if (list == null)
				{
					return false;
				}
				IList ret = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(arguments));
				foreach (object v in list)
				{
					object element;
					if (!ConvertValue(v, arguments[0], out element))
					{
						return false;
					}
					ret.Add(element);
				}
				result = ret;
				return true;
			}
			if (definition == typeof(Dictionary<,>) || definition == typeof(IDictionary<,>))
			{
				IDictionary dic = value as IDictionary;
				if (dic == null)
				{
					return false;
				}
				IDictionary ret = (IDictionary)Activator.CreateInstance(typeof(Dictionary<,>).MakeGenericType(arguments));
				foreach (DictionaryEntry e in dic)
				{
					object k;
					object v;
					// A key that converts to null, or any entry that fails, fails the whole
					// dictionary.
					if (!ConvertValue(e.Key, arguments[0], out k) || k == null || !ConvertValue(e.Value, arguments[1], out v))
					{
						return false;
					}
					ret[k] = v;
				}
				result = ret;
				return true;
			}
		}

		IDictionary data = value as IDictionary;
		// Objects must arrive as a dictionary; interfaces, abstract types and collections not
		// matched above fail here.
		if (data == null || !IsFilledClass(type))
		{
			return false;
		}

		object obj = CreateInstance(type);
		foreach (FieldInfo field in GetFields(type))
		{
			// Fields missing from the data keep the values the instance was created with, and
			// extra keys in the data are ignored.
			if (!data.Contains(field.Name))
			{
				continue;
			}
			object raw = data[field.Name];
			if (raw == null)
			{
				// nullは既定値のまま
				continue;
			}
			object fieldValue;
			if (!ConvertValue(raw, field.FieldType, out fieldValue))
			{
				UnityEngine.Debug.LogWarning("JsonHelper wrong value " + type.Name + "." + field.Name + "=" + raw);
				return false;
			}
			field.SetValue(obj, fieldValue);
		}

		IDataAfterSetup afterSetup = obj as IDataAfterSetup;
		if (afterSetup != null)
		{
			afterSetup.AfterSetup();
		}
		result = obj;
		return true;
	}

	/// <summary>
	/// フィールドを埋めて作るクラス(構造体)かどうか.
	/// </summary>
	static bool IsFilledClass(Type type)
	{
		if (type.IsPrimitive || type.IsEnum || type.IsArray || type.IsInterface || type.IsAbstract)
		{
			return false;
		}
		if (type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime) || type == typeof(object))
		{
			return false;
		}
		return !typeof(IEnumerable).IsAssignableFrom(type);
	}

	static object CreateInstance(Type type)
	{
		if (type.IsValueType)
		{
			return Activator.CreateInstance(type);
		}
		// A parameterless constructor, public or not, is preferred. Without one the object is made
		// without running any constructor, so its fields start as zero or null.
		if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
		{
			return Activator.CreateInstance(type, true);
		}
		return RuntimeHelpers.GetUninitializedObject(type);
	}

	/// <summary>
	/// Json変換の対象のフィールド、継承元のものから順に.
	/// </summary>
	static List<FieldInfo> GetFields(Type type)
	{
		List<Type> types = new List<Type>();
		// Types are gathered from the given type up to, but not including, object or ValueType.
		// Each one is inserted at the front, so base-class fields come first.
		for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
		{
			types.Insert(0, t);
		}

		List<FieldInfo> ret = new List<FieldInfo>();
		foreach (Type t in types)
		{
			foreach (FieldInfo field in t.GetFields(FIELD_FLAGS))
			{
				if (field.Name.StartsWith("<", StringComparison.Ordinal))
				{
					// 自動実装プロパティの裏のフィールド
					continue;
				}
				if (field.IsDefined(typeof(JsonNonSerializedAttribute), false))
				{
					continue;
				}
				// Delegate fields are neither serialized nor filled.
				if (typeof(Delegate).IsAssignableFrom(field.FieldType))
				{
					continue;
				}
				ret.Add(field);
			}
		}
		return ret;
	}
}
