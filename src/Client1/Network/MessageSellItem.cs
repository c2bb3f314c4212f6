/// <summary>
/// Holds a sell-target item type, box id and name.
/// </summary>
public class PresentInboxPlayerData
{
	public Network.MessageSellItem.ItemType target_type;
	public int user_box_id;

	public string name;
}
