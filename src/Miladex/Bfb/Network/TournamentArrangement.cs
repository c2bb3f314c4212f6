/*
 * Data model laying out tournament slots by phase and position as fifteen named TournamentFixture
 * fields, with the slot count halving each phase: eight, four, two, one. AfterSetup passes every
 * field, phase by phase, to AfterSetupIfRequired, so a new slot needs both a field and a matching
 * call.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class TournamentArrangement : SwaggerBasedModel
	{
		/// <summary>
		/// Phase 1 holds eight positions, the same count as the slots in RoomEntries.
		/// </summary>
		public TournamentFixture phase_1_position_1_user_info;
		public TournamentFixture phase_1_position_2_user_info;
		public TournamentFixture phase_1_position_3_user_info;
		public TournamentFixture phase_1_position_4_user_info;
		public TournamentFixture phase_1_position_5_user_info;
		public TournamentFixture phase_1_position_6_user_info;
		public TournamentFixture phase_1_position_7_user_info;
		public TournamentFixture phase_1_position_8_user_info;

		/// <summary>
		/// Phase 2 holds half as many, four positions.
		/// </summary>
		public TournamentFixture phase_2_position_1_user_info;
		public TournamentFixture phase_2_position_2_user_info;
		public TournamentFixture phase_2_position_3_user_info;
		public TournamentFixture phase_2_position_4_user_info;

		/// <summary>
		/// Phase 3 holds two positions.
		/// </summary>
		public TournamentFixture phase_3_position_1_user_info;
		public TournamentFixture phase_3_position_2_user_info;

		/// <summary>
		/// Phase 4 holds the single remaining position.
		/// </summary>
		public TournamentFixture phase_4_position_1_user_info;

		public override void AfterSetup ()
		{
			phase_1_position_1_user_info.AfterSetupIfRequired();
			phase_1_position_2_user_info.AfterSetupIfRequired();
			phase_1_position_3_user_info.AfterSetupIfRequired();
			phase_1_position_4_user_info.AfterSetupIfRequired();
			phase_1_position_5_user_info.AfterSetupIfRequired();
			phase_1_position_6_user_info.AfterSetupIfRequired();
			phase_1_position_7_user_info.AfterSetupIfRequired();
			phase_1_position_8_user_info.AfterSetupIfRequired();

			phase_2_position_1_user_info.AfterSetupIfRequired();
			phase_2_position_2_user_info.AfterSetupIfRequired();
			phase_2_position_3_user_info.AfterSetupIfRequired();
			phase_2_position_4_user_info.AfterSetupIfRequired();

			phase_3_position_1_user_info.AfterSetupIfRequired();
			phase_3_position_2_user_info.AfterSetupIfRequired();

			phase_4_position_1_user_info.AfterSetupIfRequired();
		}
	}
}
