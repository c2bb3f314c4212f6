/*
 * Data model for the room rules passed with a create-room request: bet_item_cnt is a plain int,
 * while the other eight limits are nullable; AfterSetup passes all nine fields to
 * AfterSetupIfRequired.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class RegulationInfo : SwaggerBasedModel
	{
		public int bet_item_cnt;
		/// <summary>
		/// Nullable, unlike the matching plain ints in TournamentRegulation.
		/// </summary>
		public int? min_level;
		public int? max_level;
		public int? max_rarities;
		public int? deck_cost;
		public int? barcode_enable;
		public int? legend_enable;
		public int? barcode_only;
		public int? limit_time;

		public override void AfterSetup ()
		{
			bet_item_cnt.AfterSetupIfRequired();
			min_level.AfterSetupIfRequired();
			max_level.AfterSetupIfRequired();
			max_rarities.AfterSetupIfRequired();
			deck_cost.AfterSetupIfRequired();
			barcode_enable.AfterSetupIfRequired();
			legend_enable.AfterSetupIfRequired();
			barcode_only.AfterSetupIfRequired();
			limit_time.AfterSetupIfRequired();
		}
	}
}
