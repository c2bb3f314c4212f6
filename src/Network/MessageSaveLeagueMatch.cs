/*
 * Saves the result of a league match (scores, scorers and experience gained) and reads back the
 * refreshed league state, match history, user data and owned footballers. The constructor stores
 * the parameter, and SendContent serializes it as the request body. CallbackNetworkContent parses
 * the response in a fixed order and stops at the first part that fails. A status of
 * TRANSACTION_ALREADY_COMMITTED is treated as success, so a repeated save still returns the
 * refreshed data. TRANSACTION_NOT_FOUND is exposed through IsInvalidTransaction.
 */
using System.Collections.Generic;

namespace Network
{
	/// <summary>推計対戦状態保存</summary>
	public class MessageSaveLeagueMatch : Message
	{
		/// <summary>パラメータ</summary>
		public SendParameter Parameter { get; private set; }

		/// <summary>トランザクションが無効かどうか</summary>
		public bool IsInvalidTransaction { get; private set; }

		/// <summary>推計超決戦の状態</summary>
		public LeagueMatchState State { get; private set; }

		/// <summary>リーグマッチ実施履歴</summary>
		public LeagueMatchHistory History { get; private set; }

		/// <summary>ユーザーデータ</summary>
		public UserData UserData { get; private set; }

		/// <summary>所有フットボーラーデータ</summary>
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveLeagueMatch(Callback callback, SendParameter parameter)
			:base(Command.SaveLeagueMatch, callback)
		{
			// SendParameter is a struct, so its scalar fields are copied here. Its experiences
			// array and scorer lists stay shared with the caller until SendContent serializes
			// them.
			Parameter = parameter;
		}

		/// <summary>送信するパラメータ</summary>
		[JsonSerializable]
		public struct SendParameter
		{
			/// <summary>トランザクションID</summary>
			public string transaction_id;
			/// <summary>保存対象</summary>
			public OpponentType opponent_type;
			/// <summary>対戦相手ID</summary>
			public int opponent_id;
			/// <summary>試合結果の自分のスコア</summary>
			public int user_score;
			/// <summary>試合結果の相手のスコア</summary>
			public int opponent_score;
			/// <summary>ユーザーチームのゴールを決めたフットボーラーのID、いなければnull</summary>
			public long? user_scorer_footballer_id;
			/// <summary>ユーザーチームのゴールを決めたフットボーラーの名前</summary>
			public string user_scorer_footballer_name;
			/// <summary>相手チームのゴールを取ったフットボーラーのID、いなければnull</summary>
			public long? opponent_scorer_footballer_id;
			/// <summary>相手チームのゴールを決めたフットボーラーの名前</summary>
			public string opponent_scorer_footballer_name;
			/// <summary>試合結果経験値情報</summary>
			public OwnedFootballerExperienceData[] experiences;
			/// <summary>ユーザチームのゴールを決めた選手のリスト</summary>
			public List<long> user_scorer_footballer_list;
			/// <summary>敵チームのゴールを決めた選手のリスト</summary>
			public List<long> opponent_scorer_footballer_list;
		}

		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			data = JsonHelper.ToJson(Parameter);
			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			switch (statusCode)
			{
				case StatusCode.TRANSACTION_ALREADY_COMMITTED:
					// 2回目以降に実行された場合は正常終了扱い
					success = true;
					IsSuccess = success;
					break;
			}

			// トランザクションが無効
			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);

			// IsInvalidTransaction is set before this return, so it can be read on failed
			// responses.
			if (!success) return false;

			LeagueMatchState state;
			// Each step returns false on failure and assigns its property only on success. So a
			// missing "league_match_history" leaves History, UserData and OwnedFootballers at
			// their previous values.
			if(!JsonHelper.FromJson(data, out state, "league_match_stats")) return false;
			State = state;

			LeagueMatchHistory history;
			if (!JsonHelper.FromJson(data, out history, "league_match_history")) return false;
			History = history;

			UserData userdata;
			if (!MessageGetUser.GetUserData(data, out userdata)) return false;
			UserData = userdata;

			Dictionary<long, OwnedFootballerData> owned_footballers;
			if (!MessageGetUserTeam.GetOwnedFootballerData(data, out owned_footballers)) return false;
			OwnedFootballers = owned_footballers;

			return true;

		}

	}

}
