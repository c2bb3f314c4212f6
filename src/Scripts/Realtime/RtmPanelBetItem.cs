/*
 * Drives the bet selection panel used before creating a realtime match room. The scene calls
 * SetUpPanel when the panel is brought in; it loads six bet rows for the current regulation and
 * fills the buttons and cost labels. The bet buttons copy a row's bet count into the shared
 * InfoDesc. OnClickNext checks points and tournament size and asks whether the owner takes part;
 * checkBeforeCreateRoom then applies the level and team-entry checks. MsgCreateRoom sends the
 * request, and callbackCreateRealtimeMatchRoom stores the room data and moves to the room panel.
 */
using Miladex.Bfb.Network;
using DataBase;
using System;
using UnityEngine;

public class RtmPanelBetItem : MonoBehaviour
{
	public Label labelBetItemCount;

	public LabelButton ButtonBet1;

	public LabelButton ButtonBet2;

	public LabelButton ButtonBet3;

	public LabelButton ButtonBet4;

	public LabelButton ButtonBet5;

	public LabelButton ButtonBet6;

	public Renderer ImageBetItemIcon;

	public Renderer ImageBetItemIconSmall;

	public Label labelPossessionItemCount;

	public Label labelOneMatchCost;

	public Label labelAllMatchCost;

	/// <summary>
	/// Scene on the parent object. Its InfoDesc holds the selections shared with other panels and
	/// is read when the room request is built.
	/// </summary>
	private RealtimeMatchScene mRealtimeMatchScene;

	private string typedNumberOfBets = string.Empty;

	/// <summary>
	/// Busy flag: while it is true, every click handler returns at once. It is set before any
	/// dialog or request and cleared in the dialog callbacks, the response callback or at the end
	/// of the handler.
	/// </summary>
	private bool isPushButton;

	/// <summary>
	/// Set by OnClickNext and read by MsgCreateRoom; MsgCreateRoom is reached only from
	/// OnClickNext's confirmation dialog, after this has been set.
	/// </summary>
	private TournamentType tournamentType;

	/// <summary>
	/// Rows 1 to 6 of the bet table for the current regulation, loaded by SetUpPanel. betItemsData1
	/// backs ButtonBet1, and so on.
	/// </summary>
	private RealtimeMatchBetItemsData betItemsData1;

	private RealtimeMatchBetItemsData betItemsData2;

	private RealtimeMatchBetItemsData betItemsData3;

	private RealtimeMatchBetItemsData betItemsData4;

	private RealtimeMatchBetItemsData betItemsData5;

	private RealtimeMatchBetItemsData betItemsData6;

	private void Awake()
	{
		// Requires this panel to be a direct child of the RealtimeMatchScene object. SetUpPanel is
		// registered as the callback for bringing in Panel_BetItem.
		this.mRealtimeMatchScene = base.transform.parent.gameObject.GetComponent<RealtimeMatchScene>();
		this.mRealtimeMatchScene.SetBringCallback(global::RealtimeMatchScene.PanelId.Panel_BetItem, new Action<UIPanelBase>(this.SetUpPanel));
		ItemData itemData = DataBase.ManagerBase<global::ItemDataManager, global::ItemData>.Get(RealtimeMatchScene.BetItemID);
		if (itemData != null)
		{
			// The LoadIcon result is assigned to both the large and the small renderer. The
			// current asset bundle is unloaded only after both loads.
			this.ImageBetItemIcon.material.mainTexture = itemData.LoadIcon();
			this.ImageBetItemIconSmall.material.mainTexture = itemData.LoadIcon();
			AssetBundleLoader.UnLoadCurrentAssetBundle();
		}
	}

	private void Start()
	{
	}

	private void Update()
	{
	}

	private void SetUpPanel(UIPanelBase panel)
	{
		this.betItemsData1 = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetRow(this.mRealtimeMatchScene.InfoDesc.regulationType, 1);
		this.betItemsData2 = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetRow(this.mRealtimeMatchScene.InfoDesc.regulationType, 2);
		this.betItemsData3 = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetRow(this.mRealtimeMatchScene.InfoDesc.regulationType, 3);
		this.betItemsData4 = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetRow(this.mRealtimeMatchScene.InfoDesc.regulationType, 4);
		this.betItemsData5 = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetRow(this.mRealtimeMatchScene.InfoDesc.regulationType, 5);
		this.betItemsData6 = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetRow(this.mRealtimeMatchScene.InfoDesc.regulationType, 6);
		// The owned stack is read now, before the delayed update, so the possession label shows
		// this value.
		int userBetItemCount = GameStateManager.HaveItemStack(RealtimeMatchScene.BetItemID);
		// Blocks the bet buttons until the delegate passed to WaitToCallback with 1f has filled
		// the labels and cleared the flag.
		this.isPushButton = true;
		this.mRealtimeMatchScene.WaitToCallback(1f, delegate
		{
			this.ButtonBet1.view.Text = this.betItemsData1.bet_item_cnt.ToString();
			this.ButtonBet2.view.Text = this.betItemsData2.bet_item_cnt.ToString();
			this.ButtonBet3.view.Text = this.betItemsData3.bet_item_cnt.ToString();
			this.ButtonBet4.view.Text = this.betItemsData4.bet_item_cnt.ToString();
			this.ButtonBet5.view.Text = this.betItemsData5.bet_item_cnt.ToString();
			this.ButtonBet6.view.Text = this.betItemsData6.bet_item_cnt.ToString();
			this.labelBetItemCount.Text = this.mRealtimeMatchScene.InfoDesc.betItemCount.ToString();
			// Costs use the bet count already in InfoDesc, which may come from an earlier visit to
			// this panel.
			this.calcShowMatchCost(this.mRealtimeMatchScene.InfoDesc.teamCount, this.mRealtimeMatchScene.InfoDesc.regulationType, this.mRealtimeMatchScene.InfoDesc.betItemCount);
			this.labelPossessionItemCount.Text = TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_POSSESSION_COUNT") + userBetItemCount;
			this.isPushButton = false;
		});
	}

	private void calcShowMatchCost(int teamCount, RegulationType regulationType, int betItemCount)
	{
		// Shows the one-match cost, and that cost times the round count, both with a leading "- ".
		// Example: a cost of 10 and 16 teams give 4 rounds, so "- 10" and "- 40".
		int num = this.calcMaxMatchs(teamCount);
		this.labelOneMatchCost.Text = "- " + RealtimeMatchScene.CalcMatchCostByBetItemCount(regulationType, betItemCount);
		this.labelAllMatchCost.Text = "- " + RealtimeMatchScene.CalcMatchCostByBetItemCount(regulationType, betItemCount) * num;
	}

	/// <summary>
	/// Returns the smallest n of at least 1 with 2^n &gt;= teamCount, as in a knockout bracket.
	/// Example: 8 teams stop at n=3 (2, 4, 8); 5 teams also give 3; 0, 1 or 2 teams give 1.
	/// </summary>
	private int calcMaxMatchs(int teamCount)
	{
		int num = 1;
		while (Math.Pow(2.0, (double)num) < (double)teamCount)
		{
			num++;
		}
		return num;
	}

	/// <summary>
	/// Handles the create-room response. On failure, each of three known result codes shows a
	/// warning and returns true, clearing isPushButton when the warning is dismissed. Any other
	/// failure clears the flag at once and returns false.
	/// </summary>
	private bool callbackCreateRealtimeMatchRoom(Network.Message message)
	{
		Miladex.Bfb.Network.MessageCreateRealtimeMatchRoom messageCreateRealtimeMatchRoom = (Miladex.Bfb.Network.MessageCreateRealtimeMatchRoom)message;
		if (!message.IsSuccess)
		{
			if (messageCreateRealtimeMatchRoom.ResultCode == Miladex.Bfb.Network.MessageCreateRealtimeMatchRoom.Result.ErrorNotEnoughItemsToBet)
			{
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_6"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
				}, 0f);
				return true;
			}
			if (messageCreateRealtimeMatchRoom.ResultCode == Miladex.Bfb.Network.MessageCreateRealtimeMatchRoom.Result.ErrorRealtimeMatchServiceUnavailable)
			{
				// Marks tournaments as closed before the dialog opens; dismissing the dialog
				// returns to the Top scene.
				global::RealtimeMatchScene.isTournamentOpen = false;
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_CLOSE_WARNING_2"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
					GameStateManager.GotoScene(GameScene.Top, false);
				}, 0f);
				return true;
			}
			if (messageCreateRealtimeMatchRoom.ResultCode == Miladex.Bfb.Network.MessageCreateRealtimeMatchRoom.Result.ErrorIrregularRealtimeMatchTeamLevel)
			{
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_8"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
				{
					this.isPushButton = false;
				}, 0f);
				return true;
			}
			this.isPushButton = false;
			return false;
		}
		this.mRealtimeMatchScene.InfoDesc.IntRoomKey = messageCreateRealtimeMatchRoom.Response.room_key;
		this.mRealtimeMatchScene.InfoDesc.roomSessionId = messageCreateRealtimeMatchRoom.Response.room_session_id;
		this.mRealtimeMatchScene.InfoDesc.isRoomOwner = true;
		global::RtmPanelRegulation.staticTournamentName = string.Empty;
		if (this.mRealtimeMatchScene.InfoDesc.isOwnerEntry)
		{
			// Only an owner who takes part pays the bet, and only when it is above zero; the bet
			// is then taken off the local item stack.
			if (0 < this.mRealtimeMatchScene.InfoDesc.betItemCount)
			{
				GameStateManager.DecItemStack(RealtimeMatchScene.BetItemID, this.mRealtimeMatchScene.InfoDesc.betItemCount);
			}
			// A flag of 1 first shows an information dialog with the constant
			// REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT and moves to the room panel only after it
			// is dismissed. Other values move to the room panel at once.
			if (messageCreateRealtimeMatchRoom.Response.rtcoin_upper_limit_flag == 1)
			{
				DialogManager.Instance.CallAppliDialog(string.Format(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_9"), DataBase.ManagerBase<global::GameConstantDataManager, global::GameConstantData>.Get("REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT").intValue), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
				{
					this.mRealtimeMatchScene.BringIn(global::RealtimeMatchScene.PanelId.Panel_Room);
					this.isPushButton = false;
				}, 0f);
			}
			else
			{
				this.mRealtimeMatchScene.BringIn(global::RealtimeMatchScene.PanelId.Panel_Room);
				this.isPushButton = false;
			}
		}
		else
		{
			this.mRealtimeMatchScene.BringIn(global::RealtimeMatchScene.PanelId.Panel_Room);
			this.isPushButton = false;
		}
		return true;
	}

	/// <summary>
	/// Runs after the participation choice. Owners who take part are checked against the
	/// regulation's max_level for Under20 and Under40; a higher user level shows a warning and
	/// stops here. Audience owners go straight to MsgCreateRoom.
	/// </summary>
	private void checkBeforeCreateRoom()
	{
		if (this.mRealtimeMatchScene.InfoDesc.isOwnerEntry)
		{
			UserData userData = GameStateManager.UserData.Value;
			if (this.mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.Under20)
			{
				int? max_level = GameStateManager.RealtimeMatchRegulationInfo.max_level;
				if (max_level.HasValue && max_level.Value < userData.level)
				{
					DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_8"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
					{
						this.isPushButton = false;
					}, 0f);
					return;
				}
			}
			if (this.mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.Under40)
			{
				int? max_level = GameStateManager.RealtimeMatchRegulationInfo.max_level;
				if (max_level.HasValue && max_level.Value < userData.level)
				{
					DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_8"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
					{
						this.isPushButton = false;
					}, 0f);
					return;
				}
			}
			if (!this.mRealtimeMatchScene.InfoDesc.isTeamEntry)
			{
				// Set before the notice so that it shows only once; the notice's OK sends the
				// request. Exceptions thrown while opening the dialog are caught and ignored.
				this.mRealtimeMatchScene.InfoDesc.isTeamEntry = true;
				try
				{
					DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_TEAM_REGIST_INFORMATION_MESSAGE_1"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
					{
						this.MsgCreateRoom();
					}, 0f);
				}
				catch (Exception)
				{
				}
			}
			else
			{
				this.MsgCreateRoom();
			}
		}
		else
		{
			this.MsgCreateRoom();
		}
	}

	/// <summary>
	/// Builds and sends the create-room request from the stored settings. It uses a Standard room
	/// and the tournamentType from OnClickNext. The owner gets the Competitor role when taking part
	/// and Audience otherwise. The shared regulation info, carrying bet_item_cnt, is also sent.
	/// Responses go to callbackCreateRealtimeMatchRoom.
	/// </summary>
	private void MsgCreateRoom()
	{
		int isPrivate = this.mRealtimeMatchScene.InfoDesc.isPrivate;
		RoomType roomType = RoomType.Standard;
		new Miladex.Bfb.Network.MessageCreateRealtimeMatchRoom(new Network.Message.Callback(this.callbackCreateRealtimeMatchRoom), delegate(Network.Message message, Network.ErrorType error, Network.StatusCode status)
		{
			// On a connection error with a non-zero bet the game returns to login. The scene's
			// ConnectErrorHandler then decides the returned value.
			if (0 < this.mRealtimeMatchScene.InfoDesc.betItemCount)
			{
				GameStateManager.GotoLogin();
			}
			return this.mRealtimeMatchScene.ConnectErrorHandler(message, error, delegate(bool isNext, bool isSuccess)
			{
			});
		}, isPrivate, this.mRealtimeMatchScene.InfoDesc.roomName, roomType, this.tournamentType, (!this.mRealtimeMatchScene.InfoDesc.isOwnerEntry) ? RoomOwnerRole.Audience : RoomOwnerRole.Competitor, this.mRealtimeMatchScene.InfoDesc.regulationType, GameStateManager.RealtimeMatchRegulationInfo).Send();
	}

	/// <summary>
	/// Selects row 1's bet count, then redraws the bet label and costs. The flag is set and cleared
	/// within this call, so its early return matters only while a dialog, a request or SetUpPanel's
	/// delayed update is pending.
	/// </summary>
	public void OnClickBet1()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.mRealtimeMatchScene.InfoDesc.betItemCount = this.betItemsData1.bet_item_cnt;
		this.labelBetItemCount.Text = this.mRealtimeMatchScene.InfoDesc.betItemCount.ToString();
		this.calcShowMatchCost(this.mRealtimeMatchScene.InfoDesc.teamCount, this.mRealtimeMatchScene.InfoDesc.regulationType, this.mRealtimeMatchScene.InfoDesc.betItemCount);
		this.isPushButton = false;
	}

	/// <summary>
	/// Same as OnClickBet1, for row 2; OnClickBet3 to OnClickBet6 follow rows 3 to 6.
	/// </summary>
	public void OnClickBet2()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.mRealtimeMatchScene.InfoDesc.betItemCount = this.betItemsData2.bet_item_cnt;
		this.labelBetItemCount.Text = this.mRealtimeMatchScene.InfoDesc.betItemCount.ToString();
		this.calcShowMatchCost(this.mRealtimeMatchScene.InfoDesc.teamCount, this.mRealtimeMatchScene.InfoDesc.regulationType, this.mRealtimeMatchScene.InfoDesc.betItemCount);
		this.isPushButton = false;
	}

	public void OnClickBet3()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.mRealtimeMatchScene.InfoDesc.betItemCount = this.betItemsData3.bet_item_cnt;
		this.labelBetItemCount.Text = this.mRealtimeMatchScene.InfoDesc.betItemCount.ToString();
		this.calcShowMatchCost(this.mRealtimeMatchScene.InfoDesc.teamCount, this.mRealtimeMatchScene.InfoDesc.regulationType, this.mRealtimeMatchScene.InfoDesc.betItemCount);
		this.isPushButton = false;
	}

	public void OnClickBet4()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.mRealtimeMatchScene.InfoDesc.betItemCount = this.betItemsData4.bet_item_cnt;
		this.labelBetItemCount.Text = this.mRealtimeMatchScene.InfoDesc.betItemCount.ToString();
		this.calcShowMatchCost(this.mRealtimeMatchScene.InfoDesc.teamCount, this.mRealtimeMatchScene.InfoDesc.regulationType, this.mRealtimeMatchScene.InfoDesc.betItemCount);
		this.isPushButton = false;
	}

	public void OnClickBet5()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.mRealtimeMatchScene.InfoDesc.betItemCount = this.betItemsData5.bet_item_cnt;
		this.labelBetItemCount.Text = this.mRealtimeMatchScene.InfoDesc.betItemCount.ToString();
		this.calcShowMatchCost(this.mRealtimeMatchScene.InfoDesc.teamCount, this.mRealtimeMatchScene.InfoDesc.regulationType, this.mRealtimeMatchScene.InfoDesc.betItemCount);
		this.isPushButton = false;
	}

	public void OnClickBet6()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.mRealtimeMatchScene.InfoDesc.betItemCount = this.betItemsData6.bet_item_cnt;
		this.labelBetItemCount.Text = this.mRealtimeMatchScene.InfoDesc.betItemCount.ToString();
		this.calcShowMatchCost(this.mRealtimeMatchScene.InfoDesc.teamCount, this.mRealtimeMatchScene.InfoDesc.regulationType, this.mRealtimeMatchScene.InfoDesc.betItemCount);
		this.isPushButton = false;
	}

	/// <summary>
	/// Returns to the regulation panel; the chosen bet stays in InfoDesc.
	/// </summary>
	public void OnClickBack()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		this.mRealtimeMatchScene.BringIn(global::RealtimeMatchScene.PanelId.Panel_Regulation);
		this.isPushButton = false;
	}

	public void OnClickNext()
	{
		if (this.isPushButton)
		{
			return;
		}
		this.isPushButton = true;
		// Compares the one-match cost at the chosen bet with the user's max_match_point. Too few
		// points shows a warning and clears the flag when it is dismissed.
		UserData userData = GameStateManager.UserData.Value;
		int num = RealtimeMatchScene.CalcMatchCostByBetItemCount(this.mRealtimeMatchScene.InfoDesc.regulationType, this.mRealtimeMatchScene.InfoDesc.betItemCount);
		if (userData.max_match_point < num)
		{
			DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_7"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result)
			{
				this.isPushButton = false;
			}, 0f);
		}
		else
		{
			// A team count with no tournament type (NONE) ends the click silently after clearing
			// the flag.
			this.tournamentType = RealtimeMatchScene.ConvTeamCount2TournamentType(this.mRealtimeMatchScene.InfoDesc.teamCount);
			if (this.tournamentType != TournamentType.NONE)
			{
				// Written before the question so the request built in MsgCreateRoom carries the
				// chosen bet.
				GameStateManager.RealtimeMatchRegulationInfo.bet_item_cnt = this.mRealtimeMatchScene.InfoDesc.betItemCount;
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_CREATED_TOURNAMENT_MESSAGE_1"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog dialog, int result)
				{
					// Result 1 makes the owner take part, and 2 makes them audience. Any other
					// result keeps the earlier isOwnerEntry, and the checks run in every case.
					if (result == 1)
					{
						this.mRealtimeMatchScene.InfoDesc.isOwnerEntry = true;
					}
					else if (result == 2)
					{
						this.mRealtimeMatchScene.InfoDesc.isOwnerEntry = false;
					}
					this.checkBeforeCreateRoom();
				}, 0f);
			}
			else
			{
				this.isPushButton = false;
			}
		}
	}
}
