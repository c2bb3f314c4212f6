/*
 * Shows a scrollable list of league match history entries and, when one is tapped, opens a detail
 * view for that opponent. For a user-team opponent the tap fetches that user over the network, and
 * CallbackMessage opens the view. For any other opponent the tap looks up an NPC club locally and
 * opens the view at once when one is found. While the detail view is open the list is given null,
 * and the close callback refills it from dataList at the saved scroll position. isPushButton
 * blocks repeated taps while a request or the view is pending; the close callback and a failed
 * request release it.
 */
using System;
using UnityEngine;
using Network;
using DataBase;

/// <summary>
/// 対戦相手選択以下のビューの制御.
/// </summary>
public class ST_RecordHistoryView : MonoBehaviour
{
	/// <summary>
	/// Entries as last passed to SetupView. ClickHistoryPanel indexes this array by the selected
	/// item's Index, so it must keep the same order as the list.
	/// </summary>
	private LeagueMatchHistory[] dataList;

	/// <summary>
	/// 詳細表示ビュー.
	/// </summary>
	public FD_UserDetailedInfoView detailedInfoView;

	/// <summary>
	/// 対戦履歴リスト用スクロールリスト.
	/// </summary>
	public ScrollList historyList;
	
	private bool isPushButton;
	/// <summary>
	/// Scroll position saved on each tap and reapplied by every UpdateList call.
	/// </summary>
	private float historyScrollPos;
	
	void Awake ()
	{

	}

	void Start ()
	{

	
	}

	void Update ()
	{
	}
	
	// データ用データの取得
	public void SetupView( LeagueMatchHistory[] _data )
	{
		dataList = _data;
		UpdateList( dataList );
	}
	
	// リスト更新
	private void UpdateList( LeagueMatchHistory[] _list )
	{
		var generator = historyList.GetComponent<ST_HistoryListGenerator>();
		if ( generator != null )
		{
			generator.SetList( _list );
			
			// Clamp before scrolling; for example, a saved 1.2 is applied as 1.
			if ( historyScrollPos < 0f ) historyScrollPos = 0f;
			if ( historyScrollPos > 1f ) historyScrollPos = 1f;
			
			historyList.ScrollListTo( historyScrollPos );
		}
	}
	
	// ユーザーの詳細情報取得.
	private bool CallbackMessage( Message _message )
	{
		// エラー
		if ( _message.IsSuccess == false )
		{
			// Release the tap guard so the panel can be tapped again after a failed request.
			isPushButton = false;
			return false;
		}
		
		var messageGetUser = (MessageGetUser)_message;
		var type = (FriendData.STATE)messageGetUser.FriendStatus;
		
		// 型が合わないので変更
		if ( type == FriendData.STATE.STATUS_NONE )
		{
			type = FriendData.STATE.STATUS_INITIAL;
		}
		
		// 友達データ作成
		var friendData = new FriendData(
			messageGetUser.UserData,
			type );
		
		// データを詳細ビューに設定
		detailedInfoView.SetUserData( friendData );
		
		// 詳細表示ビューのタイプを取得
		FD_UserDetailedInfoView.VIEW_TYPE viewType = FD_UserDetailedInfoView.VIEW_TYPE.NORMAL;
		// Any state not listed here, such as INITIAL, keeps the NORMAL view type.
		switch ( friendData.FriendState )
		{
		case FriendData.STATE.STATUS_INVITING:
			viewType = FD_UserDetailedInfoView.VIEW_TYPE.INVITING;
			break;
			
		case FriendData.STATE.STATUS_INVITED:
			viewType = FD_UserDetailedInfoView.VIEW_TYPE.PROPOSE;
			break;
			
		case FriendData.STATE.STATUS_FRIEND:
			viewType = FD_UserDetailedInfoView.VIEW_TYPE.FRIEND;
			break;
		}
		
		UpdateList( null );
		
		// 詳細表示ビュー表示
		detailedInfoView.OpendWindow(
			viewType,
			CallbackCloseDetailedInfoView );
		
		return true;
	}
	
	/// <summary>
	/// 詳細表示終了コールバック.
	/// </summary>
	/// <param name="_result">_result.</param>
	public void CallbackCloseDetailedInfoView( 
		FriendData _data,
		FD_UserDetailedInfoView.RESULT _result )
	{
		// Refill the list that was emptied while the view was open. UpdateList reapplies
		// historyScrollPos, so the list returns to where it was tapped.
		UpdateList( dataList );
		isPushButton = false;
	}
	

	//================================================================
	/**
	 * クラブを選択.
	 */
	public void ClickHistoryPanel()
	{
		if ( isPushButton )
		{
			return;
		}
		isPushButton = true;
		
		var item = historyList.SelectedItem;
		historyScrollPos = historyList.ScrollPosition;
		
		if ( item != null )
		{
			// 対戦相手のユーザーIDを取得
			int userId = dataList[item.Index].opponent_id;
			
			// 対戦相手のデータの取得
			if ( dataList[item.Index].opponent_type == OpponentType.UserTeam )
			{
				new MessageGetUser(
					CallbackMessage,
					userId
				).Send();
			}
			else
			{
				// 対戦相手が英代クラブならNPCClubデータ取得
				var npcClubData = DataBase.ManagerBase<NpcClubDataManager, NpcClubData>.Get( userId );
				if ( npcClubData != null )
				{
					// 対戦相手のデータを作る
					var friendData = new FriendData( 
						npcClubData,
						FriendData.STATE.STATUS_NPC );
					
					// データを詳細ビューに設定
					detailedInfoView.SetUserData( friendData );
					
					// 友達衆リストを更新必要
					UpdateList( null );
					
					// 詳細表示ビュー表示
					detailedInfoView.OpendWindow(
						FD_UserDetailedInfoView.VIEW_TYPE.NPC,
						CallbackCloseDetailedInfoView );
				}
			}
		}
	}
}
