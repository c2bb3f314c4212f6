/*
 * Saves the result of a tactical training match: experience, game points, supporter count, result
 * and scorers. It reads back the training state, user data, owned footballers and the next
 * playable training IDs. CallbackNetworkContent treats an already-committed transaction as
 * success, flags a not-found one, and parses in order, stopping at the first failure. The training
 * state comes from MessageSaveTacticalTrainingState.GetTrainingTeamState, and GetIntTableData
 * turns the raw ID list into ints.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>戦術強化訓練対戦状態保存</summary>
	public class MessageSaveTrainingMatch : Message
	{
		/// <summary>パラメータ</summary>
		public SendParameter Parameter { get; private set; }

		/// <summary>トランザクションが無効かどうか</summary>
		public bool IsInvalidTransaction { get; private set; }

		/// <summary>オンゴーイング/ 未実施の戦術強化訓練状態</summary>
		public TrainingTeamState State { get; private set; }

		/// <summary>ユーザーデータ</summary>
		public UserData UserData { get; private set; }

		/// <summary>所有フットボーラーデータ</summary>
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		/// <summary>次の対戦可能戦術強化訓練のデータID（成功報酬試合の場合のみここに値が入っている）</summary>
		public List<int> NextTraining { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveTrainingMatch(Callback callback, SendParameter parameter)
			:base(Command.SaveTrainingMatch, callback)
		{
			// Scalar fields are copied with the struct, while both scorer lists remain shared with
			// the caller until serialization.
			Parameter = parameter;
		}

		/// <summary>対戦結果</summary>
		public enum Result
		{
			/// <summary>勝ち</summary>
			Win = 1,
			/// <summary>引き分け</summary>
			Draw = (1 << 1),
			/// <summary>負け</summary>
			Lose = 3,
		}

		/// <summary>送信するパラメータ</summary>
		[JsonSerializable]
		public struct SendParameter
		{
			/// <summary>トランザクションID</summary>
			public string transaction_id;
			/// <summary>戦術強化訓練メンテナンスデータID</summary>
			public int tactical_training_id;
			/// <summary>試合経験値（クリア時、成功報酬試合でなければミッション経験値も含む）</summary>
			public int experience;
			/// <summary>獲得ゲームポイント</summary>
			public int game_point;
			/// <summary>勝利時の味方人数（DBのオンゴーイングレコードに保存するため、冗長的だが送信する）</summary>
			public int supporter_cnt;
			/// <summary>対戦結果 勝ち・引き分け・負け</summary>
			public Result result;
			/// <summary>ユーザチームのゴールを決めた選手のリスト</summary>
			public List<long> user_scorer_footballer_list;
			/// <summary>敵チームのゴールを決めた選手のリスト</summary>
			public List<long> opponent_scorer_footballer_list;
		}

		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);

			data = JsonHelper.ToJson(Parameter);
			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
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


			if (!success) return false;

			TrainingTeamState state;
			if (!MessageSaveTacticalTrainingState.GetTrainingTeamState(data, out state)) return false;
			State = state;

			UserData userdata;
			if (!MessageGetUser.GetUserData(data, out userdata)) return false;
			UserData = userdata;

			Dictionary<long, OwnedFootballerData> owned_footballers;
			if (!MessageGetUserTeam.GetOwnedFootballerData(data, out owned_footballers)) return false;
			OwnedFootballers = owned_footballers;

			// 次の対戦可能戦術強化訓練のデータID取得
			List<int> next_training;
			// A null list in the response yields an empty NextTraining rather than a failure.
			if (!GetIntTableData(data, "next_tactical_training_ids", out next_training)) return false;
			NextTraining = next_training;

			return true;
		}

		/// <summary>
		/// Reads the list under key and converts each element to int. Outside test mode, a failed
		/// lookup or conversion returns false with table left null. In test mode the result is
		/// always an empty list.
		/// </summary>
		static public bool GetIntTableData(IDictionary data, object key, out List<int> table)
		{
			table = null;
			if( !NetworkTest.IsTest )
			{
				List<object> raw_data;
				if( !GetData( data, key, out raw_data ) ) return false;

				if( raw_data == null )
				{
					table = new List<int>();
				}
				else
				{
					List<int> temp_table = new List<int>();
					// For example, [3, 7] becomes [3, 7]. A list such as [3, "x"] throws a
					// FormatException in Convert.ToInt32, and a value above int.MaxValue throws an
					// OverflowException; either way the partial list is discarded.
					try
					{
						foreach( var d in raw_data ) temp_table.Add( Convert.ToInt32( d ) );
					}
					catch( System.Exception )
					{
						return false;
					}
					// Assigned only after every element has converted, so callers never see a
					// half-filled list.
					table = temp_table;
				}
			}
			else
			{
				table = new List<int>();
			}
			return true;
		}

	}
}
