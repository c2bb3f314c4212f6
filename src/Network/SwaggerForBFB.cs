/*
 * Defines integer-backed enumerations for the Network namespace. Command pairs each request kind
 * with a snake_case string attached through UrlAttribute. ErrorType, SERVER_TYPE and
 * CLIENT_EDITION are small plain value sets. Command and ErrorType end with a Kind member whose
 * value equals the count of the members before it, so a loop from 0 up to, but not including, Kind
 * visits each one. Every value is written out explicitly, so adding a member anywhere but the end
 * means renumbering all later members and Kind.
 */
namespace Network
{
	/// <summary>
	/// The values run from 0 to 157 with no gaps, in the order written. Because the underlying type
	/// is int, a cast such as (int)Command.Login gives 5, and (Command)5 gives Login. A Command
	/// field that is never assigned holds 0, which is GetApplicationStatus, not a "none" value, so
	/// code cannot use the default to mean "no command chosen".
	/// </summary>
	public enum Command : int
	{
		[UrlAttribute("get_application_status")]
		GetApplicationStatus = 0,
		[UrlAttribute("get_master_versions")]
		GetMasterVersions = 1,
		[UrlAttribute("get_masters")]
		GetMasters = 2,
		[UrlAttribute("get_url_redirect")]
		GetURLRedirect = 3,
		[UrlAttribute("save_use_agreement")]
		SaveUseAgreement = 4,
		/// <summary>
		/// Login, SignUp and SignUpDummy sit together at 5 to 7. SignUpDummy's string starts with
		/// create rather than sign_up, so a string cannot be built from the member name; read it
		/// from the attribute.
		/// </summary>
		[UrlAttribute("login")]
		Login = 5,
		[UrlAttribute("sign_up")]
		SignUp = 6,
		[UrlAttribute("create_dummy_user")]
		SignUpDummy = 7,
		[UrlAttribute("get_user")]
		GetUser = 8,
		[UrlAttribute("save_user")]
		SaveUser = 9,
		[UrlAttribute("get_user_team")]
		GetUserTeam = 10,
		[UrlAttribute("save_user_team")]
		SaveUserTeam = 11,
		[UrlAttribute("get_barcode_footballers")]
		GetBarcodeFootballers = 12,
		[UrlAttribute("get_tactical_training_states")]
		GetTacticalTrainingStates = 13,
		[UrlAttribute("save_tactical_training_state")]
		SaveTacticalTrainingState = 14,
		/// <summary>
		/// Several match modes use the same three-step set: a Begin…Transaction member, then
		/// Start…, then Save…. This holds for training match (15–17), individual training (19–21),
		/// league (31–33), friend (35–37), cup (46–48), night cup (56–58) and legend (116–118).
		/// Individual training's Begin member leaves "Transaction" out of its name, but its string
		/// still ends in _transaction.
		/// </summary>
		[UrlAttribute("begin_training_match_transaction")]
		BeginTrainingMatchTransaction = 15,
		[UrlAttribute("start_training_match")]
		StartTrainingMatch = 16,
		[UrlAttribute("save_training_match")]
		SaveTrainingMatch = 17,
		[UrlAttribute("assign_bonus_points")]
		AssignBonusPoints = 18,
		[UrlAttribute("begin_individual_training_transaction")]
		BeginIndividualTraining = 19,
		[UrlAttribute("start_individual_training")]
		StartIndividualTraining = 20,
		[UrlAttribute("save_individual_training")]
		SaveIndividualTraining = 21,
		[UrlAttribute("purchase_shop_item")]
		PurchaseShopItem = 22,
		/// <summary>
		/// Purchases are split by platform. PurchaseMoney has no platform suffix, while 24 and 25
		/// are the Android pair and 27 carries the iOS name. IapSaveFailureTransaction sits between
		/// them at 26.
		/// </summary>
		[UrlAttribute("purchase_money")]
		PurchaseMoney = 23,
		[UrlAttribute("purchase_money_android")]
		PurchaseMoneyAndroid = 24,
		[UrlAttribute("get_purchase_status_android")]
		GetPurchaseStatusAndroid = 25,
		[UrlAttribute("iap_save_failure_transaction")]
		IapSaveFailureTransaction = 26,
		[UrlAttribute("iap_ios_purchase_money")]
		IapIosPurchaseMoney = 27,
		[UrlAttribute("get_league_match_stats")]
		GetLeagueMatchStats = 28,
		[UrlAttribute("get_league_match_stats_of_users")]
		GetLeagueMatchStatsOfUsers = 29,
		[UrlAttribute("get_league_match_opponents")]
		GetLeagueMatchOpponents = 30,
		[UrlAttribute("begin_league_match_transaction")]
		BeginLeagueMatchTransaction = 31,
		[UrlAttribute("start_league_match")]
		StartLeagueMatch = 32,
		[UrlAttribute("save_league_match")]
		SaveLeagueMatch = 33,
		[UrlAttribute("get_friend_match_opponents")]
		GetFriendMatchOpponents = 34,
		[UrlAttribute("begin_friend_match_transaction")]
		BeginFriendMatchTransaction = 35,
		[UrlAttribute("start_friend_match")]
		StartFriendMatch = 36,
		[UrlAttribute("save_friend_match")]
		SaveFriendMatch = 37,
		[UrlAttribute("get_cup_info")]
		GetCupInfo = 38,
		[UrlAttribute("save_cup_result_viewed")]
		SaveCupResultViewed = 39,
		[UrlAttribute("get_cup_calculated_flags")]
		GetCupCalculatedFlags = 40,
		[UrlAttribute("get_cup_rank_users")]
		GetCupRankUsers = 41,
		[UrlAttribute("get_user_cup_results")]
		GetUserCupResults = 42,
		[UrlAttribute("get_cup_helpers")]
		GetCupHelpers = 43,
		[UrlAttribute("get_cup_match_opponent")]
		GetCupMatchOpponent = 44,
		[UrlAttribute("save_access_history")]
		SaveAccessHistory = 45,
		[UrlAttribute("begin_cup_match_transaction")]
		BeginCupMatchTransaction = 46,
		[UrlAttribute("start_cup_match")]
		StartCupMatch = 47,
		[UrlAttribute("save_cup_match")]
		SaveCupMatch = 48,
		/// <summary>
		/// The night cup members from 50 to 60 follow the cup members from 38 to 48: info,
		/// opponent, result viewed, rank users, calculated flags, results and the match steps.
		/// Night cup adds its own user team save and get at 59 and 60.
		/// </summary>
		[UrlAttribute("get_friend_cup_info")]
		GetFriendCupInfo = 49,
		[UrlAttribute("get_night_cup_info")]
		GetNightCupInfo = 50,
		[UrlAttribute("get_night_cup_match_opponent")]
		GetNightCupMatchOpponent = 51,
		[UrlAttribute("save_night_cup_result_viewed")]
		SaveNightCupResultViewed = 52,
		[UrlAttribute("get_user_night_cup_results")]
		GetUserNightCupResults = 53,
		[UrlAttribute("get_night_cup_rank_users")]
		GetNightCupRankUsers = 54,
		[UrlAttribute("get_night_cup_calculated_flags")]
		GetNightCupCalculatedFlags = 55,
		[UrlAttribute("begin_night_cup_match_transaction")]
		BeginNightCupMatchTransaction = 56,
		[UrlAttribute("start_night_cup_match")]
		StartNightCupMatch = 57,
		[UrlAttribute("save_night_cup_match")]
		SaveNightCupMatch = 58,
		[UrlAttribute("save_night_cup_user_team")]
		SaveNightCupUserTeam = 59,
		[UrlAttribute("get_night_cup_user_team")]
		GetNightCupUserTeam = 60,
		[UrlAttribute("check_barcode_id")]
		CheckBarcodeId = 61,
		[UrlAttribute("create_barcode_footballer")]
		CreateBarcodeFootballer = 62,
		[UrlAttribute("get_friendships")]
		GetFriendships = 63,
		[UrlAttribute("get_friend_candidates")]
		GetFriendCandidates = 64,
		[UrlAttribute("propose_friendships")]
		ProposeFriendships = 65,
		[UrlAttribute("withdraw_friendship_proposals")]
		WithdrawFriendshipProposals = 66,
		[UrlAttribute("cancel_friendships")]
		CancelFriendships = 67,
		[UrlAttribute("accept_friendship_proposals")]
		AcceptFriendshipProposals = 68,
		[UrlAttribute("decline_friendship_proposals")]
		DeclineFriendshipProposals = 69,
		[UrlAttribute("greeting")]
		Greeting = 70,
		[UrlAttribute("get_activity")]
		GetActivity = 71,
		[UrlAttribute("invite")]
		Invite = 72,
		[UrlAttribute("get_gacha_play_histories")]
		GetGachaPlayHistories = 73,
		[UrlAttribute("get_mixer_target_footballer")]
		GetMixerTargetFootballer = 74,
		[UrlAttribute("play_gacha")]
		PlayGacha = 75,
		[UrlAttribute("play_gacha_eleven")]
		PlayGachaEleven = 76,
		[UrlAttribute("play_mixer_gacha")]
		PlayMixerGacha = 77,
		[UrlAttribute("get_gacha_footballer_histories")]
		GetGachaListHistories = 78,
		[UrlAttribute("get_user_box_items")]
		GetUserBoxItems = 79,
		[UrlAttribute("receive_user_box_item")]
		ReceiveUserBoxItem = 80,
		[UrlAttribute("sell_user_box_item")]
		SellUserBoxItem = 81,
		/// <summary>
		/// GetUserBoxHistoryItems (82) and GetUserBoxSendHistoryItems (83) carry the same attribute
		/// string. Only their enum values tell them apart, so a lookup from string back to Command
		/// cannot return one of them alone.
		/// </summary>
		[UrlAttribute("get_user_box_histories")]
		GetUserBoxHistoryItems = 82,
		[UrlAttribute("get_user_box_histories")]
		GetUserBoxSendHistoryItems = 83,
		[UrlAttribute("get_user_item_stacks")]
		GetUserItemStacks = 84,
		[UrlAttribute("use_item")]
		UseItem = 85,
		[UrlAttribute("use_item_footballer_level_up")]
		UseLevelupItem = 86,
		[UrlAttribute("use_item_footballer_status_reset")]
		UseStatusResetItem = 87,
		[UrlAttribute("sell_item")]
		SellItem = 88,
		[UrlAttribute("get_gifts")]
		GetGifts = 89,
		[UrlAttribute("send_gift")]
		SendGift = 90,
		[UrlAttribute("get_trade_footballers")]
		GetTradeFootballers = 91,
		[UrlAttribute("get_trade_status_of_friends")]
		GetTradeStatusOfFriend = 92,
		[UrlAttribute("propose_trade")]
		ProposeTrade = 93,
		[UrlAttribute("cancel_trade")]
		CancelTrade = 94,
		[UrlAttribute("accept_trade")]
		AcceptTrade = 95,
		[UrlAttribute("get_trade")]
		GetTrade = 96,
		[UrlAttribute("notify_trade")]
		TradeNotify = 97,
		/// <summary>
		/// Cup helper settings and footballers (98–102) have a legend version at 121–124 with the
		/// same get/save shape. Legend has no member matching GetCupHelperCandidates, but it does
		/// have GetLegendHelpers at 115, which parallels GetCupHelpers at 43.
		/// </summary>
		[UrlAttribute("get_user_cup_helper_setting")]
		GetUserCupHelperSetting = 98,
		[UrlAttribute("save_user_cup_helper_setting")]
		SaveCupHelperSetting = 99,
		[UrlAttribute("get_user_cup_helper_footballer")]
		GetUserCupHelperFootballer = 100,
		[UrlAttribute("save_user_cup_helper_footballer")]
		SaveUserCupHelperFootballer = 101,
		[UrlAttribute("get_cup_helper_candidates")]
		GetCupHelperCandidates = 102,
		[UrlAttribute("spread_result")]
		SpreadResult = 103,
		[UrlAttribute("activate_serial")]
		Serial = 104,
		[UrlAttribute("get_device_model_info")]
		GetDeviceModelInfo = 105,
		[UrlAttribute("create_payload")]
		CreatePayload = 106,
		[UrlAttribute("save_first_boot")]
		SaveFirstBoot = 107,
		[UrlAttribute("save_use_agreement2")]
		SaveUseAgreement2 = 108,
		[UrlAttribute("restart_tutorial")]
		RestartTutorial = 109,
		[UrlAttribute("get_tutorial_team")]
		GetTutorialTeam = 110,
		[UrlAttribute("save_team_established")]
		SaveTeamEstablished = 111,
		[UrlAttribute("save_user_uniform")]
		SaveUserUniform = 112,
		[UrlAttribute("get_legend_info")]
		GetLegendInfo = 113,
		[UrlAttribute("save_legend_result_viewed")]
		SaveLegendResultViewed = 114,
		[UrlAttribute("get_legend_helpers")]
		GetLegendHelpers = 115,
		[UrlAttribute("begin_legend_match_transaction")]
		BeginLegendMatchTransaction = 116,
		[UrlAttribute("start_legend_match")]
		StartLegendMatch = 117,
		[UrlAttribute("save_legend_match")]
		SaveLegendMatch = 118,
		[UrlAttribute("save_Legend_user_team")]
		SaveLegendUserTeam = 119,
		[UrlAttribute("get_legend_user_team")]
		GetLegendUserTeam = 120,
		[UrlAttribute("get_user_legend_helper_setting")]
		GetUserLegendHelperSetting = 121,
		[UrlAttribute("save_user_legend_helper_setting")]
		SaveUserLegendHelperSetting = 122,
		[UrlAttribute("get_user_legend_helper_footballer")]
		GetUserLegendHelperFootballer = 123,
		[UrlAttribute("save_user_legend_helper_footballer")]
		SaveUserLegendHelperFootballer = 124,
		/// <summary>
		/// From here on, several member names and attribute strings start with different verbs.
		/// GetPlaySkillSlot maps to play_skill_slot, and the two GetUseItem… members map to
		/// use_item_… strings. Match a member to its string by reading the attribute, not by
		/// converting the name.
		/// </summary>
		[UrlAttribute("play_skill_slot")]
		GetPlaySkillSlot = 125,
		[UrlAttribute("get_user_nicknames")]
		GetNickNames = 126,
		[UrlAttribute("save_user_nicknames")]
		SaveNickName = 127,
		[UrlAttribute("use_item_footballer_give_skill")]
		GetUseItemFootballerGiveSkill = 128,
		[UrlAttribute("use_item_footballer_del_skill")]
		GetUseItemFootballerDelSkill = 129,
		[UrlAttribute("save_legend_entry_viewed")]
		SaveLegendEntryViewed = 130,
		[UrlAttribute("save_user_active_domain")]
		SaveUserAtiveDomain = 131,
		[UrlAttribute("get_user_list")]
		GetUserList = 132,
		[UrlAttribute("get_user_hometown_move")]
		GetUserHomeTownMove = 133,
		[UrlAttribute("save_user_hometown_move")]
		SaveUserHomeTownMove = 134,
		[UrlAttribute("extract_skill_ball")]
		ExtractSkillBall = 135,
		[UrlAttribute("play_slot_gacha")]
		PlaySlotGacha = 136,
		[UrlAttribute("use_item_footballer_experience_up")]
		UseItemFootballerExperienceUp = 137,
		/// <summary>
		/// The realtime match members (138–153) cover room browsing, creation, entry, kick and
		/// leave, regulation and info queries, team save, match start and save, and tournament
		/// start and reflection. Unlike the modes above, they have no Begin…Transaction step before
		/// StartRealtimeMatch.
		/// </summary>
		[UrlAttribute("browse_realtime_match_rooms")]
		BrowseRealtimeMatchRooms = 138,
		[UrlAttribute("confirm_realtime_match_room_entrance")]
		ConfirmRealtimeMatchRoomEntrance = 139,
		[UrlAttribute("create_realtime_match_room")]
		CreateRealtimeMatchRoom = 140,
		[UrlAttribute("enter_realtime_match_room")]
		EnterRealtimeMatchRoom = 141,
		[UrlAttribute("get_realtime_match_regulation")]
		GetRealtimeMatchRegulation = 142,
		[UrlAttribute("get_realtime_match_room_info")]
		GetRealtimeMatchRoomInfo = 143,
		[UrlAttribute("get_realtime_match_tournament_info")]
		GetRealtimeMatchTournamentInfo = 144,
		[UrlAttribute("get_realtime_match_user_team")]
		GetRealtimeMatchUserTeam = 145,
		[UrlAttribute("get_realtime_quick_match_info")]
		GetRealtimeQuickMatchInfo = 146,
		[UrlAttribute("kick_user_from_realtime_match_room")]
		KickUserFromRealtimeMatchRoom = 147,
		[UrlAttribute("leave_realtime_match_room")]
		LeaveRealtimeMatchRoom = 148,
		[UrlAttribute("reflect_tournament_results")]
		ReflectTournamentResults = 149,
		[UrlAttribute("save_realtime_match")]
		SaveRealtimeMatch = 150,
		[UrlAttribute("save_realtime_match_user_team")]
		SaveRealtimeMatchUserTeam = 151,
		[UrlAttribute("start_realtime_match")]
		StartRealtimeMatch = 152,
		[UrlAttribute("start_realtime_match_tournament")]
		StartRealtimeMatchTournament = 153,
		[UrlAttribute("exchange_item")]
		ExchangeItem = 154,
		[UrlAttribute("get_exchange_histories")]
		GetExchangeHistories = 155,
		[UrlAttribute("get_exchange_status")]
		GetExchangeStatus = 156,
		[UrlAttribute("get_campaign_activities")]
		GetCampaignActivities = 157,
		/// <summary>
		/// Kind has no UrlAttribute and is not a request. Its value of 158 equals the number of
		/// commands above it. Any code that reads the attribute from every member should stop
		/// before Kind. A new command appended at the end takes 158, and Kind moves to 159.
		/// </summary>
		Kind = 158,
	}
	/// <summary>
	/// Non is 0, so an unassigned ErrorType field already reads as "no error". Kind, at 5, counts
	/// the five real members before it in the same way Command.Kind does.
	/// </summary>
	public enum ErrorType : int
	{
		Non = 0,
		Connect = 1,
		Etc = 2,
		Maintainance = 3,
		Session = 4,
		Kind = 5,
	}
	/// <summary>
	/// PRODUCTION is 0, so an unassigned SERVER_TYPE field selects it by default. The five members
	/// run 0 to 4 with no count member at the end.
	/// </summary>
	public enum SERVER_TYPE : int
	{
		PRODUCTION = 0,
		PRE_PRODUCTION = 1,
		STAGING = 2,
		OLD_STA = 3,
		OLD_DEV = 4,
	}
	/// <summary>
	/// UNKNOWN is 0, so an unassigned CLIENT_EDITION field reads as UNKNOWN rather than as any real
	/// edition. The other three members name one iOS edition and two Android editions.
	/// </summary>
	public enum CLIENT_EDITION : int
	{
		UNKNOWN = 0,
		IOS_JAPANESE = 1,
		ANDROID_JAPANESE_GOOGLE_PLAY = 2,
		ANDROID_JAPANESE_AU = 3,
	}
}
