/*
 * Asks the server to use a level-up item on one owned footballer, the one whose id the constructor
 * takes, and parses the team, the owned footballers and the formation ids from the reply.
 * CallbackNetworkContent returns false at once on a failed call. Otherwise it runs three static
 * parsers in order and stops at the first failure, so values parsed before that point stay
 * assigned. In test mode the parsers skip the reply and return test team data or empty
 * collections.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network {
    public class MessageUseLevelupItem : Message {

        // コンストラクタ
        public MessageUseLevelupItem(Message.Callback callback, long user_footballer_id) : base(Network.Command.UseLevelupItem, callback) {
            // Kept fixed for the life of the message and sent as the only body field.
            TargetId = user_footballer_id;
        }

        // 選手ID
        public long TargetId { get; private set; }

        //==============================
        // リスポンス
        //==============================
        /// <summary>
        /// チームデータ
        /// </summary>
        public TeamData TeamData { get; private set; }
        /// <summary>
        /// 獲得した選手データ
        /// </summary>
        public Dictionary<long, OwnedFootballerData> OwnedFootballers { get; private set; }
        /// <summary>
        /// 選手紐付き(nullの可能性あり)
        /// </summary>
        public List<int> Formations { get; private set; }
        // 送信内容の設定
        protected override bool SendContent(ref string url, ref IDictionary data) {
            // URL構築
            url = GetUrlWithStandardParam(Command);

            // ParamのJson化
            data = new Dictionary<string, object>();
            // The id goes in raw, without conversion, under user_footballer_id.
            data.Add("user_footballer_id", TargetId);
            return true;
        }

        // 通信コールバック
        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode) {
            // A failed call leaves TeamData, OwnedFootballers and Formations at their previous
            // values, null on a fresh instance. The status code is not examined.
            if(!success) {
                return false;
            }

            // チーム
            TeamData team = null;
            // Example: if formation_ids holds a non-numeric string, TeamData and OwnedFootballers
            // are set, then false is returned with Formations still null.
            if(!GetTeamData(data, out team)) {
                return false;
            }
            this.TeamData = team;
            // 選手
            Dictionary<long, OwnedFootballerData> footballers;
            if(!GetOwnedFootballerData(data, out footballers)) {
                return false;
            }
            OwnedFootballers = footballers;
            // 選手紐付き
            List<int> formations;
            if(!GetFormationData(data, out formations)) {
                return false;
            }
            Formations = formations;

            return true;
        }

        /// <summary>
        /// Reads user_team into a TeamData, failing if that section can't be parsed. Test mode
        /// returns a test TeamData instead.
        /// </summary>
        public static bool GetTeamData(IDictionary data, out TeamData team) {
            team = null;
            if(!NetworkTest.IsTest) {
                if(!JsonHelper.FromJson(data, out team, "user_team")) {
                    return false;
                }
            } else {
                team = new TeamData().SetTest();
            }
            return true;
        }

        public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers) {
            // Starts as null so each early return leaves the output null.
            footballers = null;
            if(!NetworkTest.IsTest) {
                List<object> footballerArray;
                if(!Message.GetData(data, "user_footballers", out footballerArray)) {
                    return false;
                }

                var _footballers = new Dictionary<long, OwnedFootballerData>();
                // Every element must be a dictionary that parses as a footballer, or the whole
                // call fails. Two entries with the same id make Add throw rather than return
                // false.
                foreach(var p in footballerArray) {
                    IDictionary footballerDict = p as IDictionary;
                    if(footballerDict == null) {
                        return false;
                    }
                    OwnedFootballerData footballer;
                    if(!JsonHelper.FromJson(footballerDict, out footballer)) {
                        return false;
                    }
                    _footballers.Add(footballer.id, footballer);
                }
                footballers = _footballers;
            } else {
                footballers = new Dictionary<long, OwnedFootballerData>();
            }
            return true;
        }

        public static bool GetFormationData(IDictionary data, out List<int> formations) {
            formations = null;
            if(!NetworkTest.IsTest) {
                List<object> EventFormationsArray;
                // Returns false when formation_ids is absent or not a list.
                if(!Message.GetData(data, "formation_ids", out EventFormationsArray)) {
                    return false;
                }
                var _formations = new List<int>();

                // A conversion that throws, such as a non-numeric string or a value beyond int
                // range, is caught and reported as false. The partly filled list is dropped.
                try {
                    foreach(var p in EventFormationsArray) {
                        _formations.Add(System.Convert.ToInt32(p));
                    }
                } catch(System.Exception) {
                    return false;
                }

                formations = _formations;
            } else {
                formations = new List<int>();
            }
            return true;
        }
    }
}
