/*
 * Fetches the night cup overview and the user's data. CallbackNetworkContent builds a local
 * NightCupInfo from the current and next schedule ids, the current and previous cup results, and
 * two league rankings. It assigns InfoData only when all of them read, and parses MyData after
 * that. Cup results arrive as ResNightCupResultInfo and are passed to Convert on the
 * NightCupInfo's result objects.
 */
using System;
using System.Collections.Generic;
using Network;
using UnityEngine;
using System.Collections;

namespace Network
{
    /// <summary>
    /// Every field is nullable, so a result may carry no value for any of them.
    /// </summary>
    [JsonSerializable]
    public class ResNightCupResultInfo
    {
        public readonly int? night_cup_schedule_id;
        public readonly int? user_id;
        public readonly int? level;
        public readonly int? group_no;
        public readonly int? point;
        public readonly int? ranking;
        public readonly int? passed;
        public readonly int? win;
        public readonly int? lose;
        public readonly int? draw;
        public readonly bool? result_viewed;
        public readonly int? goal_diff;
    }

    public class MessageGetNightCupInfo : Message
    {
        public NightCupInfo InfoData
        {
            get;
            private set;
        }
        public UserData MyData
        {
            get;
            private set;
        }

        public MessageGetNightCupInfo(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetNightCupInfo, callback, callbackErrorDialog) { }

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

            // Filled locally and published once near the end, so a failure partway leaves InfoData
            // at its earlier value.
            NightCupInfo m_InfoData = new NightCupInfo();

            int currID = 0;
            if (!GetData(data, "current_night_cup_schedule_id", out currID))
            {
                return false;
            }
            m_InfoData.current_night_cup_schedule_id = currID;

            ResNightCupResultInfo currCupResult = null;
            // Both the current and the previous result must parse; either one failing fails the
            // whole response.
            if (!JsonHelper.FromJson<ResNightCupResultInfo>(data, out currCupResult, "current_night_cup_result"))
            {
                return false;
            }
            m_InfoData.current_night_cup_result.Convert(currCupResult);

            ResNightCupResultInfo prevCupResult = null;
            if (!JsonHelper.FromJson<ResNightCupResultInfo>(data, out prevCupResult, "previous_night_cup_result"))
            {
                return false;
            }
            m_InfoData.previous_night_cup_result.Convert(prevCupResult);

            int nextID = 0;
            if (!GetData(data, "next_night_cup_schedule_id", out nextID))
            {
                return false;
            }
            m_InfoData.next_night_cup_schedule_id = nextID;

            int hometownRank = 0;
            // The hometown ranking and the overall league ranking are separate required integers.
            if (!GetData(data, "league_ranking_in_hometown", out hometownRank))
            {
                return false;
            }
            m_InfoData.league_ranking_in_hometown = hometownRank;

            int leagueranking = 0;
            if (!GetData(data, "league_ranking", out leagueranking))
            {
                return false;
            }
            m_InfoData.league_ranking = leagueranking;

            // InfoData is set before the user data is read, so a failure on "user" returns false
            // with InfoData already updated.
            InfoData = m_InfoData;

            UserData userData;
            if (!JsonHelper.FromJson<UserData>(data, out userData, "user"))
            {
                return false;
            }
            MyData = userData;

            return true;
        }
    }
}
