/*
 * Returns the first seven characters of a room's hash value, uppercased. Values shorter than seven
 * characters make Substring throw.
 */
namespace Miladex.Bfb.Network
{
	public static class ResponseGetRealtimeMatchRoomInfoExtensions
	{
		public static string TruncatedRoomHashValue(this ResponseGetRealtimeMatchRoomInfo response)
		{
			// Example: "ab12cd34ef" gives "AB12CD3".
			return response.room_hash_value.ToUpper().Substring(0, 7);
		}
	}
}
