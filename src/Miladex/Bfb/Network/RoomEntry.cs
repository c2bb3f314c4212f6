/*
 * Pairs a UserData with a RegulationState for one slot of RoomEntries; AfterSetup passes both on.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class RoomEntry : SwaggerBasedModel
	{
		public UserData user;
		public RegulationState regulation_state;

		public override void AfterSetup ()
		{
			user.AfterSetupIfRequired();
			regulation_state.AfterSetupIfRequired();
		}
	}
}
