/// <summary>
/// Holds one of an owned footballer, an inbox player or an item. The constructor keeps the first
/// non-null argument in that order and leaves the rest null. If all three are null, every property
/// returns null.
/// </summary>
public class TradeFixListData
{
		OwnedFootballerData footballerData;
		TradeInboxPlayerData inboxPlayerData;
		TradeItemData itemData;

		public TradeFixListData (OwnedFootballerData footballer, TradeInboxPlayerData inboxPlayer, TradeItemData item)
		{
				footballerData = footballer;
				if (footballerData != null)
						return;
				inboxPlayerData = inboxPlayer;
				if (inboxPlayerData != null)
						return;
				itemData = item;
		}


		public OwnedFootballerData FootballerData {
				get { return footballerData; }
		}

		public TradeInboxPlayerData InboxPlayerData {
				get { return inboxPlayerData; }
		}

		public TradeItemData ItemData {
				get { return itemData; }
		}
}
