/*
 * Requests the helper footballer each listed user has chosen for the legend screen and builds one
 * UserLegendHelperFootballerData per entry of the user_legend_helper_footballer_info list. The
 * constructor copies the ids, SendContent joins them into one user_id parameter, and
 * CallbackNetworkContent builds each entry from the nested user, user_footballer and footballer
 * objects plus the footballer_type and footballer_id numbers. Any entry that fails to parse makes
 * the call return false and leaves LegendHelperList unchanged.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Network
{
	// カップ金冠画面で選出したスカウト登録選手
	public class MessageGetUserLegendHelperFootballer : Message
	{
		public int[] userList = null;   // 取得するユーザIDのリスト


		[JsonSerializable]
		public class UserLegendHelperFootballerData
		{
			public UserData user;       // カップ掲示板に表示するユーザ
			public OwnedFootballerData user_footballer; // カップ掲示板で選出したスカウト登録選手
			public OwnedFootballerType footballer_type; // カップ掲示板で選出したスカウト登録選手の種類
			public int footballer_id;   // カップ掲示板で選出したスカウト登録選手のID
			public BarcodeFootballerData footballer;    // カップ掲示板で選出したカード登録選手
			public UserLegendHelperFootballerData() { }

		}

		public MessageGetUserLegendHelperFootballer(List<int> _userList, Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetUserLegendHelperFootballer, callback, callbackErrorDialog) {
			// The array is a copy, so editing the caller's list after construction does not change
			// the ids that are sent.
			userList = new int[_userList.Count];
			// データを0クリア
			for (int i = 0; i < _userList.Count; i++) {
				userList[i] = 0;
			}
			// データをセット
			for (int i = 0; i < _userList.Count; i++) {
				userList[i] = _userList[i];
			}
		}

		public List<UserLegendHelperFootballerData> LegendHelperList {	// プロパティ
			get;
			private set;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(this.Command);   // ゲットコマンドから、URL文字列と、Commandコマンドを取ってくる

			// Only positive ids are written. Example: ids 12, 30 and 41 give "&user_id=12,30,41";
			// an empty array adds no user_id parameter at all.
			if (userList != null && userList.Length > 0) {  // ユーザリストがnullでも空でもない
				url += string.Format("&user_id=");
				for (int i = 0; i < userList.Length; i++) {
					if (userList[i] > 0) {
						url += string.Format("{0}", userList[i]);
						if (i < userList.Length - 1) {
							url += string.Format(",");
						}
					}
				}
			}
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (success == false)	// 通信が失敗してしたらここで終了
			{
				return false;
			}
			List<object> userlist;
			if (GetData(data, "user_legend_helper_footballer_info", out userlist) == false) {
				return false;
			}
			List<UserLegendHelperFootballerData> legendhelperlist = new List<UserLegendHelperFootballerData>();
			// A null list gives an empty LegendHelperList.
			if (userlist != null) {
				foreach (var item in userlist) {
					var d = item as IDictionary;
					if (d == null) {
						return false;
					}
					// temp holds each nested object in turn and is overwritten by the next
					// GetData, so each object must be parsed before the next read.
					IDictionary temp = null;
					int? footballerType = 0;
					if (GetData(d, "user", out temp) == false) {
						return false;
					}
					UserData user = null;
					if (JsonHelper.FromJson<UserData>(temp, out user) == false) {
						return false;
					}
					if (GetData(d, "user_footballer", out temp) == false) {
						return false;
					}
					OwnedFootballerData ownedFootballer = null;
					if (JsonHelper.FromJson<OwnedFootballerData>(temp, out ownedFootballer) == false) {
						return false;
					}
					footballerType = 0;
					// Reading as int? lets a null footballer_type or footballer_id fall back to 0
					// instead of failing the entry.
					if (JsonUtility.GetData<int?>(d, "footballer_type", out footballerType) == false) {
						return false;
					}
					int ownedFootballerType = footballerType.HasValue ? footballerType.Value : 0;
					footballerType = 0;
					if (JsonUtility.GetData<int?>(d, "footballer_id", out footballerType) == false) {
						return false;
					}
					int ownedFootballerId = footballerType.HasValue ? footballerType.Value : 0;
					if (GetData(d, "footballer", out temp) == false) {
						return false;
					}
					BarcodeFootballerData barcodeFootballer = null;
					if (JsonHelper.FromJson<BarcodeFootballerData>(temp, out barcodeFootballer) == false) {
						return false;
					}

					UserLegendHelperFootballerData legendhelper = new UserLegendHelperFootballerData();
					legendhelper.user = user;                          // 出場しているユーザ情報
					legendhelper.user_footballer = ownedFootballer;    // 持ちカード情報
					// Any int can be cast to OwnedFootballerType, so an unrecognised number is
					// kept as an unnamed enum value.
					legendhelper.footballer_type = (OwnedFootballerType)ownedFootballerType;  //持ちカードのタイプ
					legendhelper.footballer_id = ownedFootballerId;    // 持ちカードのクラブ系カードならID
					legendhelper.footballer = barcodeFootballer;       // 持ちカードのバーコードならカード情報

					legendhelperlist.Add(legendhelper);
				}
			}
			LegendHelperList = legendhelperlist;
			return true;
		}
	}
}
