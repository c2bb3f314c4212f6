/// <summary>
/// Holds shared string keys for the item screens: text ids for labels, buttons and messages, plus
/// sound effect names passed to Sound.PlaySe. The fields are static but not readonly.
/// SE_ITEM_PART_CHANGE and SE_ITEM_SELECTED name the same sound, and ITEM_BUTTON_BACK reuses a key
/// outside the C_ITEM_ prefix.
/// </summary>
public class ItemConstants {

	public static string ITEM_LABEL_OWNED_COUNT     = "C_ITEM_LABEL_OWNED_COUNT";
	public static string ITEM_LABEL_CHANGED_COUNT   = "C_ITEM_LABEL_CHANGED_COUNT";
	public static string ITEM_BUTTON_POS_TRAINING   = "C_ITEM_BUTTON_POS_TRAINING";
	public static string ITEM_BUTTON_POS_MATCH      = "C_ITEM_BUTTON_POS_MATCH";

	public static string ITEM_MESSAGE_CANNOT_USE    = "C_ITEM_MESSAGE_CANNOT_USE";
	public static string ITEM_MESSAGE_USED_OK       = "C_ITEM_MESSAGE_USED_OK";
	public static string ITEM_MESSAGE_SOLD_OK       = "C_ITEM_MESSAGE_SOLD_OK";
	public static string ITEM_BUTTON_NEG_OTHER      = "C_ITEM_BUTTON_NEG_OTHER";
	public static string ITEM_BUTTON_BACK           = "C_GACHA_BUTTON_BACK";

	public static string ITEM_LABEL_PRESENT_TO      = "C_ITEM_LABEL_PRESENT_TO_CLUB_MONEY";
	public static string ITEM_MESSAGE_PRESENT_DONE  = "C_ITEM_MESSAGE_PRESENT_DONE";

	public static string SE_ITEM_TAB_CHANGE			= "17_gamen";
	public static string SE_ITEM_PART_CHANGE		= "13_button";
	public static string SE_ITEM_SELECTED			= "13_button";
}
