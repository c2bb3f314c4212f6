using System;

/// <summary>
/// 数値配列アトリビュート.
/// </summary>
[AttributeUsage(
	AttributeTargets.Field,
	AllowMultiple = false,
	Inherited = true
)]
public class IntArrayAttributeBase : Attribute
{
	protected IntArrayAttributeBase(int[] values)
	{
		Values = values;
	}

	//数字配列
	public int[] Values { get; private set; }

	/// <summary>
	/// 数値配列取得.
	/// </summary>
	/// <typeparam name="T">継承型.</typeparam>
	/// <param name="value">データ.</param>
	/// <returns>数値.</returns>
	public static int[] Get<T>(Enum value) where T : IntArrayAttributeBase
	{
		string enumName = value.ToString();
		// A value that is not a named member gives a null field, and GetCustomAttribute then
		// throws. A member without the attribute gives null, and .Values throws.
		var field = value.GetType().GetField(enumName);					// リフレクションしてFieldInfo取得
		Type targetType = typeof(T);												// この属性のタイプ情報.
		var attribute = (IntArrayAttributeBase)Attribute.GetCustomAttribute(field, targetType);
		return attribute.Values;
	}
}

/// <summary>
/// 数値配列アトリビュート.
/// </summary>
public class IntArrayAttribute : IntArrayAttributeBase
{
	public IntArrayAttribute(int[] values)
		: base(values) { }
}

/// <summary>
/// 数字配列エクステンション.
/// </summary>
public static class IntArrayAttributeExtensions
{
	/// <summary>
	/// 数値配列取得.
	/// </summary>
	/// <param name="value">データ.</param>
	/// <returns>数字配列.</returns>
	public static int[] GetIntArray(this Enum value)
	{
		// GetCustomAttribute matches IntArrayAttribute and any class derived from it.
		return IntArrayAttributeBase.Get<IntArrayAttribute>(value);
	}
}
