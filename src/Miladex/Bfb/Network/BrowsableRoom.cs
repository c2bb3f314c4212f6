/*
 * Plain data model for one browsable room: six public fields, and an AfterSetup override that
 * passes each of them, in declaration order, to AfterSetupIfRequired.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class BrowsableRoom : SwaggerBasedModel
	{
		public int room_key;
		public string tournament_name;
		public RegulationType regulation_type;
		public int entry;
		public int capacity;
		public int bet_count;

		public override void AfterSetup ()
		{
			room_key.AfterSetupIfRequired();
			tournament_name.AfterSetupIfRequired();
			regulation_type.AfterSetupIfRequired();
			entry.AfterSetupIfRequired();
			capacity.AfterSetupIfRequired();
			bet_count.AfterSetupIfRequired();
		}
	}
}
