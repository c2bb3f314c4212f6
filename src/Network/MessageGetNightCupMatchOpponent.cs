/*
 * Fetches the opponent for a night cup schedule, along with the user's ranking, win, loss and draw
 * counts, and goal difference. When the request fails, CallbackNetworkContent instead sets one of
 * five flags from the status code to show why there is no match. On success it parses "opponent"
 * and then five nullable integers, mapping null to 0.
 */
using System.Collections.Generic;
using Network;

namespace Network
{
    public class MessageGetNightCupMatchOpponent : Message
    {
        public int ScheduleID
        {
            get;
            private set;
        }
        public OpponentData Opponent
        {
            get;
            private set;
        }
        public int Rank
        {
            get;
            private set;
        }
        public int WinCount
        {
            get;
            private set;
        }
        public int LoseCount
        {
            get;
            private set;
        }
        public int DrawCount
        {
            get;
            private set;
        }
        public int ScoreDiff
        {
            get;
            private set;
        }
        public bool IsCupNotOpen
        {
            get;
            private set;
        }
        public bool IsPassedByDefault
        {
            get;
            private set;
        }
        public bool IsNotJoinedCup
        {
            get;
            private set;
        }
        public bool IsNotReachedPhase
        {
            get;
            private set;
        }
        public bool IsLossByDefault
        {
            get;
            private set;
        }

        public MessageGetNightCupMatchOpponent(int schedule_id, Message.Callback callback) : base(Command.GetNightCupMatchOpponent, callback) 
        {
            // Opponent stays null until a successful response parses.
            this.Opponent = null;
            this.ScheduleID = schedule_id;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);
            // ScheduleID is sent as night_cup_schedule_id.
            url += string.Format("&night_cup_schedule_id={0}", ScheduleID);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                // Each flag compares the same status code, so at most one is true; on success they
                // are never set and keep their default false.
                this.IsCupNotOpen = statusCode == StatusCode.CUP_NOT_OPEN;
                this.IsPassedByDefault = statusCode == StatusCode.USER_PASSED_BY_DEFAULT;
                this.IsNotJoinedCup = statusCode == StatusCode.USER_NOT_JOINED_CUP;
                this.IsNotReachedPhase = statusCode == StatusCode.USER_NOT_REACHED_PHASE;
                this.IsLossByDefault = statusCode == StatusCode.USER_LOSS_BY_DEFAULT;

                return false;
            }
            OpponentData outData;

            // Opponent is assigned before the counts are read, so a later failure leaves it set
            // while the call returns false.
            if (!JsonHelper.FromJson<OpponentData>(data, out outData, "opponent"))
            {
                return false;
            }
            this.Opponent = outData;

            // The counts use JsonUtility.GetData with int?, so a null value is accepted and
            // becomes 0, e.g. a null "ranking" gives Rank 0.
            int? rank = 0;
            if (!JsonUtility.GetData(data, "ranking", out rank))
            {
                return false;
            }
            this.Rank = rank != null ? (int)rank : 0;

            int? winCount = 0;
            if (!JsonUtility.GetData(data, "win_count", out winCount))
            {
                return false;
            }
            this.WinCount = winCount != null ? (int)winCount : 0;

            int? loseCount = 0;
            if (!JsonUtility.GetData(data, "lose_count", out loseCount))
            {
                return false;
            }
            this.LoseCount = loseCount != null ? (int)loseCount : 0;

            int? drawCount = 0;
            if (!JsonUtility.GetData(data, "draw_count", out drawCount))
            {
                return false;
            }
            this.DrawCount = drawCount != null ? (int)drawCount : 0;

            int? scoreDiff = 0;
            // Read from "goal_diff" but stored as ScoreDiff.
            if (!JsonUtility.GetData(data, "goal_diff", out scoreDiff))
            {
                return false;
            }
            this.ScoreDiff = scoreDiff != null ? (int)scoreDiff : 0;

            return true;
        }

    }
}
