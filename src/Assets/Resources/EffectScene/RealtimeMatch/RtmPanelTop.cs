/*
 * Drives the real-time match top panel: it hides or reveals the menu buttons, plays a one-time
 * staged intro animation and starts the quick-match network flow. Awake registers SetUpPanel with
 * the parent RealtimeMatchScene and, one second later, writes the owned bet item count. When the
 * tournament is open, SetUpPanel either starts the intro, whose tween callbacks advance
 * onEffectComplete up to step 9, or shows the menu at once; both paths end in challengeCampaign.
 * Quick match asks the server for a room, then enters it or creates one, with checkTeamEntry
 * putting a one-time notice before either request. The static effectStatus and isPushButton tie
 * these paths together.
 */
using UnityEngine;

using Miladex.Bfb.Network;

public class RtmPanelTop : MonoBehaviour
{
	#region Member Variable

	/// <summary>
	/// In-app web view for the help and campaign pages; the help, campaign and team buttons do
	/// nothing while it is open.
	/// </summary>
	public NewsView newsView;

	public LabelButton ButtonJoinTournament;
	public LabelButton ButtonCreateTournament;
	public LabelButton ButtonQuickMatch;
	public LabelButton ButtonBack;
	public LabelButton ButtonHelp;
	public LabelButton ButtonCampaign;
	public LabelButton ButtonExchange;
	public LabelButton ButtonTeam;
	/// <summary>
	/// SetUpPanel hides this cover only when the tournament is open; otherwise it keeps the state
	/// the scene gave it.
	/// </summary>
	public LabelButton ButtonGrayOut;

	public PackedSprite BgJoinTournament;
	public PackedSprite BgCreateTournament;
	public PackedSprite BgQuickMatch;

	public Label LabelJoinTournament;
	public Label LabelCreateTournament;
	public Label LabelQuickMatch;

	public PackedSprite TitleCaption;
	public PackedSprite BgEffect;
	public PackedSprite PossessionItemCount;
	public Renderer ImageBetItemIcon;
	public Label labelPossessionItemCount;

	public PackedSprite CampaignAchievement;
	public Label AchievementName;
	public Label AchievementState;
	public PackedSprite CampaignBg;

	/// <summary>
	/// Supplies the Effect_ entries passed to iTweenHelperTop.Create; its own gameObject is the
	/// second argument of every such call.
	/// </summary>
	public RtmObjectAliasTop ObjectAliases;

	/// <summary>
	/// Highest intro step handled so far, starting at 0; onEffectComplete acts only on steps above
	/// it. It belongs to each instance, while effectStatus is static.
	/// </summary>
	private int effectStep = 0;
	private enum EffectStatus
	{
		IDOL,
		PLAY_START,
		PLAYING,
		FINISH
	}
	/// <summary>
	/// Static, so it outlives this component: once the intro has run or any button has set IDOL, a
	/// newly loaded panel skips the intro. PLAY_START means the intro is still due, PLAYING that
	/// onEffectComplete accepts steps, and FINISH that step 9 ran.
	/// </summary>
	static private EffectStatus effectStatus = EffectStatus.PLAY_START;

	// シーン系変数
	private RealtimeMatchScene mRealtimeMatchScene;

	/// <summary>
	/// Blocks overlapping button handling. The synchronous handlers clear it before returning, but
	/// the quick-match flow leaves it set until a network or dialog callback clears it, so other
	/// buttons are ignored while a request is pending.
	/// </summary>
	private bool isPushButton = false;

	/// <summary>
	/// Assigned from a game constant in createRealtimeMatchRoom and read by MsgCreateRoom, so it
	/// must be set before a create request is sent.
	/// </summary>
	private TournamentType tournamentType;
	#endregion

	#region NetworkParam
	/// <summary>
	/// Help page addresses; OnClickHelp picks one by pending state and server type.
	/// </summary>
	private static string HELP_TOURNAMENT_URL		= DomainDefine.HTTP_s3_ap_northeast_1_amazonaws_com + "bfb-integrated-news/news/real_time_tournament/real_time_tournament_index.html";
	private static string HELP_TOURNAMENT_URL_PRE	= DomainDefine.HTTP_s3_ap_northeast_1_amazonaws_com + "bfb-integrated-news/news/real_time_tournament/real_time_tournament_index_pre.html";
	private static string HELP_TOURNAMENT_URL_STA	= DomainDefine.HTTP_s3_ap_northeast_1_amazonaws_com + "bfb-integrated-news/news/real_time_tournament/real_time_tournament_index_test.html";
	private static string HELP_TOURNAMENT_URL_DEV	= DomainDefine.HTTP_s3_ap_northeast_1_amazonaws_com + "bfb-integrated-news/news/real_time_tournament/real_time_tournament_index_test.html";

	/// <summary>
	/// Campaign page addresses, chosen in OnClickCampaign with the same checks as the help pages.
	/// </summary>
	private static string CAMPAIGN_INFORMATION_URL		= DomainDefine.HTTP_news_barcodefootballer_com + "page/MTY4MjY%3D";
	private static string CAMPAIGN_INFORMATION_URL_PRE	= DomainDefine.HTTP_news_barcodefootballer_com + "page/MTY4Mjk%3D";
	private static string CAMPAIGN_INFORMATION_URL_STA	= DomainDefine.HTTP_news_barcodefootballer_com + "page/MTY4MzE%3D";
	private static string CAMPAIGN_INFORMATION_URL_DEV	= DomainDefine.HTTP_news_barcodefootballer_com + "page/MTY4MzA%3D";
	#endregion

	#region -- 標準イベント
	/// <summary>
	/// Awakeイベントです.
	/// </summary>
	void Awake(){
		// 親オブジェクトからスクリプトを取得している
		mRealtimeMatchScene = transform.parent.gameObject.GetComponent<RealtimeMatchScene>();

		// Panel setup happens whenever the scene invokes this callback for the Panel_Top id, not
		// here in Awake.
		mRealtimeMatchScene.SetBringCallback(RealtimeMatchScene.PanelId.Panel_Top, SetUpPanel);

		// ベットするアイテムのアイコン
		ItemData itemData = ItemDataManager.Get(RealtimeMatchScene.BetItemID);
		// With no item data for the bet item ID, the icon keeps its current texture and no bundle
		// is unloaded.
		if (itemData != null)
		{
			ImageBetItemIcon.material.mainTexture = itemData.LoadIcon();
			AssetBundleLoader.UnLoadCurrentAssetBundle();
		}

		// Open with the intro due: the background effect is hidden so step 1 can reveal it.
		// Closed: the intro is cancelled by setting IDOL, so if the tournament opens later the
		// menu is shown without the intro.
		if (RealtimeMatchScene.isTournamentOpen)
		{
			if (effectStatus == EffectStatus.PLAY_START)
			{
				GameStateManager.DeactivateChildren(BgEffect.gameObject,false);
				BgEffect.gameObject.SetActiveRecursively(false);
			}
		}
		else
		{
			effectStatus = EffectStatus.IDOL;
		}

		// 1秒後に表示する
		mRealtimeMatchScene.WaitToCallback( 1.0f, () =>
		{
			// 所持アイテム数
			labelPossessionItemCount.Text = GameStateManager.HaveItemStack( RealtimeMatchScene.BetItemID ).ToString();
		});

	}

	/// <summary>
	/// Startイベントです.
	/// Scene起動時に一度だけ実行される処理です.
	/// </summary>
	void Start(){
	}

	/// <summary>
	/// Updateイベント.
	/// </summary>
	void Update(){
    }
	#endregion

	/// <summary>
	/// 画面の構成を行う.
	/// </summary>
	/// <param name="panel">UIPanelBase</param>
	private void SetUpPanel(UIPanelBase panel)	{
		// キャンペーン（初期非表示）
		GameStateManager.DeactivateChildren(ButtonCampaign.gameObject,false);
		// Campaign widgets are hidden on every setup; only challengeCampaign shows them again, and
		// only for a positive campaign ID when the quick-match guidance check is false.
		ButtonCampaign.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren(CampaignAchievement.gameObject,false);
		CampaignAchievement.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren(CampaignBg.gameObject,false);
		CampaignBg.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren(AchievementName.gameObject,false);
		AchievementName.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren(AchievementState.gameObject,false);
		AchievementState.gameObject.SetActiveRecursively(false);

		// When the tournament is closed nothing else changes here, so the buttons and gray-out
		// cover keep their existing state.
		if (RealtimeMatchScene.isTournamentOpen)
		{
			GameStateManager.DeactivateChildren(ButtonGrayOut.gameObject,false);
			ButtonGrayOut.gameObject.SetActiveRecursively(false);

			// Intro path: every menu element is hidden and the background tween starts, and its
			// completion callback onEffectComplete brings the elements back step by step. Moving
			// to PLAYING here is what lets onEffectComplete accept steps.
			if (effectStatus == EffectStatus.PLAY_START)
			{
				effectStatus = EffectStatus.PLAYING;

				GameStateManager.DeactivateChildren(ButtonJoinTournament.gameObject,false);
				ButtonJoinTournament.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(ButtonCreateTournament.gameObject,false);
				ButtonCreateTournament.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(ButtonQuickMatch.gameObject,false);
				ButtonQuickMatch.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(ButtonBack.gameObject,false);
				ButtonBack.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(ButtonHelp.gameObject,false);
				ButtonHelp.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(ButtonExchange.gameObject,false);
				ButtonExchange.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(ButtonTeam.gameObject,false);
				ButtonTeam.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(BgJoinTournament.gameObject,false);
				BgJoinTournament.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(BgCreateTournament.gameObject,false);
				BgCreateTournament.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(BgQuickMatch.gameObject,false);
				BgQuickMatch.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(LabelJoinTournament.gameObject,false);
				LabelJoinTournament.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(LabelCreateTournament.gameObject,false);
				LabelCreateTournament.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(LabelQuickMatch.gameObject,false);
				LabelQuickMatch.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(TitleCaption.gameObject,false);
				TitleCaption.gameObject.SetActiveRecursively(false);

				GameStateManager.DeactivateChildren(PossessionItemCount.gameObject, false);
				PossessionItemCount.gameObject.SetActiveRecursively(false);


				// 背景演出
				iTweenHelperTop.Create( ObjectAliases.Effect_BgEffect, this.ObjectAliases.gameObject, onEffectComplete );
			}
			else
			{
				// Without the intro, Exchange is hidden when ENABLE_EXCHANGE is 0 and left as is
				// for other values, then campaign info is shown directly.
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_EXCHANGE").intValue == 0)
				{
					GameStateManager.DeactivateChildren(ButtonExchange.gameObject,false);
					ButtonExchange.gameObject.SetActiveRecursively(false);
				}

				challengeCampaign();
			}
		}
	}

	/// <summary>
	/// Tween completion handler for the intro. Only steps above effectStep run, so repeated or late
	/// calls are dropped: with effectStep at 2, a call with 2 returns and a call with 3 runs case
	/// 3. A jump also skips work, since only the case for the received step runs; a call with 4
	/// while at 2 leaves case 3's Quick Match button hidden. Steps 1 to 8 reveal elements in order
	/// and step 9 ends the intro.
	/// </summary>
	private void onEffectComplete( int step )
	{
		// Calls after the intro has ended, or when it never started, are ignored.
		if (effectStatus != EffectStatus.PLAYING )
		{
			return;
		}

		if (effectStep < step )
		{
			effectStep = step;
		}
		else
		{
			return;
		}

		switch ( effectStep )
		{
		// Step 1 also reveals the background effect that Awake hid.
		case 1:
			iTweenHelperTop.Create( ObjectAliases.Effect_JoinTournament, this.ObjectAliases.gameObject,null);
			GameStateManager.DeactivateChildren(BgEffect.gameObject, true);
			BgEffect.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren(ButtonJoinTournament.gameObject, true);
			ButtonJoinTournament.gameObject.SetActiveRecursively(true);
			break;

		case 2:
			iTweenHelperTop.Create( ObjectAliases.Effect_CreateTournament, this.ObjectAliases.gameObject,null);
			GameStateManager.DeactivateChildren(ButtonCreateTournament.gameObject, true);
			ButtonCreateTournament.gameObject.SetActiveRecursively(true);
			break;

		case 3:
			iTweenHelperTop.Create( ObjectAliases.Effect_QuickMatch, this.ObjectAliases.gameObject,null);
			GameStateManager.DeactivateChildren(ButtonQuickMatch.gameObject, true);
			ButtonQuickMatch.gameObject.SetActiveRecursively(true);
			break;

		case 4:
			iTweenHelperTop.Create( ObjectAliases.Effect_Lightning, this.ObjectAliases.gameObject,null);
			break;

		case 5:
			GameStateManager.DeactivateChildren(TitleCaption.gameObject, true);
			TitleCaption.gameObject.SetActiveRecursively(true);
			break;

		case 6:
			iTweenHelperTop.Create( ObjectAliases.Effect_BgJoinTournament, this.ObjectAliases.gameObject,null);
			iTweenHelperTop.Create( ObjectAliases.Effect_BgCreateTournament, this.ObjectAliases.gameObject,null);
			iTweenHelperTop.Create( ObjectAliases.Effect_BgQuickMatch, this.ObjectAliases.gameObject,null);
			break;

		case 7:
			iTweenHelperTop.Create( ObjectAliases.Effect_LabelJoinTournament, this.ObjectAliases.gameObject,null);
			iTweenHelperTop.Create( ObjectAliases.Effect_LabelCreateTournament, this.ObjectAliases.gameObject,null);
			iTweenHelperTop.Create( ObjectAliases.Effect_LabelQuickMatch, this.ObjectAliases.gameObject,null);
			GameStateManager.DeactivateChildren(BgJoinTournament.gameObject, true);
			BgJoinTournament.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren(BgCreateTournament.gameObject, true);
			BgCreateTournament.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren(BgQuickMatch.gameObject, true);
			BgQuickMatch.gameObject.SetActiveRecursively(true);
			break;

		case 8:
			iTweenHelperTop.Create( ObjectAliases.Effect_Back, this.ObjectAliases.gameObject,null);
			GameStateManager.DeactivateChildren(LabelJoinTournament.gameObject, true);
			LabelJoinTournament.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren(LabelCreateTournament.gameObject, true);
			LabelCreateTournament.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren(LabelQuickMatch.gameObject, true);
			LabelQuickMatch.gameObject.SetActiveRecursively(true);
			GameStateManager.DeactivateChildren(ButtonBack.gameObject, true);
			ButtonBack.gameObject.SetActiveRecursively(true);

			iTweenHelperTop.Create( ObjectAliases.Effect_Help, this.ObjectAliases.gameObject,null);
			GameStateManager.DeactivateChildren(ButtonHelp.gameObject, true);
			ButtonHelp.gameObject.SetActiveRecursively(true);

			// If a constant lookup throws, the rest of this block is skipped and the exception is
			// dropped, but the Team button below is still revealed.
			try
			{
				// Here Exchange shows only when ENABLE_EXCHANGE is exactly 1, while the non-intro
				// path hides it only when the value is exactly 0.
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("ENABLE_EXCHANGE").intValue == 1)
				{
					iTweenHelperTop.Create( ObjectAliases.Effect_Exchange, this.ObjectAliases.gameObject,null);
					GameStateManager.DeactivateChildren(ButtonExchange.gameObject, true);
					ButtonExchange.gameObject.SetActiveRecursively(true);
				}

				// The owned item count is revealed only when betting is enabled; otherwise it
				// stays hidden from the start of the intro.
				if (DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_BET_ITEM_ENABLE").intValue == 1)
				{
					GameStateManager.DeactivateChildren(PossessionItemCount.gameObject, true);
					PossessionItemCount.gameObject.SetActiveRecursively(true);
				}
			}
			catch (System.Exception)
			{
			}

			iTweenHelperTop.Create( ObjectAliases.Effect_Team, this.ObjectAliases.gameObject,null);
			GameStateManager.DeactivateChildren(ButtonTeam.gameObject, true);
			ButtonTeam.gameObject.SetActiveRecursively(true);
			break;

		// Step 9 closes the intro: FINISH stops this method from acting on later steps, and
		// campaign info appears only after the full sequence.
		case 9:
			effectStatus = EffectStatus.FINISH;
			challengeCampaign();
			break;
		}
	}

	/// <summary>
	/// Shows the quick-match guidance if that challenge guidance is active; otherwise, for a
	/// positive CampaignId, reveals the campaign widgets and fills them from the campaign schedule
	/// data. The guidance check takes priority, so the campaign widgets stay hidden while it is
	/// active.
	/// </summary>
	private void challengeCampaign()
	{
		if (GameStateManager.IsChallengeGuidanceId(ChallengeGuidanceId.RT_QUICK_MATCH))
		{
			GuidanceManager.StartGuidanceStateEasy(GuidanceState.RT_QUICK_MATCH_DIALOG, true);
		}
		else if (0 < RealtimeMatchScene.CampaignId)
		{
			// キャンペーン情報
			try
			{
				GameStateManager.DeactivateChildren(ButtonCampaign.gameObject,true);
				ButtonCampaign.gameObject.SetActiveRecursively(true);

				GameStateManager.DeactivateChildren(CampaignAchievement.gameObject,true);
				CampaignAchievement.gameObject.SetActiveRecursively(true);

				GameStateManager.DeactivateChildren(CampaignBg.gameObject,true);
				CampaignBg.gameObject.SetActiveRecursively(true);

				GameStateManager.DeactivateChildren(AchievementName.gameObject,true);
				AchievementName.gameObject.SetActiveRecursively(true);

				GameStateManager.DeactivateChildren(AchievementState.gameObject,true);
				AchievementState.gameObject.SetActiveRecursively(true);

				// The achievement text is a format string with {0} as the user's progress and {1}
				// as the goal count; with progress 3 and goal 10, a text of "{0}/{1}" becomes
				// "3/10".
				RealtimeMatchCampaignSchedulesData campaignData = RealtimeMatchCampaignSchedulesDataManager.Get(RealtimeMatchScene.CampaignId);

				AchievementName.Text = campaignData.campaign_goal_text;
				AchievementState.Text = string.Format(campaignData.campaign_achievement_text,RealtimeMatchScene.UserCampaignProgress,campaignData.goal_achievement_cnt);

				// The success message appears once: it is cleared right after the dialog is
				// requested, so the next setup skips it.
				if (!string.IsNullOrEmpty(RealtimeMatchScene.CampaignSuccessText))
				{
					DialogManager dialog = DialogManager.Instance;
					dialog.CallAppliDialog(RealtimeMatchScene.CampaignSuccessText, SystemDialog.AppearanceType.Infomation,
											SystemDialog.ButtonType.Ok, (_dialog, result) =>
					{
					},
					0.0f);

					RealtimeMatchScene.CampaignSuccessText = string.Empty;
				}
			}
			catch (System.Exception)
			{
				// An exception from the lookup or formatting leaves the widgets shown but not
				// filled in.
				isPushButton = false;
			}
		}

	}

	/// <summary>
	/// 新規対戦ルームを作成する.
	/// </summary>
	private void createRealtimeMatchRoom()
	{
		// リアルタイム対戦用の設定を行います
		try
		{
			// Prepares the scene's InfoDesc for a new quick-match room owned by this player: the
			// name is the club name plus a localized suffix, with four teams, owner entry,
			// QuickMatch regulation, and the tournament type and bet count taken from game
			// constants. The bet count goes both to the shared regulation info sent with the
			// create request and to InfoDesc, which the connection error handlers check. Any
			// exception clears isPushButton so the buttons respond again.
			string defaultTournamentName = TextDataManager.Change("C_REALTIME_MATCH_DEFAULT_TOURNAMENT_NAME_SUFFIX");
			UserData userData = GameStateManager.UserData.Value;
			mRealtimeMatchScene.InfoDesc.roomName		= userData.club_name + defaultTournamentName;
			mRealtimeMatchScene.InfoDesc.teamCount		= 4;
			tournamentType = (TournamentType)DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_QUICK_MATCH_SETTING_TOURNAMENT_TYPE").intValue;
			mRealtimeMatchScene.InfoDesc.isOwnerEntry	= true;
			mRealtimeMatchScene.InfoDesc.regulationType	= RegulationType.QuickMatch;
			GameStateManager.RealtimeMatchRegulationInfo.bet_item_cnt = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_QUICK_MATCH_SETTING_BET_ITEM_CNT").intValue;
			mRealtimeMatchScene.InfoDesc.betItemCount = GameStateManager.RealtimeMatchRegulationInfo.bet_item_cnt;

			checkTeamEntry(true);
		}
		catch (System.Exception)
		{
			isPushButton = false;
		}
	}

	/// <summary>
	/// Sends the create or enter request, but while InfoDesc.isTeamEntry is false the player first
	/// sees a team registration notice, and the request waits for its OK. The flag is set before
	/// the dialog, so later calls go straight to the request.
	/// </summary>
	private void checkTeamEntry(bool isCreate)
	{
		if (!mRealtimeMatchScene.InfoDesc.isTeamEntry)
		{
			mRealtimeMatchScene.InfoDesc.isTeamEntry = true;

			try
			{
				//[リアルタイムマッチ:000304][初回のみ申]
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_TEAM_REGIST_INFORMATION_MESSAGE_1"), SystemDialog.AppearanceType.Infomation,
										SystemDialog.ButtonType.Ok, ( _dialog, result ) =>
				{
					if (isCreate)
					{
						MsgCreateRoom();
					}
					else
					{
						MsgEnterRoom();
					}
				},
				0.0f);
			}
			catch (System.Exception)
			{
			}
		}
		else
		{
			if (isCreate)
			{
				MsgCreateRoom();
			}
			else
			{
				MsgEnterRoom();
			}
		}

	}

	/// <summary>
	/// Sends the create request with an expiry of 0 and the fixed QuickMatch room type; the reply
	/// goes to callbackCreateRealtimeMatchRoom. On a connection error with a bet count above 0, the
	/// game goes to login before the scene's error handler result is returned.
	/// createRealtimeMatchRoom always sets isOwnerEntry, so the role sent from that path is Owner.
	/// </summary>
	private void MsgCreateRoom()
	{
		int nExpireSeconds = 0;
		new MessageCreateRealtimeMatchRoom(callbackCreateRealtimeMatchRoom, (_message,  error,  status ) =>
		{
			if (0 < mRealtimeMatchScene.InfoDesc.betItemCount)
			{
				GameStateManager.GotoLogin();
			}
			return mRealtimeMatchScene.ConnectErrorHandler( _message, error, ( bool a, bool b ) =>
			{
			} );
		},
									nExpireSeconds,
									mRealtimeMatchScene.InfoDesc.roomName,
									RoomType.QuickMatch,	//ルームタイプは固定
									tournamentType,			//トーナメントスタイル
									(mRealtimeMatchScene.InfoDesc.isOwnerEntry ? RoomOwnerRole.Owner : RoomOwnerRole.OwnerOnlyBroadcast),	// バトルチームエントリー
									mRealtimeMatchScene.InfoDesc.regulationType,
									GameStateManager.RealtimeMatchRegulationInfo	// レギュレーション情報
									).Send();
	}

	/// <summary>
	/// Sends the enter request for InfoDesc.IntRoomKey, which callbackGetRealtimeQuickMatchInfo
	/// sets; connection errors follow the same bet rule as MsgCreateRoom.
	/// </summary>
	private void MsgEnterRoom()
	{
		new MessageEnterRealtimeMatchRoom(callbackEnterRealtimeMatchRoom, (_message,  error,  status ) =>
		{
			if (0 < mRealtimeMatchScene.InfoDesc.betItemCount)
			{
				//ベット消費があるので「ログイン画面」に戻る
				GameStateManager.GotoLogin();
			}
			return mRealtimeMatchScene.ConnectErrorHandler( _message, error, ( bool a, bool b ) =>
			{
			} );
		},
									mRealtimeMatchScene.InfoDesc.IntRoomKey
									).Send();
	}


	#region Network
	/// <summary>
	/// クイックマッチの部屋情報
	/// </summary>
	/// <param name="message">
	/// A <see cref="Network.Message"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// False リトライ後、通信前処理キャンセル(次の処理も中断)
	/// </returns>
	private bool callbackGetRealtimeQuickMatchInfo(Network.Message message)
	{
		// Reply to the quick-match room query. Regulation is cleared on every reply, so the create
		// and enter paths both fill it fresh. A failure with no rooms falls through to creating a
		// room, and other failures clear isPushButton and return false. Success stores the room
		// key and bet count, then enters the room through checkTeamEntry.
		var messageSpecific = (MessageGetRealtimeQuickMatchInfo) message;

		//レギュレーション情報は都度クリアしておきます
		GameStateManager.ClearTournamentRegulation();

		if (!message.IsSuccess)
		{
			//部屋がない場合はルーム新規作成
			if (messageSpecific.ResultCode == MessageGetRealtimeQuickMatchInfo.Result.ErrorNoQuickMatchRooms)
			{
				createRealtimeMatchRoom();
				return true;
			}
			isPushButton = false;
			return false;
		}

		//クイックマッチ情報
		mRealtimeMatchScene.InfoDesc.IntRoomKey = messageSpecific.Response.room_key;
		GameStateManager.RealtimeMatchRegulationInfo.bet_item_cnt = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>
																	.Get("REALTIME_MATCH_QUICK_MATCH_SETTING_BET_ITEM_CNT").intValue;
		mRealtimeMatchScene.InfoDesc.betItemCount = GameStateManager.RealtimeMatchRegulationInfo.bet_item_cnt;

		checkTeamEntry(false);

		return true;
	}

	/// <summary>
	/// リアルタイムマッチルーム作成の返却パラメータ
	/// </summary>
	/// <param name="message">
	/// A <see cref="Network.Message"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// False リトライ後、通信前処理キャンセル(次の処理も中断)
	/// </returns>
	private bool callbackCreateRealtimeMatchRoom( Network.Message message )
	{
		// Reply to the create request. The not-enough-items and service-unavailable failures each
		// show a warning and return true; the second also marks the tournament closed and returns
		// to the Top scene after OK. Other failures clear isPushButton and return false. On
		// success this player becomes room owner with an empty roomKey, and the room panel opens,
		// after a coin limit notice when rtcoin_upper_limit_flag is 1.
		var messageSpecific = (MessageCreateRealtimeMatchRoom)message;

		if (!message.IsSuccess)
		{
			//Bet用アイテムが足りない場合
			if (messageSpecific.ResultCode == MessageCreateRealtimeMatchRoom.Result.ErrorNotEnoughItemsToBet)
			{
				// isPushButton is cleared only when this dialog closes, so the buttons stay locked
				// while it shows.
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_6"), SystemDialog.AppearanceType.Warning,
										SystemDialog.ButtonType.Ok, ( _dialog, result ) =>
				{
					isPushButton = false;
				},
				0.0f);

				return true;
			}
			//リアルタイムマッチシステムから提供終了の通知(不正行為検知の中断扱い)
			else if (messageSpecific.ResultCode == MessageCreateRealtimeMatchRoom.Result.ErrorRealtimeMatchServiceUnavailable)
			{
				// The open flag is static, so a panel loaded afterwards treats the tournament as
				// closed and cancels the intro in Awake.
				RealtimeMatchScene.isTournamentOpen = false;

				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_CLOSE_WARNING_2"), SystemDialog.AppearanceType.Warning,
										SystemDialog.ButtonType.Ok, ( _dialog, result ) =>
				{
					isPushButton = false;

					GameStateManager.GotoScene(GameScene.Top, false);
				},
				0.0f);

				return true;
			}
			isPushButton = false;
			return false;
		}

		mRealtimeMatchScene.InfoDesc.roomSessionId = messageSpecific.Response.room_session_id;
		mRealtimeMatchScene.InfoDesc.isRoomOwner = true;
		mRealtimeMatchScene.InfoDesc.roomKey = string.Empty;

		if (1 == messageSpecific.Response.rtcoin_upper_limit_flag)
		{
			DialogManager dialog = DialogManager.Instance;
			// The notice is formatted with the coin possession limit constant, and the room panel
			// opens only after OK.
			dialog.CallAppliDialog(string.Format(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_9"),DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT").intValue), 
									SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
									(_dialog, result) =>
				{
					mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Room);
					isPushButton = false;
				},
				0.0f);
		}
		else
		{
			mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Room);
			isPushButton = false;
		}

		return true;
	}

	/// <summary>
	/// オンライン対戦申し込みの返却パラメータ
	/// </summary>
	/// <param name="message">
	/// A <see cref="Network.Message"/>
	/// </param>
	/// <returns>
	/// A <see cref="System.Boolean"/>
	/// False リトライ後、通信前処理キャンセル(次の処理も中断)
	/// </returns>
	private bool callbackEnterRealtimeMatchRoom(Network.Message message)
	{
		// Reply to the enter request. A duplicate entry by the same owner switches to creating a
		// new room; the not-enough-items and service-unavailable failures mirror the create reply
		// with their own texts. On success the room panel opens only while the room is Matching.
		// Any other state sends a fresh quick-match query, so the flow loops through
		// callbackGetRealtimeQuickMatchInfo until a Matching room is found, no room exists, or a
		// request fails.
		var messageSpecific = (MessageEnterRealtimeMatchRoom)message;

		if (!message.IsSuccess)
		{
			//Bet用アイテムが足りない場合
			if (messageSpecific.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorNotEnoughItemsToBet)
			{
				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_JOIN_TOURNAMENT_WARNING_MESSAGE_6"), SystemDialog.AppearanceType.Warning,
										SystemDialog.ButtonType.Ok, ( _dialog, result ) =>
				{
					isPushButton = false;
				},
				0.0f);

				return true;
			}
			//重複する登録
			else if (messageSpecific.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorDuplicateEntryByIdenticalOwner)
			{
				createRealtimeMatchRoom();
				return true;
			}
			//リアルタイムマッチシステムから提供終了の通知(不正行為検知の中断扱い)
			else if (messageSpecific.ResultCode == MessageEnterRealtimeMatchRoom.Result.ErrorRealtimeMatchServiceUnavailable)
			{
				RealtimeMatchScene.isTournamentOpen = false;

				DialogManager dialog = DialogManager.Instance;
				dialog.CallAppliDialog(TextDataManager.Change("C_REALTIME_MATCH_CLOSE_WARNING_3"), SystemDialog.AppearanceType.Warning,
										SystemDialog.ButtonType.Ok, ( _dialog, result ) =>
				{
					isPushButton = false;
					GameStateManager.GotoScene(GameScene.Top, false);
				},
				0.0f);

				return true;
			}

			isPushButton = false;
			return false;
		}

		if( messageSpecific.Response.room_state == RealtimeMatchRoomState.Matching )	//マッチング中
		{
			mRealtimeMatchScene.InfoDesc.roomSessionId = messageSpecific.Response.room_session_id;
			// The team count comes from the room's tournament type; when the conversion returns 0,
			// the room panel is not opened.
			mRealtimeMatchScene.InfoDesc.teamCount = RealtimeMatchScene.ConvTournamentType2TeamCount( messageSpecific.Response.tournament_type );
			mRealtimeMatchScene.InfoDesc.isRoomOwner = false;
			mRealtimeMatchScene.InfoDesc.roomKey = string.Empty;
			mRealtimeMatchScene.InfoDesc.regulationType = RegulationType.QuickMatch;
			
			if( mRealtimeMatchScene.InfoDesc.teamCount != 0 )
			{
				if(1 == messageSpecific.Response.rtcoin_upper_limit_flag)
				{
					DialogManager dialog = DialogManager.Instance;
					dialog.CallAppliDialog(string.Format(TextDataManager.Change("C_REALTIME_MATCH_BET_ITEM_WARNING_MESSAGE_9"),DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT").intValue), 
											SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok,
											(_dialog, result) =>
											{
												mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Room);
											},
											0.0f);
				}
				else
				{
					mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Room);
				}
			}
			
			// Cleared here in both the notice and direct cases, before any coin limit notice is
			// closed, unlike the create reply.
			isPushButton = false;
		}
		else
		{
			// The room is no longer matching; isPushButton stays set while the quick-match query
			// is repeated.
			new MessageGetRealtimeQuickMatchInfo(callbackGetRealtimeQuickMatchInfo).Send();
		}

		return true;

	}
	#endregion

	#region ClickBottomButton
	/// <summary>
	/// Setting IDOL means the intro does not replay when this panel is set up again.
	/// </summary>
	public void OnClickBack()
	{
		if ( isPushButton )
			return;

		isPushButton = true;

		effectStatus = EffectStatus.IDOL;
		GameStateManager.GotoScene(GameScene.Top, false);

		isPushButton = false;
	}
	#endregion
	#region ClickDefault
	/// <summary>
	/// リアルタイム部屋作成のラベルボタンを押した場合.
	/// </summary>
	public void OnClickCreateTournament()
	{
		// Acts only while the tournament is open: it opens the regulation panel and ends the intro
		// state, so coming back shows the menu directly.
		if ( isPushButton )
			return;

		if(RealtimeMatchScene.isTournamentOpen )
		{
			isPushButton = true;

			effectStatus = EffectStatus.IDOL;
			mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_Regulation);

			isPushButton = false;
		}
	}

	/// <summary>
	/// リアルタイム部屋の参加(部屋IDの入力)ラベルボタンを押した場合.
	/// </summary>
	public void OnClickJoinTournament()
	{
		// Same pattern as the create button, but opens the room key input panel.
		if ( isPushButton )
			return;

		if(RealtimeMatchScene.isTournamentOpen )
		{
			isPushButton = true;

			effectStatus = EffectStatus.IDOL;
			mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_KeyInput);

			isPushButton = false;
		}
	}

	/// <summary>
	/// リアルタイムクイックマッチラベルボタンを押した場合.
	/// </summary>
	public void OnClickQuickMatch()
	{
		// Starts the quick-match chain; isPushButton stays set until one of the network or dialog
		// callbacks clears it.
		if ( isPushButton )
			return;

		if(RealtimeMatchScene.isTournamentOpen )
		{
			isPushButton = true;

			effectStatus = EffectStatus.IDOL;
			new MessageGetRealtimeQuickMatchInfo(callbackGetRealtimeQuickMatchInfo).Send();
		}
	}

	/// <summary>
	/// リアルタイム対戦システムのHowToを押した場合.
	/// </summary>
	public void OnClickHelp()
	{
		// Does nothing while the web view is already open.
		if ( isPushButton )
			return;

		if(newsView.IsOpen())
			return;


		isPushButton = true;

		effectStatus = EffectStatus.IDOL;

		// Pending state takes priority; on test servers the stage flag chooses between the stage
		// and dev pages; otherwise the default page is used.
		string url = HELP_TOURNAMENT_URL;

		if (GameStateManager.IsPending)
		{
			url = HELP_TOURNAMENT_URL_PRE;
		}
		else if (Network.NetworkDefine.IS_TEST_SERVER)
		{
			url = Network.NetworkDefine.IS_STAGE_SERVER ? HELP_TOURNAMENT_URL_STA : HELP_TOURNAMENT_URL_DEV;
		}

		newsView.Open(url);

		isPushButton = false;
	}

	/// <summary>
	/// リアルタイム対戦キャンペーン情報を押した場合.
	/// </summary>
	public void OnClickCampaign()
	{
		if ( isPushButton )
			return;

		if(newsView.IsOpen())
			return;


		isPushButton = true;

		effectStatus = EffectStatus.IDOL;

		// Chosen with the same order of checks as OnClickHelp.
		string url = CAMPAIGN_INFORMATION_URL;

		if (GameStateManager.IsPending)
		{
			url = CAMPAIGN_INFORMATION_URL_PRE;
		}
		else if (Network.NetworkDefine.IS_TEST_SERVER)
		{
			url = Network.NetworkDefine.IS_STAGE_SERVER ? CAMPAIGN_INFORMATION_URL_STA : CAMPAIGN_INFORMATION_URL_DEV;
		}

		newsView.Open(url);

		isPushButton = false;
	}

	/// <summary>
	/// リアルタイム交換所ラベルボタンを押した場合.
	/// </summary>
	public void OnClickExchange()
	{
		// Unlike the create, join and quick-match buttons, this works whether or not the
		// tournament is open.
		if ( isPushButton )
			return;

		isPushButton = true;

		effectStatus = EffectStatus.IDOL;
		GameStateManager.GotoScene(GameScene.Exchange, false);

		isPushButton = false;
	}

	/// <summary>
	/// リアルタイムチーム設定ラベルボタンを押した場合.
	/// </summary>
	public void OnClickTeamSignUp()
	{
		// Unlike the other buttons, this leaves effectStatus unchanged.
		if ( isPushButton )
			return;

		if( newsView.IsOpen() )
			return;

		isPushButton = true;

		// These are global GameStateManager flags, and they stay set after this panel is gone.
		GameStateManager.ClearTournamentRegulation();
		GameStateManager.IsRealtimeMatchDeck = true;
		GameStateManager.IsRealtimeMatchDeckRegulationCheck = true;
		GameStateManager.IsRealtimeMatchDeckShowRemainTime = false;
		GameStateManager.IsRealtimeMatchTeamEdit = false;
		GameStateManager.LoadLevelAndEffect( "Blank" );

		isPushButton = false;
	}
	#endregion
}
