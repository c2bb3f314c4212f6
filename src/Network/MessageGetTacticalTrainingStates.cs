/*
 * Fetches the user's tactical training states. It stores one TrainingTeamState for each identifier
 * in TacticalTrainingDataManager.AllIdnt, keyed by that identifier parsed as an int.
 */
using System;
using System.Collections.Generic;
using Network;

namespace Network
{
    public class MessageGetTacticalTrainingStates : Message
    {
        public Dictionary<int, TrainingTeamState> States
        {
            get;
            private set;
        }

        public MessageGetTacticalTrainingStates(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetTacticalTrainingStates, callback, callbackErrorDialog) { }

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
            Dictionary<int, TrainingTeamState> team;
            if (!GetTrainingTeamStates(data, out team))
            {
                return false;
            }
            this.States = team;

            return true;
        }

        #region スタティック関数
        public static bool GetTrainingTeamStates(System.Collections.IDictionary data, out Dictionary<int, TrainingTeamState> states)
        {
            states = null;
            // There is no test-mode branch, so a missing "user_tactical_training_states" fails
            // even in test mode.
            System.Collections.IDictionary states_dic;
            if (!GetData(data, "user_tactical_training_states", out states_dic))
            {
                return false;
            }

            var states_list = new Dictionary<int, TrainingTeamState>();
            // The loop follows AllIdnt, not the server's keys. Identifiers the server omits get a
            // new TrainingTeamState(id), and server keys absent from AllIdnt are ignored.
            foreach (string idnt in TacticalTrainingDataManager.AllIdnt)
            {
                TrainingTeamState state;
                // int.Parse throws FormatException for a non-numeric identifier, and it is not
                // caught.
                int state_id = int.Parse(idnt);
                if (!states_dic.Contains(idnt))
                {
                    state = new TrainingTeamState(state_id);
                }
                else if (!JsonHelper.FromJson<TrainingTeamState>(states_dic, out state, idnt))
                {
                    // An entry that is present but fails to parse fails the whole call.
                    return false;
                }

                // Add throws if two identifiers parse to the same number, e.g. "1" and "01".
                states_list.Add(state_id, state);
            }

            states = states_list;

            return true;
        }
        #endregion スタティック関数
    }
}
