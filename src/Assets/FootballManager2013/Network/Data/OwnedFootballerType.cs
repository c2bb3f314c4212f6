/// <summary>
/// 所有選手の種類(footballer_type)
/// </summary>
/// <remarks>
/// 記念品の種類(MessageSellItem.ItemType)から1を引いた値
/// </remarks>
public enum OwnedFootballerType
{
	Pc = 1,			// PC選手
	Barcode = 2,	// バーコード選手
}
