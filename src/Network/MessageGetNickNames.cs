/*
 * Fetches the list of nicknames as CNickNameData entries and stores it in m_nickNameList.
 * SendContent sends only the standard URL. CallbackNetworkContent hands the response to
 * getUserNickNameList and keeps the result only if that returns true with a non-null list.
 */
using System.Collections.Generic;
using Network;

namespace Network
{
    [JsonSerializable]
    public class CNickNameData
    {
        public int id;
        public string nickname;
        public string updated_at;
    };

    /// <summary>
    /// 二つ名リスト取得メッセージの送受信を行うクラス
    /// </summary>
    public class MessageGetNickNames : Network.Message
    {
		#region プロパティ
        public List<CNickNameData> m_nickNameList
        {
            get;
            private set;
        }
		#endregion プロパティ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="callback">通信完了時に呼ばれるコールバック</param>
        public MessageGetNickNames(Network.Message.Callback callback) : base(Network.Command.GetNickNames, callback) { }

        /// <summary>
        /// サーバーに送るデータを作る
        /// </summary>
        /// <param name="url">接続するサーバーのURL</param>
        /// <param name="data">サーバーに送るデータ</param>
        /// <remarks>JSON送信する場合は、new Dictionary<string, object>();などで作成したデータを渡す</remarks>
        /// <returns>送っていいならtrue、送ってはいけないならfalse</returns>
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
			// URLを取得
            url = GetUrlWithStandardParam(Command);
            return true;
        }

        /// <summary>
        /// 通信したあとに呼ばれるコールバック
        /// </summary>
        /// <param name="success">通信が成功したかどうか</param>
        /// <param name="data">通信で受け取ったデータ</param>
        /// <returns>処理を続けていいならtrue、続けてはいけないならfalse</returns>
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
			// The new list is only a placeholder, because the out parameter always overwrites it.
			// success is not checked, so a failed request still goes through parsing.
			List<CNickNameData> l_nickNameList = new List<CNickNameData>();
			if( getUserNickNameList(data, out l_nickNameList) == false )
			{
				return false;
			}
			// In test mode the helper returns true with a null list, so this check makes the
			// message fail in test mode and leaves m_nickNameList unchanged.
			if( l_nickNameList == null )
			{
                return false;
            }
            m_nickNameList = l_nickNameList;
            return true;
        }
        #region スタティック関数
		private static bool getUserNickNameList(System.Collections.IDictionary in_data, out List<CNickNameData> out_nickNameList)
        {
            out_nickNameList = null;
            // Only the non-test branch reads the response; in test mode the out list stays null.
            if (NetworkTest.IsTest == false)
            {
				// ニックネームリストの取得
                List<object> l_nickNameList;
                if (GetData(in_data, "nicknames", out l_nickNameList) == false)
                {
                    return false;
                }

                List<CNickNameData> l_convertedList = new List<CNickNameData>();
                foreach (var item in l_nickNameList)
                {
                    var dic = item as System.Collections.IDictionary;
                    // Any element that is not a dictionary, or that does not parse as
                    // CNickNameData, fails the whole list; nothing is skipped.
                    if (dic == null)
                    {
                        return false;
                    }

					CNickNameData data = null;
                    if (JsonHelper.FromJson<CNickNameData>(dic, out data) == false)
                    {
                        return false;
                    }
                    l_convertedList.Add(data);
                }
				// The list is handed out only after every element has converted.
				out_nickNameList = l_convertedList;
			}
            return true;
        }
        #endregion スタティック関数
    }
}
