/*
 * Returns the first seven characters of a tournament room's hash value, uppercased. Values shorter
 * than seven characters make Substring throw.
 */
namespace Miladex.Bfb.Network
{
	public static class ResponseGetRealtimeMatchTournamentInfoExtensions
	{
		public static string TruncatedRoomHashValue(this ResponseGetRealtimeMatchTournamentInfo response)
		{
			return response.room_hash_value.ToUpper().Substring(0, 7);
		}
	}
}
