/*
 * Fetches a night cup team: the TeamData, the owned footballers keyed by id, and the formation
 * ids. CallbackNetworkContent calls three public static helpers in order and assigns each property
 * as soon as its part parses, so a later failure leaves earlier properties set. In test mode each
 * helper returns fixed data instead of reading the response: a team from SetTest, and empty
 * footballer and formation collections.
 */
using System;
using System.Collections.Generic;
using Network;

namespace Network
{
    public class MessageGetNightCupUserTeam : Message
    {
        public TeamData TeamData
        {
            get;
            private set;
        }
        public Dictionary<long, OwnedFootballerData> OwnedFootballers
        {
            get;
            private set;
        }
        public List<int> Formations
        {
            get;
            private set;
        }

        public MessageGetNightCupUserTeam(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetNightCupUserTeam, callback, callbackErrorDialog) { }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            // チーム情報を取得
            TeamData team;
            if (!GetTeamData(data, out team))
            {
                return false;
            }
            this.TeamData = team;

            // 所持選手リストを取得
            Dictionary<long, OwnedFootballerData> footballer;
            if (!GetOwnedFootballerData(data, out footballer))
            {
                return false;
            }
            this.OwnedFootballers = footballer;

            // 陣形リストを取得
            List<int> formation;
            if (!GetFormationData(data, out formation))
            {
                return false;
            }
            this.Formations = formation;

            return true;
        }

        #region スタティック関数
        public static bool GetTeamData(System.Collections.IDictionary data, out TeamData team)
        {
            team = null;
            if (!(NetworkTest.IsTest))
            {
                if (!JsonHelper.FromJson<TeamData>(data, out team, "user_team"))
                {
                    return false;
                }
            }
            else
            {
                team = new TeamData().SetTest();
            }
            return true;
        }

        public static bool GetOwnedFootballerData(System.Collections.IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
        {
            footballers = null;
            if (!(NetworkTest.IsTest))
            {
                // 所持選手リストを取得
                List<object> footballerList;
                // A missing "user_footballers" key fails the call, and each element must be a
                // dictionary that parses as OwnedFootballerData.
                if (!GetData(data, "user_footballers", out footballerList))
                {
                    return false;
                }

                var newfootballers = new Dictionary<long, OwnedFootballerData>();
                foreach (var footballerObj in footballerList)
                {
                    var dic = footballerObj as System.Collections.IDictionary;
                    if (dic == null)
                    {
                        return false;
                    }

                    OwnedFootballerData jsonFootball;
                    if (!JsonHelper.FromJson<OwnedFootballerData>(dic, out jsonFootball))
                    {
                        return false;
                    }
                    // Keyed by id; Dictionary.Add throws ArgumentException on a duplicate id, and
                    // that exception is not caught.
                    newfootballers.Add(jsonFootball.id, jsonFootball);
                }
                footballers = newfootballers;
            }
            else
            {
                footballers = new Dictionary<long, OwnedFootballerData>();
            }
            return true;
        }

        public static bool GetFormationData(System.Collections.IDictionary data, out List<int> formations)
        {
            formations = null;
            if (!(NetworkTest.IsTest))
            {
                // 陣形リストを取得
                List<object> FormationIdList;
                if (!GetData(data, "formation_ids", out FormationIdList))
                {
                    return false;
                }

                var newFormationIds = new List<int>();
                // Convert.ToInt32 accepts any boxed number or numeric string, and exceptions from
                // unconvertible or out-of-range values are caught and turned into false. Doubles
                // are rounded to the nearest even integer, e.g. 3.6 becomes 4 and 2.5 becomes 2. A
                // null element becomes 0.
                try
                {
                    foreach (var formationIdObj in FormationIdList)
                    {
                        newFormationIds.Add(System.Convert.ToInt32(formationIdObj));
                    }
                }
                catch (System.Exception)
                {
                    return false;
                }
                formations = newFormationIds;
            }
            else
            {
                formations = new List<int>();
            }
            return true;
        }
        #endregion スタティック関数
    }
}
