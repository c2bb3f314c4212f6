/*
 * Base attribute that holds a string array on enum fields. Get<T> finds the field named by the
 * enum value and returns the Values of its T attribute.
 */
using System;

/// <summary>
/// 文字列配列アトリビュート.
/// </summary>
[AttributeUsage(
	AttributeTargets.Field,
	AllowMultiple = false,
	Inherited = true
)]
public class LabelArrayAttributeBase : Attribute
{
	protected LabelArrayAttributeBase(string[] values)
	{
		Values = values;
	}

	//文字列配列
	public string[] Values { get; private set; }

	/// <summary>
	/// 文字列配列取得.
	/// </summary>
	/// <typeparam name="T">継承型.</typeparam>
	/// <param name="value">データ.</param>
	/// <returns>文字列配列.</returns>
	public static string[] Get<T>(Enum value) where T : LabelArrayAttributeBase
	{
		string enumName = value.ToString();
		var field = value.GetType().GetField(enumName);					// リフレクションしてFieldInfo取得
		Type targetType = typeof(T);												// この属性のタイプ情報.
		// GetCustomAttribute also matches attributes derived from T.
		var attribute = (LabelArrayAttributeBase)Attribute.GetCustomAttribute(field, targetType);
		return attribute.Values;
	}
}
