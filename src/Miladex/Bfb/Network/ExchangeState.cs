/*
 * Data model holding an exchange_rate_id and its exchanged_cnt; AfterSetup passes both to
 * AfterSetupIfRequired.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class ExchangeState : SwaggerBasedModel
	{
		public int exchange_rate_id;
		public int exchanged_cnt;

		public override void AfterSetup ()
		{
			exchange_rate_id.AfterSetupIfRequired();
			exchanged_cnt.AfterSetupIfRequired();
		}
	}
}
