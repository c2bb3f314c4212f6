/*
 * Data model pairing a campaign_id with its used_count; AfterSetup passes both fields to
 * AfterSetupIfRequired.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class CampaignActivity : SwaggerBasedModel
	{
		public int campaign_id;
		public int used_count;

		public override void AfterSetup ()
		{
			campaign_id.AfterSetupIfRequired();
			used_count.AfterSetupIfRequired();
		}
	}
}
