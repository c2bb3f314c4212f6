/*
 * A JSON-serializable count of one owned item; item_id is readonly while cnt stays writable, so
 * the count can change but the item cannot.
 */
using JsonFormatterPlus;
using Network;

/// <summary>
/// 所持アイテムの個数("items")
/// </summary>
[JsonSerializable]
public class ItemStack
{
	/// <summary>アイテムID</summary>
	public readonly int item_id;
	/// <summary>個数</summary>
	public int cnt;

	public ItemStack() {}

	public ItemStack(int item_id, int cnt)
	{
		this.item_id = item_id;
		this.cnt = cnt;
	}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
