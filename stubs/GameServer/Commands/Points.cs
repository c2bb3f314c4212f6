// Game server stand-in: training, match and legend points come back on the server's clock, one point every game_constants
// RECOVERY_TIME_TRAINING_POINT / RECOVERY_TIME_MATCH_POINT / RECOVERY_TIME_LEGEND_POINT seconds, as the lobby counts them.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer.Commands
{
	static class Points
	{
		/// <summary>
		/// Brings the session user's points up to the server's clock and sets seconds_to_recover_* (the seconds until full).
		/// Run before and after each command of a session, so that points spent begin to come back when they are spent.
		/// </summary>
		internal static void Recover(Call call)
		{
			Player player = call.Player;
			UserData user = player.User;
			int training = Shop.Constant(call, "RECOVERY_TIME_TRAINING_POINT", 0);
			int match = Shop.Constant(call, "RECOVERY_TIME_MATCH_POINT", 0);
			int legend = Shop.Constant(call, "RECOVERY_TIME_LEGEND_POINT", 0);
			Recover(call.Now, training, user.max_training_point, ref user.training_point, ref user.seconds_to_recover_training_point, ref player.TrainingRecoverySince);
			Recover(call.Now, match, user.max_match_point, ref user.match_point, ref user.seconds_to_recover_match_point, ref player.MatchRecoverySince);
			Recover(call.Now, legend, user.max_legend_point, ref user.legend_point, ref user.seconds_to_recover_legend_point, ref player.LegendRecoverySince);
		}

		/// <summary>
		/// Sets seconds_to_recover_* in the session user's objects of a reply to the user's own: a command serializes the user
		/// before the Recover after it, so that the seconds told would be those of the points before it took or gave any.
		/// </summary>
		internal static void Answer(Player player, JsonNode node)
		{
			UserData user = player.User;
			if (node is JsonArray array)
			{
				foreach (JsonNode item in array)
				{
					Answer(player, item);
				}
			}
			else if (node is JsonObject obj && obj.ContainsKey("seconds_to_recover_training_point") && Json.ToLong(obj["id"], -1) == user.id)
			{
				obj["seconds_to_recover_training_point"] = user.seconds_to_recover_training_point;
				obj["seconds_to_recover_match_point"] = user.seconds_to_recover_match_point;
				obj["seconds_to_recover_legend_point"] = user.seconds_to_recover_legend_point;
			}
			else if (node is JsonObject other)
			{
				foreach (KeyValuePair<string, JsonNode> pair in other)
				{
					Answer(player, pair.Value);
				}
			}
		}

		/// <param name="since">when the point now coming back began to (null while full)</param>
		static void Recover(DateTime now, int rate, int max, ref int point, ref int seconds, ref DateTime? since)
		{
			if (rate <= 0)
			{
				return;
			}
			if (point < max)
			{
				DateTime start = since ?? now;
				int add = Math.Max(0, (int)((now - start).TotalSeconds / rate));
				point = Math.Min(max, point + add);
				since = start.AddSeconds(add * rate);
			}
			if (point >= max)
			{
				since = null;
				seconds = 0;
				return;
			}
			seconds = (max - point) * rate - (int)(now - since.Value).TotalSeconds;
		}
	}
}
