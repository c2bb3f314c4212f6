using System;

/// <summary>
/// 文字列アトリビュート.
/// </summary>
[AttributeUsage(
	AttributeTargets.Field,
	AllowMultiple = false,
	Inherited = true
)]
public class LabelAttributeBase : Attribute
{
	protected LabelAttributeBase(string text)
	{
		Text = text;
	}

	//文字列
	public string Text { get; private set; }

	/// <summary>
	/// 文字列取得.
	/// </summary>
	/// <typeparam name="T">継承型.</typeparam>
	/// <param name="value">データ.</param>
	/// <returns>文字列(アトリビュートが無ければnull).</returns>
	public static string Get<T>(Enum value) where T : LabelAttributeBase
	{
		string enumName = value.ToString();
		var field = value.GetType().GetField(enumName);					// リフレクションしてFieldInfo取得
		if (field == null)
		{
			return null;
		}
		Type targetType = typeof(T);												// この属性のタイプ情報.
		var attribute = (LabelAttributeBase)Attribute.GetCustomAttribute(field, targetType);
		return (attribute != null) ? attribute.Text : null;
	}
}

/// <summary>
/// 文字列アトリビュート.
/// </summary>
public class LabelAttribute : LabelAttributeBase
{
	public LabelAttribute(string text)
		: base(text) { }
}

/// <summary>
/// 文字列エクステンション.
/// </summary>
public static class LabelAttributeExtensions
{
	/// <summary>
	/// 文字列取得.
	/// </summary>
	/// <param name="value">データ.</param>
	/// <returns>文字列.</returns>
	public static string GetLabel(this Enum value)
	{
		return LabelAttributeBase.Get<LabelAttribute>(value);
	}
}
