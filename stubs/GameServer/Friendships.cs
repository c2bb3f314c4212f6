// Game server stand-in: who is whose friend, who proposed to whom, who greeted whom on which day, and the activity each user
// was told of. The one place the server keeps friendship state (GameState.Friendships); commands in Commands/Friends.cs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace GameServer
{
	public sealed class Friendships
	{
		/// <summary>Friendships by the pair (lower id, higher id) -> when they became friends.</summary>
		readonly Dictionary<(int, int), DateTime> friends = new Dictionary<(int, int), DateTime>();

		/// <summary>Proposals by (proposer, target) -> when proposed.</summary>
		readonly Dictionary<(int, int), DateTime> proposals = new Dictionary<(int, int), DateTime>();

		/// <summary>Greetings by (sender, receiver) -> the server's day of the last one.</summary>
		readonly Dictionary<(int, int), DateTime> greetings = new Dictionary<(int, int), DateTime>();

		/// <summary>What each user was told of (get_activity), oldest first.</summary>
		readonly List<Activity> activities = new List<Activity>();

		public sealed class Activity
		{
			public int Id;
			public int ToUserId;
			public int FromUserId;
			public string Message;
			public DateTime CreatedAt;
		}

		static (int, int) Pair(int a, int b)
		{
			return a < b ? (a, b) : (b, a);
		}

		public bool AreFriends(int a, int b)
		{
			return friends.ContainsKey(Pair(a, b));
		}

		public bool Proposed(int from, int to)
		{
			return proposals.ContainsKey((from, to));
		}

		/// <summary>The user's friends, with when each friendship began, oldest first.</summary>
		public IEnumerable<KeyValuePair<int, DateTime>> FriendsOf(int userId)
		{
			return friends.Where(f => f.Key.Item1 == userId || f.Key.Item2 == userId).OrderBy(f => f.Value)
				.Select(f => new KeyValuePair<int, DateTime>(f.Key.Item1 == userId ? f.Key.Item2 : f.Key.Item1, f.Value));
		}

		/// <summary>Users the user proposed to (inviting), with when.</summary>
		public IEnumerable<KeyValuePair<int, DateTime>> ProposedBy(int userId)
		{
			return proposals.Where(p => p.Key.Item1 == userId).OrderBy(p => p.Value).Select(p => new KeyValuePair<int, DateTime>(p.Key.Item2, p.Value));
		}

		/// <summary>Users who proposed to the user (invited), with when.</summary>
		public IEnumerable<KeyValuePair<int, DateTime>> ProposedTo(int userId)
		{
			return proposals.Where(p => p.Key.Item2 == userId).OrderBy(p => p.Value).Select(p => new KeyValuePair<int, DateTime>(p.Key.Item1, p.Value));
		}

		public void Propose(int from, int to, DateTime now)
		{
			proposals[(from, to)] = now;
		}

		public bool Withdraw(int from, int to)
		{
			return proposals.Remove((from, to));
		}

		/// <summary>Makes the two friends (dropping proposals either way).</summary>
		public void Befriend(int a, int b, DateTime now)
		{
			proposals.Remove((a, b));
			proposals.Remove((b, a));
			friends[Pair(a, b)] = now;
		}

		public bool Unfriend(int a, int b)
		{
			greetings.Remove((a, b));
			greetings.Remove((b, a));
			return friends.Remove(Pair(a, b));
		}

		/// <summary>Whether the sender greeted the receiver on the day of now.</summary>
		public bool GreetedOn(int from, int to, DateTime now)
		{
			DateTime day;
			return greetings.TryGetValue((from, to), out day) && day == now.Date;
		}

		public void Greet(int from, int to, DateTime now)
		{
			greetings[(from, to)] = now.Date;
		}

		/// <summary>Friends the user greeted on the day of now.</summary>
		public IEnumerable<int> GreetedBy(int userId, DateTime now)
		{
			return greetings.Where(g => g.Key.Item1 == userId && g.Value == now.Date && AreFriends(g.Key.Item1, g.Key.Item2)).Select(g => g.Key.Item2);
		}

		public void Tell(int toUserId, int fromUserId, string message, DateTime now)
		{
			activities.Add(new Activity { Id = activities.Count + 1, ToUserId = toUserId, FromUserId = fromUserId, Message = message, CreatedAt = now });
		}

		/// <summary>What the user was told of, newest first.</summary>
		public IEnumerable<Activity> ActivitiesOf(int userId)
		{
			return activities.Where(a => a.ToUserId == userId).OrderByDescending(a => a.Id);
		}

		/// <summary>Writes the counts and id lists of UserData (friend_count, friend_list, greeted_list ...) from what is kept here.</summary>
		public void Refresh(UserData user, DateTime now)
		{
			int[] friendIds = FriendsOf(user.id).Select(f => f.Key).ToArray();
			int[] inviting = ProposedBy(user.id).Select(p => p.Key).ToArray();
			int[] invited = ProposedTo(user.id).Select(p => p.Key).ToArray();
			user.friend_count = friendIds.Length;
			user.friend_inviting_count = inviting.Length;
			user.friend_invited_count = invited.Length;
			user.friend_list = string.Join(",", friendIds);
			user.inviting_list = string.Join(",", inviting);
			user.invited_list = string.Join(",", invited);
			user.greeted_list = string.Join(",", GreetedBy(user.id, now));
		}

		public static string Time(DateTime time)
		{
			return time.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
		}
	}
}
