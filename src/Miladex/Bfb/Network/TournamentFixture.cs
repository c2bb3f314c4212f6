/*
 * Data model for one tournament slot: a user's id, club, level and emblem, the opponent type, both
 * scores, match state, limit_time and four int flags; AfterSetup passes all thirteen fields to
 * AfterSetupIfRequired.
 */
using UnityEngine;
using MiniJSON;

namespace Miladex.Bfb.Network
{
	[JsonSerializable]
	public class TournamentFixture : SwaggerBasedModel
	{
		public int user_id;
		public OpponentType opponent_type;
		public string club_name;
		public int level;
		public int emblem_id;
		/// <summary>
		/// Scores are strings here, not ints, so any arithmetic needs parsing first.
		/// </summary>
		public string user_score;
		public string opponent_score;
		public MatchState match_state;
		public string limit_time;
		public int time_out_flag;
		public int time_out_check_flag;
		public int leave_flag;
		public int reward_flag;

		public override void AfterSetup ()
		{
			user_id.AfterSetupIfRequired();
			opponent_type.AfterSetupIfRequired();
			club_name.AfterSetupIfRequired();
			level.AfterSetupIfRequired();
			emblem_id.AfterSetupIfRequired();
			user_score.AfterSetupIfRequired();
			opponent_score.AfterSetupIfRequired();
			match_state.AfterSetupIfRequired();
			limit_time.AfterSetupIfRequired();
			time_out_flag.AfterSetupIfRequired();
			time_out_check_flag.AfterSetupIfRequired();
			leave_flag.AfterSetupIfRequired();
			reward_flag.AfterSetupIfRequired();
		}
	}
}
