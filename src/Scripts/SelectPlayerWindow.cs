/*
 * Lets the player pick one of their own footballers to receive an item, then confirms the choice
 * and applies the item. Open stores the item and the caller's callback, builds ownedList from the
 * team data in GameStateManager (filtered by item category and rarity) and hands it to the list
 * generator. The generator's selection callback leads either to a confirmation path or to an
 * information view. Confirmed uses go through UseItem to a network message, and CallbackUseItem
 * refreshes the shared game state and shows a result dialog. Skill items instead open a skill-ball
 * view whose close callback ends the flow. Every finished path calls Close, which reports the
 * Result state to the caller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SelectPlayerWindow : MonoBehaviour
{
	#region Constant
	/// <summary>
	/// Upper rarity bound used when the item sets no tighter one; a player passes the filters when
	/// rarity_id is at or below the bound in use.
	/// </summary>
	private readonly int RARITY_MAX = 7;	// 最大値

	/// <summary>
	/// Filled by SetupOwnedList in display order: goalkeeper, field slots, subs, then reserves.
	/// CallbackCloseInfoView indexes it with list positions, so it must stay in the same order as
	/// the generated list.
	/// </summary>
	private List<OwnedFootballerData> ownedList = new List<OwnedFootballerData>();
	/// <summary>
	/// -1 means nothing is selected; CallbackSelectPlayerList sets the real index.
	/// </summary>
	private int selectIndex = -1;
	#endregion

	#region enum
	/// <summary>
	/// Outcome passed to the callback by Close: None until the player cancels or a use succeeds.
	/// </summary>
	public enum Result
	{
		None,
		Used,
		Cancel,
	}

	/// <summary>
	/// Receives the final Result and the same item that was given to Open.
	/// </summary>
	public delegate void Callback(Result _result, ItemData _item);
	#endregion


	#region variables
	// 確認メッセージ用コールバック
	private Callback callback;

	public Label labelMessage;
	public UIScrollList playerList;

	/// <summary>
	/// Reset to None by Open; set to Cancel or Used just before Close.
	/// </summary>
	private Result state;
	/// <summary>
	/// Null-checked in ClickSelectButton and UseItem, but the list building in Open reads its
	/// category_id directly.
	/// </summary>
	private ItemData useItemData;

	/// <summary>
	/// Set from the list callback. CallbackUseItem looks up refreshed data by this player's id, so
	/// a selection must happen before a use result arrives.
	/// </summary>
	private OwnedFootballerData selectPlayer;

	public PlayerInformationWindow prefabInfoView;
	private PlayerInformationWindow objectInfoView;

	public ItemTabPanelChildItemSkillBall prefabInfoViewSkillBall;
	private ItemTabPanelChildItemSkillBall objectInfoViewSkillBall;

	/// <summary>
	/// m_skillBallId and m_skillType are overwritten from skill data whenever a SKILL_BALL item
	/// builds its list.
	/// </summary>
	public ItemCategoryId _D_DammyItemCategory = ItemCategoryId.SKILL_BALL;	// コンソール用ダミースキルアイテムカテゴリID
	public int m_skillBallId = 90011;										// チームスキルボールID
	public int m_skillType = 1;												// チームスキルボールType

	// 選手データ生成用
	private PlayerAvatar.AvatarController objectAvater	= null;

	/// <summary>
	/// Set in ClickSelectButton for the three skill categories, which open the skill-ball view
	/// instead of a confirmation dialog.
	/// </summary>
	private bool isSkillAction = false;
	public Label m_labelNonPlayer;
	#endregion

	#region initialize
	void Awake()
	{
		// The "no player" label starts hidden; SetupOwnedList shows it only when a skill item
		// finds no eligible player.
		labelMessage.Text = TextDataManager.Change("C_SELECTPLAYER_MESSAGE_SELECT");
		m_labelNonPlayer.gameObject.SetActive(false);
	}
	// Use this for initialization
	void Start()
	{

	}

	/// <summary>
	/// Releases the avatar and skill-ball view that this window instantiated, so they do not
	/// outlive it.
	/// </summary>
	void OnDestroy()
	{
		if (objectAvater != null)
		{
			Destroy(objectAvater.gameObject);
			objectAvater = null;
		}

		if (objectInfoViewSkillBall != null)
		{
			Destroy(objectInfoViewSkillBall.gameObject);
			objectInfoViewSkillBall = null;
		}
	}
	#endregion

	#region UpdateI
	// Update is called once per frame
	void Update()
	{

	}

	#endregion

	#region Event Callbacks

	/// <summary>
	/// Entry point. It resets state and selection, keeps the item and callback, and builds the
	/// list. The item must be non-null, because SetupOwnedList reads its category without a check.
	/// </summary>
	public void Open(ItemData _item, Callback _callback)
	{
		state = Result.None;

		callback = _callback;

		selectIndex = -1;

		useItemData = _item;

		if (useItemData != null)
		{

		}

		// The list is built only when the scroll list carries a SelectPlayerListGenerator; without
		// one, nothing is shown and ownedList is left as it was.
		SelectPlayerListGenerator listGenerator = playerList.GetComponent<SelectPlayerListGenerator>();
		if (listGenerator != null)
		{
			SetupOwnedList();
			listGenerator.SetList(ownedList.ToArray(), useItemData, CallbackSelectPlayerList);
		}
	}

	/// <summary>
	/// Only reports state and item to the stored callback; it hides or destroys nothing itself, and
	/// does nothing when no callback was given.
	/// </summary>
	public void Close()
	{
		if (callback != null)
		{
			callback(state, useItemData);
		}
	}

	/// <summary>
	/// Clears ownedList and picks the rarity cap from the item category. For example, STATUS_RESET5
	/// gives a cap of 5, so a rarity-6 player is left out. Categories not matched here keep
	/// RARITY_MAX.
	/// </summary>
	private void SetupOwnedList()
	{
		ownedList.Clear();
		int rarity_max = RARITY_MAX;
		if (useItemData.category_id == ItemCategoryId.STATUS_RESET)
		{
			rarity_max = RARITY_MAX;
		}
		else if (useItemData.category_id == ItemCategoryId.STATUS_RESET6)
		{
			rarity_max = 6;
		}
		else if (useItemData.category_id == ItemCategoryId.STATUS_RESET5)
		{
			rarity_max = 5;
		}
		else if (useItemData.category_id == ItemCategoryId.STATUS_RESET4)
		{
			rarity_max = 4;
		}

		// The skill categories build their list in setSkillList, which uses its own cap of
		// RARITY_MAX.
		if ((useItemData.category_id == ItemCategoryId.SKILL_BALL) ||
			(useItemData.category_id == ItemCategoryId.SKILL_ERASER) ||
			(useItemData.category_id == ItemCategoryId.SKILL_SPOIT))
		{
			setSkillList();

			// An empty list here means no player can take the skill item, so the notice label is
			// shown.
			if (0 == ownedList.Count)
			{
				m_labelNonPlayer.gameObject.SetActive(true);
			}
		}
		else
		{
			// If team or footballer data is missing, the method returns with ownedList empty.
			TeamData teamData = GameStateManager.TeamData.Value;
			if (teamData == null)
			{
				return;
			}

			Dictionary<long, OwnedFootballerData> dicFootballers = GameStateManager.OwnedFootballerData.Value;
			if (dicFootballers == null)
			{
				return;
			}

			// GKリスト作成
			if (dicFootballers[teamData.goalKeeper].commonData.rarity_id <= rarity_max)
			{
				ownedList.Add(dicFootballers[teamData.goalKeeper]);
			}

			// フィールドリスト
			for (int i = 0; i < 10; i++)
			{
				// A slot id of 0 or less marks an empty slot and is skipped. Ten field slots and
				// five sub slots are read, so these arrays must hold at least that many entries.
				if (teamData.fieldPlayers[i] > 0 &&
					(dicFootballers[teamData.fieldPlayers[i]] != null) &&
				(dicFootballers[teamData.fieldPlayers[i]].commonData.rarity_id <= rarity_max))
				{
					ownedList.Add(dicFootballers[teamData.fieldPlayers[i]]);
				}
			}

			// サブリスト
			for (int i = 0; i < 5; i++)
			{
				if (teamData.subPlayers[i] > 0 &&
					(dicFootballers[teamData.subPlayers[i]] != null) &&
					(dicFootballers[teamData.subPlayers[i]].commonData.rarity_id <= rarity_max))
				{
					ownedList.Add(dicFootballers[teamData.subPlayers[i]]);
				}
			}

			// reservesLit
			if (teamData.reserves != null)
			{
				// The -1 skill type falls into the all-positions branch of reservesMemberSort with
				// no skill-slot filter, so reserves are filtered by rarity only.
				reservesMemberSort(dicFootballers, teamData.reserves, -1, -1, rarity_max);
			}
		}
	}

	/// <summary>
	/// Appends to ownedList without clearing it; SetupOwnedList clears the list before calling
	/// here. Team members are added in slot order and reserves in position and rarity order.
	/// </summary>
	public void setSkillList()
	{
		int rarity_max = RARITY_MAX;
		TeamData teamData = GameStateManager.TeamData.Value;
		if (teamData == null)
		{
			return;
		}

		Dictionary<long, OwnedFootballerData> dicFootballers = GameStateManager.OwnedFootballerData.Value;
		if (dicFootballers == null)
		{
			return;
		}

		switch (useItemData.category_id)
		{
		case ItemCategoryId.SKILL_BALL:
			// Resolves the skill behind the item. If that fails, an error is logged and nothing is
			// added, which leaves the list empty and shows the notice label.
			SkillData skillData = SkillDataManager.GetFormSkillBallItemId(useItemData.id);
			if (skillData == null)
			{
				Debug.LogError("Null skillData!!");
				break;
			}

			// These values drive isCheckSkillData: type 1 admits FW, MF and DF players, type 2
			// admits only goalkeepers, and anything else admits no one.
			m_skillBallId = skillData.item_id;
			m_skillType = skillData.skill_type;

			// GKリスト作成
			if (isCheckSkillData(dicFootballers[teamData.goalKeeper], m_skillBallId, m_skillType) &&
				(dicFootballers[teamData.goalKeeper].commonData.rarity_id <= rarity_max))
			{
				ownedList.Add(dicFootballers[teamData.goalKeeper]);
			}

			for (int i = 0; i < 10; i++)
			{
				if (teamData.fieldPlayers[i] > 0 &&
				(dicFootballers[teamData.fieldPlayers[i]] != null) &&
				isCheckSkillData(dicFootballers[teamData.fieldPlayers[i]], m_skillBallId, m_skillType) &&
				(dicFootballers[teamData.fieldPlayers[i]].commonData.rarity_id <= rarity_max))
				{
					ownedList.Add(dicFootballers[teamData.fieldPlayers[i]]);
				}
			}

			// サブリスト
			for (int i = 0; i < 5; i++)
			{
				if (teamData.subPlayers[i] > 0 &&
				(dicFootballers[teamData.subPlayers[i]] != null) &&
				isCheckSkillData(dicFootballers[teamData.subPlayers[i]], m_skillBallId, m_skillType) &&
				(dicFootballers[teamData.subPlayers[i]].commonData.rarity_id <= rarity_max))
				{
					ownedList.Add(dicFootballers[teamData.subPlayers[i]]);
				}
			}

			// reservesLit
			if (teamData.reserves != null)
			{
				// Passes the resolved type: type 1 groups the reserves into FW, MF and DF, and
				// type 2 keeps goalkeepers only.
				reservesMemberSort(dicFootballers, teamData.reserves, m_skillBallId, m_skillType, rarity_max);
			}
			break;

		// Eraser and spoit items accept any position but only players whose skill_slot_number is
		// non-zero. Reserves get the same rule through skill type 0 below.
		case ItemCategoryId.SKILL_ERASER:
		case ItemCategoryId.SKILL_SPOIT:
			// GK
			if ((dicFootballers[teamData.goalKeeper].skill_slot_number != 0) &&
				(dicFootballers[teamData.goalKeeper].commonData.rarity_id <= rarity_max))
			{
				ownedList.Add(dicFootballers[teamData.goalKeeper]);
			}

			// field
			for (int i = 0; i < 10; i++)
			{
				if (teamData.fieldPlayers[i] > 0 &&
					(dicFootballers[teamData.fieldPlayers[i]] != null) &&
					(dicFootballers[teamData.fieldPlayers[i]].skill_slot_number != 0) &&
					(dicFootballers[teamData.fieldPlayers[i]].commonData.rarity_id <= rarity_max))
				{
					ownedList.Add(dicFootballers[teamData.fieldPlayers[i]]);
				}
			}

			// sub
			for (int i = 0; i < 5; i++)
			{
				if (teamData.subPlayers[i] > 0 &&
					(dicFootballers[teamData.subPlayers[i]] != null) &&
					(dicFootballers[teamData.subPlayers[i]].skill_slot_number != 0) &&
					(dicFootballers[teamData.subPlayers[i]].commonData.rarity_id <= rarity_max))
				{
					ownedList.Add(dicFootballers[teamData.subPlayers[i]]);
				}
			}

			// reserves
			if (teamData.reserves != null)
			{
				reservesMemberSort(dicFootballers, teamData.reserves, -1, 0, rarity_max);
			}
			break;

		default:
			break;
		}
	}

	/// <summary>
	/// Groups the reserve ids by position, sorts each group by descending rarity, and appends the
	/// groups in the order FW, MF, DF, GK. For example, type 1 with reserves DF r3, FW r2, FW r5
	/// gives FW r5, FW r2, DF r3. Every id in in_reserveMember must exist in in_list.
	/// </summary>
	private void reservesMemberSort(
		Dictionary<long, OwnedFootballerData> in_list,
		long[] in_reserveMember,
		int in_skillBallId,
		int in_skillType,
		int	max_rarity
		)
	{
		if (in_reserveMember == null)
		{
			return;
		}


		OwnedFootballerData cData							= null;
		List<OwnedFootballerData> sortIndexListForwards		= null;
		List<OwnedFootballerData> sortIndexListMidfielders	= null;
		List<OwnedFootballerData> sortIndexListDefenders	= null;
		List<OwnedFootballerData> sortIndexListKeepers		= null;
		bool skillItemFlag = false;

		// Type 1 matches field-player skill balls, so goalkeepers are never collected here.
		if (in_skillType == 1)
		{
			sortIndexListForwards = new List<OwnedFootballerData>();
			sortIndexListMidfielders = new List<OwnedFootballerData>();
			sortIndexListDefenders = new List<OwnedFootballerData>();

			for (int i = 0; i < in_reserveMember.Length; i++)
			{
				cData = in_list [in_reserveMember [i]];
				if (cData.commonData.rarity_id > max_rarity)
				{
					continue;
				}
				switch (cData.commonData.position_id)
				{
				case FootballerPositionType.FW:
					sortIndexListForwards.Add (cData);
					break;
				case FootballerPositionType.MF:
					sortIndexListMidfielders.Add (cData);
					break;
				case FootballerPositionType.DF:
					sortIndexListDefenders.Add (cData);
					break;
				default:
					break;
				}
			}
			addListData (sortIndexListForwards,skillItemFlag);
			addListData (sortIndexListMidfielders,skillItemFlag);
			addListData (sortIndexListDefenders,skillItemFlag);

		}
		else if ( in_skillType == 2 )
		{
			sortIndexListKeepers = new List<OwnedFootballerData>();

			for (int i = 0; i < in_reserveMember.Length; i++)
			{
				cData = in_list [in_reserveMember [i]];
				if (cData.commonData.rarity_id > max_rarity)
				{
					continue;
				}
				switch (cData.commonData.position_id)
				{
				case FootballerPositionType.GK:
					sortIndexListKeepers.Add (cData);
					break;
				default:
					break;
				}
			}
			addListData (sortIndexListKeepers,skillItemFlag);
		}
		else
		{
			// Handles type 0 (eraser/spoit) and -1 (non-skill items). All four positions are
			// collected; a position outside them is dropped.
			sortIndexListForwards = new List<OwnedFootballerData>();
			sortIndexListMidfielders = new List<OwnedFootballerData>();
			sortIndexListDefenders = new List<OwnedFootballerData>();
			sortIndexListKeepers = new List<OwnedFootballerData>();

			for (int i = 0; i < in_reserveMember.Length; i++)
			{
				cData = in_list [in_reserveMember [i]];
				if (cData.commonData.rarity_id > max_rarity)
				{
					continue;
				}
				switch (cData.commonData.position_id)
				{
				case FootballerPositionType.FW:
					sortIndexListForwards.Add (cData);
					break;
				case FootballerPositionType.MF:
					sortIndexListMidfielders.Add (cData);
					break;
				case FootballerPositionType.DF:
					sortIndexListDefenders.Add (cData);
					break;
				case FootballerPositionType.GK:
					sortIndexListKeepers.Add (cData);
					break;
				default:
					break;
				}
			}
			skillItemFlag = false;
			// Only type 0 turns on the skill-slot filter in addListData.
			if (in_skillType == 0)
			{
				skillItemFlag = true;
			}
			addListData (sortIndexListForwards,skillItemFlag);
			addListData (sortIndexListMidfielders,skillItemFlag);
			addListData (sortIndexListDefenders,skillItemFlag);
			addListData (sortIndexListKeepers,skillItemFlag);
		}
	}

	/// <summary>
	/// Sorts the group in place, then appends it to ownedList. When in_useSkillEraser is true,
	/// players with skill_slot_number 0 are skipped, mirroring the team-slot check used for erasers
	/// and spoits.
	/// </summary>
	private void addListData(List<OwnedFootballerData> _list, bool in_useSkillEraser)
	{
		if ( _list.Count > 0)
		{
			BubSort(_list);

			for (sbyte i = 0; i < _list.Count; i++)
			{
				if(in_useSkillEraser == true && _list[i].skill_slot_number == 0)
				{
						continue;
				}
				ownedList.Add(_list[i]);
			}
		}
	}

	/// <summary>
	/// Sorts by descending rarity_id. Each pass bubbles the highest remaining rarity from the end
	/// toward index i. Swaps happen only on a strict less-than, so players with equal rarity keep
	/// their reserve order. Example [2,5,3]: pass 0 swaps 2 and 5 to give [5,2,3]; pass 1 swaps 2
	/// and 3 to give [5,3,2].
	/// </summary>
	private void BubSort(List<OwnedFootballerData> _list)
	{
		int dataCount = _list.Count;
		for (int i = 0; i < dataCount - 1; i++)
		{
			for (int j = dataCount - 1; j > i; j--)
			{
				if (_list[j - 1].commonData.rarity_id < _list[j].commonData.rarity_id)
				{
					OwnedFootballerData temp = _list[j];
					_list[j] = _list[j - 1];
					_list[j - 1] = temp;
				}
			}
		}
	}

	/// <summary>
	/// Reads the position from pcData or barcodeData according to footballer_type. Returns true for
	/// a field position with ball type 1 or a goalkeeper with ball type 2, and false for any other
	/// pairing. A ball id below 90000 is logged as an error and rejected.
	/// </summary>
	private bool isCheckSkillData(OwnedFootballerData in_cData, int in_skillBallId, int in_skillBallType)
	{
			FootballerPositionType dataPos;

			if (in_cData.footballer_type == OwnedFootballerType.Pc)
			{
				dataPos = in_cData.pcData.position_id;
			}
			else
			{
				dataPos = in_cData.barcodeData.position_id;
			}

			// ポジションの判定をビットシフトを利用してチェックするように修正
			int checkPositionData	= 0x00;	// フラグ

			var positionList = new FootballerPositionType[]{FootballerPositionType.FW, FootballerPositionType.MF, FootballerPositionType.DF};
			for(int i = 1; i < 4; i++){
				// Builds one bit per field position from its enum value, masked to 0–31 so the
				// shift stays inside an int.
				checkPositionData |= (1 << ((int)positionList[i - 1] & 0x1F));
			}

			int skillBallId = in_skillBallId - 90000;
			if (skillBallId < 0)
			{
				Debug.LogError("Miss Type skills_id");
				return false;
			}

			bool checkResult = true;


			// The player's position bit is tested against the FW/MF/DF mask.
			if ((checkPositionData & (1 << (int)dataPos)) > 0 && in_skillBallType == 1)
			{
				checkResult = true;
			}
			else if (dataPos == FootballerPositionType.GK && in_skillBallType == 2)
			{
				checkResult = true;
			}
			else
			{
				return false;
			}
			return checkResult;
	}

	/// <summary>
	/// Chooses the dialog text by category. useFlag marks the warning case, where the player is
	/// already at max level or has no parameters to reset; that dialog offers only Cancel, so the
	/// item cannot be used. COACH items without a warning first run a dry run. Skill categories
	/// skip dialogs and open the skill-ball view.
	/// </summary>
	public void ClickSelectButton(OwnedFootballerData _data)
	{
		if (_data == null)
		{
			return;
		}

		string text = null;
		bool useFlag = false;

		isSkillAction = false;

		if (useItemData != null)
		{
			if (useItemData.category_id == ItemCategoryId.LEVEL_UP)
			{
				if (_data.level < _data.levelMax)
				{
					text = TextDataManager.Change("C_SELECTPLAYER_CONFIRM_LEVEL_UP");
				}
				else
				{
					text = TextDataManager.Change("C_SELECTPLAYER_WARNING_LEVEL_UP");
					useFlag = true;
				}
			}
			else if (useItemData.category_id == ItemCategoryId.COACH)
			{
				if (_data.level < _data.levelMax)
				{
					text = "C_SELECTPLAYER_CONFIRM_TO_GAIN_EXPERIENCE";
				}
				else
				{
					text = "C_SELECTPLAYER_WARNING_LEVEL_UP";
					useFlag = true;
				}
				text = TextDataManager.Change(text);
			}
			else if ((useItemData.category_id == ItemCategoryId.STATUS_RESET) ||
					 (useItemData.category_id == ItemCategoryId.STATUS_RESET6) ||
					 (useItemData.category_id == ItemCategoryId.STATUS_RESET5) ||
			         (useItemData.category_id == ItemCategoryId.STATUS_RESET4))
			{
				if (_data.GetParamTotal() > 0)
				{
					text = TextDataManager.Change("C_SELECTPLAYER_CONFIRM_STATUS_RESET");
				}
				else
				{
					text = TextDataManager.Change("C_SELECTPLAYER_WARNING_STATUS_RESET");
					useFlag = true;
				}
			}
			else if (useItemData.category_id == ItemCategoryId.SKILL_BALL)
			{
				text = "Use SkillBall Player Select?";
				isSkillAction = true;
			}
			else if (useItemData.category_id == ItemCategoryId.SKILL_ERASER)
			{
				text = "Use SkillBall Player Select?";
				isSkillAction = true;
			}
			else if (useItemData.category_id == ItemCategoryId.SKILL_SPOIT)
			{
				text = "Use SkillBall Player Select?";
				isSkillAction = true;
			}
		}

		if (text != null)
		{
			// The dry-run response supplies the projected level, max level and experience
			// percentage, which fill the placeholders in text. Answering Yes calls UseItem, which
			// sends the same message with ConsumeActually.
			if ((useItemData.category_id == ItemCategoryId.COACH) && (useFlag == false))
			{
				// ドライランで強化経験値探し。
				// コールバックで、経験値UPに使用するかの確認ダイアログ。
				Network.Message.Callback coachCallback = delegate(Network.Message _msg)
				{
					Miladex.Bfb.Network.MessageUseItemFootballerExperienceUp castMsg = (Miladex.Bfb.Network.MessageUseItemFootballerExperienceUp)_msg;

					// 更新したステータスを取得
					OwnedFootballerData OwnedData	= castMsg.Response.status;
					// Percentage of the current level's experience requirement, truncated. For
					// example, 30 of 120 gives 25.
					int per							= (int)(OwnedData.level_experience * 100f / OwnedData.levelData.experience);

					// ダイアログ
					DialogManager.Instance.CallAppliDialog( string.Format( text, _data.level, OwnedData.level, OwnedData.levelMax, per), 
															SystemDialog.AppearanceType.Confirm, 
															SystemDialog.ButtonType.YesNo, 
															(Dialog _dialog, int _result) =>
															{
																switch ((SystemDialog.Result)_result)
																{
																	case SystemDialog.Result.Yes:
																		UseItem(_data.id);
																		break;

																	case SystemDialog.Result.No:
																		break;
																}
															});
					return true;
				};

				// ドライランで強化経験値探しを行います。
				new Miladex.Bfb.Network.MessageUseItemFootballerExperienceUp(coachCallback, _data.id, useItemData.id, Miladex.Bfb.Network.ItemUtilizationMethod.DryRun).Send();
			}
			else if(isSkillAction == false)
			{
				// In the warning case the buttons are Cancel only, so Yes, and with it UseItem,
				// can come only from the YesNo dialog.
				DialogManager.Instance.CallAppliDialog(text, useFlag ? SystemDialog.AppearanceType.Confirm : SystemDialog.AppearanceType.YesNo, useFlag ? SystemDialog.ButtonType.Cancel : SystemDialog.ButtonType.YesNo, 
													   (Dialog _dialog, int _result) =>
				{
					switch ((SystemDialog.Result)_result)
					{
						case SystemDialog.Result.Yes:
							UseItem(_data.id);
							break;
							
						case SystemDialog.Result.No:
							break;
							
						case SystemDialog.Result.Ok:
							break;
					}
				});
			}
			else
			{
				// Hides the player list while the skill-ball view is up; CallbackCloseInfoView
				// reactivates it.
				PlayerInformationText.SetTextData();
				GameStateManager.DeactivateChildren(playerList.gameObject, false);
				playerList.gameObject.SetActiveRecursively(false);

				objectInfoViewSkillBall = Instantiate(prefabInfoViewSkillBall) as ItemTabPanelChildItemSkillBall;

				objectInfoViewSkillBall.SkillBallId = useItemData.id;
				objectInfoViewSkillBall.m_eItemCategoryId = useItemData.category_id;
				objectAvater = CreatePlayerData(_data);
				objectInfoViewSkillBall.UpdateTheInformation
				(
					objectAvater.gameObject,
					useItemData,
					false,
					CallbackCloseInfoView
				);
				// キャラクター情報画面の光は使用しない
				Destroy(objectInfoViewSkillBall.playerLight);
			}
		}
	}

	public void ClickCancelButton()
	{
		state = Result.Cancel;
		Close();
	}

	#endregion

	#region Network Message
	/// <summary>
	/// Sends the network message for the item's category, with CallbackUseItem as the reply
	/// handler. For skill categories CallbackUseItem(null) returns false at once, so this path
	/// shows no dialog and does not call Close.
	/// </summary>
	public void UseItem(long _user_footballer_id)
	{
			if (useItemData != null)
			{
				if (useItemData.category_id == ItemCategoryId.LEVEL_UP)
				{
					new Network.MessageUseLevelupItem(CallbackUseItem, _user_footballer_id).Send();
				}
				else if (useItemData.category_id == ItemCategoryId.COACH)
				{

					new Miladex.Bfb.Network.MessageUseItemFootballerExperienceUp(CallbackUseItem, _user_footballer_id, useItemData.id, Miladex.Bfb.Network.ItemUtilizationMethod.ConsumeActually).Send();
				}
				else if ((useItemData.category_id == ItemCategoryId.STATUS_RESET) ||
						 (useItemData.category_id == ItemCategoryId.STATUS_RESET6)||
						 (useItemData.category_id == ItemCategoryId.STATUS_RESET5)||
						 (useItemData.category_id == ItemCategoryId.STATUS_RESET4))
				{
					new Network.MessageUseStatusResetItem(CallbackUseItem, _user_footballer_id, useItemData.id , (int)useItemData.category_id).Send();
				}
				else if (useItemData.category_id == ItemCategoryId.SKILL_BALL)
				{
					CallbackUseItem(null);
				}
				else if (useItemData.category_id == ItemCategoryId.SKILL_ERASER)
				{
					CallbackUseItem(null);
				}
				else if (useItemData.category_id == ItemCategoryId.SKILL_SPOIT)
				{
					CallbackUseItem(null);
				}
			}
	}

	/// <summary>
	/// Returns false, leaving state unchanged and not closing, when there is no message or the
	/// request failed. On success it writes the returned team and footballer data into
	/// GameStateManager and builds the result text from the refreshed data for selectPlayer. The
	/// dialog's OK then sets Used and calls Close.
	/// </summary>
	private bool CallbackUseItem(Network.Message _msg)
	{
		if (_msg == null)
		{
			return false;
		}

		if (! _msg.IsSuccess)
		{
			return false;
		}

		string resultText = null;

		if (useItemData.category_id == ItemCategoryId.LEVEL_UP)
		{
			Network.MessageUseLevelupItem msg = (Network.MessageUseLevelupItem)_msg;

			GameStateManager.TeamData.UpdateData(msg.TeamData);
			GameStateManager.OwnedFootballerData.UpdateData(msg.OwnedFootballers);

			OwnedFootballerData ownedData = GameStateManager.OwnedFootballerData.Value[selectPlayer.id];
			resultText = string.Format(TextDataManager.Change("C_SELECTPLAYER_RESULT_LEVEL_UP"), ownedData.commonData.name, ownedData.level);
		}
		else if (useItemData.category_id == ItemCategoryId.COACH)
		{
			Miladex.Bfb.Network.MessageUseItemFootballerExperienceUp msg = (Miladex.Bfb.Network.MessageUseItemFootballerExperienceUp)_msg;

			GameStateManager.TeamData.UpdateData(msg.Response.user_team);

			List<OwnedFootballerData> datas = msg.Response.user_footballers;
			// The COACH response delivers footballers as a list, so it is keyed by id here to
			// match the other responses. A repeated id would make Dictionary.Add throw.
			Dictionary<long, OwnedFootballerData> ownedFootballerData = new Dictionary<long, OwnedFootballerData>(datas.Count);
			foreach (OwnedFootballerData data in datas)
			{
				ownedFootballerData.Add(data.id, data);
			}
			GameStateManager.OwnedFootballerData.UpdateData(ownedFootballerData);



			OwnedFootballerData ownedData = GameStateManager.OwnedFootballerData.Value[selectPlayer.id];
			string text = TextDataManager.Change("C_SELECTPLAYER_RESULT_LEVEL_UP");
			resultText = string.Format(text, ownedData.commonData.name, ownedData.level);
		}
		else if ((useItemData.category_id == ItemCategoryId.STATUS_RESET) ||
				 (useItemData.category_id == ItemCategoryId.STATUS_RESET6)||
				 (useItemData.category_id == ItemCategoryId.STATUS_RESET5)||
		         (useItemData.category_id == ItemCategoryId.STATUS_RESET4))
		{
			Network.MessageUseStatusResetItem msg = (Network.MessageUseStatusResetItem)_msg;

			GameStateManager.TeamData.UpdateData(msg.TeamData);
			GameStateManager.OwnedFootballerData.UpdateData(msg.OwnedFootballers);

			OwnedFootballerData ownedData = GameStateManager.OwnedFootballerData.Value[selectPlayer.id];
			resultText = string.Format(TextDataManager.Change("C_SELECTPLAYER_RESULT_STATUS_RESET"), ownedData.commonData.name);
		}
		else
		{
			resultText = "Skill Change Ok!!";
		}

		DialogManager.Instance.CallAppliDialog(resultText, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, 
											   (Dialog _dialog, int _result) =>
		{
			state = Result.Used;
			Close();
		});

		return true;
	}

	#endregion

	/// <summary>
	/// Records the row and player before branching, because both the use path and the info-view
	/// close path read them later.
	/// </summary>
	private void CallbackSelectPlayerList(int _index, OwnedFootballerData _data, SelectPlayerState _state)
	{
		selectIndex = _index;
		selectPlayer = _data;
		if (_state == SelectPlayerState.StateSelect)
		{
			ClickSelectButton(_data);
		}
		else if (_state == SelectPlayerState.StateInformation)
		{
			PlayerInformationText.SetTextData();
			GameStateManager.DeactivateChildren(playerList.gameObject, false);
			playerList.gameObject.SetActiveRecursively(false);
			// Opens a plain player information view with the skill list turned off; it closes
			// through CallbackCloseInfoView.
			objectInfoView = Instantiate(prefabInfoView) as PlayerInformationWindow;
			objectAvater = CreatePlayerData(_data);
			objectInfoView.UpdateTheInformation
			(
				objectAvater.gameObject,
				false,
				// リソース解放の関係性で強制的にスキルLIST無し
				CallbackCloseInfoView,
				false
			);
			// キャラクター情報画面の光は使用しない
			Destroy(objectInfoView.playerLight);
		}
	}

	/// <summary>
	/// Handles both information views. NONE restores the list and frees the view objects. USE does
	/// the same, then shows a "used" dialog whose OK sets Used and calls Close. Any other result
	/// value does nothing.
	/// </summary>
	private void CallbackCloseInfoView(int _result)
	{
		if ( _result == (int)PlayerInformationWindow.CallbackResult.NONE)
		{
			if (objectInfoView != null)
			{
				Destroy(objectInfoView.gameObject);
				objectInfoView = null;
			}

			GameStateManager.DeactivateChildren(playerList.gameObject, true);

			playerList.gameObject.SetActiveRecursively(true);

			// A panel's vertical position is its own local y plus its parent's. A panel is
			// deactivated when that lies outside ±(viewableHeight + item.height)/2. For example,
			// with height 400 and item 100 the bound is 250: y 300 is hidden and y 200 stays.
			float viewableHeight = playerList.viewableArea.y;
			for (int i = 0; i < playerList.Count; i++)
			{
				SelectPlayerPanel planel = playerList.GetItem(i).gameObject.GetComponent(typeof(SelectPlayerPanel)) as SelectPlayerPanel;

				if (planel != null)
				{
					float posY = (planel.transform.localPosition.y +
						(planel.transform.parent).transform.localPosition.y);

					UIListItem item = planel.GetComponent(typeof(UIListItem)) as UIListItem;
					if (i == selectIndex)
					{
						// Refreshes the selected row from ownedList, which relies on list indices
						// matching ownedList indices.
						planel.SetupParam(ownedList[i]);
					}

					// 可視範囲外（上下）
					if ((posY < -((viewableHeight + item.height) / 2.0f)) ||
						(posY > ((viewableHeight + item.height) / 2.0f)))
					{
						GameStateManager.DeactivateChildren(planel.gameObject, false);
						planel.gameObject.SetActiveRecursively(false);
					}
				// 可視範囲内
					else
					{
						if (planel.gameObject.activeSelf == true)
						{
							planel.OnEnable();
						}
					}
				}
			}

			// プレイヤーデータを削除
			if(objectAvater != null)
			{
				Destroy(objectAvater.gameObject);
				objectAvater = null;
			}

			// スキルボールのプレイヤーデータを削除
			if(objectInfoViewSkillBall != null)
			{
				Destroy(objectInfoViewSkillBall.gameObject);
				objectInfoViewSkillBall = null;
			}

			// プレイヤーデータを削除
			if(objectAvater != null)
			{
				Destroy(objectAvater.gameObject);
				objectAvater = null;
			}
		}
		else if (_result == (int)PlayerInformationWindow.CallbackResult.USE)
		{
			if (objectInfoView != null)
			{
				Destroy(objectInfoView.gameObject);
				objectInfoView = null;
			}

			GameStateManager.DeactivateChildren(playerList.gameObject, true);

			playerList.gameObject.SetActiveRecursively(true);

			// Same list restoration as the NONE branch.
			float viewableHeight = playerList.viewableArea.y;
			for (int i = 0; i < playerList.Count; i++)
			{
				SelectPlayerPanel planel = playerList.GetItem(i).gameObject.GetComponent(typeof(SelectPlayerPanel)) as SelectPlayerPanel;

				if (planel != null)
				{
					float posY = (planel.transform.localPosition.y +
						(planel.transform.parent).transform.localPosition.y);

					UIListItem item = planel.GetComponent(typeof(UIListItem)) as UIListItem;
					if (i == selectIndex)
					{
						planel.SetupParam(ownedList[i]);
					}

					// 可視範囲外（上下）
					if ((posY < -((viewableHeight + item.height) / 2.0f)) ||
						(posY > ((viewableHeight + item.height) / 2.0f)))
					{
						GameStateManager.DeactivateChildren(planel.gameObject, false);
						planel.gameObject.SetActiveRecursively(false);
					}
				// 可視範囲内
					else
					{
						if (planel.gameObject.activeSelf == true)
						{
							planel.OnEnable();
						}
					}
				}
			}

			// プレイヤーデータを削除
			if(objectAvater != null)
			{
				Destroy(objectAvater.gameObject);
				objectAvater = null;
			}

			// スキルボールのプレイヤーデータを削除
			if(objectInfoViewSkillBall != null)
			{
				Destroy(objectInfoViewSkillBall.gameObject);
				objectInfoViewSkillBall = null;
			}

			// プレイヤーデータを削除
			if(objectAvater != null)
			{
				Destroy(objectAvater.gameObject);
				objectAvater = null;
			}

			// use
			string msg = TextDataManager.Change("C_ITEM_MESSAGE_USED_OK");
			// Spoit items use their own confirmation text; both texts are formatted with the item
			// name.
			if( useItemData.category_id == ItemCategoryId.SKILL_SPOIT )
			{
				msg = TextDataManager.Change("C_ITEM_MESSAGE_SKILL_SPOIT_USED_OK");
			}
			DialogManager.Instance.CallAppliDialog(string.Format(msg, useItemData.name), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, 
												   (Dialog _dialog, int __result) =>
								{
									state = Result.Used;
									Close();
								});
		}
	}
	/// <summary>プレーヤの生成</summary>
	private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
	{
		// Returns null when either the footballer or the user data is missing. Otherwise it picks
		// the keeper or field uniform by position, builds the avatar, and scales, turns and places
		// it for display with the C_Select animation.
		PlayerAvatar.AvatarController retAvatar = null;
		
		if( _data != null )
		{
			UserData userData = GameStateManager.UserData.Value;
			if( userData != null )
			{
				UniformAvatarInfomation playerUniform = null;
				// 選手のポジションで、使用する色情報を取得
				// タンクトップの上着を使用する
				if(_data.commonData.position_id != FootballerPositionType.GK)
				{
					playerUniform = userData.field_uniform;
				}
				else
				{
					playerUniform = userData.keeper_uniform;
				}
				
				// アバターを生成
				retAvatar = CreatePlayerAvatar( 1, _data,playerUniform );
				
				// 名前を設定
				retAvatar.name = _data.commonData.name;
				
				// 縮小
				retAvatar.gameObject.transform.localScale = new Vector3(75.0f,75.0f,75.0f);
				
				// 出現位置を変更（見切れるので）
				retAvatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0.0f,200.0f,0.0f));
				retAvatar.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
				retAvatar.gameObject.transform.localPosition = new Vector3(0.0f, -45.0f, 600.0f);
			}
		}
		
		return retAvatar;
	}
	/// <summary>レイヤー値を子供階層にもセットする</summary>
	private void ChangeTargetLayer( Transform target, string layerName )
	{
		// Applies the layer to the target and recurses into each child, so the whole hierarchy
		// ends up on the layer; children get the same assignment twice.
		target.gameObject.layer = LayerMask.NameToLayer( layerName );
		foreach (Transform child in target)
		{
			child.gameObject.layer = LayerMask.NameToLayer( layerName );
			ChangeTargetLayer( child, layerName );
		}
	}
	/// <summary>プレイヤーアバターを生成する</summary>
	private PlayerAvatar.AvatarController CreatePlayerAvatar( int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform )
	{
		// Builds avatar info from the PC person or the barcode appearance, then creates the
		// avatar. It returns null if creation fails. Otherwise it adds a GoalKeeper or FieldPlayer
		// component, tagged and layered by position. Shirt numbers are set only for _no below 12.
		PlayerAvatarInfomation avatarData		= new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation avatarInf = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController retAvatar	= null;
		bool footballerType;
		
		if( pData.footballer_type == OwnedFootballerType.Pc )
		{
			PcFootballerData tmpPc = pData.pcData;
			avatarData.person = tmpPc.person;
			footballerType = false;
		}
		else
		{
			BarcodeFootballerData tmpBarcode = pData.barcodeData;
			avatarData.person = tmpBarcode.appearance;
			footballerType = true;
		}
		
		// 利用するアバターのユニフォームを設定（GKによって変更）
		avatarData.uniform = playerUniform;
		if( _no < 12 )		avatarData.number = _no;
		avatarInf.SetInfomation( avatarData );

		retAvatar = PlayerAvatar.AvatarController.Create( avatarInf );
		if( retAvatar == null )	return null;
		
		if( pData.commonData.position_id == FootballerPositionType.GK )
		{	// ゴールキーパー
			retAvatar.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer( retAvatar.gameObject.transform, "Goal Keeper" );
			GoalKeeper GkPlayer = retAvatar.gameObject.AddComponent<GoalKeeper>();
			// StartCoroutine runs the routine at once up to its only yield, so the keeper's stats
			// are already copied when this call returns.
			StartCoroutine(GetGoalKeeperPrameter( GkPlayer, pData ));			// ASの集計の非同期用

			GkPlayer.positionID = _no;
			GkPlayer.NumberInTheClub = pData.id;		// クラブ内管理Noを格納
			// footballerType is true for barcode footballers, and the component gets the matching
			// enum back.
			GkPlayer.footballer_type = footballerType?OwnedFootballerType.Barcode:OwnedFootballerType.Pc;
			GkPlayer.id = pData.footballer_id;
		}
		else
		{	// フィールドプレイヤー
			retAvatar.gameObject.tag = "Field Player";
			ChangeTargetLayer( retAvatar.gameObject.transform, "Field Player" );
			FieldPlayer fPlayer = retAvatar.gameObject.AddComponent<FieldPlayer>();
			fPlayer.footballer_type = footballerType?OwnedFootballerType.Barcode:OwnedFootballerType.Pc;

			StartCoroutine(GetFieldPlayerPrameter( fPlayer, pData ));			// ASの集計の非同期用

			fPlayer.NumberInTheClub = pData.id;		// クラブ内管理Noを格納
			// Converts the team's formation_id to a zero-based index.
			fPlayer.formationID = GameStateManager.TeamData.Value.formation_id - 1;
			fPlayer.id = pData.footballer_id;
			fPlayer.isNoGame = true;
			// 12 is kept when the player is not in any field slot; otherwise positionID becomes
			// the index of the field slot that holds this player's id.
			fPlayer.positionID = 12;
			if(GameStateManager.TeamData.Value != null)
			{
				long[] ids = GameStateManager.TeamData.Value.fieldPlayers;
				if(ids != null)
				{
					for(int idx = 0;idx < ids.Length;idx++)
					{
						if(pData.id == ids[idx])
						{
							fPlayer.positionID = idx;
							break;
						}
					}
				}
			}
		}
		
		return	retAvatar;
	}
	/// <summary>リソースコントローラからフィールドプレイヤーのパラメータを取得する</summary>
	private IEnumerator GetFieldPlayerPrameter( FieldPlayer player, OwnedFootballerData playerData )
	{
		//個人画面から出来るもの
		player.Name = playerData.commonData.name;	
		// Copies the footballer's profile, dynamic stats and level progress onto the FieldPlayer
		// component in one step before the coroutine's single yield.
		player.PlayingYear = playerData.commonData.playing_year;
		player.NumberInTheClub = playerData.id;
		player.positionCategory = (int)playerData.commonData.position_id;
		//レベルアップ時になる
		player.ShotPower = playerData.dynamicData.kick;
		player.Header = playerData.dynamicData.heading;
		player.Agility = playerData.dynamicData.finish;
		player.Assist = playerData.dynamicData.assist;
		player.Control = playerData.dynamicData.control;
		player.Defense = playerData.dynamicData.defense;
		player.Tactics = playerData.dynamicData.strategy;
		player.Speed = playerData.dynamicData.speed;
		player.Toughness = playerData.dynamicData.toughness;
		player.Stamina = playerData.dynamicData.stamina;

		player.CurrentLevel = playerData.level;
		player.MaxLevel = playerData.levelMax;
		player.CurrentEXP = playerData.level_experience;
		player.NeededEXP = playerData.levelData.experience;
		player.AllocatablePt = playerData.bonus_point;
		
		int skillID = 0;
			// スキルデータを更新する
		skillID = playerData.skill_id1;
		// Skill slots 1 to 3 map to ownedSkill rows 0 to 2; an id of 0 or less leaves that row
		// untouched.
		if( skillID > 0 )
		{
			CopySkillData( 0, player, skillID );
		}
		
		skillID = playerData.skill_id2;
		if( skillID > 0 )
		{
			CopySkillData( 1, player, skillID );
		}
		
		skillID = playerData.skill_id3;
		if( skillID > 0 )
		{
			CopySkillData( 2, player, skillID );
		}

		// レアリティ更新
		RarityData RarityData =  //コーチレアピン状態の時に反映ることが出来なかったので、
			RarityDataManager.Get(playerData.commonData.rarity_id);//レアリティだけはCSVを参照している
		// Rarity is taken from the RarityDataManager table entry for the rarity id, not from the
		// footballer record.
		player.rarityCount = RarityData.id;

		// 国旗
		player.nationalityID = playerData.commonData.nationality_id;
		
		yield return true;

	}
	/// <summary>リソースコントローラからゴールキーパーのパラメータを取得する</summary>
	private IEnumerator GetGoalKeeperPrameter( GoalKeeper goalKeeper, OwnedFootballerData keeperData )
	{
		//個人画面から出来るもの
		goalKeeper.Name = keeperData.commonData.name;
		// Copies profile, goalkeeper stats and level progress onto the GoalKeeper component.
		// positionCategory is always set to GK here.
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;
		goalKeeper.NumberInTheClub = keeperData.id;
		goalKeeper.positionCategory = (int)FootballerPositionType.GK;
		//レベルアップ時になる
		goalKeeper.Jump = keeperData.dynamicData.jump;
		goalKeeper.Defense = keeperData.dynamicData.defense;
		goalKeeper.Saving = keeperData.dynamicData.saving;
		goalKeeper.Toughness = keeperData.dynamicData.toughness;
		goalKeeper.Stamina = keeperData.dynamicData.stamina;
		
		goalKeeper.CurrentLevel = keeperData.level;
		goalKeeper.MaxLevel = keeperData.levelMax;
		goalKeeper.CurrentEXP = keeperData.level_experience;
		goalKeeper.NeededEXP = keeperData.levelData.experience;
		goalKeeper.AllocatablePt = keeperData.bonus_point;
		
		int skillID = 0;
			// スキルデータを更新する
		skillID = keeperData.skill_id1;
		// Same slot rule as for field players: only positive skill ids are copied.
		if( skillID > 0 )
		{
			CopySkillData( 0, goalKeeper, skillID );
		}
		
		skillID = keeperData.skill_id2;
		if( skillID > 0 )
		{
			CopySkillData( 1, goalKeeper, skillID );
		}
		
		skillID = keeperData.skill_id3;
		if( skillID > 0 )
		{
			CopySkillData( 2, goalKeeper, skillID );
		}

		// レアリティ更新.
		RarityData RarityData =  //コーチレアピン状態の時に反映ることが出来なかったので、
			RarityDataManager.Get(keeperData.commonData.rarity_id);//レアリティだけはCSVを参照している
		goalKeeper.rarityCount = RarityData.id;

		// 国旗
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;
		
		
		yield return true;
	}
	/// <summary>スキルを引数下選手インスタンスリソースにコピー</summary>
	private void CopySkillData( int i, Player player, int skillID )
	{
		// Fills row i of ownedSkill: column 0 is skill_id, column 1 is level and column 2 is
		// logic_skill_id, all taken from the SkillDataManager entry.
		SkillData skillData = SkillDataManager.Get( skillID );
		player.ownedSkill[ i, 0 ] = skillData.skill_id;
		player.ownedSkill[ i, 1 ] = skillData.level;
		player.ownedSkill[ i, 2 ] = skillData.logic_skill_id;

	}
}
