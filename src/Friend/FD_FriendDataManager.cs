/*
 * Keeps the client-side friend, search and history lists in a single scene instance and wraps each
 * friend-related server request. Every request method stores its caller's callback in one shared
 * field and sends a message. The response comes back through CallbackMessage, which picks a
 * per-command check method. That method turns the message flags into a RESULT and writes lists or
 * player data, and then the stored callback is called. Because the callback field is shared, a
 * request sent before an earlier one answers replaces the callback that the earlier response will
 * call. Match-stats responses go to the friend or search list according to the listType set when
 * the request was sent.
 */
using UnityEngine;
using Network;
using System;
using System.Collections.Generic;

// フレンドデータ管理

public class FD_FriendDataManager : MonoBehaviour
{
	/// <summary>
	/// Receives the RESULT after CallbackMessage has handled a response; Greeting uses the other
	/// delegate and UpdateFriendList takes none.
	/// </summary>
	public delegate void Callback(RESULT _result);
	/// <summary>
	/// Used only by Greeting; both point values are 0 unless the request succeeded and both local
	/// and server player data exist.
	/// </summary>
	public delegate void CallbackGreeting(RESULT _result, int _old_point, int _new_point);

	/// <summary>
	/// Decides which list a match-stats response is written into; the two match-stats request
	/// methods set it just after sending.
	/// </summary>
	public enum LIST_TYPE
	{
		FRIEND = 0,
		HISTORY,
		SEARCH,
	}
	/// <summary>
	/// Check methods start from ERROR and overwrite it only when a known flag is set, so a failure
	/// with no recognised flag reports ERROR.
	/// </summary>
	public enum RESULT
	{
		SUCCESS = 0,
		NOT_FOUND,        // キャンディデート一覧が０件
		ALREADY_SEARCH,   // すでに同じ検索してるよ！
		ALREADY_SEND,     // 送信済みだよ！
		ALREADY_FRIEND,   // すでに友達だよ！
		NOT_FRIEND,       // 友達じゃないよ！
		ALREADY_INVITING, // すでに予約済みだよ！
		ALREADY_INVITED,  // すでに予約されているよ！
		TARGET_OVER,      // 相手が満員だよ！
		INVITER_OVER,     // 自分が満員だよ！
		INVALID_STATE,    // そんなステートはありえない
		MY_SELF,          // 送信先が自分自身
		ERROR,            // 以上
		/// <summary>
		/// Has the same value as SUCCESS, so comparisons cannot tell the two names apart.
		/// </summary>
		SUCCEED = SUCCESS, // SUCCESSの別名
	}

	// Delegate.
	private Callback callback = null;
	/// <summary>
	/// Kept apart from callback because the greeting response reports two point values; it stays
	/// set until the next Greeting call or OnDestroy.
	/// </summary>
	private CallbackGreeting callbackGreeting = null;

	// 現在のリストタイプ
	private	LIST_TYPE	listType = LIST_TYPE.FRIEND;

	// リスト.
	public List<FriendData>		friendDataList	= new List<FriendData>();				// フレンドのみのリスト.
	/// <summary>
	/// Filled by candidate searches and by the filtered friendship request; SEARCH match stats are
	/// written into these entries.
	/// </summary>
	public List<FriendData>		searchDataList	= new List<FriendData>();				// 表示している検索の中間データリスト
	/// <summary>
	/// The activity response replaces this list object outright instead of refilling it.
	/// </summary>
	public List<ActivityData>	historyDataList	= new List<ActivityData>();				// 表示している履歴の中間データリスト

	public List<FriendData>		friendList		= new List<FriendData>();				// フレンドのみのリスト.
	public List<FriendData>		invitingList	= new List<FriendData>();				// 招待者のリスト.
	public List<FriendData>		invitedList		= new List<FriendData>();				// 被招待者のリスト.

	//==============================================================
	// Singleton Instance.
	//==============================================================
	private	static FD_FriendDataManager	instance	= null;

	// MonoBehaviour Functions.
	void Awake()
	{
		// A second manager that wakes while one is registered destroys its own GameObject, so
		// GetInstance keeps returning the first.
		if( instance != null )
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
	void Start(){}
	void Update(){}
	/// <summary>
	/// Empties and releases every list and drops both callbacks; afterwards the list fields are
	/// null, so any accessor that touches them throws NullReferenceException.
	/// </summary>
	public void OnDestroy()
	{
		if(callback != null){ callback = null; }
		if(callbackGreeting != null){ callbackGreeting = null; }
		if(friendDataList != null)
		{
			friendDataList.Clear();
			if( 0 < friendDataList.Capacity ){ friendDataList.TrimExcess(); }
			friendDataList = null;
		}
		if(searchDataList != null)
		{
			searchDataList.Clear();
			if( 0 < searchDataList.Capacity ){ searchDataList.TrimExcess(); }
			searchDataList = null;
		}
		if(historyDataList != null)
		{
			historyDataList.Clear();
			if( 0 < historyDataList.Capacity ){ historyDataList.TrimExcess(); }
			historyDataList = null;
		}
		if(friendList != null)
		{
			friendList.Clear();
			if( 0 < friendList.Capacity ){ friendList.TrimExcess(); }
			friendList = null;
		}
		if(invitingList != null)
		{
			invitingList.Clear();
			if( 0 < invitingList.Capacity ){ invitingList.TrimExcess(); }
			invitingList = null;
		}
		if(invitedList != null)
		{
			invitedList.Clear();
			if( 0 < invitedList.Capacity ){ invitedList.TrimExcess(); }
			invitedList = null;
		}
		// Only the registered instance clears the static slot, so destroying a rejected duplicate
		// leaves the live manager in place.
		if( instance == this ){ instance = null; }
	}
	// Instance取得.
	public static FD_FriendDataManager GetInstance()
	{
		// Null before any manager has woken and after the registered one is destroyed.
		return instance;
	}
	//==============================================================
	// リクエスト系の関数
	//==============================================================
	// どの画面でもいいので、フレンドリストを最新状態にしたいときに呼ぶと吉
	public void UpdateFriendList()
	{
		// With the callback cleared, the response still refreshes the lists and player data but
		// notifies no caller.
		callback = null;
		MessageGetFriendships message = new MessageGetFriendships(CallbackMessage);
		message.Send();
	}
	
	// フレンド一覧取得.
	// callback: リクエスト結果付き
	public void GetFriendships(Callback _callback)
	{
		// Overwrites any callback still waiting for an earlier response.
		callback = _callback;
		MessageGetFriendships message = new MessageGetFriendships(CallbackMessage);
		message.Send();
	}
	public void GetFriendships_Invite(Callback _callback, string _filter_value) {
		callback = _callback;
		// Filter type 1 makes CallbackMessage send the response to the invite check, which fills
		// the search list instead of the friend list.
		new MessageGetFriendships(CallbackMessage, 1, _filter_value).Send();
	}
	
	// フレンド候補者取得.
	// no_filter = 0
	// id_filter = 1
	// nickname_filter = 2
	public void GetFriendCandidates(Callback _callback, int _type, string _value)
	{
		// The response replaces the search list with the candidates sorted newest match first.
		callback = _callback;
		MessageGetFriendCandidates message = new MessageGetFriendCandidates(CallbackMessage, _type, _value);
		message.Send();
	}

	// フレンド予約.
	public void ProposeFriendships(int _id, Callback _callback)
	{
		// On success only player data is refreshed; the friend lists stay as they were until a
		// friendship fetch is made.
		callback = _callback;
		MessageProposeFriendships message = new MessageProposeFriendships(CallbackMessage, _id);
		message.Send();
	}
	// フレンド予約取消し.
	public void ProposeCancelFriendships(int _id, Callback _callback)
	{
		callback = _callback;
		MessageWithdrawFriendshipProposals message = new MessageWithdrawFriendshipProposals(CallbackMessage, _id);
		message.Send();
	}
	// フレンド解除.
	public void CancelFriendships(int _id, Callback _callback)
	{
		callback = _callback;
		MessageCancelFriendships message = new MessageCancelFriendships(CallbackMessage, _id);
		message.Send();
	}
	// フレンド予約承認.
	public void AcceptFriendshipProposals(int _id, Callback _callback)
	{
		callback = _callback;
		MessageAcceptFriendshipProposals message = new MessageAcceptFriendshipProposals(CallbackMessage, _id);
		message.Send();
	}
	// フレンド予約拒否.
	public void DeclineFriendshipProposals(int _id, Callback _callback)
	{
		callback = _callback;
		MessageDeclineFriendshipProposals message = new MessageDeclineFriendshipProposals(CallbackMessage, _id);
		message.Send();
	}
	// あいさつ送信.
	public void Greeting(int _id, int _commentid, CallbackGreeting _callback)
	{
		// callback is cleared because CheckCallBackGreeting reports through callbackGreeting, and
		// CallbackMessage would otherwise call a stale plain callback afterwards.
		callbackGreeting = _callback;
		callback = null;
		MessageGreeting message = new MessageGreeting(CallbackMessage, _id, _commentid);
		message.Send();
	}
	
	// フレンドのマッチ成績を取得.
	public void GetFriendMatchStats(Callback _callback)
	{
		// With an empty friend list no request is sent, and the callback gets SUCCESS at once
		// without being stored.
		if(friendDataList.Count > 0)
		{
			new MessageGetLeagueMatchStatsOfUsers(this.CallbackMessage, friendDataList).Send();
			// The response handler reads listType, so a GetSearchMatchStats call made before this
			// answer arrives sends these stats to the search list.
			listType = LIST_TYPE.FRIEND;
			callback = _callback;
		}
		else
		{
			// 0だよーって返す.
			if(_callback != null){ _callback(RESULT.SUCCESS); }
		}
	}
	// 検索のマッチ成績を取得.
	public void GetSearchMatchStats(Callback _callback)
	{
		// Same as the friend version: an empty search list answers SUCCESS immediately and sends
		// nothing.
		if(searchDataList.Count > 0)
		{
			new MessageGetLeagueMatchStatsOfUsers(this.CallbackMessage, searchDataList).Send();
			listType = LIST_TYPE.SEARCH;
			callback = _callback;
		}
		else
		{
			// 0だよーって返す.
			if(_callback != null){ _callback(RESULT.SUCCESS); }
		}
	}
	// 履歴のマッチ成績を取得.
	public void GetHistoryMatchStats(Callback _callback)
	{
	}
	public void GetActivities(Callback _callback)
	{
		callback = _callback;
		new MessageGetActivity(CallbackMessage).Send();
	}
	
	//==============================================================
	// レスポンス系の関数
	//==============================================================
	// Response.
	private bool CallbackMessage(Message message)
	{
		// Starts as SUCCESS or ERROR from IsSuccess. Commands with a check method overwrite it,
		// while match stats, activity and unknown commands keep this value because their check
		// result is discarded.
		RESULT result = RESULT.SUCCESS;
		
		if (!message.IsSuccess)
		{
			result = RESULT.ERROR;
		}
		
		switch (message.Command)
		{
		case Command.GetFriendCandidates:
			result = this.CheckCallBackGetFriendCandidates(message);
			break;
		case Command.GetFriendships:
			MessageGetFriendships mgf = (MessageGetFriendships)message;
			// filter_type 1 is set only by GetFriendships_Invite; any other value is treated as
			// the full friendship fetch.
			if(mgf.filter_type == 1)
			{
				result = this.CheckCallBackGetFriendships_Invite(message);
			}
			else
			{
				result = this.CheckCallBackGetFriendships(message);
			}
			break;
		case Command.ProposeFriendships:
			result = this.CheckCallBackProposeFriendships(message);
			break;
		case Command.WithdrawFriendshipProposals:
			result = this.CheckCallBackWithdrawFriendshipProposals(message);
			break;
		case Command.CancelFriendships:
			result = this.CheckCallBackCancelFriendships(message);
			break;
		case Command.AcceptFriendshipProposals:
			result = this.CheckCallBackAcceptFriendshipProposals(message);
			break;
		case Command.DeclineFriendshipProposals:
			result = this.CheckCallBackDeclineFriendshipProposals(message);
			break;
		case Command.Greeting:
			result = this.CheckCallBackGreeting(message);
			break;
		case Command.GetLeagueMatchStatsOfUsers:
			this.CheckCallBackGetLeagueMatchState(message);
			break;
		case Command.GetActivity:
			this.CheckCallBackGetActivity(message);
			break;
		default:
			break;
		}
		

		// The stored callback is not reset here, so later responses call it again until another
		// request replaces or clears it.
		if(callback != null){ callback(result); }
		
		// Every RESULT except ERROR, refusals such as ALREADY_FRIEND included, is reported to the
		// message layer as handled.
		return (result != RESULT.ERROR);
	}
	//****************************************************************
	// プライベート関数.
	//****************************************************************
	// フレンド候補者取得.
	private RESULT CheckCallBackGetFriendCandidates(Network.Message _message)
	{
		MessageGetFriendCandidates mggfc = (MessageGetFriendCandidates)_message;
		RESULT result = RESULT.ERROR;
		if(mggfc.IsSuccess)
		{
			// 検索データ設定.
			SetSearchList( SortUserList_Played_At(mggfc.Candidates.ToArray()) );
			result = RESULT.SUCCESS;
		}
		else if(mggfc.IsAlreadyFriend)	{ result = RESULT.ALREADY_FRIEND; }
		else if(mggfc.IsNotFriend)		{ result = RESULT.NOT_FRIEND; }
		else if(mggfc.IsAlreadyInviting)	{ result = RESULT.ALREADY_INVITING; }
		else if(mggfc.IsAlreadyInvited)		{ result = RESULT.ALREADY_INVITED; }
		else if(mggfc.IsTargetReachedMaxNumFriend)	{ result = RESULT.TARGET_OVER; }
		else if(mggfc.IsInviterReachedMaxNumFriend)	{ result = RESULT.INVITER_OVER; }
		else if(mggfc.IsInvalidFriendState)			{ result = RESULT.INVALID_STATE; }
		return result;
	}
	// 対戦日時で降順にソート
	private UserData[] SortUserList_Played_At(UserData[] _list)
	{
		// A null input stays null, and an empty input gives an empty array.
		if(_list == null) return null;
		List<UserData>	work_list	= new List<UserData>();
		int		count	= _list.Length;
		if(count == 0) {	return work_list.ToArray(); }
		List<UserData>	list	= new List<UserData>();
		// 対戦日時があるリストを作成.
		for(int i = 0; i < count; i++)
		{
			// Users with no match date are left out of the result entirely.
			if(_list[i].played_at != null)
			{
				list.Add(_list[i]);
			}
		}
		count = list.Count;
		if(count == 0) {	return work_list.ToArray(); }
		// 基準日時.
		DateTime	base_time	= DateTime.Parse("2012-01-01 00:00:00");
		// 対戦日時差リスト.
		float[]		diff_times	= new float[count];
		for(int i = 0; i < count; i++)
		{
			// 差分を秒数に変換.
			System.TimeSpan	span	= DateTime.Parse( list[i].played_at ) - base_time;
			diff_times[i]	= (float)span.TotalSeconds;
		}
		int	max_index;
		// Selection sort: each pass takes the largest remaining non-negative value, the lowest
		// index winning ties, and marks it -1 as used. For values 10, 30 and 20 the passes pick
		// indices 1, 2 and 0, giving newest first.
		for(int j = 0; j < count; j++)
		{
			max_index	= -1;
			for(int i = 0; i < count; i++)
			{
				if(diff_times[i] >= 0)
				{
					if(max_index == -1) { max_index = i; }
					else if( diff_times[i] > diff_times[max_index] ) { max_index = i; }
				} 
			}
			if(max_index >= 0)
			{
				work_list.Add( list[max_index] );
				diff_times[max_index]	= -1;
			}
		}
		return work_list.ToArray();
	}

	// フレンド・フレンド予約者・フレンド予約中の全員一覧取得.
	private RESULT CheckCallBackGetFriendships(Network.Message _message)
	{
		MessageGetFriendships mgf = (MessageGetFriendships)_message;
		RESULT result = RESULT.ERROR;
		if(mgf.IsSuccess)
		{
			// フレンドデータ設定.
			SetFriendList( mgf.Friends.ToArray(), mgf.Inviting.ToArray(), mgf.Invited.ToArray() );
			// プレイヤーデータの更新.
			if(mgf.MyData != null)
			{
				// Tutorial情報を保持しておかないとUpdateData内で上書きしてしまうため.
				UserData data_org = GameStateManager.UserData.Value;
				data_org.tutorial2.CopyFrom(mgf.MyData.tutorial2);
				// マイデータデータ設定.
				GameStateManager.UserData.UpdateData(mgf.MyData);
				// Runs after UpdateData so the invited count is taken from the new data.
				GameStateManager.SetInvitedNum(GameStateManager.UserData.Value.friend_invited_count);
				// Tutorial情報を戻す.
				GameStateManager.UserData.Value.tutorial2 = data_org.tutorial2;
				// ついでにミッションクリアフラグの確認.
				this.StartT2MissionClear();
			}
			result = RESULT.SUCCESS;
		}
		else if(mgf.IsAlreadyFriend)	{ result = RESULT.ALREADY_FRIEND; }
		else if(mgf.IsNotFriend)		{ result = RESULT.NOT_FRIEND; }
		else if(mgf.IsAlreadyInviting)	{ result = RESULT.ALREADY_INVITING; }
		else if(mgf.IsAlreadyInvited)		{ result = RESULT.ALREADY_INVITED; }
		else if(mgf.IsTargetReachedMaxNumFriend)	{ result = RESULT.TARGET_OVER; }
		else if(mgf.IsInviterReachedMaxNumFriend)	{ result = RESULT.INVITER_OVER; }
		else if(mgf.IsInvalidFriendState)			{ result = RESULT.INVALID_STATE; }
		return result;
	}
	private RESULT CheckCallBackGetFriendships_Invite(Network.Message _message)
	{
		MessageGetFriendships mgf = (MessageGetFriendships)_message;
		RESULT result = RESULT.ERROR;
		if(mgf.IsSuccess)
		{
			// 検索データ設定.
			List<FriendData>	search_list	= new List<FriendData>();
			// Initial holds the users that the filtered request returned; they become the search
			// list as given, without the date sort used for candidates.
			if(mgf.Initial.Count > 0) { search_list.AddRange( mgf.Initial ); }
			SetSearchList( search_list.ToArray() );
			result = RESULT.SUCCESS;
		}
		else if(mgf.IsAlreadyFriend)	{ result = RESULT.ALREADY_FRIEND; }
		else if(mgf.IsNotFriend)		{ result = RESULT.NOT_FRIEND; }
		else if(mgf.IsAlreadyInviting)	{ result = RESULT.ALREADY_INVITING; }
		else if(mgf.IsAlreadyInvited)		{ result = RESULT.ALREADY_INVITED; }
		else if(mgf.IsTargetReachedMaxNumFriend)	{ result = RESULT.TARGET_OVER; }
		else if(mgf.IsInviterReachedMaxNumFriend)	{ result = RESULT.INVITER_OVER; }
		else if(mgf.IsInvalidFriendState)			{ result = RESULT.INVALID_STATE; }
		return result;
	}
	// フレンド予約.
	private RESULT CheckCallBackProposeFriendships(Network.Message _message)
	{
		MessageProposeFriendships mpf = (MessageProposeFriendships)_message;
		RESULT result = RESULT.ERROR;
		if(mpf.IsSuccess)
		{
			// プレイヤーデータの更新
			if(mpf.MyData != null)
			{
				// Tutorial情報を保持しておかないとUpdateData内で上書きしてしまうため.
				UserData data_org = GameStateManager.UserData.Value;
				data_org.tutorial2.CopyFrom(mpf.MyData.tutorial2);
				// マイデータデータ設定.
				GameStateManager.UserData.UpdateData(mpf.MyData);
				// Tutorial情報を戻す.
				GameStateManager.UserData.Value.tutorial2 = data_org.tutorial2;

			}
			result = RESULT.SUCCESS;
		}
		else if(mpf.IsAlreadyFriend)	{ result = RESULT.ALREADY_FRIEND; }
		else if(mpf.IsNotFriend)		{ result = RESULT.NOT_FRIEND; }
		else if(mpf.IsAlreadyInviting)	{ result = RESULT.ALREADY_INVITING; }
		else if(mpf.IsAlreadyInvited)		{ result = RESULT.ALREADY_INVITED; }
		else if(mpf.IsTargetReachedMaxNumFriend)	{ result = RESULT.TARGET_OVER; }
		else if(mpf.IsInviterReachedMaxNumFriend)	{ result = RESULT.INVITER_OVER; }
		else if(mpf.IsInvalidFriendState)			{ result = RESULT.INVALID_STATE; }
		else if(mpf.IsSelfUser)						{ result = RESULT.MY_SELF; }
		return result;
	}
	// フレンド予約取消.
	private RESULT CheckCallBackWithdrawFriendshipProposals(Network.Message _message)
	{
		MessageWithdrawFriendshipProposals mwfp = (MessageWithdrawFriendshipProposals)_message;
		RESULT result = RESULT.ERROR;
		if(mwfp.IsSuccess)
		{
			// プレイヤーデータの更新
			if(mwfp.MyData != null)
			{
				// Unlike the propose and friendship-fetch checks, no tutorial state is kept around
				// this update.
				GameStateManager.UserData.UpdateData(mwfp.MyData);
			}
			result = RESULT.SUCCESS;
		}
		else if(mwfp.IsAlreadyFriend)	{ result = RESULT.ALREADY_FRIEND; }
		else if(mwfp.IsNotFriend)		{ result = RESULT.NOT_FRIEND; }
		else if(mwfp.IsAlreadyInviting)	{ result = RESULT.ALREADY_INVITING; }
		else if(mwfp.IsAlreadyInvited)		{ result = RESULT.ALREADY_INVITED; }
		else if(mwfp.IsTargetReachedMaxNumFriend)	{ result = RESULT.TARGET_OVER; }
		else if(mwfp.IsInviterReachedMaxNumFriend)	{ result = RESULT.INVITER_OVER; }
		else if(mwfp.IsInvalidFriendState)			{ result = RESULT.INVALID_STATE; }
		return result;
	}
	// フレンド解除.
	private RESULT CheckCallBackCancelFriendships(Network.Message _message)
	{
		MessageCancelFriendships mcf = (MessageCancelFriendships)_message;
		RESULT result = RESULT.ERROR;
		if(mcf.IsSuccess)
		{
			// プレイヤーデータの更新
			if(mcf.MyData != null)
			{
				GameStateManager.UserData.UpdateData(mcf.MyData);
			}
			result = RESULT.SUCCESS;
		}
		else if(mcf.IsAlreadyFriend)	{ result = RESULT.ALREADY_FRIEND; }
		else if(mcf.IsNotFriend)		{ result = RESULT.NOT_FRIEND; }
		else if(mcf.IsAlreadyInviting)	{ result = RESULT.ALREADY_INVITING; }
		else if(mcf.IsAlreadyInvited)		{ result = RESULT.ALREADY_INVITED; }
		else if(mcf.IsTargetReachedMaxNumFriend)	{ result = RESULT.TARGET_OVER; }
		else if(mcf.IsInviterReachedMaxNumFriend)	{ result = RESULT.INVITER_OVER; }
		else if(mcf.IsInvalidFriendState)			{ result = RESULT.INVALID_STATE; }
		return result;
	}
	// フレンド予約承認.
	private RESULT CheckCallBackAcceptFriendshipProposals(Network.Message _message)
	{
		MessageAcceptFriendshipProposals mafp = (MessageAcceptFriendshipProposals)_message;
		RESULT result = RESULT.ERROR;
		if(mafp.IsSuccess)
		{
			// プレイヤーデータの更新
			if(mafp.MyData != null)
			{
				GameStateManager.UserData.UpdateData(mafp.MyData);
				// The invited count is pushed again from the fresh data, as in the decline check
				// below.
				GameStateManager.SetInvitedNum(GameStateManager.UserData.Value.friend_invited_count);
			}
			result = RESULT.SUCCESS;
		}
		else if(mafp.IsAlreadyFriend)	{ result = RESULT.ALREADY_FRIEND; }
		else if(mafp.IsNotFriend)		{ result = RESULT.NOT_FRIEND; }
		else if(mafp.IsAlreadyInviting)	{ result = RESULT.ALREADY_INVITING; }
		else if(mafp.IsAlreadyInvited)		{ result = RESULT.ALREADY_INVITED; }
		else if(mafp.IsTargetReachedMaxNumFriend)	{ result = RESULT.TARGET_OVER; }
		else if(mafp.IsInviterReachedMaxNumFriend)	{ result = RESULT.INVITER_OVER; }
		else if(mafp.IsInvalidFriendState)			{ result = RESULT.INVALID_STATE; }
		return result;
	}
	// フレンド予約拒否.
	private RESULT CheckCallBackDeclineFriendshipProposals(Network.Message _message)
	{
		MessageDeclineFriendshipProposals mdfp = (MessageDeclineFriendshipProposals)_message;
		RESULT result = RESULT.ERROR;
		if(mdfp.IsSuccess)
		{
			// プレイヤーデータの更新
			if(mdfp.MyData != null)
			{
				GameStateManager.UserData.UpdateData(mdfp.MyData);
				GameStateManager.SetInvitedNum(GameStateManager.UserData.Value.friend_invited_count);
			}
			result = RESULT.SUCCESS;
		}
		else if(mdfp.IsAlreadyFriend)	{ result = RESULT.ALREADY_FRIEND; }
		else if(mdfp.IsNotFriend)		{ result = RESULT.NOT_FRIEND; }
		else if(mdfp.IsAlreadyInviting)	{ result = RESULT.ALREADY_INVITING; }
		else if(mdfp.IsAlreadyInvited)		{ result = RESULT.ALREADY_INVITED; }
		else if(mdfp.IsTargetReachedMaxNumFriend)	{ result = RESULT.TARGET_OVER; }
		else if(mdfp.IsInviterReachedMaxNumFriend)	{ result = RESULT.INVITER_OVER; }
		else if(mdfp.IsInvalidFriendState)			{ result = RESULT.INVALID_STATE; }
		return result;
	}
	// あいさつ送信
	private RESULT CheckCallBackGreeting(Network.Message _message)
	{
		MessageGreeting mg = (MessageGreeting)_message;
		RESULT result = RESULT.ERROR;
		// The points stay 0 unless the call succeeds and both local and server player data exist.
		int old_point = 0;
		int new_point = 0;
		if(mg.IsSuccess)
		{
			result = RESULT.SUCCESS;
			UserData data_org = GameStateManager.UserData.Value;
			UserData data = mg.MyData;
			if((data_org != null) && (data != null))
			{
				// Tutorial情報は保持しておかないとUpdateDataで上書きしてしまう
				Tutorial2State	tutorial	= data_org.tutorial2;
				tutorial.CopyFrom( data.tutorial2 );
				// ポイント設定
				old_point = data_org.greeting_point;
				new_point = data.greeting_point;
				// プレイヤーデータ設定
				GameStateManager.UserData.UpdateData(data);
				// Tutorial情報を戻す.
				GameStateManager.UserData.Value.tutorial2 = tutorial;
				// ポイントアイテムの増減.
				int itemid = GameConstantDataManager.Get("FRIEND_POINT_ITEM_ID").intValue;
				// The item stack follows the point change: going from 30 to 50 adds 20 items,
				// going from 50 to 30 removes 20, and equal values change nothing.
				if(new_point > old_point)
				{
					GameStateManager.IncItemStack(itemid, new_point - old_point);
				}
				else if(new_point < old_point)
				{
					GameStateManager.DecItemStack(itemid, old_point - new_point);
				}
				// あいさつボタンの更新.
				FriendScene	friendScene	= FindObjectOfType(typeof(FriendScene)) as FriendScene;
				if(friendScene != null)
				{
					friendScene.SetupGreeingButton();
				}
				else
				{
					RepresentationGameScene	gameScene = FindObjectOfType(typeof(RepresentationGameScene)) as RepresentationGameScene;
					if(gameScene != null)
					{
						gameScene.SetupGreeingButton();
					}
				}
			}
		}
		else if(mg.IsAlreadySend)	{ result = RESULT.ALREADY_SEND; }
		
		// Called here with the points, before CallbackMessage calls the plain callback that
		// Greeting cleared.
		if(callbackGreeting != null){ callbackGreeting(result, old_point, new_point); }
		return result;
	}
	// マッチ成績取得
	private RESULT CheckCallBackGetLeagueMatchState(Network.Message _message)
	{
		MessageGetLeagueMatchStatsOfUsers mg = (MessageGetLeagueMatchStatsOfUsers)_message;
		RESULT result = RESULT.ERROR;
		if(mg.IsSuccess)
		{
			// The two lists run in parallel: states[i] belongs to ids[i].
			List<int> ids = mg.UserIDs;
			List<Dictionary<int, LeagueMatchState>> states = mg.States;
			if(listType == LIST_TYPE.FRIEND)
			{
				for(int i = 0; i < ids.Count; i++)
				{
					int id = ids[i]; // マッチステートを取ってきた人のID
					// フレンドリストにいるやつにだけマッチステートを追加する.
					for(int i1 = 0; i1 < friendDataList.Count; i1++)
					{
						// Each id updates only its first matching entry, and ids not in the list
						// are ignored.
						if(id == friendDataList[i1].UserData.id)
						{
							friendDataList[i1].MacthState = states[i];
							break;
						}
					}
				}
			}
			else if(listType == LIST_TYPE.SEARCH)
			{
				for(int i = 0; i < ids.Count; i++)
				{
					int id = ids[i];
					for(int i1 = 0; i1 < searchDataList.Count; i1++)
					{
						if(id == searchDataList[i1].UserData.id)
						{
							searchDataList[i1].MacthState = states[i];
							break;
						}
					}
				}
			}
			else if(listType == LIST_TYPE.HISTORY)
			{
			}
			// CallbackMessage discards this value and reports from IsSuccess instead.
			result = RESULT.SUCCESS;
		}
		return result;
	}
	// アクティビティ取得
	private RESULT CheckCallBackGetActivity(Network.Message _message) {
		MessageGetActivity mg = (MessageGetActivity)_message;
		RESULT result = RESULT.ERROR;
		if(mg.IsSuccess)
		{
			// The list object from the message is stored as it is, not copied into the existing
			// list.
			historyDataList = mg.Activities; // 最新の履歴を取得する.
			result = RESULT.SUCCESS;
		}
		return result;
	}

	// 一つのフレンドだけを取得
	public FriendData GetFriendData(int _index) { return friendDataList[_index]; }
	// 全フレンド情報を配列で返す
	public FriendData[] GetFriendDataArray()	{ return friendDataList.ToArray(); }
	// 一つのフレンド情報を追加する
	public void AddFriendData(FriendData _data)	{ friendDataList.Add(_data); }
	// 番号指定でフレンド情報削除
	public void RemoveFriendData(int _index) { friendDataList.RemoveAt(_index); }
	// ユーザーID指定でフレンド情報削除
	public void RemoveFriendDataFromID(int _id)
	{
		// Removes only the first entry with this id; an id that is not found leaves the list
		// unchanged.
		for(int i = 0; i < friendDataList.Count; i++)
		{
			if(friendDataList[i].UserData.id == _id)
			{
				friendDataList.RemoveAt(i);
				return;
			}
		}
	}
	// フレンドのみのリストを設定.
	public void SetFriendList(FriendData[] _list)
	{
		// Replaces the contents; a null array leaves the list empty.
		friendDataList.Clear();
		if(_list != null)
		{
			for(int i = 0; i < _list.Length; i++)
			{
				friendDataList.Add(_list[i]);
			}
		}
	}
	
	// 被招待者・招待者・フレンドのリストを設定.
	public void SetFriendList(FriendData[] _friend, FriendData[] _inviting, FriendData[] _invited)
	{
		friendDataList.Clear();
		if(_invited != null)
		{
			for(int i = 0; i < _invited.Length; i++)
			{
				friendDataList.Add(_invited[i]);
			}
		}
		if(_inviting != null)
		{
			for(int i = 0; i < _inviting.Length; i++)
			{
				friendDataList.Add(_inviting[i]);
			}
		}
		if(_friend != null)
		{
			for(int i = 0; i < _friend.Length; i++)
			{
				friendDataList.Add(_friend[i]);
			}
		}
	}
	
	// 一つの検索データを取得.
	public FriendData GetSearchData(int _index) { return searchDataList[_index]; }
	// 全検索データを配列で返す
	public FriendData[] GetSearchDataArray() { return searchDataList.ToArray(); }
	// 一つの検索データを追加.
	public void AddSearchData(FriendData _data) {	searchDataList.Add(_data); }
	// 番号指定で検索データを削除.
	public void RemoveSearchData(int _index) { searchDataList.RemoveAt(_index); }
	
	// 全検索データを追加.
	public void SetSearchList(FriendData[] _list)
	{
		searchDataList.Clear();
		if(_list != null)
		{
			for(int i = 0; i < _list.Length; i++)
			{
				searchDataList.Add(_list[i]);
			}
		}
	}
	// 全検索データを追加.
	public void SetSearchList(UserData[] _list)
	{
		searchDataList.Clear();
		if(_list != null)
		{
			for(int i = 0; i < _list.Length; i++)
			{
				// Plain users are wrapped as STATUS_INITIAL entries with no match state.
				FriendData	fd	= new FriendData(_list[i], FriendData.STATE.STATUS_INITIAL, null, false);
				searchDataList.Add(fd);
			}
		}
	}
	
	
	// 一つの履歴データを取得.
	public ActivityData GetHistoryData(int _index) { return historyDataList[_index]; }
	// 全履歴データを配列で返す
	public ActivityData[] GetHistoryDataArray() { return historyDataList.ToArray(); }
	// 一つの履歴検索データを追加.
	public void AddHistoryData(ActivityData _data) {	historyDataList.Add(_data); }
	// 番号指定で履歴データを削除.
	public void RemoveHistoryData(int _index) { historyDataList.RemoveAt(_index); }
	
	// 全履歴データを追加.
	public void SetHistoryList(ActivityData[] _list)
	{
		// Refills the existing list object, whereas the activity response swaps in a new one.
		historyDataList.Clear();
		if(_list != null)
		{
			for(int i = 0; i < _list.Length; i++)
			{
				historyDataList.Add(_list[i]);
			}
		}
	}
	
	//==============================================================
	// チュートリアルイベント関連
	//==============================================================
	private	Tutorial2Scene	objectT2scene = null;		// チュートリアル本体.
	// チュートリアルミッションのクリアチェックと表示.
	private bool StartT2MissionClear()
	{
		bool	result	= false;
		UserData	data	= GameStateManager.UserData.Value;
		// Acts only at tutorial progress 1 with IsClear true; otherwise nothing is loaded and
		// false is returned.
		if( (data != null) && (data.tutorial2.progress == 1) && data.tutorial2.IsClear() )
		{
			UnityEngine.Object	prefab	= Resources.Load( Tutorial2Scene.PREFAB_PATH );
			Instantiate( prefab );
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
			// If no Tutorial2Scene is found, the clear status is left untouched and false is
			// returned.
			if(objectT2scene != null)
			{
				// バッジのクリアアニメーションを再生.
				objectT2scene.StartClearActionWithClearBits(data.tutorial2.clear_status, CallbackTutorial2, false);
				// データクリア
				data.tutorial2.InitializeClearStatus();
				result	= true;
			}
		}
		return result;
	}
	// チュートリアルのコールバック
	private void CallbackTutorial2(int _result)
	{
		// Destroys the tutorial object created by StartT2MissionClear and unloads assets that are
		// no longer referenced; the result code is not used.
		if(objectT2scene != null)
		{
			Destroy( objectT2scene.gameObject );
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
		}
	}
}
