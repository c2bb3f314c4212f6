using JsonFormatterPlus;
using Network;

/// <summary>
/// ガチャで獲得した選手の履歴("gacha_footballer_histories")
/// </summary>
[JsonSerializable]
public class GatyaHistoryData
{
	public string id;					// 履歴ID
	public string pc_footballer_id;		// 獲得したPC選手ID
	public string created_at;			// 日時("yyyy-MM-dd HH:mm:ss")
	public string price;				// 価格(チケットの時はアイテムID)
	public string payment_type;			// 支払い方法(GachaItemPayment)
	public string gacha_group_id;		// ガチャグループID
	public string rarity_id;			// レアリティID

	public GatyaHistoryData() {}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
