/*
 * Converts the footballer list in an extract-skill-ball response into a dictionary keyed by each
 * footballer's id.
 */
using System.Collections.Generic;

namespace Miladex.Bfb.Network
{
	public static class ResponseExtractSkillBallExtensions
	{
		public static Dictionary<long, OwnedFootballerData> OwnedFootballers(this ResponseExtractSkillBall response)
		{
			var userFootballersSrc = response.user_footballers;
			// Capacity is preset to the list count. A repeated id makes Add throw, and a null list
			// fails when Count is read.
			var userFootballers = new Dictionary<long, OwnedFootballerData>(userFootballersSrc.Count);
			foreach (var srcItem in userFootballersSrc)
			{
				userFootballers.Add(srcItem.id, srcItem);
			}
			return userFootballers;
		}
	}
}
