using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Miladex.Bfb.InAppPurchase;
using Network;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// One in-process server stand-in for the message tests, found by the game through BFB_SERVER_URL (and NetworkDefine.SetServerURL
	/// when another test already made NetworkDefine read its setting).
	/// </summary>
	public sealed class MessageServerFixture : IDisposable
	{
		public readonly GameServer.Server Server;
		public readonly ConcurrentQueue<string> Requests = new ConcurrentQueue<string>();

		public MessageServerFixture()
		{
			string data = FindData();
			Server = new GameServer.Server(data);
			Server.Start(0);
			Server.Log = line => Requests.Enqueue(line);
			Environment.SetEnvironmentVariable("GAME_DATA_DIR", data);
			Environment.SetEnvironmentVariable(NetworkDefine.SETTING_SERVER_URL, Server.BaseUrl.TrimEnd('/'));
			NetworkDefine.SetServerURL(Server.BaseUrl);
		}

		static string FindData()
		{
			for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
			{
				if (File.Exists(Path.Combine(dir.FullName, "Game.sln")))
				{
					return Path.Combine(dir.FullName, "data");
				}
			}
			throw new DirectoryNotFoundException("data/");
		}

		public void Dispose()
		{
			Server.Stop();
		}
	}

	/// <summary>
	/// The messages that no scene of the first commit sends: each sent as a caller would (constructor, Send) through NetworkManager
	/// to the server stand-in, frames run until its callback came; the request, the reply fields and the server's state checked.
	/// </summary>
	public class MessageTests : IClassFixture<MessageServerFixture>, IDisposable
	{
		static readonly PropertyInfo StatusProperty = typeof(Message).GetProperty("StatusCode", BindingFlags.Instance | BindingFlags.NonPublic);

		readonly MessageServerFixture fixture;
		readonly GameServer.Server server;
		readonly GameServer.Player me;

		public MessageTests(MessageServerFixture fixture)
		{
			this.fixture = fixture;
			server = fixture.Server;
			EngineLoop.Reset();
			// the replies' UserData reads the master tables (its uniform's items) as the game has them after the title screen
			DataBase.DataDefine.IsUseLocal = true;
			NetworkDefine.SetServerURL(server.BaseUrl);
			me = NewUser("me");
			NetworkManager.Instance.StartSession(me.SessionId);
			while (fixture.Requests.TryDequeue(out _)) { }
		}

		public void Dispose()
		{
			DataBase.DataDefine.IsUseLocal = false;
			EngineLoop.Reset();
		}

		/// <summary>A user the server keeps, with a session (as login gives one).</summary>
		GameServer.Player NewUser(string club)
		{
			GameServer.Player player = server.State.Add(Guid.NewGuid().ToString());
			player.User.club_name = club;
			player.User.level = 1;
			player.User.domain_id = 1;
			player.User.max_footballer_cnt = 50;
			player.User.played_at = server.Now.ToString("yyyy-MM-dd HH:mm:ss");
			player.User.field_uniform_items = new GameServer.UniformItemSet { shirt_item_id = 1001, pants_item_id = 1002, socks_item_id = 1003, shoes_item_id = 1004 };
			player.User.keeper_uniform_items = new GameServer.UniformItemSet { shirt_item_id = 1101, pants_item_id = 1102, socks_item_id = 1103, shoes_item_id = 1104, gloves_item_id = 1105 };
			player.Team.user_id = player.Id;
			player.Team.formation_id = 1;
			server.State.StartSession(player);
			return player;
		}

		GameServer.OwnedFootballer GiveFootballer(GameServer.Player player, int pcId, int bonusPoint = 0)
		{
			long id = server.State.Players.SelectMany(p => p.Footballers).Select(f => f.id).DefaultIfEmpty(0).Max() + 1;
			var owned = new GameServer.OwnedFootballer { id = id, user_id = player.Id, footballer_type = 1, footballer_id = pcId, level = 1, kick = 50, saving = 30, bonus_point = bonusPoint };
			player.Footballers.Add(owned);
			return owned;
		}

		/// <summary>Sends the message and runs frames until its callback came.</summary>
		T Send<T>(T message) where T : Message
		{
			Assert.NotNull(message.Send());
			Assert.True(EngineLoop.RunUntil(() => message.IsDone, 300), message.GetType().Name + " got no answer");
			return message;
		}

		static StatusCode Status(Message message)
		{
			return (StatusCode)StatusProperty.GetValue(message);
		}

		/// <summary>The request line the server logged for the command (method, path and query, result code).</summary>
		string Request(string command)
		{
			return fixture.Requests.LastOrDefault(line => line.Contains("/api/v1/" + command + "?")) ?? "";
		}

		/// <summary>EAN-13 codes of this test run, with their check digit and with a wrong one.</summary>
		static int codes;
		readonly string barcode = Ean(490000000000L + System.Threading.Interlocked.Increment(ref codes), false);
		readonly string wrongBarcode = Ean(480000000000L + codes, true);

		static string Ean(long twelve, bool wrong)
		{
			string digits = twelve.ToString("D12");
			int sum = 0;
			for (int i = 0; i < 12; i++) sum += (digits[i] - '0') * (i % 2 == 0 ? 1 : 3);
			int check = (10 - sum % 10) % 10;
			return digits + (wrong ? (check + 1) % 10 : check);
		}

		static bool Done(Message message)
		{
			return true;
		}

		// ---- barcodes ----

		[Fact]
		public void CheckBarcodeIdAnswersAValidCodeAndRefusesAWrongCheckDigit()
		{
			var check = Send(new MessageCheckBarcodeId(Done, barcode, 1));
			Assert.Contains("check_barcode_id?client_type=2&client_version=20034&code=" + barcode + "&is_check_digit=1", Request("check_barcode_id"));
			Assert.True(check.IsSuccess);
			Assert.False(check.IsExist);
			Assert.False(check.IsAward);
			Assert.Equal(0, check.Award_footballer_id);

			// a code barcode_awards names gives its award footballer
			var award = Send(new MessageCheckBarcodeId(Done, "4901234567894", 1));
			Assert.True(award.IsAward);
			Assert.Equal(107, award.Award_footballer_id);

			var wrong = Send(new MessageCheckBarcodeId(Done, wrongBarcode, 1));
			Assert.False(wrong.IsSuccess);
			Assert.True(wrong.IsInvalidBarcode);
			Assert.Equal(StatusCode.INVALID_BARCODE, Status(wrong));
		}

		[Fact]
		public void CreateBarcodeFootballerPutsItInTheTeamAndRefusesTheSameCodeTwice()
		{
			var create = Send(new MessageCreateBarcodeFootballer(Done, barcode, false, null));
			Assert.True(create.IsSuccess);
			Assert.True(create.IsCreated);
			Assert.Equal(barcode, create.BarcodeFootballer.code);
			Assert.Equal(OwnedFootballerType.Barcode, create.OwnedFootballer.footballer_type);
			Assert.Equal(create.BarcodeFootballer.id, create.OwnedFootballer.footballer_id);
			Assert.Equal(me.Id, create.UserData.id);

			GameServer.OwnedFootballer owned = Assert.Single(me.Footballers);
			Assert.Equal(create.OwnedFootballer.id, owned.id);
			Assert.Equal(create.BarcodeFootballer.kick, owned.kick);
			Assert.True(me.Team.user_footballer_id1 == owned.id || me.Team.user_footballer_id_keeper == owned.id);
			Assert.True(create.TeamData.user_footballer_id1 == owned.id || create.TeamData.user_footballer_id_keeper == owned.id);

			var check = Send(new MessageCheckBarcodeId(Done, barcode, 1));
			Assert.True(check.IsExist);

			var made = Send(new MessageGetBarcodeFootballers(Done, new[] { create.BarcodeFootballer.id }));
			Assert.Equal(barcode, made.BarcodeFootballers[create.BarcodeFootballer.id].code);

			var again = Send(new MessageCreateBarcodeFootballer(Done, barcode, false, null));
			Assert.False(again.IsSuccess);
			Assert.True(again.IsHasSameBarcodeFootballer);
			Assert.Equal(owned.id, again.SameFootballerId);
			Assert.Single(me.Footballers);

			var invalid = Send(new MessageCreateBarcodeFootballer(Done, "49O1", false, null));
			Assert.Equal(StatusCode.INVALID_BARCODE, Status(invalid));
		}

		[Fact]
		public void CreateBarcodeFootballerWithAFullBoxIsRefused()
		{
			me.User.max_footballer_cnt = 1;
			GiveFootballer(me, 1);
			var create = Send(new MessageCreateBarcodeFootballer(Done, "12345670", false, null));
			Assert.False(create.IsSuccess);
			Assert.True(create.IsTooManyUserFootballers);
			Assert.Single(me.Footballers);
		}

		// ---- spread, user list, device, campaigns ----

		[Fact]
		public void SpreadResultRewardsOncePerDayThenAnswersAlreadySpread()
		{
			var spread = Send(new MessageSpreadResult(2, Done));
			Assert.True(spread.IsSuccess);
			string tomorrow = server.Now.Date.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss");
			Assert.Equal(tomorrow, spread.ReleaseTime);
			Assert.True(spread.BonusItems.isBonus);
			Assert.Equal(new[] { 2001 }, spread.BonusItems.item_id);
			Assert.Equal(new[] { 1 }, spread.BonusItems.item_amount);
			Assert.Equal(1, me.Items[2001]);
			Assert.Equal(me.Id, spread.MyData.id);
			Assert.True(me.SpreadReleases.ContainsKey(2));

			var again = Send(new MessageSpreadResult(2, Done));
			Assert.False(again.IsSuccess);
			Assert.True(again.IsAlreadySpread);
			Assert.Equal(tomorrow, again.ReleaseTime);
			Assert.Equal(1, me.Items[2001]);
		}

		[Fact]
		public void GetUserListAnswersTheDomainsAndTheClub()
		{
			var list = Send(new MessageGetUserList(Done));
			Assert.True(list.IsSuccess);
			Assert.Equal(new[] { 1 }, list.DomainIDList);
			UserData user = Assert.Single(list.UserList);
			Assert.Equal(me.Id, user.id);
			Assert.Equal("me", user.club_name);
		}

		[Fact]
		public void SaveUserActiveDomainMakesAKnownDomainActiveAndRefusesAnUnknownOne()
		{
			server.Masters.Put("master_domains", "9,id,domain_number,division_id,image_id\n1,1,1,1,domain_01\n1,2,2,1,domain_02\n");
			try
			{
				var save = Send(new MessageSaveUserAtiveDomain(2, Done));
				Assert.True(save.IsSuccess);
				Assert.Equal(2, me.User.domain_id);

				var unknown = Send(new MessageSaveUserAtiveDomain(9, Done));
				Assert.False(unknown.IsSuccess);
				Assert.Equal(StatusCode.INVALID_REQUEST_PARAMETER, Status(unknown));
				Assert.Equal(2, me.User.domain_id);
			}
			finally
			{
				server.Masters.Put("master_domains", "9,id,domain_number,division_id,image_id\n1,1,1,1,domain_01\n");
			}
		}

		// The barcode input of the device model the user logged in with (device_models): a model not listed reads it by camera (0),
		// a listed model without a rear camera types it in (1).
		[Fact]
		public void GetDeviceModelInfoAnswersTheModelLoggedInWith()
		{
			server.State.Rebind(me, NetworkManager.Instance.Uiid);
			Assert.Equal(0, BarcodeInputAfterLogin());
			UnityEngine.SystemInfo.deviceModel = "KFTT";
			try
			{
				Assert.Equal(1, BarcodeInputAfterLogin());
			}
			finally
			{
				UnityEngine.SystemInfo.deviceModel = "stand-in";
			}
		}

		int BarcodeInputAfterLogin()
		{
			var login = Send(new MessageLogin(Done));
			Assert.True(login.IsSuccess);
			NetworkManager.Instance.StartSession(login.SessionId);
			var info = Send(new MessageGetDeviceModelInfo(Done));
			Assert.True(info.IsSuccess);
			return Assert.Single(info.m_deviceModelInfo.Values).barcode_input_type;
		}

		[Fact]
		public void GetCampaignActivitiesAnswersTheCampaignsUsed()
		{
			me.CampaignUses[3] = 2;
			var activities = Send(new Miladex.Bfb.Network.MessageGetCampaignActivities(Done));
			Assert.True(activities.IsSuccess);
			Assert.Equal(Miladex.Bfb.Network.MessageGetCampaignActivities.Result.Success, activities.ResultCode);
			var activity = Assert.Single(activities.Response.campaign_activities);
			Assert.Equal(3, activity.campaign_id);
			Assert.Equal(2, activity.used_count);
		}

		[Fact]
		public void GetCampaignGachaPlayHistoriesAnswersThePlays()
		{
			var played = new DateTime(2024, 5, 6, 7, 8, 9);
			me.Gacha.LastPlayed[4] = played;
			var histories = Send(new MessageGetCampaignGachaPlayHistories(Done));
			Assert.Contains("&is_campaign=1", Request("get_gacha_play_histories"));
			Assert.True(histories.IsSuccess);
			Assert.Equal("2024-05-06 07:08:09", histories.GachaHistories[4].played_at);
		}

		// ---- friend match, cup and legend helpers ----

		[Fact]
		public void GetFriendMatchOpponentAnswersTheOtherClubAndRefusesAnUnknownUser()
		{
			GameServer.Player other = NewUser("other");
			GameServer.OwnedFootballer owned = GiveFootballer(other, 1);
			other.Team.user_footballer_id1 = owned.id;

			var opponent = Send(new MessageGetFriendMatchOpponent(other.Id, Done));
			Assert.Contains("&user_id=" + other.Id, Request("get_friend_match_opponents"));
			Assert.True(opponent.IsSuccess);
			Assert.Equal("other", opponent.Opponent.user.club_name);
			Assert.Equal(owned.id, opponent.Opponent.user_team.user_footballer_id1);
			Assert.Equal(owned.id, opponent.Opponent.userFootballers[owned.id].id);

			var unknown = Send(new MessageGetFriendMatchOpponent(99999, Done));
			Assert.False(unknown.IsSuccess);
			Assert.Equal(StatusCode.USER_NOT_FOUND, Status(unknown));
		}

		[Fact]
		public void CupHelperSettingIsSavedAndReadBack()
		{
			GameServer.Player friend = NewUser("friend");
			var data = new MessageSaveCupHelperSetting.SaveHelperSettingData { manual_mode = 1, cup_helper_user_id_1 = friend.Id };
			var save = Send(new MessageSaveCupHelperSetting(data, Done));
			Assert.Equal(StatusCode.Success, save.status_Code);
			Assert.Equal(1, me.CupHelpers.ManualMode);
			Assert.Equal(friend.Id, me.CupHelpers.UserIds[0]);

			var get = Send(new MessageGetUserCupHelperSetting(Done));
			Assert.True(get.IsSuccess);
			Assert.Equal(me.Id, get.cupHelperSettingData.user_id);
			Assert.Equal(1, get.cupHelperSettingData.manual_mode);
			Assert.Equal(friend.Id, get.cupHelperSettingData.cup_helper_user_id_1);
			Assert.Equal(0, get.cupHelperSettingData.cup_helper_user_id_2);

			var self = Send(new MessageSaveCupHelperSetting(new MessageSaveCupHelperSetting.SaveHelperSettingData { cup_helper_user_id_1 = me.Id }, Done));
			Assert.Equal(StatusCode.INVALID_REQUEST_PARAMETER, self.status_Code);
			Assert.Equal(friend.Id, me.CupHelpers.UserIds[0]);
		}

		[Fact]
		public void CupHelperFootballerIsSavedAndOffersItAsACandidate()
		{
			GameServer.OwnedFootballer first = GiveFootballer(me, 1);
			GameServer.OwnedFootballer second = GiveFootballer(me, 2);
			var save = Send(new MessageUserSaveCupHelperFootballer(second.id, Done));
			Assert.Equal(StatusCode.Success, save.status_Code);
			Assert.Equal(0, first.is_cup_helper);
			Assert.Equal(1, second.is_cup_helper);

			var unknown = Send(new MessageUserSaveCupHelperFootballer(987654, Done));
			Assert.Equal(StatusCode.USER_FOOTBALLER_NOT_FOUND, unknown.status_Code);
			Assert.Equal(1, second.is_cup_helper);

			// a friend asks for candidates: the saved footballer is one; another user's are not
			GameServer.Player other = NewUser("other");
			GameServer.OwnedFootballer stranger = GiveFootballer(NewUser("stranger"), 3);
			stranger.is_cup_helper = 1;
			server.State.Friendships.Befriend(me.Id, other.Id, DateTime.Now);
			NetworkManager.Instance.StartSession(other.SessionId);
			var candidates = Send(new MessageGetCupHelperCandidates(Done, 10, 0));
			Assert.Contains("&limit=10&offset=0", Request("get_cup_helper_candidates"));
			Assert.True(candidates.IsSuccess);
			var candidate = Assert.Single(candidates.CupHelperList);
			Assert.Equal(me.Id, candidate.user.id);
			Assert.Equal(second.id, candidate.user_footballer.id);
			Assert.Equal(OwnedFootballerType.Pc, candidate.footballer_type);
			Assert.Equal(2, candidate.footballer_id);
			Assert.Equal(candidates.CupHelperList.Count, candidates.TotalCount);
		}

		[Fact]
		public void LegendHelperSettingIsSavedAndReadBack()
		{
			GameServer.Player friend = NewUser("friend");
			var data = new MessageSaveLegendHelperSetting.SaveHelperSettingData { manual_mode = 1, legend_helper_user_id_2 = friend.Id };
			var save = Send(new MessageSaveLegendHelperSetting(data, Done));
			Assert.Equal(StatusCode.Success, save.status_Code);

			var get = Send(new MessageGetUserLegendHelperSetting(Done));
			Assert.True(get.IsSuccess);
			Assert.Equal(me.Id, get.legendHelperSettingData.user_id);
			Assert.Equal(1, get.legendHelperSettingData.manual_mode);
			Assert.Equal(0, get.legendHelperSettingData.legend_helper_user_id_1);
			Assert.Equal(friend.Id, get.legendHelperSettingData.legend_helper_user_id_2);

			var unknown = Send(new MessageSaveLegendHelperSetting(new MessageSaveLegendHelperSetting.SaveHelperSettingData { legend_helper_user_id_1 = 99999 }, Done));
			Assert.Equal(StatusCode.INVALID_REQUEST_PARAMETER, unknown.status_Code);
		}

		[Fact]
		public void LegendHelperFootballerIsSavedAndReadByOthers()
		{
			GameServer.Player friend = NewUser("friend");
			GameServer.OwnedFootballer helper = GiveFootballer(friend, 3);
			NetworkManager.Instance.StartSession(friend.SessionId);
			var save = Send(new MessageUserSaveLegendHelperFootballer(helper.id, Done));
			Assert.Equal(StatusCode.Success, save.status_Code);
			Assert.Equal(1, helper.is_legend_helper);

			NetworkManager.Instance.StartSession(me.SessionId);
			var get = Send(new MessageGetUserLegendHelperFootballer(new List<int> { friend.Id, me.Id }, Done));
			Assert.Contains("&user_id=" + friend.Id + "," + me.Id, Request("get_user_legend_helper_footballer"));
			Assert.True(get.IsSuccess);
			var entry = Assert.Single(get.LegendHelperList);
			Assert.Equal(friend.Id, entry.user.id);
			Assert.Equal(helper.id, entry.user_footballer.id);
			Assert.Equal(OwnedFootballerType.Pc, entry.footballer_type);
			Assert.Equal(3, entry.footballer_id);
		}

		// ---- night cup: schedule 1 held 2023-06-10 20:00-22:00, schedule 2 a week later (data/master/night_cup_schedules.csv) ----

		static readonly DateTime NightCupOpen = new DateTime(2023, 6, 10, 20, 30, 0);
		static readonly DateTime NightCupOver = new DateTime(2023, 6, 10, 22, 0, 0);

		/// <summary>Runs the body at the server time given by the clock, then gives the server back its own clock.</summary>
		void AtNight(Func<DateTime> clock, Action body)
		{
			Func<DateTime> own = server.Clock;
			server.Clock = clock;
			try
			{
				body();
			}
			finally
			{
				server.Clock = own;
			}
		}

		/// <summary>
		/// Registers just these users for night cup 1 (the shared server's users of other tests leave the night cups); the user
		/// signs up the day before, as the team screen does.
		/// </summary>
		void EnterNightCup(params GameServer.Player[] players)
		{
			foreach (GameServer.Player player in server.State.Players)
			{
				player.NightCup = new GameServer.NightCupRecord();
			}
			foreach (GameServer.Player player in players.Where(p => p != me))
			{
				player.NightCup.Registered.Add(1);
			}
			AtNight(() => NightCupOpen.AddDays(-1), () => Assert.True(SignUpForNightCup().IsSuccess));
		}

		MessageSaveNightCupUserTeam SignUpForNightCup()
		{
			if (!me.Formations.Contains(1))
			{
				me.Formations.Add(1);
			}
			return Send(new MessageSaveNightCupUserTeam(Done, new TeamData { formation_id = 1 }));
		}

		// The sign-up is for the next night cup to open: while night cup 1 is open it registers for night cup 2; after the last
		// one there is none to join.
		[Fact]
		public void NightCupSignUpIsForTheNextNightCup()
		{
			DateTime now = NightCupOpen;
			AtNight(() => now, () =>
			{
				Assert.True(SignUpForNightCup().IsSuccess);
				Assert.Equal(new[] { 2 }, me.NightCup.Registered);

				now = new DateTime(2031, 1, 1);
				Assert.Equal(StatusCode.CANNOT_JOIN_REGISTRATION_CUP_MATCH, SignUpForNightCup().status_Code);
			});
		}

		[Fact]
		public void NightCupCalculatedFlagsAreSetOnceTheNightCupIsOver()
		{
			DateTime now = NightCupOpen;
			AtNight(() => now, () =>
			{
				var info = Send(new MessageGetNightCupInfo(Done));
				Assert.Equal(1, info.InfoData.current_night_cup_schedule_id);
				Assert.Equal(2, info.InfoData.next_night_cup_schedule_id);

				var open = Send(new MessageGetNightCupCalculatedFlags(1, Done));
				Assert.Contains("get_night_cup_calculated_flags?client_type=2&client_version=20034&night_cup_schedule_id=1", Request("get_night_cup_calculated_flags"));
				Assert.True(open.IsSuccess);
				Assert.False(open.Flags);

				now = NightCupOver;
				var over = Send(new MessageGetNightCupCalculatedFlags(1, Done));
				Assert.True(over.Flags);
				Assert.False(Send(new MessageGetNightCupCalculatedFlags(2, Done)).Flags);
			});
		}

		[Fact]
		public void NightCupMatchOpponentIsAnotherClubOfTheGroupAndRefusesWhenNotOpenOrNotJoined()
		{
			GameServer.Player first = NewUser("first");
			GameServer.Player second = NewUser("second");
			GameServer.OwnedFootballer owned = GiveFootballer(first, 1);
			first.Team.user_footballer_id1 = owned.id;
			EnterNightCup(me, first, second);
			AtNight(() => NightCupOpen, () =>
			{
				var opponent = Send(new MessageGetNightCupMatchOpponent(1, Done));
				Assert.Contains("get_night_cup_match_opponent?client_type=2&client_version=20034&night_cup_schedule_id=1", Request("get_night_cup_match_opponent"));
				Assert.True(opponent.IsSuccess);
				Assert.Equal("first", opponent.Opponent.user.club_name);
				Assert.Equal(owned.id, opponent.Opponent.userFootballers[owned.id].id);
				Assert.Equal(1, me.NightCup.Entries[1].group_no);
				Assert.Equal(me.NightCup.Entries[1].group_no, second.NightCup.Entries[1].group_no);

				// after a win the next club of the group, and the user's own standing
				me.NightCup.Entries[1].win = 1;
				me.NightCup.Entries[1].goal_diff = 2;
				var next = Send(new MessageGetNightCupMatchOpponent(1, Done));
				Assert.Equal("second", next.Opponent.user.club_name);
				Assert.Equal(1, next.Rank);
				Assert.Equal(1, next.WinCount);
				Assert.Equal(0, next.LoseCount);
				Assert.Equal(2, next.ScoreDiff);

				var notOpen = Send(new MessageGetNightCupMatchOpponent(2, Done));
				Assert.False(notOpen.IsSuccess);
				Assert.True(notOpen.IsCupNotOpen);
				Assert.Equal(StatusCode.CUP_NOT_OPEN, Status(notOpen));

				NetworkManager.Instance.StartSession(NewUser("outsider").SessionId);
				var notJoined = Send(new MessageGetNightCupMatchOpponent(1, Done));
				Assert.True(notJoined.IsNotJoinedCup);
				Assert.Equal(StatusCode.USER_NOT_JOINED_CUP, Status(notJoined));
			});
		}

		[Fact]
		public void NightCupRankUsersResultsAndResultViewedAnswerTheUsersGroup()
		{
			GameServer.Player rival = NewUser("rival");
			EnterNightCup(me, rival);
			AtNight(() => NightCupOpen, () => Send(new MessageGetNightCupInfo(Done)));
			rival.NightCup.Entries[1].win = 2;
			me.NightCup.Entries[1].draw = 1;
			me.NightCup.Entries[1].lose = 1;

			AtNight(() => NightCupOver, () =>
			{
				var rank = Send(new MessageGetNightCupRankUsers(1, Done));
				Assert.Contains("get_night_cup_rank_users?client_type=2&client_version=20034&night_cup_schedule_id=1", Request("get_night_cup_rank_users"));
				Assert.Equal(new[] { "rival", "me" }, rank.RankingList.Select(r => r.user.club_name).ToArray());
				Assert.Equal(new[] { 1, 2 }, rank.RankingList.Select(r => r.phase_ranking).ToArray());
				NightCupResultInfo mine = rank.RankingList[1].info;
				Assert.Equal(me.Id, mine.user_id);
				Assert.Equal(1, mine.win_point);
				Assert.Equal(NightCupResultInfo.PASSED.LOSE, mine.passed);
				Assert.Equal(NightCupResultInfo.PASSED.WIN, rank.RankingList[0].info.passed);
				Assert.Empty(Send(new MessageGetNightCupRankUsers(2, Done)).RankingList);

				var results = Send(new MessageGetUserNightCupResults(Done));
				NightCupResultInfo result = Assert.Single(results.UserNightCupResultList);
				Assert.Equal(1, result.cup_number);
				Assert.Equal(2, result.ranking);
				Assert.Equal(1, result.lose_cnt);
				Assert.False(result.result_viewed);

				var viewed = Send(new MessageSaveNightCupResultViewed(1, Done));
				Assert.True(viewed.IsSuccess);
				Assert.Contains("POST /api/v1/save_night_cup_result_viewed?", Request("save_night_cup_result_viewed"));
				Assert.True(me.NightCup.Entries[1].result_viewed);
				Assert.True(Assert.Single(Send(new MessageGetUserNightCupResults(Done)).UserNightCupResultList).result_viewed);

				var notJoined = Send(new MessageSaveNightCupResultViewed(2, Done));
				Assert.False(notJoined.IsSuccess);
				Assert.Equal(StatusCode.USER_NOT_JOINED_CUP, Status(notJoined));
			});
		}

		[Fact]
		public void GetNightCupUserTeamAnswersTheTeamFootballersAndFormations()
		{
			GameServer.OwnedFootballer owned = GiveFootballer(me, 1);
			me.Team.user_footballer_id1 = owned.id;
			me.Formations.Add(1);
			var team = Send(new MessageGetNightCupUserTeam(Done));
			Assert.True(team.IsSuccess);
			Assert.Equal(owned.id, team.TeamData.user_footballer_id1);
			Assert.Equal(owned.id, team.OwnedFootballers[owned.id].id);
			Assert.Equal(new List<int> { 1 }, team.Formations);
		}

		// ---- legend viewed, bonus points ----

		[Fact]
		public void LegendEntryAndResultViewedAreSavedOnce()
		{
			var entry = Send(new MessageSaveLegendEntryViewed(Done, 7));
			Assert.True(entry.IsSuccess);
			Assert.False(entry.IsEntryViewed);
			Assert.Contains(7, me.LegendEntriesViewed);
			var entryAgain = Send(new MessageSaveLegendEntryViewed(Done, 7));
			Assert.True(entryAgain.IsEntryViewed);
			Assert.Equal(StatusCode.LEGEND_ENTRY_VIEWED, Status(entryAgain));

			var result = Send(new MessageSaveLegendResultViewed(7, Done));
			Assert.True(result.IsSuccess);
			Assert.False(result.IsResultViewed);
			Assert.Contains(7, me.LegendResultsViewed);
			var resultAgain = Send(new MessageSaveLegendResultViewed(7, Done));
			Assert.True(resultAgain.IsResultViewed);
		}

		[Fact]
		public void SaveSelfTrainingStateAssignsTheBonusPoints()
		{
			GameServer.OwnedFootballer owned = GiveFootballer(me, 1, bonusPoint: 5);
			var param = new MessageSaveSelfTrainingState.SendParameter { user_footballer_id = (int)owned.id, kick = 2, saving = 1 };
			var save = Send(new MessageSaveSelfTrainingState(Done, param));
			Assert.True(save.IsSuccess);
			Assert.Equal(52, owned.kick);
			Assert.Equal(31, owned.saving);
			Assert.Equal(2, owned.bonus_point);
			Assert.Equal(owned.id, save.OwnedFootballer.id);
			Assert.Equal(2, save.OwnedFootballer.bonus_point);
			Assert.Equal(me.Id, save.MyData.id);

			var tooMany = Send(new MessageSaveSelfTrainingState(Done, new MessageSaveSelfTrainingState.SendParameter { user_footballer_id = (int)owned.id, speed = 3 }));
			Assert.False(tooMany.IsSuccess);
			Assert.Equal(StatusCode.NOT_ENOUGH_BONUS_POINT, Status(tooMany));
			Assert.Equal(2, owned.bonus_point);
		}

		// ---- store purchases: unpaid unless the billing stand-in approved the payment ----

		/// <summary>Asks the billing stand-in for a payment of the product; the receipt when it was paid, else null.</summary>
		static string Pay(string product)
		{
			IapManager iap = IapManager.Instance;
			iap.PrepareProducts(new[] { product });
			iap.EnableTransactionEvents();
			string receipt = null;
			bool failed = false;
			EventHandler<IapManager.PurchasedEventArgs> paid = (sender, e) => receipt = IapManager.StringFromBytes(e.TransactionReceipt);
			EventHandler<IapManager.PurchaseFailedEventArgs> fail = (sender, e) => failed = true;
			iap.Purchased += paid;
			iap.PurchaseFailed += fail;
			var request = iap.WaitForProductsAndRequestPayment(product, 1, "user", null, null);
			while (request.MoveNext()) { }
			iap.Purchased -= paid;
			iap.PurchaseFailed -= fail;
			Assert.True(receipt != null || failed);
			return receipt;
		}

		[Fact]
		public void PurchaseStateGrantsNothingForAnUnpaidPayment()
		{
			IapManager.TestReset();
			Assert.Null(Pay("bfbpoint_100"));

			var state = Send(new MessagePurchaseShopBFBPointState(Done, new MessagePurchaseShopBFBPointState.SendParameter { user_id = me.Id, receipt = "receipt-txn-000001" }));
			Assert.False(state.IsSuccess);
			Assert.Equal(StatusCode.APP_STORE_RECEIPT_VERIFICATOIN_ERROR, Status(state));
			Assert.Equal(0, me.User.money);

			var ios = Send(new MessageIapIosPurchaseMoney(Done, me.Id, "user", "txn-000001", MessageIapIosPurchaseMoney.ReceiptType.Transaction, "receipt-txn-000001", DateTimeOffset.UtcNow));
			Assert.True(ios.ErrorVerification);
			Assert.Equal(0, me.User.money);
		}

		[Fact]
		public void PurchaseStateGrantsAPaymentTheBillingStandInApprovedOnce()
		{
			IapManager.TestReset();
			IapManager.TestApproveNextPayment("bfbpoint_100");
			string receipt = Pay("bfbpoint_100");
			Assert.NotNull(receipt);
			// the store's own record of the paid purchase, which its receipt verification answers from
			server.State.StoreReceipts[receipt] = "bfbpoint_100";

			var ios = Send(new MessageIapIosPurchaseMoney(Done, me.Id, "user", "txn-000001", MessageIapIosPurchaseMoney.ReceiptType.Transaction, receipt, DateTimeOffset.UtcNow));
			Assert.True(ios.IsSuccess);
			Assert.Equal(MessageIapIosPurchaseMoney.Result.Success, ios.ResultCode);
			Assert.Equal(100, ios.Money);
			Assert.Equal(me.Id, ios.UserID);
			Assert.Equal(100, me.User.money);

			var again = Send(new MessagePurchaseShopBFBPointState(Done, new MessagePurchaseShopBFBPointState.SendParameter { user_id = me.Id, receipt = receipt }));
			Assert.True(again.IsSuccess);
			Assert.Equal(StatusCode.ALREADY_PURCHASED, Status(again));
			Assert.Equal(100, again.Money);
			Assert.Equal(100, me.User.money);
		}

		[Fact]
		public void PurchaseStatusAndroidAnswersPurchasedOnlyForAPaidProduct()
		{
			IapManager.TestReset();
			Assert.Null(Pay("bfbpoint_500"));
			IapManager.TestApproveNextPayment("bfbpoint_1000");
			string receipt = Pay("bfbpoint_1000");
			Assert.NotNull(receipt);
			string earlier;
			bool hadEarlier = server.State.StoreReceipts.TryGetValue(receipt, out earlier);
			// the store's own record of the paid purchase, which the server answers the status from
			server.State.StoreReceipts[receipt] = "bfbpoint_1000";
			try
			{
				var purchases = new List<GooglePurchase>
				{
					new GooglePurchase { productId = "jp.bfb.bfbpoint_500", developerPayload = "payload-500", purchaseState = GooglePurchase.GooglePurchaseState.CANCELED },
					new GooglePurchase { productId = "jp.bfb.bfbpoint_1000", developerPayload = "payload-1000", purchaseState = GooglePurchase.GooglePurchaseState.PURCHASED },
				};
				var status = Send(new MessageGetPurchaseStatusAndroid(Done, purchases));
				Assert.True(status.IsSuccess);
				Assert.Contains("/api/v1/get_purchase_status_android?", Request("get_purchase_status_android"));
				Assert.Equal(2, status.m_pPurchaseStatusList.Count);
				var byProduct = status.m_pPurchaseStatusList.ToDictionary(s => s.m_strProductID, s => s.m_nStatus);
				Assert.Equal((int)GooglePurchase.GooglePurchaseState.CANCELED, byProduct["bfbpoint_500"]);
				Assert.Equal((int)GooglePurchase.GooglePurchaseState.PURCHASED, byProduct["bfbpoint_1000"]);
			}
			finally
			{
				// the other purchase tests expect the record as they left it
				if (hadEarlier) server.State.StoreReceipts[receipt] = earlier; else server.State.StoreReceipts.Remove(receipt);
			}
		}
	}
}
