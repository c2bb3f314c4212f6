/*
 * Saves the result of a legend cup match (mission result, formation, skills, scores and
 * experience) and reads back user data and owned footballers. The constructor stores the
 * parameter, and SendContent serializes it as the request body. CallbackNetworkContent first
 * derives the status flags, then parses the response and stops at the first part that fails. An
 * already-committed transaction counts as success. The not-found and not-open cases are exposed
 * through IsInvalidTransaction and IsNotOpen.
 */
using System.Collections.Generic;

namespace Network
{
	/// <summary>推計カップ対戦状態保存</summary>
	public class MessageSaveLegendMatch : Message
	{
		/// <summary>パラメータ</summary>
		public SendParameter Parameter { get; private set; }

		/// <summary>トランザクションが無効かどうか</summary>
		public bool IsInvalidTransaction { get; private set; }

		/// <summary>開催すべきリーグマッチでない場合に返ってくるエラー</summary>
		public bool IsNotOpen { get; private set; }

		/// <summary>ユーザーデータ</summary>
		public UserData UserData { get; private set; }

		/// <summary>所有フットボーラーデータ</summary>
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveLegendMatch(Callback callback, SendParameter parameter)
			: base(Command.SaveLegendMatch, callback)
		{
			// As a struct, the parameter's scalar fields are copied, while its lists and
			// experiences array remain shared with the caller until serialization.
			Parameter = parameter;
		}

		/// <summary>送信するパラメータ</summary>
		[JsonSerializable]
		public struct SendParameter
		{
			/// <summary>トランザクションID</summary>
			public string transaction_id;
			/// <summary>推計カップ対戦スケジュールID</summary>
			public int legend_schedule_id;
			/// <summary>推計モードミッションの達成結果</summary>
			public string legend_mission_result;
			/// <summary>使用した陣形ID</summary>
			public int formation_id;
			/// <summary>出場選手レアリティの合計</summary>
			public int rarity_sum;
			/// <summary>キータレントの射幸心パターンリスト</summary>
			public List<int> finish_pattern_ids;
			/// <summary>使用したスキルIDリスト</summary>
			public List<int> skill_ids;
			/// <summary>試合結果の自分のスコア</summary>
			public int user_score;
			/// <summary>試合結果の相手のスコア</summary>
			public int opponent_score;
			/// <summary>試合結果経験値情報</summary>
			public OwnedFootballerExperienceData[] experiences;
			/// <summary>推計カップレベル</summary>
			public int legend_level;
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
			// Derived from the status code alone via MessageStartLegendMatch.CheckNotOpen. It is
			// set before the success check, so it can be read on failure.
			IsNotOpen = MessageStartLegendMatch.CheckNotOpen(statusCode);

			if (!success) return false;

			// If user data fails to parse, the method returns false before OwnedFootballers is
			// assigned.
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
