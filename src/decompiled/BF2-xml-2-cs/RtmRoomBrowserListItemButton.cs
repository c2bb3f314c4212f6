/*
 * Handles the Enter button of one room-list entry through an asynchronous chain. A yes/no confirm
 * dialog comes first, then an optional one-time team-registration notice, then a network request
 * to enter the room whose key was copied into the scene's InfoDesc. The response callback either
 * opens the room panel or shows a warning, chosen by result code and room state. InfoDesc on the
 * shared RealtimeMatchScene carries the room key, regulation and session data between these steps.
 * isPushButton blocks repeat clicks until one of the paths below clears it.
 */
using System;
using UnityEngine;
using Network;
using Miladex.Bfb.Network;
using DataBase;

public class RtmRoomBrowserListItemButton : MonoBehaviour
{
	/// <summary>
	/// While true, OnClickEnterButton returns at once, so a second click cannot open another
	/// confirm dialog.
	/// </summary>
	private bool isPushButton;

	private RealtimeMatchScene mRealtimeMatchScene;

	private RtmRoomBrowserListGenerator mRtmRoomBrowserListGenerator;

	public RtmRoomBrowserListItem mRtmRoomBrowserListItem;

	private RtmPanelRoomBrowser mRtmPanelRoomBrowser;

	/// <summary>
	/// Must run before any click, because the click handler and every later callback dereference
	/// the scene and panel stored here.
	/// </summary>
	public void SetData(RealtimeMatchScene realTimeMatchScene, RtmPanelRoomBrowser rtmPanelRoomBrowser)
	{
		this.mRealtimeMatchScene = realTimeMatchScene;
		this.mRtmPanelRoomBrowser = rtmPanelRoomBrowser;
	}

	public void OnClickEnterButton()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		string text = string.Empty;
		// The listed room's name and regulation name fill the template's first and second format
		// slots.
		text = string.Format(TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_CONFIRM_MESSAGE_1"), this.mRtmRoomBrowserListItem.roomNameStr, this.mRtmRoomBrowserListItem.regulationNameStr);
		DialogManager.Instance.CallAppliDialog(text, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
		{
			// Only result 1 copies the listed room's key and regulation into InfoDesc, which
			// MsgEnterRoom reads next; result 2 only frees the guard.
			if (result == 1)
			{
				int intRoomKey = this.mRtmRoomBrowserListItem.roomKey;
				Miladex.Bfb.Network.RegulationType regulationId = this.mRtmRoomBrowserListItem.regulationId;
				this.mRealtimeMatchScene.InfoDesc.IntRoomKey = intRoomKey;
				this.mRealtimeMatchScene.InfoDesc.regulationType = regulationId;
				this.checkTeamEntry(false);
				// Cleared as soon as checkTeamEntry returns, before any server response arrives.
				this.isPushButton = false;
			}
			else if (result == 2)
			{
				this.isPushButton = false;
			}
		}, 0f);
	}

	private void checkTeamEntry(bool isCreate)
	{
		// The flag is set before the notice is shown, so later entries on the same InfoDesc skip
		// it and send the request directly. In the first case, MsgEnterRoom runs from the notice's
		// OK callback instead.
		if (!this.mRealtimeMatchScene.InfoDesc.isTeamEntry)
		{
			this.mRealtimeMatchScene.InfoDesc.isTeamEntry = true;
			try
			{
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_TEAM_REGIST_INFORMATION_MESSAGE_1"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
				{
					this.MsgEnterRoom();
				}, 0f);
				return;
			}
			catch (Exception)
			{
				return;
			}
		}
		this.MsgEnterRoom();
	}

	private void MsgEnterRoom()
	{
		// The first delegate receives the message result, and the second is the error-dialog
		// callback; the room key comes from InfoDesc.IntRoomKey, set in the confirm callback.
		new MessageEnterRealtimeMatchRoom(new global::Network.Message.Callback(this.callbackEnterRealtimeMatchRoom), new global::Network.Message.CallbackErrorDialog(delegate(global::Network.Message _message, global::Network.ErrorType error, global::Network.StatusCode status)
		{
			// With a positive betItemCount the error also sends the game to login, but it still
			// returns whatever ConnectErrorHandler returns, passing it an empty completion
			// delegate.
			if (0 < this.mRealtimeMatchScene.InfoDesc.betItemCount)
			{
				GameStateManager.GotoLogin();
			}
			return this.mRealtimeMatchScene.ConnectErrorHandler(_message, error, delegate(bool a, bool b)
			{
			});
		}), this.mRealtimeMatchScene.InfoDesc.IntRoomKey).Send();
	}

	private bool callbackEnterRealtimeMatchRoom(global::Network.Message message)
	{
		MessageEnterRealtimeMatchRoom messageEnterRealtimeMatchRoom = (MessageEnterRealtimeMatchRoom)message;
		// On failure, three result codes are handled here and return true; any other code clears
		// the guard and returns false.
		if (!message.IsSuccess)
		{
			if (messageEnterRealtimeMatchRoom.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorNotEnoughItemsToBet)
			{
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_6"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
				}, 0f);
				return true;
			}
			if (messageEnterRealtimeMatchRoom.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorDuplicateEntryByIdenticalOwner)
			{
				// Returns true with no dialog and without clearing the guard.
				return true;
			}
			if (messageEnterRealtimeMatchRoom.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorRealtimeMatchServiceUnavailable)
			{
				// Marks tournaments closed at scene level before the warning; OK then returns to
				// the top scene.
				RealtimeMatchScene.isTournamentOpen = false;
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_CLOSE_WARNING_3"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
					GameStateManager.GotoScene(GameScene.Top, false);
				}, 0f);
				return true;
			}
			this.isPushButton = false;
			return false;
		}
		else if (messageEnterRealtimeMatchRoom.Response.room_state == Miladex.Bfb.Network.RoomState.Waiting)
		{
			this.mRealtimeMatchScene.InfoDesc.roomSessionId = messageEnterRealtimeMatchRoom.Response.room_session_id;
			this.mRealtimeMatchScene.InfoDesc.teamCount = RealtimeMatchScene.ConvTournamentType2TeamCount(messageEnterRealtimeMatchRoom.Response.tournament_type);
			this.mRealtimeMatchScene.InfoDesc.isRoomOwner = false;
			this.mRealtimeMatchScene.InfoDesc.roomKey = string.Empty;
			this.mRealtimeMatchScene.InfoDesc.regulationType = this.mRealtimeMatchScene.InfoDesc.regulationType;
			// A team count of 0 opens no panel, yet the guard is still cleared and true returned.
			if (this.mRealtimeMatchScene.InfoDesc.teamCount != 0)
			{
				// When the flag is 1, a dialog formatted with the coin possession limit constant
				// is shown first, and the room panel opens from its OK; otherwise the panel opens
				// at once.
				if (messageEnterRealtimeMatchRoom.Response.rtcoin_upper_limit_flag == 1)
				{
					DialogManager.Instance.CallAppliDialog(string.Format(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_9"), ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT").intValue), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
					{
						this.mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Room);
					}, 0f);
				}
				else
				{
					this.mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Room);
				}
			}
			this.isPushButton = false;
			return true;
		}
		string text = string.Empty;
		// NonExistent and Fixed share message 5; Full and any other state share message 4.
		if (messageEnterRealtimeMatchRoom.Response.room_state == Miladex.Bfb.Network.RoomState.NonExistent)
		{
			text = "C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_5";
		}
		else if (messageEnterRealtimeMatchRoom.Response.room_state == Miladex.Bfb.Network.RoomState.Full)
		{
			text = "C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_4";
		}
		else if (messageEnterRealtimeMatchRoom.Response.room_state == Miladex.Bfb.Network.RoomState.Fixed)
		{
			text = "C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_5";
		}
		else
		{
			text = "C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_4";
		}
		DialogManager.Instance.CallAppliDialog(TextDataManager.Change(text), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
		{
			this.isPushButton = false;
			// After the warning, the browser reloads its list for selected button id 1, 2 or 3;
			// any other id only writes to the console.
			switch (this.mRtmPanelRoomBrowser.selectedRoomBrowserButtonId)
			{
			case 1:
				this.mRtmPanelRoomBrowser.reloadListItems(1);
				break;
			case 2:
				this.mRtmPanelRoomBrowser.reloadListItems(2);
				break;
			case 3:
				this.mRtmPanelRoomBrowser.reloadListItems(3);
				break;
			default:
				Console.WriteLine("Default case");
				break;
			}
		}, 0f);
		return true;
	}
}
