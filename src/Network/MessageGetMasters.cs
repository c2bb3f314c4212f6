/*
 * Downloads every master table together with its version in one request. CallbackNetworkContent
 * needs both a "versions" object and a "masters" object. For each identifier in "versions" it
 * stores the version number in Versions. It also stores the matching master JSON string, passed
 * through Utility.EraseUtfBom, in Datas under the same identifier.
 */
using System.Collections.Generic;
using Network;

namespace Network
{
    /// <summary>
    /// マスタ情報バージョンリスト取得メッセージの送受信を行うクラス
    /// </summary>
    public class MessageGetMasters : Message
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

        /// <summary>
        /// 複数のマスタデータのリストを受け取るディクショナリー
        /// バージョン取得時のIdntをキーとしたマスタデータ一つ一つのJson形式の文字列を値に持つ
        /// </summary>
        public Dictionary<string, string> Datas
        {
            get;
            private set;
        }

        #endregion プロパティ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="callback">通信完了時に呼ばれるコールバック</param>
        public MessageGetMasters(Message.Callback callback) : base(Command.GetMasters, callback) { }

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

            System.Collections.IDictionary versions;
            if (!GetData(data, "versions", out versions))
            {
                return false;
            }

            System.Collections.IDictionary allMasterData;
            // Both top-level objects must be present before any entry is processed.
            if (!GetData(data, "masters", out allMasterData))
            {
                return false;
            }

            // マスタ情報リストの作成
            var newVersions = new Dictionary<string, int>();
            var newDatas = new Dictionary<string, string>();
            // Only the version keys drive the loop. A master in "masters" with no version entry is
            // never copied, while a version key with no master string fails the whole response.
            foreach (System.Collections.DictionaryEntry version in versions)
            {
                string Idnt = (string)version.Key;
                int index;
                // A value that GetData cannot read as an int aborts the parse.
                if (!GetData(versions, Idnt, out index))
                {
                    return false;
                }

                // リストに登録
                newVersions.Add(Idnt, index);

                string targetJson;
                if (!GetData(allMasterData, Idnt, out targetJson))
                {
                    return false;
                }
                targetJson = Utility.EraseUtfBom(targetJson);

                newDatas.Add(Idnt, targetJson);
            }

            // 最後にマスタ情報リストを保存する
            Versions = newVersions;
            // Versions and Datas are assigned together only after every identifier succeeded, so
            // both hold the same set of keys; a failure leaves both at their earlier values.
            Datas = newDatas;

            return true;
        }
        #endregion
    }
}
