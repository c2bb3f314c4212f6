/*
 * Runs the panel where the user types a numeric room key to join a realtime match room. When the
 * panel is brought in, SetUpPanel hides the key field for one second, then refills it with the
 * last key. It also removes or moves the Lobi and room browser buttons according to two game
 * constants. OnClickNext validates the key and starts a chain of server calls: an entrance check,
 * a confirm dialog with a one-time team note, entering the room, then fetching the regulation
 * before bringing in the room panel. isPushButton blocks the buttons while a step or dialog is
 * pending and is cleared in the callbacks and dialog handlers that end a step.
 */
using Miladex.Bfb.Network;
using System;
using System.Text.RegularExpressions;
using UnityEngine;

public class RtmPanelKeyInput : MonoBehaviour
{
	public TextField inputFieldTournamentKey;

	public Label labelTournamentKeyInput;

	public LabelButton buttonLobi;

	public LabelButton buttonRoomBroswer;

	/// <summary>
	/// Scene on the parent object. Its InfoDesc holds the room key, bet count, regulation, session
	/// id and team values shared by the callbacks below.
	/// </summary>
	private RealtimeMatchScene mRealtimeMatchScene;

	/// <summary>
	/// Busy flag. While it is true, each OnClick handler returns at once.
	/// </summary>
	private bool isPushButton;

	/// <summary>
	/// Static, so a typed key outlasts this panel instance. SetUpPanel restores it, and
	/// callbackGetRealtimeMatchRegulation clears it once a room has been entered.
	/// </summary>
	public static string staticRoomKey = string.Empty;

	private void Awake()
	{
		// The parent object must carry a RealtimeMatchScene. SetUpPanel is registered as its
		// callback for the key input panel.
		this.mRealtimeMatchScene = base.transform.parent.gameObject.GetComponent<RealtimeMatchScene>();
		this.mRealtimeMatchScene.SetBringCallback(RealtimeMatchScene.PanelId.Panel_KeyInput, new Action<UIPanelBase>(this.SetUpPanel));
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void SetUpPanel(UIPanelBase panel)
	{
		// The field is hidden and the buttons blocked during the one-second wait. The delayed
		// callback copies staticRoomKey into InfoDesc and the field, shows the field again and
		// frees the buttons.
		GameStateManager.DeactivateChildren(this.inputFieldTournamentKey.gameObject, false);
		this.inputFieldTournamentKey.gameObject.SetActiveRecursively(false);
		this.inputFieldTournamentKey.Text = string.Empty;
		this.isPushButton = true;
		this.mRealtimeMatchScene.WaitToCallback(1f, delegate()
		{
			this.mRealtimeMatchScene.InfoDesc.roomKey = RtmPanelKeyInput.staticRoomKey;
			this.inputFieldTournamentKey.Text = this.mRealtimeMatchScene.InfoDesc.roomKey;
			GameStateManager.DeactivateChildren(this.inputFieldTournamentKey.gameObject, true);
			this.inputFieldTournamentKey.gameObject.SetActiveRecursively(true);
			this.isPushButton = false;
		});
		// When Lobi is off, its button is destroyed, and the room browser button moves 185 left if
		// it stays. When the room browser is off, its button is destroyed, and the Lobi button
		// moves 185 right if it stays. With both off, both are destroyed; with both on, nothing
		// moves. Any exception is swallowed, leaving whatever layout was applied so far.
		try
		{
			if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("COMMUNITY_ENABLE_LOBI").intValue == 0)
			{
				this.labelTournamentKeyInput.Text = TextDataManager.Change("C_REALTIME_MATCH_TOURNAMENT_KEY_INPUT_MESSAGE_2");
				GameStateManager.DeactivateChildren(this.buttonLobi.gameObject, false);
				this.buttonLobi.gameObject.SetActiveRecursively(false);
				UnityEngine.Object.Destroy(this.buttonLobi.gameObject);
				this.buttonLobi = null;
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_LIMIT_ROOMBROWSER_ENABLE").intValue == 1)
				{
					Vector3 localPosition = this.buttonRoomBroswer.transform.localPosition;
					localPosition.x -= 185f;
					this.buttonRoomBroswer.transform.localPosition = localPosition;
				}
			}
			if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_LIMIT_ROOMBROWSER_ENABLE").intValue == 0)
			{
				GameStateManager.DeactivateChildren(this.buttonRoomBroswer.gameObject, false);
				this.buttonRoomBroswer.gameObject.SetActiveRecursively(false);
				UnityEngine.Object.Destroy(this.buttonRoomBroswer.gameObject);
				this.buttonRoomBroswer = null;
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("COMMUNITY_ENABLE_LOBI").intValue == 1)
				{
					Vector3 localPosition2 = this.buttonLobi.transform.localPosition;
					localPosition2.x += 185f;
					this.buttonLobi.transform.localPosition = localPosition2;
				}
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Maps NonExistent, Full and Fixed to their warning text keys and shows the warning. Any other
	/// state leaves the text empty and shows nothing.
	/// </summary>
	private void DialogNotJoinRoomReason(RoomState room_state)
	{
		string text = string.Empty;
		if (room_state == RoomState.NonExistent)
		{
			text = "C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_3";
		}
		else if (room_state == RoomState.Full)
		{
			text = "C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_4";
		}
		else if (room_state == RoomState.Fixed)
		{
			text = "C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_5";
		}
		try
		{
			if (!string.IsNullOrEmpty(text))
			{
				DialogManager instance = DialogManager.Instance;
				string message = TextDataManager.Change(text);
				SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Warning;
				SystemDialog.ButtonType buttonType = SystemDialog.ButtonType.Ok;
				instance.CallAppliDialog(message, appearanceType, buttonType, new Dialog.Callback(delegate(Dialog dialog, int result)
				{
				}), 0f);
			}
		}
		catch (Exception)
		{
		}
	}

	/// <summary>
	/// Reply to the entrance check sent by OnClickNext. Returns false only when the message failed,
	/// and true otherwise, including after a caught exception.
	/// </summary>
	private bool callbackConfirmRealtimeMatchRoomEntrance(global::Network.Message message)
	{
		MessageConfirmRealtimeMatchRoomEntrance messageConfirmRealtimeMatchRoomEntrance = (MessageConfirmRealtimeMatchRoomEntrance)message;
		if (!message.IsSuccess)
		{
			this.isPushButton = false;
			return false;
		}
		try
		{
			if (messageConfirmRealtimeMatchRoomEntrance.Response.room_state == RoomState.Normal)
			{
				// The bet count and regulation are stored first, because the cost calculation and
				// the confirm text below read them from InfoDesc.
				this.mRealtimeMatchScene.InfoDesc.betItemCount = messageConfirmRealtimeMatchRoomEntrance.Response.bet_item_cnt;
				this.mRealtimeMatchScene.InfoDesc.regulationType = messageConfirmRealtimeMatchRoomEntrance.Response.regulation_type;
				UserData value = GameStateManager.UserData.Value;
				int num = RealtimeMatchScene.CalcMatchCostByBetItemCount(this.mRealtimeMatchScene.InfoDesc.regulationType, this.mRealtimeMatchScene.InfoDesc.betItemCount);
				// Example: a cost of 5 with max_match_point 4 shows the warning and stops there.
				// With max_match_point of 5 or more, the flow goes on to the confirm dialog.
				if (value.max_match_point < num)
				{
					DialogManager instance = DialogManager.Instance;
					string message2 = TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_7");
					SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Warning;
					SystemDialog.ButtonType buttonType = SystemDialog.ButtonType.Ok;
					instance.CallAppliDialog(message2, appearanceType, buttonType, new Dialog.Callback(delegate(Dialog dialog, int result)
					{
						this.isPushButton = false;
					}), 0f);
				}
				else
				{
					RealtimeMatchRegulationData realtimeMatchRegulationData = DataBase.ManagerBase<RealtimeMatchRegulationDataManager, RealtimeMatchRegulationData>.Get((int)this.mRealtimeMatchScene.InfoDesc.regulationType);
					string message3 = string.Empty;
					// A bet count of zero or less uses the confirm text without a bet amount. A
					// positive count adds it as the third format argument.
					if (this.mRealtimeMatchScene.InfoDesc.betItemCount <= 0)
					{
						message3 = string.Format(TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_CONFIRM_MESSAGE_1"), messageConfirmRealtimeMatchRoomEntrance.Response.room_name, realtimeMatchRegulationData.name);
					}
					else
					{
						message3 = string.Format(TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_CONFIRM_MESSAGE_2"), messageConfirmRealtimeMatchRoomEntrance.Response.room_name, realtimeMatchRegulationData.name, this.mRealtimeMatchScene.InfoDesc.betItemCount);
					}
					DialogManager instance2 = DialogManager.Instance;
					string message4 = message3;
					SystemDialog.AppearanceType appearanceType2 = SystemDialog.AppearanceType.Confirm;
					SystemDialog.ButtonType buttonType2 = SystemDialog.ButtonType.YesNo;
					instance2.CallAppliDialog(message4, appearanceType2, buttonType2, new Dialog.Callback(delegate(Dialog dialog, int result)
					{
						// 1 is Yes and continues to checkTeamEntry. 2 is No and only frees the
						// buttons.
						if (result == 1)
						{
							this.checkTeamEntry();
						}
						else if (result == 2)
						{
							this.isPushButton = false;
						}
					}), 0f);
				}
			}
			else
			{
				this.DialogNotJoinRoomReason(messageConfirmRealtimeMatchRoomEntrance.Response.room_state);
				this.isPushButton = false;
			}
		}
		catch (Exception)
		{
			this.isPushButton = false;
		}
		return true;
	}

	/// <summary>
	/// Shows the team registration note only while InfoDesc.isTeamEntry is false, and sets the flag
	/// before the dialog so the note appears once. Later calls go straight to MsgEnterRoom.
	/// </summary>
	private void checkTeamEntry()
	{
		if (!this.mRealtimeMatchScene.InfoDesc.isTeamEntry)
		{
			this.mRealtimeMatchScene.InfoDesc.isTeamEntry = true;
			try
			{
				DialogManager instance = DialogManager.Instance;
				string message = TextDataManager.Change("C_REALTIME_MATCH_TEAM_REGIST_INFORMATION_MESSAGE_1");
				SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Infomation;
				SystemDialog.ButtonType buttonType = SystemDialog.ButtonType.Ok;
				instance.CallAppliDialog(message, appearanceType, buttonType, new Dialog.Callback(delegate(Dialog dialog, int result)
				{
					this.MsgEnterRoom();
				}), 0f);
			}
			catch (Exception)
			{
			}
		}
		else
		{
			this.MsgEnterRoom();
		}
	}

	private void MsgEnterRoom()
	{
		// Sends the enter request with InfoDesc.IntRoomKey. On a connection error with a positive
		// bet, the user is sent to login before the scene's ConnectErrorHandler handles the error.
		new MessageEnterRealtimeMatchRoom(new global::Network.Message.Callback(this.callbackEnterRealtimeMatchRoom), new global::Network.Message.CallbackErrorDialog(delegate(global::Network.Message _message, global::Network.ErrorType error, global::Network.StatusCode status)
		{
			if (0 < this.mRealtimeMatchScene.InfoDesc.betItemCount)
			{
				GameStateManager.GotoLogin();
			}
			return this.mRealtimeMatchScene.ConnectErrorHandler(_message, error, new System.Action<bool, bool>(delegate(bool a, bool b)
			{
			}));
		}), this.mRealtimeMatchScene.InfoDesc.IntRoomKey).Send();
	}

	private bool callbackEnterRealtimeMatchRoom(global::Network.Message message)
	{
		MessageEnterRealtimeMatchRoom messageEnterRealtimeMatchRoom = (MessageEnterRealtimeMatchRoom)message;
		// Each of the four known failure codes shows its own warning, frees the buttons from the
		// dialog and returns true. Any other failure frees the buttons and returns false.
		if (!message.IsSuccess)
		{
			if (messageEnterRealtimeMatchRoom.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorNotEnoughItemsToBet)
			{
				DialogManager instance = DialogManager.Instance;
				string message2 = TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_6");
				SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Warning;
				SystemDialog.ButtonType buttonType = SystemDialog.ButtonType.Ok;
				instance.CallAppliDialog(message2, appearanceType, buttonType, new Dialog.Callback(delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
				}), 0f);
				return true;
			}
			if (messageEnterRealtimeMatchRoom.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorDuplicateEntryByIdenticalOwner)
			{
				DialogManager instance2 = DialogManager.Instance;
				string message3 = TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_8");
				SystemDialog.AppearanceType appearanceType2 = SystemDialog.AppearanceType.Warning;
				SystemDialog.ButtonType buttonType2 = SystemDialog.ButtonType.Ok;
				instance2.CallAppliDialog(message3, appearanceType2, buttonType2, new Dialog.Callback(delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
				}), 0f);
				return true;
			}
			if (messageEnterRealtimeMatchRoom.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorRealtimeMatchServiceUnavailable)
			{
				// Marks the tournament closed for the scene, and after OK leaves for the top
				// scene.
				RealtimeMatchScene.isTournamentOpen = false;
				DialogManager instance3 = DialogManager.Instance;
				string message4 = TextDataManager.Change("C_REALTIME_MATCH_CLOSE_WARNING_3");
				SystemDialog.AppearanceType appearanceType3 = SystemDialog.AppearanceType.Warning;
				SystemDialog.ButtonType buttonType3 = SystemDialog.ButtonType.Ok;
				instance3.CallAppliDialog(message4, appearanceType3, buttonType3, new Dialog.Callback(delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
					GameStateManager.GotoScene(GameScene.Top, false);
				}), 0f);
				return true;
			}
			if (messageEnterRealtimeMatchRoom.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorIrregularRealtimeMatchTeamLevel)
			{
				DialogManager instance4 = DialogManager.Instance;
				string message5 = TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_9");
				SystemDialog.AppearanceType appearanceType4 = SystemDialog.AppearanceType.Warning;
				SystemDialog.ButtonType buttonType4 = SystemDialog.ButtonType.Ok;
				instance4.CallAppliDialog(message5, appearanceType4, buttonType4, new Dialog.Callback(delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
				}), 0f);
				return true;
			}
			this.isPushButton = false;
			return false;
		}
		else
		{
			// A Normal room stores the session id and the team count derived from the tournament
			// type, and marks this user as not the owner.
			if (messageEnterRealtimeMatchRoom.Response.room_state == RoomState.Normal)
			{
				this.mRealtimeMatchScene.InfoDesc.roomSessionId = messageEnterRealtimeMatchRoom.Response.room_session_id;
				this.mRealtimeMatchScene.InfoDesc.teamCount = RealtimeMatchScene.ConvTournamentType2TeamCount(messageEnterRealtimeMatchRoom.Response.tournament_type);
				this.mRealtimeMatchScene.InfoDesc.isRoomOwner = false;
				// A team count of 0 stops here with only the buttons freed. Otherwise the
				// regulation is requested. When rtcoin_upper_limit_flag is 1, an info dialog
				// naming the coin possession limit comes first.
				if (this.mRealtimeMatchScene.InfoDesc.teamCount != 0)
				{
					if (messageEnterRealtimeMatchRoom.Response.rtcoin_upper_limit_flag == 1)
					{
						DialogManager instance5 = DialogManager.Instance;
						string message6 = string.Format(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_9"), DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT").intValue);
						SystemDialog.AppearanceType appearanceType5 = SystemDialog.AppearanceType.Infomation;
						SystemDialog.ButtonType buttonType5 = SystemDialog.ButtonType.Ok;
						instance5.CallAppliDialog(message6, appearanceType5, buttonType5, new Dialog.Callback(delegate(Dialog dialog, int result)
						{
							new MessageGetRealtimeMatchRegulation(new global::Network.Message.Callback(this.callbackGetRealtimeMatchRegulation), this.mRealtimeMatchScene.InfoDesc.roomSessionId).Send();
						}), 0f);
					}
					else
					{
						new MessageGetRealtimeMatchRegulation(new global::Network.Message.Callback(this.callbackGetRealtimeMatchRegulation), this.mRealtimeMatchScene.InfoDesc.roomSessionId).Send();
					}
				}
				else
				{
					this.isPushButton = false;
				}
			}
			else
			{
				this.DialogNotJoinRoomReason(messageEnterRealtimeMatchRoom.Response.room_state);
				this.isPushButton = false;
			}
			return true;
		}
	}

	/// <summary>
	/// Last step of the join chain. Returns false and frees the buttons if the request failed.
	/// </summary>
	private bool callbackGetRealtimeMatchRegulation(global::Network.Message message)
	{
		MessageGetRealtimeMatchRegulation messageGetRealtimeMatchRegulation = (MessageGetRealtimeMatchRegulation)message;
		if (!message.IsSuccess)
		{
			this.isPushButton = false;
			return false;
		}
		// The regulation is stored globally and the saved key cleared, so the next visit starts
		// with an empty field.
		GameStateManager.RealtimeMatchTournamentRegulation = messageGetRealtimeMatchRegulation.Response.tournament_regulation;
		RtmPanelKeyInput.staticRoomKey = string.Empty;
		// Bet items are deducted locally only for a positive bet, before the room panel is brought
		// in.
		if (0 < this.mRealtimeMatchScene.InfoDesc.betItemCount)
		{
			GameStateManager.DecItemStack(RealtimeMatchScene.BetItemID, this.mRealtimeMatchScene.InfoDesc.betItemCount);
		}
		this.mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Room);
		this.isPushButton = false;
		return true;
	}

	private void LinkStartLobi()
	{
		LobiCommunityBridge lobiCommunityBridge = new LobiCommunityBridge();
		lobiCommunityBridge.officialCommunityHandler();
	}

	public void OnClickBack()
	{
		if (this.isPushButton)
		{
			return;
		}
		// The flag is set and cleared within this call, so it only stops a click while another
		// step is pending.
		this.isPushButton = true;
		this.mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Top);
		this.isPushButton = false;
	}

	public void OnClickLobi()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		// When not yet linked, asks first. Yes records the link and opens the community; either
		// answer frees the buttons.
		if (!GameStateManager.isLinkedLobi)
		{
			string message = TextDataManager.Change("C_OPTION_MESSAGE_CONFIRM_LINK_LOBI_IOS");
			message = TextDataManager.Change("C_OPTION_MESSAGE_CONFIRM_LINK_LOBI_ANDROID");
			DialogManager instance = DialogManager.Instance;
			SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Confirm;
			SystemDialog.ButtonType buttonType = SystemDialog.ButtonType.YesNo;
			instance.CallAppliDialog(message, appearanceType, buttonType, new Dialog.Callback(delegate(Dialog dialog, int result)
			{
				if (result == 1)
				{
					GameStateManager.isLinkedLobi = true;
					this.LinkStartLobi();
				}
				this.isPushButton = false;
			}), 0f);
		}
		else
		{
			this.LinkStartLobi();
			this.isPushButton = false;
		}
	}

	public void OnClickRoomBrowser()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_RoomBrowser);
		this.isPushButton = false;
	}

	/// <summary>
	/// Entry point of the join chain. The buttons stay blocked until a warning closes or a callback
	/// further down ends the chain.
	/// </summary>
	public void OnClickNext()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		try
		{
			// Empty text and text with any character other than 0 to 9 each show their own
			// warning. For example, "0123" passes, while "12a" and "-5" are rejected.
			if (string.IsNullOrEmpty(this.inputFieldTournamentKey.Text))
			{
				DialogManager instance = DialogManager.Instance;
				string message = TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_1");
				SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Warning;
				SystemDialog.ButtonType buttonType = SystemDialog.ButtonType.Ok;
				instance.CallAppliDialog(message, appearanceType, buttonType, new Dialog.Callback(delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
				}), 0f);
			}
			else if (!Regex.IsMatch(this.inputFieldTournamentKey.Text, "^[0-9]+$"))
			{
				DialogManager instance2 = DialogManager.Instance;
				string message2 = TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_2");
				SystemDialog.AppearanceType appearanceType2 = SystemDialog.AppearanceType.Warning;
				SystemDialog.ButtonType buttonType2 = SystemDialog.ButtonType.Ok;
				instance2.CallAppliDialog(message2, appearanceType2, buttonType2, new Dialog.Callback(delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
				}), 0f);
			}
			else
			{
				// The key is stored in InfoDesc and staticRoomKey before sending, so SetUpPanel
				// can restore it if the user returns to this panel.
				this.mRealtimeMatchScene.InfoDesc.roomKey = this.inputFieldTournamentKey.Text;
				RtmPanelKeyInput.staticRoomKey = this.mRealtimeMatchScene.InfoDesc.roomKey;
				new MessageConfirmRealtimeMatchRoomEntrance(new global::Network.Message.Callback(this.callbackConfirmRealtimeMatchRoomEntrance), this.mRealtimeMatchScene.InfoDesc.IntRoomKey).Send();
			}
		}
		catch (Exception)
		{
			// Any exception frees the buttons so the panel does not stay blocked.
			this.isPushButton = false;
		}
	}
}
