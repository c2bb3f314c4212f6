/*
 * Saves the result of a night cup match (scores, scorers, experience and helper results) and reads
 * back user data and owned footballers. The constructor stores the parameter, and SendContent
 * serializes it as the request body. CallbackNetworkContent sets the status flags before parsing
 * and stops at the first part that fails. An already-committed transaction counts as success.
 * Not-found and not-open statuses are exposed through IsInvalidTransaction and IsNotOpen.
 */
using System.Collections.Generic;

namespace Network
{
	/// <summary>推計カップ対戦状態保存</summary>
	public class MessageSaveNightCupMatch : Message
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
		public MessageSaveNightCupMatch(Callback callback, SendParameter parameter)
			: base(Command.SaveNightCupMatch, callback)
		{
			// As a struct, the parameter's scalars are copied. The experiences and helpers arrays
			// and the scorer lists stay shared with the caller until serialization.
			Parameter = parameter;
		}

		/// <summary>送信するパラメータ</summary>
		[JsonSerializable]
		public struct SendParameter
		{
			/// <summary>トランザクションID</summary>
			public string transaction_id;
			/// <summary>お祭りスケジュールID</summary>
			public int night_cup_schedule_id;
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
			/// <summary>試合結果助っ人情報</summary>
			public HelperFootballerResultData[] helpers;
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
				// Setting IsSuccess as well as the local flag lets a repeated save reach the
				// parsing below.
				case StatusCode.TRANSACTION_ALREADY_COMMITTED:
					// 2回目以降に実行された場合は正常終了扱い
					success = true;
					IsSuccess = success;
					break;

			}

			// トランザクションが無効
			IsInvalidTransaction = (statusCode == StatusCode.TRANSACTION_NOT_FOUND);
			// The not-open check comes from MessageStartCupMatch.CheckNotOpen and runs before the
			// success check, so it is set even on failed responses.
			IsNotOpen = MessageStartCupMatch.CheckNotOpen(statusCode);

			if (!success) return false;

			// A failed user data parse returns false before OwnedFootballers is assigned, leaving
			// it at its previous value.
			UserData userdata;
			if( !MessageGetUser.GetUserData(data, out userdata)) return false;
			UserData = userdata;

			Dictionary<long, OwnedFootballerData> owned_footballers;
			if( !MessageGetUserTeam.GetOwnedFootballerData(data, out owned_footballers)) return false;
			OwnedFootballers = owned_footballers;

			return true;
		}
	}
}
