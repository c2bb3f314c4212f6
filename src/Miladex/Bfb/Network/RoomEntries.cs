/*
 * Data model with eight fixed, separately named slots, position_1 to position_8, instead of a
 * collection; AfterSetup passes each slot, in order, to AfterSetupIfRequired.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class RoomEntries : SwaggerBasedModel
	{
		/// <summary>
		/// Adding a slot means adding both a field and its AfterSetup call.
		/// </summary>
		public RoomEntry position_1;
		public RoomEntry position_2;
		public RoomEntry position_3;
		public RoomEntry position_4;
		public RoomEntry position_5;
		public RoomEntry position_6;
		public RoomEntry position_7;
		public RoomEntry position_8;

		public override void AfterSetup ()
		{
			position_1.AfterSetupIfRequired();
			position_2.AfterSetupIfRequired();
			position_3.AfterSetupIfRequired();
			position_4.AfterSetupIfRequired();
			position_5.AfterSetupIfRequired();
			position_6.AfterSetupIfRequired();
			position_7.AfterSetupIfRequired();
			position_8.AfterSetupIfRequired();
		}
	}
}
