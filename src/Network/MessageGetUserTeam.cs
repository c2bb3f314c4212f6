/*
 * Requests a user's team and unpacks the response into the team data, the owned footballers keyed
 * by id, and the formation ids. SendContent adds user_id and cup_number only when they are
 * nonzero. CallbackNetworkContent calls the three helpers in order and returns false at the first
 * failure, with the earlier properties already set. The helpers are public static and take any
 * response dictionary; in test mode each returns test or empty data without reading it.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/*
	 * ユーザのチーム情報取得メッセージ
	 */
	public class MessageGetUserTeam : Message
	{
		/// <summary>
		/// Zero means no cup_number parameter is sent; only the constructor that takes cup_number
		/// sets another value.
		/// </summary>
		public int Cup_Number = 0;   //リクエスト時にカップ大会NOつけてた

		// コールバック関係↓
		public MessageGetUserTeam(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : this(callback, 0, callbackErrorDialog) { }	// ():this は同じクラスの別コンストラクタ呼ぶやつ
		/// <summary>
		/// The shorter constructor also goes through this one and passes 0, so it sends no user_id
		/// parameter.
		/// </summary>
		public MessageGetUserTeam(Message.Callback callback, int targetUserId, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetUserTeam, callback, callbackErrorDialog) {	// ():base は基底クラスのコンストラクタ呼ぶやつ
			TargetUserId = targetUserId;
			Cup_Number = 0;
		} 
		// 新しく増設しただけのコンストラクタ。カップ大会の結果を返してもらう
		public MessageGetUserTeam(Message.Callback callback, int targetUserId, int cup_number, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetUserTeam, callback, callbackErrorDialog) {	// ():base は基底クラスのコンストラクタ呼ぶやつ
			TargetUserId = targetUserId;
			Cup_Number = cup_number;
		} 

		// プロパティ■■■■■■■■■■■■■■■■■■
		public int TargetUserId {
			get;
			private set;
		}

		public TeamData TeamData {
			get;
			private set;
		}

		public Dictionary<long, OwnedFootballerData> OwnedFootballers {
			get;
			private set;
		}

		public List<int> Formations { 
			get;
			private set;
		}
		// アクセス用■■■■■■■■■■■■■■■■■■
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(this.Command);	// ゲットコマンドから、URL文字列と、Commandコマンドを取ってくる
			// Example: user 123 and cup 4 append "&user_id=123&cup_number=4"; with both at zero
			// the URL has only the standard parameters.
			if (TargetUserId != 0) {
				url += string.Format("&user_id={0}", TargetUserId);
			}
			//新しくカップ大会の結果を返してもらうために、User IDに加えて、カップ大会Noを入れた
			if (Cup_Number != 0) {
				url += string.Format("&cup_number={0}", Cup_Number);
			}
			return true;
		}

		// アクセス結果を処理　引数が結果 bool success と　中身 data（それぞれ上が通信中、下が通信終了時に保存されたもの）
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)	// 通信が失敗してしたらここで終了
			{
				return false;
			}
			// チームデータを取得する処理
			TeamData teamData;
			if ( GetTeamData(data, out teamData) == false) {
				return false;
			}
			this.TeamData = teamData;
			// OwnedFootballerのData[保持しているカード]データ設定
			Dictionary<long, OwnedFootballerData> ownedFootballers;
			if (GetOwnedFootballerData(data, out ownedFootballers) == false) {
				return false;
			}
			OwnedFootballers = ownedFootballers;
			// 使用フォーメーションの取得
			List<int> formations;
			if ( GetFormationData(data, out formations ) == false){
				return false;
			}
			Formations = formations;

			return true;
		}
		public static bool GetTeamData(IDictionary data, out TeamData team )
		{
			team = null;
			if (NetworkTest.IsTest == false) {
				if (JsonHelper.FromJson<TeamData>(data, out team, "user_team") == false) {
					return false;
				}
			}
			else
			{
				// In test mode the team comes from TeamData.SetTest and the response is ignored.
				team = new TeamData().SetTest();
			}

			return true;
		}

		public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers )
		{
			footballers = null;

			if (NetworkTest.IsTest == false) {
				List<object> ownedFootballerDatas;
				if (GetData(data, "user_footballers", out ownedFootballerDatas) == false) {
					return false;
				}

				var ret = new Dictionary<long, OwnedFootballerData>();
				foreach(var v in ownedFootballerDatas) {
					var d = v as IDictionary;
					if(d == null) {
						return false;
					}
	
					OwnedFootballerData ownedFootballerData;
					if(JsonHelper.FromJson<OwnedFootballerData>(d, out ownedFootballerData) == false) {
						return false;
					}
					// Footballers are keyed by their long id; Dictionary.Add throws if the
					// response repeats an id.
					ret.Add(ownedFootballerData.id, ownedFootballerData);
				}
				footballers = ret;
			}
			else
			{
				footballers = new Dictionary<long, OwnedFootballerData>();
			}

			return true;
		}

		public static bool GetFormationData(IDictionary data, out List<int> formations)
		{
			formations = null;

			if (NetworkTest.IsTest == false) {
				List<object> formationIdData;
				if (GetData(data, "formation_ids", out formationIdData) == false) {
					return false;
				}

				var ret = new List<int>();
				try {
					// Convert.ToInt32 accepts boxed numbers and numeric strings. A value it cannot
					// convert, or one outside the int range such as 3000000000, throws and is
					// caught here, so the method returns false with formations left null.
					foreach (var v in formationIdData) {
						ret.Add(System.Convert.ToInt32(v));
					}
				}
				catch(System.Exception) {
					return false;
				}
				formations = ret;
			}
			else
			{
				formations = new List<int>();
			}
			return true;			

		}
	}
}
