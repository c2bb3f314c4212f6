/*
 * Requests a list of domains and a list of users and stores them as DomainIDList and UserList.
 * CallbackNetworkContent reads domain_list first, keeping only each entry's domain_id, then reads
 * user_list and parses each entry as UserData. Both properties are assigned together at the end,
 * so a failure in either list leaves both unchanged.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/*
	 * ユーザ一覧とドメイン一覧の取得メッセージ
	 */
	public class MessageGetUserList : Message
	{
		public MessageGetUserList(Message.Callback callback) : base(Command.GetUserList, callback) {
		} 

		public List<UserData> UserList {
			get;
			private set;
		}

		public List<int> DomainIDList
		{
			get;
			private set;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(this.Command);	// ゲットコマンドから、URL文字列と、Commandコマンドを取ってくる
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)	// 通信が失敗してしたらここで終了
			{
				return false;
			}
			// ドメイン一覧を格納
			List<UserData> temp = new List<UserData>();
			List<int> DomainIDTemp = new List<int>();
			List<object> objDomainIDList = null;
			if( GetData(data, "domain_list", out objDomainIDList) == false){
				return false;
			}
			// A null domain_list, like a null user_list below, counts as empty rather than as a
			// failure.
			if (objDomainIDList != null) {
				foreach (var item in objDomainIDList) {
					var d = item as IDictionary;
					DomainIDData dTemp = null;
					if (JsonHelper.FromJson<DomainIDData>(d, out dTemp) == false) {
						return false;
					}
					// Only the numeric domain_id is kept; the rest of each DomainIDData is
					// dropped.
					DomainIDTemp.Add (dTemp.domain_id);
				}
			}
			// カップ掲示板用の情報を格納
			objDomainIDList = null;
			if (GetData(data, "user_list", out objDomainIDList) == false)
			{
				return false;
			}
			if (objDomainIDList != null) {
				foreach (var item in objDomainIDList) {
					var d = item as IDictionary;
					if (d == null) {
						return false;
					}
					UserData data2 = null;
					if (JsonHelper.FromJson<UserData>(d, out data2) == false) {
						return false;
					}
					temp.Add (data2);
				}
			}
			DomainIDList = DomainIDTemp;
			UserList = temp;
			return true;
		}
	}
}
