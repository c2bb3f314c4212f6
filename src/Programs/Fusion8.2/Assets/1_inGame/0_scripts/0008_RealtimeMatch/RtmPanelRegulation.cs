/*
 * Runs the regulation panel where a realtime match room is configured and created. Awake registers
 * SetUpPanel with the parent RealtimeMatchScene, to be called when Panel_Regulation is brought in;
 * it syncs the radio marks from the scene's InfoDesc, applies game-constant flags and restores the
 * tournament name after a wait. Radio handlers write choices into InfoDesc and rerun
 * SetUpRadioButton, which also writes matching limits into GameStateManager. Create runs name
 * validation, an owner-entry dialog, checkBeforeCreateRoom and MsgCreateRoom, whose callback
 * stores the room and moves to Panel_Room; Next moves to Panel_BetItem. isPushButton blocks clicks
 * while a step, dialog or request is pending.
 */
using System;
using UnityEngine;

using Miladex.Bfb.Network;


public class RtmPanelRegulation : MonoBehaviour
{

	/// <summary>
	/// Static, so the typed name outlives this component and is shared by every instance;
	/// OnClickBack, OnClickNext and OnClickCreate save into it, SetUpPanel fills it with a default
	/// only when it is empty, and a successful room creation empties it again.
	/// </summary>
	public static string staticTournamentName = string.Empty;
	public TextField inputFieldTournamentName; // トーナメント名入力欄

	public MeshFilter	radioButtonCheckClubs2P;	// チーム数ラジオボタン2対2
	public MeshFilter	radioButtonCheckClubs4P;	// チーム数ラジオボタン4対4
	public MeshFilter	radioButtonCheckClubs8P;	// チーム数ラジオボタン8対8

	public MeshFilter	radioButtonPublish;			// ロビーに表示する
	public MeshFilter	radioButtonUnPublish;		// ロビーに表示しない
	public GameObject	radioButtonPublishBox;		// ロビーに表示するタッチエリア
	public GameObject	radioButtonUnPublishBox;	// ロビーに表示しないタッチエリア

	public GameObject	selectRegulationUI;			// チーム戦参加条件の選択

	public MeshFilter	radioButtonCheckRegulationUnlimited;	// ラジオボタン無制限
	public MeshFilter	radioButtonCheckRegulationPreset2;	// ラジオボタン制限プリセット2
	public MeshFilter	radioButtonCheckRegulationPreset4;	// ラジオボタン制限プリセット4
	public MeshFilter	radioButtonCheckRegulationPreset5;	// ラジオボタン制限プリセット5

	public LabelButton	ButtonNext;	// 次へ
	public LabelButton	ButtonCreate;	// 作成

	private RealtimeMatchScene mRealtimeMatchScene = null; // リアモシーンクラス
	/// <summary>
	/// Click guard: every handler returns at once while it is true. It is set on entry and cleared
	/// when the action ends, when a warning dialog closes, or in SetUpPanel's delayed callback;
	/// SetUpPanel raises it before that wait so no click is handled until the name field is back.
	/// </summary>
	private bool			 isPushButton = false;
	/// <summary>
	/// Set only in OnClickCreate from the team count, then sent by MsgCreateRoom; it stays None
	/// until Create is pressed.
	/// </summary>
	private TournamentType tournamentType = TournamentType.None; // トーナメントゲームタイプ

	//--------------------------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	//--------------------------------------------------------------
	void Awake()
	{
		// The component must sit directly under the object holding RealtimeMatchScene;
		// GetComponent returns null otherwise and the registration on the next line fails.
		mRealtimeMatchScene = transform.parent.gameObject.GetComponent<RealtimeMatchScene>();
		mRealtimeMatchScene.SetBringCallback(RealtimeMatchScene.PanelId.Panel_Regulation, SetUpPanel);
	}

	//--------------------------------------------------------------
	/// <summary>
	/// スタート
	/// </summary>
	//--------------------------------------------------------------
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{

	}

	//--------------------------------------------------------------
	/// <summary>
	/// このパネルが表示された時のセットアップ
	/// </summary>
	//--------------------------------------------------------------
	private void SetUpPanel( UIPanelBase panel )
	{

		// Runs outside the try and before the flags below, so the regulation values in
		// GameStateManager are rewritten from InfoDesc on every display, and the publish marks
		// show the stored isPrivate even when the lobby flag later forces private.
		SetUpRadioButton();

		try
		{
			if ( string.IsNullOrEmpty(staticTournamentName) )
			{
				// The default name is the user's club name followed by the localized suffix text,
				// built only when no name is stored.
				string tailTournamentName    = TextDataManager.Change("C_REALTIME_MATCH_DEFAULT_TOURNAMENT_NAME_SUFFIX"); // XX杯
				UserData userData = GameStateManager.UserData.Value;
				staticTournamentName = userData.club_name + tailTournamentName;
			}

			// リアモゲーム定義値の参加条件選択フラグが0なら、選択Viewを表示しない
			if ( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_SELECT_REGULATION_ENABLE").intValue == 0 )
			{
				// Deactivating the children and then the object itself with SetActiveRecursively
				// is the pattern this class uses for every show or hide.
				GameStateManager.DeactivateChildren ( selectRegulationUI.gameObject, false );
				selectRegulationUI.gameObject.SetActiveRecursively(false);
			}

			// リアモゲーム定義値のベットアイテムフラグが1なら、次へボタンにすりかえる
			if ( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_BET_ITEM_ENABLE").intValue == 1 )
			{
				// With bet items enabled, Create is hidden so the user goes through Next to the
				// bet item panel; otherwise Next is hidden and Create sends the room directly with
				// zero bet items.
				GameStateManager.DeactivateChildren ( ButtonCreate.gameObject, false );
				ButtonCreate.gameObject.SetActiveRecursively(false);
			}
			else
			{
				GameStateManager.DeactivateChildren ( ButtonNext.gameObject, false );
				ButtonNext.gameObject.SetActiveRecursively(false);
			}

			// リアモゲーム定義値のロビー表示フラグが0なら、非公開決め打ちにして表示しない
			if ( DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_LIMIT_ROOMBROWSER_ENABLE").intValue == 0 )
			{
				// Forces a private room and hides both publish touch areas so the choice cannot be
				// changed on this display.
				mRealtimeMatchScene.InfoDesc.isPrivate = 1;
				radioButtonPublishBox.gameObject.SetActiveRecursively(false);
				radioButtonUnPublishBox.gameObject.SetActiveRecursively(false);
			}
		}
		catch (Exception ex)
		{
			// Any exception in the lookups is reported and the remaining steps inside the try are
			// skipped, but the name field reset and delayed callback below still run.
			DebugUtils.Fail(ex);
		}

		GameStateManager.DeactivateChildren(inputFieldTournamentName.gameObject, false);
		inputFieldTournamentName.gameObject.SetActiveRecursively(false);
		// The field is hidden and emptied; the guard is raised so no click is handled until the
		// callback releases it.
		inputFieldTournamentName.Text = string.Empty;
		isPushButton = true;

		// ボタンが削除された演出の後に文字列入力を有効にする
		mRealtimeMatchScene.WaitToCallback( 1, ()=> 
			{
				// After the scene's wait of 1, the stored name becomes the room name and is shown
				// in the field, which is then reactivated and the guard released.
				mRealtimeMatchScene.InfoDesc.roomName = staticTournamentName;
				inputFieldTournamentName.Text = mRealtimeMatchScene.InfoDesc.roomName;

				GameStateManager.DeactivateChildren(inputFieldTournamentName.gameObject, true);
				inputFieldTournamentName.gameObject.SetActiveRecursively(true);
				isPushButton = false;
			}
		);		
	}

	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタの状態をセットアップする
	/// </summary>
	//--------------------------------------------------------------
	private void SetUpRadioButton()
	{

		// チーム側ラジオボタンのセットアップ
		if (mRealtimeMatchScene.InfoDesc.teamCount == 2)
		{
			// Each group activates only the mark for the current value and deactivates the rest; a
			// teamCount other than 2, 4 or 8 leaves the team marks as they were.
			GameStateManager.DeactivateChildren ( radioButtonCheckClubs2P.gameObject, true );	// ひとつのオブジェクトをActivateして、
			radioButtonCheckClubs2P.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren ( radioButtonCheckClubs4P.gameObject, false );	// 他のラジオボタンのオブジェクトはディアクティベートする
			radioButtonCheckClubs4P.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckClubs8P.gameObject, false );
			radioButtonCheckClubs8P.gameObject.SetActiveRecursively(false);
		}
		else if (mRealtimeMatchScene.InfoDesc.teamCount == 4)
		{
			GameStateManager.DeactivateChildren ( radioButtonCheckClubs2P.gameObject, false );
			radioButtonCheckClubs2P.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckClubs4P.gameObject, true );
			radioButtonCheckClubs4P.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren ( radioButtonCheckClubs8P.gameObject, false );
			radioButtonCheckClubs8P.gameObject.SetActiveRecursively(false);		
		}
		else if (mRealtimeMatchScene.InfoDesc.teamCount == 8)
		{
			GameStateManager.DeactivateChildren ( radioButtonCheckClubs2P.gameObject, false );
			radioButtonCheckClubs2P.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckClubs4P.gameObject, false );
			radioButtonCheckClubs4P.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckClubs8P.gameObject, true );
			radioButtonCheckClubs8P.gameObject.SetActiveRecursively(true);
		}

		// 参加条件側のラジオボタンのセットアップ
		if (mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.Unlimited)
		{
			// Unlimited shows its own mark and only clears the regulation, adding no limits.
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationUnlimited.gameObject, true );
			radioButtonCheckRegulationUnlimited.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset2.gameObject, false );
			radioButtonCheckRegulationPreset2.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset4.gameObject, false );
			radioButtonCheckRegulationPreset4.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset5.gameObject, false );
			radioButtonCheckRegulationPreset5.gameObject.SetActiveRecursively(false);
			GameStateManager.ClearTournamentRegulation();
		}
		else if (mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.TotalStars60)
		{
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationUnlimited.gameObject, false );
			radioButtonCheckRegulationUnlimited.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset2.gameObject, true );	// ひとつのオブジェクトをActivateして、
			radioButtonCheckRegulationPreset2.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset4.gameObject, false );	// 他のラジオボタンのオブジェクトはディアクティベートする
			radioButtonCheckRegulationPreset4.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset5.gameObject, false );
			radioButtonCheckRegulationPreset5.gameObject.SetActiveRecursively(false);

			// Clearing comes before the writes so the preset values set next are the ones left in
			// place. Each preset writes to both RealtimeMatchRegulationInfo, which MsgCreateRoom
			// sends, and RealtimeMatchTournamentRegulation.
			GameStateManager.ClearTournamentRegulation();
			GameStateManager.RealtimeMatchRegulationInfo.deck_cost = 60;
			GameStateManager.RealtimeMatchTournamentRegulation.deck_cost = 60;
		}
		else if (mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.Barcode)
		{
			// Barcode has no matching mark field, so all four regulation marks are hidden for it,
			// as for Custom.
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationUnlimited.gameObject, false );
			radioButtonCheckRegulationUnlimited.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset2.gameObject, false );
			radioButtonCheckRegulationPreset2.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset4.gameObject, false );
			radioButtonCheckRegulationPreset4.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset5.gameObject, false );
			radioButtonCheckRegulationPreset5.gameObject.SetActiveRecursively(false);

			GameStateManager.ClearTournamentRegulation();
			// Here the two objects get different fields: barcode_only on the info and min_barcode
			// on the tournament regulation.
			GameStateManager.RealtimeMatchRegulationInfo.barcode_only  = 1;	// 1はTrueで固定
			GameStateManager.RealtimeMatchTournamentRegulation.min_barcode = 11;
		}
		else if (mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.Under20)
		{
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationUnlimited.gameObject, false );
			radioButtonCheckRegulationUnlimited.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset2.gameObject, false );
			radioButtonCheckRegulationPreset2.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset4.gameObject, true );	// ひとつのオブジェクトをActivateして、
			radioButtonCheckRegulationPreset4.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset5.gameObject, false );
			radioButtonCheckRegulationPreset5.gameObject.SetActiveRecursively(false);

			GameStateManager.ClearTournamentRegulation();
			// This cap is what checkBeforeCreateRoom compares with the owner's level.
			GameStateManager.RealtimeMatchRegulationInfo.max_level  = 20;
			GameStateManager.RealtimeMatchTournamentRegulation.max_level = 20;
		}
		else if (mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.Under40)
		{
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationUnlimited.gameObject, false );
			radioButtonCheckRegulationUnlimited.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset2.gameObject, false );
			radioButtonCheckRegulationPreset2.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset4.gameObject, false );
			radioButtonCheckRegulationPreset4.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset5.gameObject, true );	// ひとつのオブジェクトをActivateして、
			radioButtonCheckRegulationPreset5.gameObject.SetActiveRecursively(true);

			GameStateManager.ClearTournamentRegulation();
			GameStateManager.RealtimeMatchRegulationInfo.max_level  = 40;
			GameStateManager.RealtimeMatchTournamentRegulation.max_level = 40;
		}
		else if (mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.Custom)
		{
			// Custom hides every mark and clears the regulation without writing any limit.
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationUnlimited.gameObject, false );
			radioButtonCheckRegulationUnlimited.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset2.gameObject, false );
			radioButtonCheckRegulationPreset2.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset4.gameObject, false );
			radioButtonCheckRegulationPreset4.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonCheckRegulationPreset5.gameObject, false );
			radioButtonCheckRegulationPreset5.gameObject.SetActiveRecursively(false);

			GameStateManager.ClearTournamentRegulation();
		}

		// 公開側のラジオボタンのセットアップ
		if (mRealtimeMatchScene.InfoDesc.isPrivate==0)
		{
			// isPrivate 0 marks public and 1 marks private; any other value leaves both marks
			// unchanged.
			GameStateManager.DeactivateChildren ( radioButtonPublish.gameObject, true );	// ひとつのオブジェクトをActivateして、
			radioButtonPublish.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren ( radioButtonUnPublish.gameObject, false );	// 他のラジオボタンのオブジェクトはディアクティベートする
			radioButtonUnPublish.gameObject.SetActiveRecursively(false);
		}
		else if (mRealtimeMatchScene.InfoDesc.isPrivate==1)
		{
			GameStateManager.DeactivateChildren ( radioButtonPublish.gameObject, false );	// 他のラジオボタンのオブジェクトはディアクティベートする
			radioButtonPublish.gameObject.SetActiveRecursively(false);
			GameStateManager.DeactivateChildren ( radioButtonUnPublish.gameObject, true );	// ひとつのオブジェクトをActivateして、
			radioButtonUnPublish.gameObject.SetActiveRecursively(true);
		}
	}

	//--------------------------------------------------------------
	/// <summary>
	/// コールバック ルーム作成
	/// </summary>
	//--------------------------------------------------------------
	private bool callbackCreateRealtimeMatchRoom( Network.Message message )
	{
		// Handles the server reply for room creation. Every handled failure and the success path
		// return true; false is returned only for failure codes not listed here, after the guard
		// is released.
		var response = (MessageCreateRealtimeMatchRoom)message;

		// 通信に失敗した場合
		if ( message.IsSuccess == false )
		{
			// ベットアイテムの数が足りていなかった場合
			if (response.ResultCode == MessageCreateRealtimeMatchRoom.Result.ErrorNotEnoughItemsToBet)
			{
				// Too few items to bet: the user stays on this panel and may retry once the dialog
				// closes.
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_6"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog systemDialog, int result) 
				{
					isPushButton = false;
				}
				);
				return true;
			}

			// リアモが開店時刻前だった場合
			else if (response.ResultCode == MessageCreateRealtimeMatchRoom.Result.ErrorRealtimeMatchServiceUnavailable)
			{
				// Service not open: the static open flag is cleared and, after OK, the game
				// returns to the top scene.
				RealtimeMatchScene.isTournamentOpen = false;
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_CLOSE_WARNING_2"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog systemDialog, int result) 
				{
					isPushButton = false;
					GameStateManager.GotoScene( GameScene.Top );
				}
				);
				return true;
			}

			// チーム監がオーナーの場合のレギュレーション制限エラー
			else if (response.ResultCode == MessageCreateRealtimeMatchRoom.Result.ErrorIrregularRealtimeMatchTeamLevel)
			{
				// Same message as the level check in checkBeforeCreateRoom, here reported by the
				// server.
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_8"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog systemDialog, int result) 
				{
					isPushButton = false;
				}
				);
				return true;
			}

			else	// その他のエラーの場合
			{
				isPushButton = false;
				return false;
			}
		}

		// 通常ケース
		else
		{
			// トーナメント情報を確定
			mRealtimeMatchScene.InfoDesc.IntRoomKey		 = response.Response.room_key;
			// The returned key and session id identify the new room; the creator is marked as its
			// owner.
			mRealtimeMatchScene.InfoDesc.roomSessionId = response.Response.room_session_id;
			mRealtimeMatchScene.InfoDesc.isRoomOwner	 = true;	// ここまでくれば自分は必ずルームオーナー。

			// ルーム作成に成功したのでテーブルネームを無効化する
			staticTournamentName = string.Empty;

			// ベットアイテムをAPI側で割引しているのでこのタイミングでローカルのベットアイテムを減らす
			if (mRealtimeMatchScene.InfoDesc.isOwnerEntry && 0 < mRealtimeMatchScene.InfoDesc.betItemCount)
			{
				// Local stock is lowered only for an owner entry with a positive count. From
				// OnClickCreate the count is forced to 0, so that path never lowers stock.
				GameStateManager.DecItemStack( RealtimeMatchScene.BetItemID, mRealtimeMatchScene.InfoDesc.betItemCount );
			}

			// パネル遷移
			mRealtimeMatchScene.BringIn( RealtimeMatchScene.PanelId.Panel_Room );

			isPushButton = false;
		}
		return true;
	}


	//--------------------------------------------------------------
	/// <summary>
	/// ルームを作成する前の最終確認
	/// 戻るでここまで来るたびに更新する
	/// </summary>
	//--------------------------------------------------------------
	private void checkBeforeCreateRoom()
	{
		// チーム監督の場合のルームを作る前の最終確認
		if( mRealtimeMatchScene.InfoDesc.isOwnerEntry )
		{
			// オーナー(自分)のスペックを取得
			UserData userData = GameStateManager.UserData.Value;

			// 入力値が範囲外であれば、警告ダイアログを表示して作成しない
			if ( mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.Under20 )
			{
				// Example: Under20 stores max_level 20; an owner at level 25 gives 20 < 25, so the
				// warning shows and no request is sent, while level 20 passes. A null max_level
				// also passes.
				int? wk = GameStateManager.RealtimeMatchRegulationInfo.max_level;
				if ( wk.HasValue && wk.Value < userData.level )
				{
					DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_8"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog systemDialog, int result) 
					{
						// キャンセル
						isPushButton = false;
					}
					);					
					return;
				}
			}

			// 入力値が範囲外であれば、警告ダイアログを表示して作成しない
			if ( mRealtimeMatchScene.InfoDesc.regulationType == RegulationType.Under40 )
			{
				// Same check for the Under40 cap of 40, e.g. level 41 is refused and level 40
				// accepted.
				int? wk = GameStateManager.RealtimeMatchRegulationInfo.max_level;
				if ( wk.HasValue && wk.Value < userData.level )
				{
					DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_8"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog systemDialog, int result) 
					{
						// キャンセル
						isPushButton = false;
					}
					);					
					return;
				}
			}

			// 初めてここに来た場合
			if ( false == mRealtimeMatchScene.InfoDesc.isTeamEntry )
			{
				// Because the flag is set before the dialog, later calls skip the information
				// dialog and send the request directly; on this first call the request is sent
				// from the dialog's callback.
				mRealtimeMatchScene.InfoDesc.isTeamEntry = true;

				try
				{
					// ダイアログ表示
					DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_TEAM_REGIST_INFORMATION_MESSAGE_1"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
						delegate(Dialog systemDialog, int result) 
						{
							// ルーム作成
							MsgCreateRoom();
						}
					);
				}
				catch (Exception ex)
				{
					// If the dialog throws, the flag stays set and no request is sent on this
					// call.
					DebugUtils.Fail(ex);
				}
			}
			else 
			{
				// ルーム作成
				MsgCreateRoom();
			}
		}
		else 
		{
			// ルーム作成
			MsgCreateRoom();
		}
	}

	//--------------------------------------------------------------
	/// <summary>
	/// ルーム作成メッセージリクエスト
	/// </summary>
	//--------------------------------------------------------------
	private void MsgCreateRoom()
	{
		int userId = 0;
	  // The error handler first sends the user to login when bet items are staked, then returns
	  // the scene's connection error handling with an empty follow-up. The role is TeamManager for
	  // an owner entry and Create otherwise, and the regulation sent is the shared info built by
	  // SetUpRadioButton.
	  new MessageCreateRealtimeMatchRoom
			(
				callbackCreateRealtimeMatchRoom
			, (message, error, status) => { if (0 < mRealtimeMatchScene.InfoDesc.betItemCount) GameStateManager.GotoLogin(); return mRealtimeMatchScene.ConnectErrorHandler(message, error, (first, second) => { });}
			, userId
			, mRealtimeMatchScene.InfoDesc.roomName
			, RoomType.Standard
			, tournamentType
			, mRealtimeMatchScene.InfoDesc.isOwnerEntry ? RoomOwnerRole.TeamManager : RoomOwnerRole.Create
			, mRealtimeMatchScene.InfoDesc.regulationType
			, GameStateManager.RealtimeMatchRegulationInfo
			).Send();
	}


	//--------------------------------------------------------------
	/// <summary>
	/// ルーム名の検証処理
	/// </summary>
	//--------------------------------------------------------------
	private bool ValidationTournamentName()
	{
		// Checks the text field, not InfoDesc. Returns true only for a non-empty name that passes
		// NgWordDataManager; on the false paths the guard is released by the warning's callback or
		// in the catch.
		try
		{
			// トーナメント名が空の場合は警告ダイアログを表示
			if ( string.IsNullOrEmpty(inputFieldTournamentName.Text) )
			{
				DialogManager.Instance.CallAppliDialog( TextDataManager.Change("C_REALTIME_MATCH_REGULATION_WARNING_MESSAGE_1"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog systemDialog, int result) 
				{
					// キャンセル
					isPushButton = false;
				}
				);
			}
			// NGワードの場合は警告ダイアログを表示
			else if ( !NgWordDataManager.IsValid(inputFieldTournamentName.Text) )
			{
				DialogManager.Instance.CallAppliDialog( TextDataManager.Change("C_REALTIME_MATCH_REGULATION_WARNING_MESSAGE_2"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, delegate(Dialog systemDialog, int result) 
				{
					// キャンセル
					isPushButton = false;
				}
				);
			}
			else
			{
				return true;
			}
		}
		catch (Exception ex)
		{
			isPushButton = false;
			DebugUtils.Fail(ex);
		}

		return false;
	}

	//--------------------------------------------------------------
	/// <summary>
	/// 戻るボタン
	/// </summary>
	//--------------------------------------------------------------
	public void OnClickBack()
	{
		// Back needs no validation: the current text, even empty, is saved to InfoDesc and to the
		// static name, which SetUpPanel's callback reads on the next display.
		if (isPushButton)	return;
		isPushButton = true;

		// 現在のトーナメント名を更新
		mRealtimeMatchScene.InfoDesc.roomName = inputFieldTournamentName.Text;

		// 戻れるように名前を保存
		staticTournamentName = mRealtimeMatchScene.InfoDesc.roomName;

		// パネル遷移
		mRealtimeMatchScene.BringIn( RealtimeMatchScene.PanelId.Panel_Top );
		isPushButton = false;
	}


	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック 2対2
	/// </summary>
	//--------------------------------------------------------------
	private void onRButtonClickClubs2P()
	{
		// The team count handlers follow the same steps: guard, change only when the value
		// differs, then redraw the marks through SetUpRadioButton.
		if (isPushButton)	return;
		isPushButton = true;

		// 既に 2がアクティブな場合はスルー
		if ( mRealtimeMatchScene.InfoDesc.teamCount != 2 )
		{
			// このタッチによってチーム数が変更される場合
			mRealtimeMatchScene.InfoDesc.teamCount = 2;
			SetUpRadioButton();
		}
		isPushButton = false;
	}

	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック 4対4
	/// </summary>
	//--------------------------------------------------------------
	private void onRButtonClickClubs4P()
	{
		if (isPushButton)	return;
		isPushButton = true;

		if ( mRealtimeMatchScene.InfoDesc.teamCount != 4 )
		{
			// このタッチによってチーム数が変更される場合
			mRealtimeMatchScene.InfoDesc.teamCount = 4;
			SetUpRadioButton();
		}
		isPushButton = false;
	}

	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック 8対8
	/// </summary>
	//--------------------------------------------------------------
	private void onRButtonClickClubs8P()
	{
		if (isPushButton)	return;
		isPushButton = true;

		if ( mRealtimeMatchScene.InfoDesc.teamCount != 8 )
		{
			// このタッチによってチーム数が変更される場合
			mRealtimeMatchScene.InfoDesc.teamCount = 8;
			SetUpRadioButton();
		}
		isPushButton = false;
	}
	
	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック 無制限
	/// </summary>
	//--------------------------------------------------------------
	public void OnRButtonClickUnlimited()
	{
		// A real change of regulation rewrites the limits through SetUpRadioButton and drops any
		// bet item count; clicking the active choice changes nothing.
		if (isPushButton)	return;
		isPushButton = true;

		// 状態が変更される場合
		if ( mRealtimeMatchScene.InfoDesc.regulationType != RegulationType.Unlimited )
		{
			// このタッチによって条件が変更される場合
			mRealtimeMatchScene.InfoDesc.regulationType = RegulationType.Unlimited;
			SetUpRadioButton();
			
			// ベットアイテムをリセットする
			mRealtimeMatchScene.InfoDesc.betItemCount = 0;
		}
		isPushButton = false;
	}
	
	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック プリセット２ デッキコスト60
	/// </summary>
	//--------------------------------------------------------------
	public void OnRButtonClickPreset2()
	{
		// Choosing this preset makes SetUpRadioButton write deck_cost 60 to both regulation
		// objects.
		if (isPushButton)	return;
		isPushButton = true;

		// 既に アクティブな場合はスルー
		if ( mRealtimeMatchScene.InfoDesc.regulationType != RegulationType.TotalStars60 )
		{
			// 状態が変更される場合
			mRealtimeMatchScene.InfoDesc.regulationType = RegulationType.TotalStars60;
			SetUpRadioButton();

			// ベットアイテムをリセットする
			mRealtimeMatchScene.InfoDesc.betItemCount = 0;
		}
		isPushButton = false;
	}

	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック プリセット３  バーコードのみ
	/// </summary>
	//--------------------------------------------------------------
	public void OnRButtonClickPreset3()
	{
		// Barcode writes barcode_only and min_barcode, and no radio mark is shown for it.
		if (isPushButton)	return;
		isPushButton = true;

		// 既に アクティブな場合はスルー
		if ( mRealtimeMatchScene.InfoDesc.regulationType != RegulationType.Barcode )
		{
			// 状態が変更される場合
			mRealtimeMatchScene.InfoDesc.regulationType = RegulationType.Barcode;
			SetUpRadioButton();

			// ベットアイテムをリセットする
			mRealtimeMatchScene.InfoDesc.betItemCount = 0;
		}
		isPushButton = false;
	}

	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック プリセット４  レベル20以下のみ
	/// </summary>
	//--------------------------------------------------------------
	public void OnRButtonClickPreset4()
	{
		// The level cap of 20 written here is tested against the owner's level before the room is
		// created.
		if (isPushButton)	return;
		isPushButton = true;

		// 既に アクティブな場合はスルー
		if ( mRealtimeMatchScene.InfoDesc.regulationType != RegulationType.Under20 )
		{
			// 状態が変更される場合
			mRealtimeMatchScene.InfoDesc.regulationType = RegulationType.Under20;
			SetUpRadioButton();

			// ベットアイテムをリセットする
			mRealtimeMatchScene.InfoDesc.betItemCount = 0;
		}
		isPushButton = false;
	}


	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック プリセット５  レベル40以下のみ
	/// </summary>
	//--------------------------------------------------------------
	public void OnRButtonClickPreset5()
	{
		// Cap of 40; checkBeforeCreateRoom refuses an owner above it.
		if (isPushButton)	return;
		isPushButton = true;

		// 既に アクティブな場合はスルー
		if ( mRealtimeMatchScene.InfoDesc.regulationType != RegulationType.Under40 )
		{
			// 状態が変更される場合
			mRealtimeMatchScene.InfoDesc.regulationType = RegulationType.Under40;
			SetUpRadioButton();

			// ベットアイテムをリセットする
			mRealtimeMatchScene.InfoDesc.betItemCount = 0;
		}
		isPushButton = false;
	}


	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック 公開する
	/// </summary>
	//--------------------------------------------------------------
	public void onRButtonClickPublish()
	{
		if (isPushButton)	return;
		isPushButton = true;

		// Only moves to public when not already 0; SetUpRadioButton then redraws every group,
		// which also rewrites the regulation limits.
		if ( mRealtimeMatchScene.InfoDesc.isPrivate != 0 )
		{
			// このタッチによってパブリックルームからのアクセスを許可する場合
			mRealtimeMatchScene.InfoDesc.isPrivate = 0;
			SetUpRadioButton();
		}
		isPushButton = false;
	}

	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック 公開しない
	/// </summary>
	//--------------------------------------------------------------
	public void onRButtonClickUnpublish()
	{
		if (isPushButton)	return;
		isPushButton = true;

		// Any value other than 1 becomes private.
		if ( mRealtimeMatchScene.InfoDesc.isPrivate != 1 )
		{
			// このタッチによってパブリックルームからのアクセスを禁止する場合
			mRealtimeMatchScene.InfoDesc.isPrivate = 1;
			SetUpRadioButton();
		}
		isPushButton = false;
	}
	

	//--------------------------------------------------------------
	/// <summary>
	/// ラジオボタンのコールバック カスタムレギュレーション
	/// </summary>
	//--------------------------------------------------------------
	public void OnRButtonClickCustom()
	{
		// Custom writes no limits; the regulation sent is whatever remains after
		// ClearTournamentRegulation.
		if (isPushButton)	return;
		isPushButton = true;

		// 状態が変更される場合
		if ( mRealtimeMatchScene.InfoDesc.regulationType != RegulationType.Custom )
		{
			// このタッチによって条件が変更される場合
			mRealtimeMatchScene.InfoDesc.regulationType = RegulationType.Custom;
			SetUpRadioButton();
			
			// ベットアイテムをリセットする
			mRealtimeMatchScene.InfoDesc.betItemCount = 0;
		}
		isPushButton = false;
	}


	//--------------------------------------------------------------
	/// <summary>
	/// 次へボタン
	/// </summary>
	//--------------------------------------------------------------
	public void OnClickNext()
	{
		// On a valid name the guard is released here; on an invalid one the warning's callback
		// releases it.
		if (isPushButton)	return;
		isPushButton = true;

		// 検証処理
		if ( ValidationTournamentName() )
		{
			// 現在のトーナメント名を更新
			mRealtimeMatchScene.InfoDesc.roomName = inputFieldTournamentName.Text;

			// 戻れるように名前を保存
			staticTournamentName = mRealtimeMatchScene.InfoDesc.roomName;

			// パネル遷移
			mRealtimeMatchScene.BringIn( RealtimeMatchScene.PanelId.Panel_BetItem );		
			isPushButton = false;
		}
	}

	//--------------------------------------------------------------
	/// <summary>
	/// 作成ボタン
	/// </summary>
	//--------------------------------------------------------------
	public void OnClickCreate()
	{
		// Create skips the bet item panel, so the bet count is fixed at 0 before asking whether
		// the creator enters as team manager.
		if (isPushButton)	return;
		isPushButton = true;

		// 検証処理
		if ( ValidationTournamentName() )
		{
			// 現在のトーナメント名を更新
			mRealtimeMatchScene.InfoDesc.roomName = inputFieldTournamentName.Text;

			// 戻れるように名前を保存
			staticTournamentName = mRealtimeMatchScene.InfoDesc.roomName;

			// トーナメント設定の最終確認
			// ベットアイテム画面をとばして作成ボタンを押した場合は、ベットアイテムが無いので決め打ち(作成ボタンをタップしたときと同じになるように)
			tournamentType = RealtimeMatchScene.ConvTeamCount2TournamentType( mRealtimeMatchScene.InfoDesc.teamCount );
			// 対戦形式が未選択の場合(NONE)はエラー。あり得ないがゼロディバイド防衛として。
			if ( tournamentType != TournamentType.None )
			{
				// ベットアイテム決め打ち 0
				GameStateManager.RealtimeMatchRegulationInfo.bet_item_cnt = 0;
				// Zero is written to the shared info first and copied into InfoDesc, so both agree
				// and the success callback lowers no stock.
				mRealtimeMatchScene.InfoDesc.betItemCount = GameStateManager.RealtimeMatchRegulationInfo.bet_item_cnt;

				// ダイアログ表示
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_CREATED_TOURNAMENT_MESSAGE_1"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, delegate(Dialog systemDialog, int result) 
				{
					// YESの場合
					if ( result == (int)SystemDialog.Result.YES )
					{
						// YES makes the creator an owner entry, which adds the level check and
						// first-time dialog in checkBeforeCreateRoom; NO skips them. Any other
						// result keeps the previous value and still continues.
						mRealtimeMatchScene.InfoDesc.isOwnerEntry = true;
					}

					// NOの場合
					else if ( result == (int)SystemDialog.Result.NO )
					{
						mRealtimeMatchScene.InfoDesc.isOwnerEntry = false;
					}

					// ルームを作成する前の最終確認
					checkBeforeCreateRoom();
				}
				);
			}
			else
			{
				// A team count the scene converts to None gives no dialog and no request, and the
				// guard is released.
				isPushButton = false;
			}
		}
	}
}
