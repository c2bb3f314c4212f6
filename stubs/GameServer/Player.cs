// Game server stand-in: one user as the server keeps it (device uuid, session, login days, user data, team, footballers, items, emblems).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	public sealed class Player
	{
		public string Uuid;
		public string CyUuid;
		public string DeviceToken;
		public string DeviceModel;

		/// <summary>Made by create_dummy_user and not yet by sign_up.</summary>
		public bool IsDummy;

		public string SessionId;
		public string RoomSessionId = "";

		/// <summary>The server's day of the last login (or sign-up); a login on another day gets the login bonus.</summary>
		public DateTime? LastLoginDay;

		/// <summary>Days logged in (total_login_count).</summary>
		public int LoginDays;

		public int BlacklistType;

		/// <summary>Set by save_use_agreement2 (the age confirmation).</summary>
		public bool AgeConfirmed;

		public UserData User = new UserData();
		public TeamData Team = new TeamData();
		public List<OwnedFootballer> Footballers = new List<OwnedFootballer>();
		public List<int> Formations = new List<int>();
		public List<int> Emblems = new List<int>();

		/// <summary>Item id -> count; counts of 0 are dropped.</summary>
		public SortedDictionary<int, int> Items = new SortedDictionary<int, int>();

		public int Id { get { return User.id; } }

		public void AddItem(int itemId, int count)
		{
			int have;
			Items.TryGetValue(itemId, out have);
			have += count;
			if (have > 0)
			{
				Items[itemId] = have;
			}
			else
			{
				Items.Remove(itemId);
			}
		}

		public IEnumerable<ItemStack> ItemStacks()
		{
			return Items.Select(pair => new ItemStack { item_id = pair.Key, cnt = pair.Value });
		}
	}
}
