/*
 * Holds a barcode footballer read from JSON on top of the common footballer data, and passes its
 * appearance on after setup.
 */
using System;
using JsonFormatterPlus;
using Network;

/// <summary>
/// バーコード選手データ("barcode_footballers")
/// </summary>
[JsonSerializable]
public class BarcodeFootballerData : CommonFootballerData
{
	/// <summary>バーコード選手ID</summary>
	public readonly int id;
	/// <summary>バーコード</summary>
	public readonly string code;
	/// <summary>ギフト機能を使えるか</summary>
	public readonly int can_gift;
	/// <summary>外見</summary>
	public PersonAvatarInfomation appearance;

	public BarcodeFootballerData() {}

	/// <summary>
	/// 初期設定
	/// </summary>
	public override void AfterSetup()
	{
		base.AfterSetup();
		// Copies the deserialized appearance into the inherited person field once the base setup
		// has run.
		person = appearance;
	}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
