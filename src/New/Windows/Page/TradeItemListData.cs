/*
 * Read-only row model for the item trade list, pairing item content data with the owned count and
 * a starting send count.
 */
using UnityEngine;

using DataBase;

public class TradeItemListData
{
		TradeItemContentData _data;
		int _ownedCount;
		int initSendCount;

		public TradeItemListData (TradeItemContentData data, int owned, int initSend)
		{
				_data = data;
				_ownedCount = owned;
				initSendCount = initSend;
		}

		public int ItemId {
				get { return _data.item_id; }
		}

		public string Name {
				get { return _data.itemData.name; }
		}

		public int OwnedCount {
				get { return _ownedCount; }
		}

		public int InitialSendCount {
				get { return initSendCount; }
		}

		/// <summary>
		/// Upper bound on how many of this item may be sent, read from the content record's
		/// limit_item_count.
		/// </summary>
		public int SendCountLimit {
				get { return _data.limit_item_count; }
		}

		public Texture LoadIcon ()
		{
				// LoadIcon is the only member that checks for a missing content record; it returns
				// null instead of a texture.
				if (_data == null)
						return null;

				return _data.itemData.LoadIcon ();
		}

}
