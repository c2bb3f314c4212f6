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

		/// <summary>The team saved by save_realtime_match_user_team; null until then (Team stands in).</summary>
		public TeamData RealtimeTeam;
		/// <summary>The realtime match campaigns (master_realtime_match_campaign_schedules id) the user takes part in.</summary>
		public Dictionary<int, RealtimeCampaignRecord> RealtimeCampaigns = new Dictionary<int, RealtimeCampaignRecord>();

		/// <summary>Item id -> count; counts of 0 are dropped.</summary>
		public SortedDictionary<int, int> Items = new SortedDictionary<int, int>();

		/// <summary>The screens the user was sent to, as [to_id, scene_id] (save_access_history).</summary>
		public List<int[]> AccessHistory = new List<int[]>();

		/// <summary>The store's failed transactions the game reported (iap_save_failure_transaction), as their JSON bodies.</summary>
		public List<string> FailedTransactions = new List<string>();

		/// <summary>The user's gacha plays, draws and the players drawn that went to the inbox (Commands/Gacha.cs).</summary>
		public GachaRecord Gacha = new GachaRecord();

		/// <summary>The user's inbox entries and histories (Commands/Inbox.cs); its players are those of Gacha.Inbox.</summary>
		public BoxRecord Box = new BoxRecord();

		/// <summary>The cup and legend helper settings and the state the messages without a scene keep (Commands/Messages.cs).</summary>
		public HelperSetting CupHelpers = new HelperSetting();
		public HelperSetting LegendHelpers = new HelperSetting();
		public HashSet<int> LegendEntriesViewed = new HashSet<int>();
		public HashSet<int> LegendResultsViewed = new HashSet<int>();

		/// <summary>The user's legend entries, legend team and titles (Commands/Legend.cs).</summary>
		public LegendRecord Legend = new LegendRecord();

		/// <summary>The cups the user's team is registered for and the user's cup entries (Commands/Cup.cs).</summary>
		public CupRecord Cup = new CupRecord();

		/// <summary>The night cups the user's team is registered for and the user's night-cup entries (Commands/NightCup.cs).</summary>
		public NightCupRecord NightCup = new NightCupRecord();

		/// <summary>spread_result: target id -> when the next spread may be rewarded.</summary>
		public Dictionary<int, DateTime> SpreadReleases = new Dictionary<int, DateTime>();

		/// <summary>Campaign id -> times the user used it (get_campaign_activities).</summary>
		public SortedDictionary<int, int> CampaignUses = new SortedDictionary<int, int>();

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
