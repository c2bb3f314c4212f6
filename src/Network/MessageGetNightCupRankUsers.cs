/*
 * Fetches the ranking for one night cup schedule as a list of NightCupRankingInfo. Each element of
 * the "ranking" array must be a dictionary holding a "user" object, a "cup_result" object,
 * "ranking" and "league_ranking" integers, and a nullable "friend_status". The user becomes
 * UserData, and the cup result is converted from ResNightCupResultInfo into a NightCupResultInfo.
 * All five values then go into one NightCupRankingInfo.
 */
using System;
using System.Collections.Generic;
using Network;
using UnityEngine;
using System.Collections;

namespace Network
{
    public class MessageGetNightCupRankUsers : Message
    {
        public int ScheduleID
        {
            get;
            private set;
        }
        public List<NightCupRankingInfo> RankingList
        {
            get;
            private set;
        }

        public MessageGetNightCupRankUsers(int schedule_id, Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetNightCupRankUsers, callback, callbackErrorDialog) 
        {
            this.ScheduleID = schedule_id;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);
            url += string.Format("&night_cup_schedule_id={0}", ScheduleID);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }

            // ランキング情報を取得
            List<object> rankingDic;
            // A missing "ranking" key fails the call, while a present but null value gives an
            // empty list.
            if (!GetData(data, "ranking", out rankingDic))
            {
                return false;
            }

            List<NightCupRankingInfo> rankingList = new List<NightCupRankingInfo>();

            // ランキング情報が取れた場合は、リストに変換する
            if (rankingDic != null)
            {
                // リストの中身を参照していく
                foreach (var rankObj in rankingDic)
                {
                    var dic = rankObj as System.Collections.IDictionary;
                    // Any malformed element fails the whole ranking; nothing is skipped, and
                    // RankingList keeps its earlier value.
                    if (dic == null)
                    {
                        return false;
                    }

                    // rankData is reused: it first holds the "user" object and is then overwritten
                    // with "cup_result", so the user must be parsed before the second GetData.
                    System.Collections.IDictionary rankData = null;
                    // ランキング情報から、ユーザーごとの情報を取得
                    if (!GetData(dic, "user", out rankData))
                    {
                        return false;
                    }

                    UserData userInfo = null;

                    if (!JsonHelper.FromJson<UserData>(rankData, out userInfo))
                    {
                        return false;
                    }

                    NightCupResultInfo cupResult = new NightCupResultInfo();

                    // 大会情報を取得
                    if (!GetData(dic, "cup_result", out rankData))
                    {
                        return false;
                    }

                    ResNightCupResultInfo cupResultDatum = null;

                    if (!JsonHelper.FromJson<ResNightCupResultInfo>(rankData, out cupResultDatum))
                    {
                        return false;
                    }
                    cupResult.Convert(cupResultDatum);

                    int rank;
                    if (!GetData(dic, "ranking", out rank))
                    {
                        return false;
                    }

                    int leagueRanking;
                    if (!GetData(dic, "league_ranking", out leagueRanking))
                    {
                        return false;
                    }

                    // friend_status may be null, and null becomes 0.
                    int? friend_statusNull = 0;
                    if (!JsonUtility.GetData(dic, "friend_status", out friend_statusNull))
                    {
                        return false;
                    }

                    int friend_status = friend_statusNull != null ? (int)friend_statusNull : 0;

                    rankingList.Add(new NightCupRankingInfo(userInfo, cupResult, rank, leagueRanking, friend_status));
                }
            }
            // Assigned only after every element has parsed.
            this.RankingList = rankingList;
            return true;
        }
    }
}
