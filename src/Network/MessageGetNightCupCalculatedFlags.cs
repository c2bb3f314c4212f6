/*
 * Reads an integer flag for one night cup schedule and exposes it as the bool Flags. SendContent
 * passes CupNumber as night_cup_schedule_id, and CallbackNetworkContent reads the "flags" value.
 */
using System;
using System.Collections.Generic;
using Network;
using UnityEngine;
using System.Collections;

namespace Network
{
    public class MessageGetNightCupCalculatedFlags : Message
    {
        public int CupNumber
        {
            get;
            private set;
        }
        public bool Flags
        {
            get;
            private set;
        }

        public MessageGetNightCupCalculatedFlags(int _cup_number, Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetNightCupCalculatedFlags, callback, callbackErrorDialog) 
        {
            CupNumber = _cup_number;
        }

        protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
        {
            url = GetUrlWithStandardParam(this.Command);
            url += string.Format("&night_cup_schedule_id={0}", CupNumber);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
        {
            if (!success)
            {
                return false;
            }
            int flags = 0;
            // A missing or unreadable "flags" makes the call fail and leaves Flags unchanged.
            if (!GetData(data, "flags", out flags))
            {
                return false;
            }
            // Only exactly 1 gives true; 0, 2 or any other value gives false.
            if (flags == 1)
            {
                Flags = true;
            }
            else
            {
                Flags = false;
            }
            return true;
        }
    }
}
