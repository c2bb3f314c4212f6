/*
 * Data model for one exchange record: what was given (type, id, quantity), what was received
 * (prize type, id, name, quantity) and created_at; AfterSetup passes all eight fields to
 * AfterSetupIfRequired.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class ExchangeHistory : SwaggerBasedModel
	{
		public ExchangeableItemType required_item_type;
		public int required_item_id;
		public int required_item_qty;

		public PrizeType prize_type;
		public int prize_id;
		public string prize_name;
		public int prize_qty;

		/// <summary>
		/// Kept as a string here; nothing in this class parses it into a date.
		/// </summary>
		public string created_at;

		public override void AfterSetup ()
		{
			required_item_type.AfterSetupIfRequired();
			required_item_id.AfterSetupIfRequired();
			required_item_qty.AfterSetupIfRequired();
			prize_type.AfterSetupIfRequired();
			prize_id.AfterSetupIfRequired();
			prize_name.AfterSetupIfRequired();
			prize_qty.AfterSetupIfRequired();
			created_at.AfterSetupIfRequired();
		}
	}
}
