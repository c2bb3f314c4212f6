/*
 * Sends a tactical training ID to save that training's state, then reads back the training state,
 * user data and owned footballers. CallbackNetworkContent treats an already-committed transaction
 * as success and flags a not-found one. It then parses the response in order, stopping at the
 * first part that fails. GetTrainingTeamState is public and static, so other messages can read the
 * same response section.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>戦術強化訓練状態保存</summary>
	public class MessageSaveTacticalTrainingState : Message
	{
		/// <summary>パラメータ</summary>
		public SendParameter Parameter { get; private set; }

		/// <summary>トランザクションが無効かどうか</summary>
		public bool IsInvalidTransaction { get; private set; }

		/// <summary>オンゴーイング/ 未実施の戦術強化訓練状態</summary>
		public TrainingTeamState State { get; private set; }

		/// <summary>プレイヤーデータ</summary>
		public UserData UserData { get; private set; }

		/// <summary>所有フットボーラーデータ</summary>
		public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveTacticalTrainingState(Callback callback, SendParameter parameter)
			:base(Command.SaveTacticalTrainingState, callback)
		{
			Parameter = parameter;
		}

		/// <summary>送信するパラメータ</summary>
		[JsonSerializable]
		public struct SendParameter
		{
			/// <summary>戦術強化訓練メンテナンスデータID</summary>
			public int tactical_training_id;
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

			// IsInvalidTransaction is assigned first, so it can be read even when this returns
			// false.
			if (!success) return false;

			// 戦術強化訓練の情報取得
			TrainingTeamState state;
			// A failed state parse returns before UserData and OwnedFootballers are assigned.
			if (!GetTrainingTeamState(data, out state)) return false;
			State = state;

			// ユーザーデータ取得
			UserData userdata;
			if (!MessageGetUser.GetUserData(data, out userdata)) return false;
			UserData = userdata;

			// 所有フットボーラーのデータ取得
			Dictionary<long, OwnedFootballerData> owned_footballers;
			if (!MessageGetUserTeam.GetOwnedFootballerData(data, out owned_footballers)) return false;
			OwnedFootballers = owned_footballers;

			return true;
		}

		/// <summary>
		/// 戦術強化訓練の状態取得
		/// </summary>
		public static bool GetTrainingTeamState(IDictionary data, out TrainingTeamState state)
		{
			state = null;
			if (!NetworkTest.IsTest)
			{
				if (!JsonHelper.FromJson(data, out state, "user_tactical_training_state")) return false;
			}
			// テスト時はダミーデータ
			else
			{
				state = new TrainingTeamState(1);
			}

			return true;
		}
	}
}
