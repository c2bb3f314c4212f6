/*
 * Requests a page of footballer candidates for a gacha group and stores them with the user's data,
 * a list of ungiftable reason ids and the total candidate count. The constructor fixes the request
 * parameters, and SendContent puts them in the query string, adding paging only when Limit is
 * non-zero. CallbackNetworkContent parses the response in a fixed order through two static helpers
 * and GetData, stopping at the first missing or malformed part. Each property is assigned as soon
 * as its part is read, so a later failure leaves earlier properties updated while the method
 * returns false. In test mode the helpers return empty collections instead of reading the
 * response.
 */
using System;
using System.Collections.Generic;
using Network;


namespace Network
{
    /// <summary>
    /// ガチャの候補者一覧取得メッセージの送受信を行うクラス
    /// </summary>
    public class MessageGetMixerTargetFootballer : Message
    {
        #region データクラス
        /// <summary>
        /// Fields are readonly and no constructor sets them, so instances here come only from
        /// JsonHelper.FromJson.
        /// </summary>
        [JsonSerializable]
        public class MixerFootballerData
        {
            public readonly int id;
            /// <summary>
            /// 選手名
            /// </summary>
            public readonly string name;
            /// <summary>
            /// 図鑑の種類
            /// </summary>
            public readonly string type;
            public readonly int target_id;
            public readonly int state;
            /// <summary>
            /// Nullable, so an entry can carry no reason id.
            /// </summary>
            public readonly int? reason_id;
        }
        #endregion

        #region プロパティ
        /// <summary>
        /// 取得したいガチャグループID
        /// </summary>
        public int GachaGroupId
        {
            get;
            private set;
        }

        /// <summary>
        /// 候補者のリストタイプ
        /// </summary>
        public Type TypeId
        {
            get;
            private set;
        }

        /// <summary>
        /// 取得したいデータ数
        /// </summary>
        public int Limit
        {
            get;
            private set;
        }

        /// <summary>
        /// 取得したい先頭データ番号
        /// </summary>
        public int Offset
        {
            get;
            private set;
        }

        /// <summary>
        /// ユーザーのデータ
        /// </summary>
        public UserData MyData
        {
            get;
            private set;
        }

        /// <summary>
        /// 候補者のリスト
        /// </summary>
        public Dictionary<int, MixerFootballerData> MixerFootballers
        {
            get;
            private set;
        }

        /// <summary>
        /// 候補者の総数
        /// </summary>
        public int TotalCount
        {
            get;
            private set;
        }

        /// <summary>
        /// Filled from "ungiftable_reason_id_list"; it is empty in test mode or when the server
        /// sends a null list.
        /// </summary>
        public List<long> UngiftableReasonIdList
        {
            get;
            private set;
        }

        /// <summary>
        /// 候補者のリストタイプ
        /// </summary>
        public enum Type
        {
            /// <summary>
            /// 所持選手
            /// </summary>
            OWNED_FOOTBALLER = 1,

            /// <summary>
            /// 受取ボックス内選手
            /// </summary>
            INBOX_FOOTBALLER = 2,

            // 別名
            OWNED = OWNED_FOOTBALLER,
            /// <summary>
            /// The aliases share the values 1 and 2, so SendContent sends the same type_id
            /// whichever name the caller uses.
            /// </summary>
            IN_BOX = INBOX_FOOTBALLER,
        }
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="callback">通信完了時に呼ばれるコールバック</param>
        /// <param name="gachaGroupId">ガチャグループID</param>
        /// <param name="typeId">候補者のリストタイプ</param>
        /// <param name="limit">取得したいデータ数</param>
        /// <param name="offset">取得したい先頭データ番号</param>
        public MessageGetMixerTargetFootballer(Callback callback, int gachaGroupId, Type typeId, int limit, int offset) : base(Command.GetMixerTargetFootballer, callback)
        {
            this.GachaGroupId = gachaGroupId;
            this.TypeId = typeId;
            this.Limit = limit;
            this.Offset = offset;
        }

        /// <summary>
        /// サーバーに送るデータを作る
        /// </summary>
        /// <param name="url">接続するサーバーのURL</param>
        /// <param name="data">サーバーに送るデータ</param>
        /// <remarks>JSON送信する場合は、new Dictionary<string, object>();などで作成したデータを渡す</remarks>
        /// <returns>送っていいならtrue、送ってはいけないならfalse</returns>
        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);

            // The enum is sent as its number, e.g. IN_BOX gives type_id=2.
            url += string.Format("&gacha_group_id={0}&type_id={1}", GachaGroupId, (int)TypeId);
            // Limit 0 means no paging: both limit and offset are left out, so Offset is ignored.
            // Limit 20 with Offset 40 appends "&limit=20&offset=40".
            if (Limit != 0) url += string.Format("&limit={0}&offset={1}", Limit, Offset);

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

            Dictionary<int, MixerFootballerData> mixerFootballers;
            // Candidates are stored before the user data is parsed, so a failure below still
            // leaves MixerFootballers replaced.
            if (!getMixerFootballers(data, out mixerFootballers))
            {
                return false;
            }
            this.MixerFootballers = mixerFootballers;

            // マイデータを受け取る
            UserData userData;
            if (!JsonHelper.FromJson<UserData>(data, out userData, "user"))
            {
                return false;
            }
            this.MyData = userData;

            List<long> ungiftableReasonIdList;
            if (!GetUngiftableReasonIdList(data, out ungiftableReasonIdList))
            {
                return false;
            }
            UngiftableReasonIdList = ungiftableReasonIdList;

            int totalCount = 0;
            // A missing "total_count" fails the response even though all other properties are
            // already set.
            if (!GetData(data, "total_count", out totalCount))
            {
                return false;
            }
            TotalCount = totalCount;
            return true;
        }

        private static bool getMixerFootballers(System.Collections.IDictionary data, out Dictionary<int, MixerFootballerData> mixerfootballers)
        {
            mixerfootballers = null;
            // In test mode nothing is read, and an empty dictionary is returned as success.
            if (!(NetworkTest.IsTest))
            {
                // ガチャの候補者リストを取得
                List<object> targetFootballsList;
                if (!GetData(data, "footballers", out targetFootballsList))
                {
                    return false;
                }

                var newTargetFootballers = new Dictionary<int, MixerFootballerData>();
                // A null "footballers" value gives an empty dictionary, but one non-dictionary or
                // unparsable element fails the whole list.
                if (targetFootballsList != null)
                {
                    foreach (var targetFootballObj in targetFootballsList)
                    {
                        var dic = targetFootballObj as System.Collections.IDictionary;
                        if (dic == null)
                        {
                            return false;
                        }

                        MixerFootballerData jsonFootball;
                        if (!JsonHelper.FromJson<MixerFootballerData>(dic, out jsonFootball))
                        {
                            return false;
                        }

                        // Keyed by id; Dictionary.Add throws ArgumentException if the server sends
                        // the same id twice.
                        newTargetFootballers.Add(jsonFootball.id, jsonFootball);
                    }
                }
                mixerfootballers = newTargetFootballers;
            }
            else
            {
                mixerfootballers = new Dictionary<int, MixerFootballerData>();
            }

            return true;
        }


        private static bool GetUngiftableReasonIdList(System.Collections.IDictionary data, out List<long> reasonIdList)
        {
            reasonIdList = null;
            if (!(NetworkTest.IsTest))
            {
                // 贈れない理由IDリストを取得
                List<object> ungiftableReasonIdList;
                if (!GetData(data, "ungiftable_reason_id_list", out ungiftableReasonIdList))
                {
                    return false;
                }

                var newUngiftableReasonIdList = new List<long>();
                if (ungiftableReasonIdList != null)
                {
                    foreach (var reasonId in ungiftableReasonIdList)
                    {
                        // Unboxing with (long) needs each element to be a boxed long; a boxed int
                        // or double throws InvalidCastException, which is not caught here.
                        newUngiftableReasonIdList.Add((long)reasonId);
                    }
                }
                reasonIdList = newUngiftableReasonIdList;
            }
            else
            {
                reasonIdList = new List<long>();
            }
            return true;
        }
    }
}
