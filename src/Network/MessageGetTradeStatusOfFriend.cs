using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Network;

namespace Network
{

    public class MessageGetTradeStatusOfFriend : Message
    {

        public MessageGetTradeStatusOfFriend(Callback _callback)
            : base(Command.GetTradeStatusOfFriend, _callback)
        {
        }

		/// <summary>
		/// フレンドのリストを取得する.
		/// </summary>
		/// <value>The friends.</value>
		public List<TradeFriendData> Friends
		{
            get;
            private set;
        }

		/// <summary>
		/// フレンド登録エラー時取得用プロパティ.
		/// </summary>
		/// <value>フレンドチェックフラグ.</value>
		public bool IsAlreadyFriend
		{
			get;
			private set;
		}

		/// <summary>
		/// フレンド登録エラー時取得用プロパティ.
		/// </summary>
		/// <value>フレンドでないチェックフラグ.</value>
		public bool IsNotFriend
		{
			get;
			private set;
		}

		/// <summary>
		/// フレンド登録エラー時取得用プロパティ.
		/// </summary>
		/// <value>既に申請済みチェックフラグ.</value>
		public bool IsAlreadyInviting
		{
			get;
			private set;
		}

		/// <summary>
		/// フレンド登録エラー時取得用プロパティ.
		/// </summary>
		/// <value>申請されているチェックフラグ.</value>
		public bool IsAlreadyInvited
		{
			get;
			private set;
		}

		/// <summary>
		/// フレンド登録エラー時取得用プロパティ.
		/// </summary>
		/// <value>最大入力チェックフラグ.</value>
		public bool IsTargetReachedMaxNumFriend
		{
			get;
			private set;
		}

		/// <summary>
		/// フレンド登録エラー時取得用プロパティ.
		/// </summary>
		/// <value>申請側最大数チェックフラグ.</value>
		public bool IsInviterReachedMaxNumFriend
		{
			get;
			private set;
		}

		/// <summary>
		/// 無効なフレンドチェック.
		/// </summary>
		/// <value>The is invalid friend state.</value>
		public bool IsInvalidFriendState
		{
			get;
			private set;
		}

        /// <summary>
        /// Gets the data of myData.
        /// </summary>
        /// <value>The user data.</value>
        public UserData MyData
        {
            get;
            private set;
		}

		/// ソートタイプ
		public int filter_type
		{
			get;
			private set;
		}
		
		/// ソート値
		public string filter_value
		{
			get;
			private set;
		}

        #region implemented abstract members of Message

        /// <summary>
        /// リクエストAPIの送信.
        /// </summary>
        /// <returns><c>true</c>, if content was sent, <c>false</c> otherwise.</returns>
        /// <param name="url">URL.</param>
        /// <param name="data">Data.</param>
        protected override bool SendContent(ref string url, ref IDictionary data)
        {
            url = GetUrlWithBaseParam(Command);
	        return true;
        }
		/// <summary>
		/// 返答の受け取り.
		/// </summary>
		/// <returns><c>true</c>, if network content was callbacked, <c>false</c> otherwise.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">Data.</param>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{

			// These flags are set before the success check so callers can read them after a failed
			// request. Each is true only for its own status code, so at most one is true.
			IsAlreadyFriend = (statusCode == StatusCode.ALREADY_FRIEND);
			IsNotFriend = (statusCode == StatusCode.NOT_FRIEND);
			IsAlreadyInviting = (statusCode == StatusCode.ALREADY_INVITING);
			IsAlreadyInvited = (statusCode == StatusCode.ALREADY_INVITED);
			IsTargetReachedMaxNumFriend = (statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND);
			IsInviterReachedMaxNumFriend = (statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND);
			IsInvalidFriendState = (statusCode == StatusCode.INVALID_FRIEND_STATE);
			
			if (!success)
			{
				return false;
			}

			List<TradeFriendData> list = new List<TradeFriendData>();
			// In test mode Friends becomes an empty list and MyData is not assigned.
			if(!NetworkTest.IsTest)
			{
				if (!GetFriends(data, list))
				{
						return false;
				}

				UserData userData;
				if (!JsonHelper.FromJson(data, out userData, "user"))
				{
					return false;
				}
				MyData = userData;
			}

			// This is assigned only after every entry parsed. A failure midway discards the local
			// list and leaves Friends unchanged.
			Friends = list;

			return true;
		}
		#endregion

		/// <summary>
		/// フレンドリストの更新.
		/// </summary>
		/// <returns><c>true</c>, if friends was gotten, <c>false</c> otherwise.</returns>
		/// <param name="_data">Data.</param>
		/// <param name="_list">List.</param>
		protected bool GetFriends(IDictionary _data, List<TradeFriendData> _list)
		{
			List<object> TradeData = null;
			if(!GetData(_data, "trades", out TradeData))
			{
				return false;
			}

			if(TradeData != null)
			{
				foreach(var value in TradeData)
				{
					IDictionary TradeDictionary = value as IDictionary;
					if(TradeDictionary == null)
					{
						return false;
					}

					IDictionary UserDictionary = null;
					if(!GetData(TradeDictionary, "user", out UserDictionary))
					{
						return false;
					}
					UserData Userdata = null;
					if(!JsonHelper.FromJson(UserDictionary, out Userdata))
					{
						return false;
					}
					
					IDictionary StatusDictionary = null;
					if(!GetData(TradeDictionary, "status", out StatusDictionary))
					{
						return false;
					}
					TradeFriendData.TradeStatus tradeStatusData = null;
					if(!JsonHelper.FromJson(StatusDictionary, out tradeStatusData))
					{
						return false;
					}

					// No login value is read here, so every entry's LastLogin is String.Empty.
					// FriendState is never set, so it stays at its default NOT_TRADE.
					string dummy = String.Empty;

					TradeFriendData addData = new TradeFriendData(Userdata, tradeStatusData, dummy);

					_list.Add(addData);
				}
			}

			return true;

		}




	}
}
