/*
 * Fetches a map from each master-data identifier to its version number. SendContent only sets a
 * URL with base parameters and sends no body. CallbackNetworkContent rejects a failed request,
 * returns true without parsing in test mode, and otherwise reads the "versions" object into
 * Versions.
 */
using System.Collections.Generic;
using Network;

namespace Network
{
    /// <summary>
    /// マスタ情報バージョンリスト取得メッセージ
    /// </summary>
    public class MessageGetMasterVersions : Message
    {

        #region プロパティ

        /// <summary>
        /// マスタ情報バージョンリスト
        /// </summary>
        public Dictionary<string, int> Versions
        {
            get;
            private set;
        }

        #endregion プロパティ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="callback">通信完了時に呼ばれるコールバック</param>
        public MessageGetMasterVersions(Message.Callback callback) : base(Command.GetMasterVersions, callback) { }

        #region 通信

        /// <summary>
        /// サーバーに送るデータを作る
        /// </summary>
        /// <param name="url">接続するサーバーのURL</param>
        /// <param name="data">サーバーに送るデータ</param>
        /// <remarks>JSON送信する場合は、new Dictionary<string, object>();などで作成したデータを渡す</remarks>
        /// <returns>送っていいならtrue、送ってはいけないならfalse</returns>
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            // URLを取得（パラメータなし）
            url = GetUrlWithBaseParam(this.Command);
            return true;
        }

        /// <summary>
        /// 通信したあとに呼ばれるコールバック
        /// </summary>
        /// <param name="success">通信が成功したかどうか</param>
        /// <param name="data">通信で受け取ったデータ</param>
        /// <param name="stuatusCode">ネットワーク状態コード</param>
        /// <returns>処理を続けていいならtrue、続けてはいけないならfalse</returns>
        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            // In test mode Versions is left as it was (null if never set), yet the call still
            // reports success.
            if (NetworkTest.IsTest)
            {   //テスト用コード
                return true;
            }

            System.Collections.IDictionary versions;
            if (!GetData(data, "versions", out versions))
            {
                return false;
            }

            // マスタ情報リストの作成
            var newVersions = new Dictionary<string, int>();
            // Entries are collected in a local dictionary, and Versions is replaced only after all
            // of them convert, so any early false leaves the previous Versions untouched.
            foreach (System.Collections.DictionaryEntry version in versions)
            {
                // Keys are cast to string; a non-string key would throw InvalidCastException.
                string Idnt = (string)version.Key;
                int versionNum;
                // The value is read back through GetData by key instead of taken from
                // version.Value, so GetData does the int conversion; one bad value fails the whole
                // response.
                if (!GetData(versions, Idnt, out versionNum))
                {
                    return false;
                }

                // リストに登録
                newVersions.Add(Idnt, versionNum);
            }

            // 最後にマスタ情報リストを保存する
            Versions = newVersions;

            return true;
        }
        #endregion
    }
}
