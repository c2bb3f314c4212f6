/*
 * Declares two empty marker attributes, one for classes and structs and one for fields. Each is
 * single-use and not inherited, and since they carry no data, only their presence matters.
 */
using System;


/// <summary>
/// Jsonの直列化を可能するようにするアトリビュート.
/// </summary>
[AttributeUsage(
  AttributeTargets.Struct | AttributeTargets.Class,
  AllowMultiple = false,
  Inherited = false
  )]
public class JsonSerializableAttribute : Attribute
{
	public JsonSerializableAttribute()
	{

	}
}

/// <summary>
/// Json変換の対象にしないアトリビュート.
/// </summary>
[AttributeUsage(
	 //メンバに対して有効
	 AttributeTargets.Field,
	 AllowMultiple = false,
	 // 派生クラスにて基底クラスの取得をしない.
	 Inherited = false
	 )]
public class JsonNonSerializedAttribute : Attribute
{
	public JsonNonSerializedAttribute()
	{

	}
}
