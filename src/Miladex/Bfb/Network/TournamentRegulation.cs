/*
 * Data model with twelve int limits for a tournament, covering levels, rarities, barcode and
 * legend counts, deck cost, friends, reserves and finish experience; AfterSetup passes every field
 * to AfterSetupIfRequired.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class TournamentRegulation : SwaggerBasedModel
	{
		/// <summary>
		/// Plain ints, unlike the nullable limits in RegulationInfo, so these fields cannot hold
		/// null.
		/// </summary>
		public int min_level;
		public int max_level;
		public int max_rarities;
		public int min_barcode;
		public int max_legend;
		public int deck_cost;
		public int rare7_legend_num;
		public int rare6_legend_num;
		public int rare5_legend_num;
		public int max_friends;
		public int max_reserves;
		public int award_finish_exp;

		public override void AfterSetup ()
		{
			min_level.AfterSetupIfRequired();
			max_level.AfterSetupIfRequired();
			max_rarities.AfterSetupIfRequired();
			min_barcode.AfterSetupIfRequired();
			max_legend.AfterSetupIfRequired();
			deck_cost.AfterSetupIfRequired();
			rare7_legend_num.AfterSetupIfRequired();
			rare6_legend_num.AfterSetupIfRequired();
			rare5_legend_num.AfterSetupIfRequired();
			max_friends.AfterSetupIfRequired();
			max_reserves.AfterSetupIfRequired();
			award_finish_exp.AfterSetupIfRequired();
		}
	}
}
