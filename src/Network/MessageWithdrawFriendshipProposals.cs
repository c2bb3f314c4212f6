/*
 * Withdraws a pending friendship proposal to one user and reports the outcome. SendContent posts
 * that user's id. CallbackNetworkContent first turns the status code into seven flags, then, on
 * success outside test mode, reads the caller's own user data from the user section.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Network {
    public class MessageWithdrawFriendshipProposals : Message {

        /// <summary>
        /// The id is stored once and sent unchanged as user_id.
        /// </summary>
        public MessageWithdrawFriendshipProposals(Message.Callback _callback, int _userid) : base(Network.Command.WithdrawFriendshipProposals, _callback) {
            this.UserId = _userid;
        }

        //==============================
        // リクエスト
        //==============================
        /// <summary>
        /// ユーザーID
        /// </summary>
        public int UserId { get; private set; }

        //==============================
        // レスポンス
        //==============================
        /// <summary>
        /// すでに友達
        /// </summary>
        public bool IsAlreadyFriend { get; private set; }
        /// <summary>
        /// 友達じゃない
        /// </summary>
        public bool IsNotFriend { get; private set; }
        /// <summary>
        /// すでに誘っている
        /// </summary>
        public bool IsAlreadyInviting { get; private set; }
        /// <summary>
        /// すでに誘われている
        /// </summary>
        public bool IsAlreadyInvited { get; private set; }
        /// <summary>
        /// 上限数に至っている
        /// </summary>
        public bool IsTargetReachedMaxNumFriend { get; private set; }
        /// <summary>
        /// 申請者側が上限数に至っている
        /// </summary>
        public bool IsInviterReachedMaxNumFriend { get; private set; }
        /// <summary>
        /// 友人関係の状態不正
        /// </summary>
        public bool IsInvalidFriendState { get; private set; }
        /// <summary>
        /// 自分のデータ
        /// </summary>
        public UserData MyData { get; private set; }


        /// <summary>
        /// Builds the URL with the base parameters and always returns true.
        /// </summary>
        protected override bool SendContent(ref string _url, ref IDictionary _data) {

            _url = GetUrlWithBaseParam(Command);

            _data = new Dictionary<string, object>();
            // The id goes in raw, without conversion.
            _data.Add("user_id", this.UserId);
            return true;
        }

        protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode) {
            // The flags are set before the success check, so they reflect the status code even
            // when the call fails. Each compares against a different code, so at most one is true,
            // and all are false for any other code.
            this.IsAlreadyFriend = (StatusCode.ALREADY_FRIEND == statusCode);
            this.IsNotFriend = (StatusCode.NOT_FRIEND == statusCode);
            this.IsAlreadyInviting = (StatusCode.ALREADY_INVITING == statusCode);
            this.IsAlreadyInvited = (StatusCode.ALREADY_INVITED == statusCode);
            this.IsTargetReachedMaxNumFriend = (StatusCode.TARGET_REACHED_MAX_NUM_FRIEND == statusCode);
            this.IsInviterReachedMaxNumFriend = (StatusCode.INVITER_REACHED_MAX_NUM_FRIEND == statusCode);
            this.IsInvalidFriendState = (StatusCode.INVALID_FRIEND_STATE == statusCode);

            // A failed call returns here with the flags set and MyData unchanged.
            if(!success) {
                return false;
            }

            // In test mode MyData is not assigned and the call still returns true, so MyData keeps
            // its previous value, null on a fresh instance.
            if(!NetworkTest.IsTest) {
                UserData ud;
                // If the user section fails to parse, the method returns false with the flags
                // already set and MyData unchanged.
                if(!JsonHelper.FromJson(data, out ud, "user")) {
                    return false;
                }
                this.MyData = ud;
            }

            return true;
        }
    }
}
