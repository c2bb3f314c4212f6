/*
 * Sends the gacha network requests (history fetch, single draw, eleven-draw and mixer draw) and
 * turns each server reply into shared client state. Each send method stores the group data and the
 * completion callback in fields. The matching reply handler then updates GameStateManager data and
 * the scene, caches the three history dictionaries and invokes the stored callback. Each send
 * overwrites those fields, so overlapping requests share one group and one callback. On failure
 * the handlers refresh user data through the scene, and they may show an error dialog whose OK
 * button reloads the Gachapon scene.
 */
using System.Collections.Generic;
using Network;

public class GachaMessenger
{
	/// <summary>
	/// Scene that receives results, user-data refresh requests and the isPushButton reset. It is
	/// set once in the constructor.
	/// </summary>
	private GachaScene mGachaScene;

	// お役立ち情報用
	private Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> mGachaHistories = null;

	// ガチャキャンペーン用
	private Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> mGachaCampaignHistories = null;

	// ガチャ結果用
	private Dictionary<int, MessageGetGachaPlayHistories.GachaAwardsHistory> mGachaAwardsHistories = null;

	// ガチャの抽選グループデータ
	private GachaGroupData mGachaGroupData = null;

	// 獲得したガチャ選手No
	private int mSelectedPlayerNo = 0;

	// 獲得キャンペーンID
	private int mGetAwardItemGroupID = 0;

	// 結果コード
	private MessagePlayGacha.Status mResultCode = 0;

	// 取得後の処理
	public delegate void OnMessageCompletedCallback(Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> gachaHistories);
	/// <summary>
	/// Stored by each send method and invoked directly by its reply handler with no null check, so
	/// callers must pass a non-null callback.
	/// </summary>
	OnMessageCompletedCallback mMessageOnCompletedCallback;

	public GachaMessenger(GachaScene gachaScene)
	{
		this.mGachaScene = gachaScene;
	}

	/// <summary>
	/// These getters return null before any successful reply, and also after
	/// sendGetGachaPlayHistories clears the caches until its reply arrives.
	/// </summary>
	public Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> getGachaHistories()
	{
		return this.mGachaHistories;
	}

	public Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> getGachaCampaignsHistories()
	{
		return this.mGachaCampaignHistories;
	}

	public Dictionary<int, MessageGetGachaPlayHistories.GachaAwardsHistory> getGachaAwardsHistories()
	{
		return this.mGachaAwardsHistories;
	}

	/// <summary>
	/// Holds either an index into the group's player list or a raw footballer id, depending on
	/// GachaScene.CheckInGachaGroupEnabled when the reply is handled. It keeps its earlier value
	/// when no list entry matches.
	/// </summary>
	public int getSelectedPlayerNo()
	{
		return this.mSelectedPlayerNo;
	}

	public int getGachaAwardItemGroupID()
	{
		return this.mGetAwardItemGroupID;
	}

	/// <summary>
	/// Clears the cached histories first, so the getters return null while the request is in
	/// flight. The reply goes to callbackGetGachaPlayHistories.
	/// </summary>
	public void sendGetGachaPlayHistories(OnMessageCompletedCallback callback)
	{
		this.mGachaHistories = null;
		this.mGachaCampaignHistories = null;
		this.mGachaAwardsHistories = null;
		this.mMessageOnCompletedCallback = callback;
		new MessageGetGachaPlayHistories(new Network.Message.Callback(callbackGetGachaPlayHistories)).Send();
	}

	/// <summary>
	/// Returns true only for a successful GetGachaPlayHistories reply. A failed reply asks the
	/// scene to update user data and returns false without calling the completion callback.
	/// </summary>
	private bool callbackGetGachaPlayHistories(Network.Message message)
	{
		if (message.Command == Network.Command.GetGachaPlayHistories)
		{
			MessageGetGachaPlayHistories getHistories = (MessageGetGachaPlayHistories)message;
			if (message.IsSuccess)
			{
				this.mGachaHistories = getHistories.GachaHistories;
				this.mGachaCampaignHistories = getHistories.GachaCampaignHistories;
				this.mGachaAwardsHistories = getHistories.GachaAwardsHistories;
				// 取得後のイベント
				this.mMessageOnCompletedCallback(this.mGachaHistories);
				return true;
			}
			else
			{
				this.mGachaScene.updateUserData();
			}
		}
		return false;
	}

	// ガチャキャンペンの履歴を取得
	public void sendGetGachaPlayCampaignsHistories(OnMessageCompletedCallback callback)
	{
		// Campaign histories arrive in the same reply, so this reuses the plain history request.
		this.sendGetGachaPlayHistories(callback);
	}

	// ガチャ抽選を開始
	//     groupData	: 抽選グループデータ
	//     award_id		: 選んだ特別キャンペーン
	public void sendPlayGacha(GachaGroupData groupData, int award_id, OnMessageCompletedCallback callback)
	{
		// The group is kept because the reply handler needs its id to rebuild the player list.
		this.mGachaGroupData = groupData;
		this.mResultCode = MessagePlayGacha.Status.NONE;
		this.mMessageOnCompletedCallback = callback;

		// 有料ガチャを使用するか
		int kind = 0;
		// kind 1 asks the server for a paid draw and 0 for a free one. The cost sent in both cases
		// is the scene's requestCost.
		if (this.mGachaScene.isUseMyGoldGacha)
		{
			// 有料ガチャ
			kind = 1;
		} else {
			// 無料ガチャ
			kind = 0;
		}

		new MessagePlayGacha(
			new Network.Message.Callback(callbackPlayGacha),
			groupData.id,
			kind,

			this.mGachaScene.requestCost,
			award_id ).Send();
	}

	/// <summary>
	/// If a success reply carries Status.NONE, the success branch is skipped: the button lock is
	/// released, false is returned and the callback is not run. Failures reload user data. A
	/// point-difference or award error then shows a dialog and returns true, and any other failure
	/// returns false.
	/// </summary>
	private bool callbackPlayGacha(Network.Message message)
	{
		// グループ内での抽選
		bool isCheckInGroup = GachaScene.CheckInGachaGroupEnabled;

		if (message.Command == Network.Command.PlayGacha) {
			MessagePlayGacha playGacha = (MessagePlayGacha)message;
			if (message.IsSuccess) {
				// Stores the status in mResultCode and tests it in one step.
				if ((this.mResultCode = playGacha.GachaPcFootballerStatus) != MessagePlayGacha.Status.NONE) {

					GachaData[] playerList = GachaDataManager.MakeList (this.mGachaGroupData.id, false);
					if (isCheckInGroup) {
						for (int i = 0; i < playerList.Length; i ++) {
							// Example: if the won footballer id matches the third list entry,
							// mSelectedPlayerNo becomes 2.
							if (playerList[i].pc_footballer_id == playGacha.GachaPcFootballerId) {
								this.mSelectedPlayerNo = i;
								break;
							}
						}
					} else {
						this.mSelectedPlayerNo = playGacha.GachaPcFootballerId;
					}
					// Only JOINED_TEAM adds the footballer to the owned data and refreshes team
					// data, and only when both the footballer and TeamData are present.
					if (playGacha.GachaPcFootballerStatus == MessagePlayGacha.Status.JOINED_TEAM) {
						// チームに入れる時だけ、所持選手とチーム情報を更新
						OwnedFootballerData footballer = playGacha.OwnedFootballer;
						if (footballer != null && playGacha.TeamData != null) {
							footballer.SetupMyTeam ();
							GameStateManager.OwnedFootballerData.Value.Add (footballer.id, footballer);
							playGacha.TeamData.ParamToWork(false);
							GameStateManager.TeamData.UpdateData (playGacha.TeamData);
						}
					}
					// ユーザ情報の更新
					if( playGacha.MyData != null ) {
						GameStateManager.SetInboxNum( playGacha.MyData.user_box_cnt );
						GameStateManager.SetInvitedNum( playGacha.MyData.friend_invited_count );

						// チュートリアルフラグの状態を見て通信する間にサーバで書き変わっている可能性があるので更新する
						UserData userData = GameStateManager.UserData.Value;
						if( userData != null ) {
							userData.tutorial2.CopyFrom( playGacha.MyData.tutorial2 );
						}
					}
					// setResult runs before the histories are cached and before the completion
					// callback. The award group id is stored only after that callback returns, so
					// the callback still sees the value from the previous draw.
					this.mGachaScene.setResult(this.mResultCode);

					this.mGachaHistories = playGacha.GachaHistories;            // ガチャ履歴
					this.mGachaCampaignHistories = playGacha.GachaCampaignHistories;        // ガチャキャンペン
					this.mGachaAwardsHistories = playGacha.GachaAwardsHistories;        // ガチャ当選履歴
					// 取得後のイベント
					this.mMessageOnCompletedCallback(this.mGachaHistories);
					// 獲得したキャンペーンID
					this.mGetAwardItemGroupID = playGacha.GetAwardItemGroupID;
					return true;
				}
			} else {
				// User data is reloaded before deciding which dialog, if any, to show.
				this.mGachaScene.getUserData();
				if (playGacha.IsNgDiffPoint) {
					this.mGachaScene.isPushButton = false;
					this.diffErrorDialog(playGacha.StatusCode);
					return true;
				} else if (playGacha.IsAwardError) {
					this.mGachaScene.isPushButton = false;
					this.awardErrorDialog(playGacha.StatusCode);
					return true;
				}
			}
			// Reached for a success with status NONE or for an unrecognised failure. It unlocks
			// the scene's button.
			this.mGachaScene.isPushButton = false;
		}
		return false;
	}

	/// <summary>
	/// Same setup as sendPlayGacha, but the request carries no paid/free kind.
	/// </summary>
	public void sendPlayGachaEleven (GachaGroupData groupData, int award_id, OnMessageCompletedCallback callback)
	{
		this.mGachaGroupData = groupData;
		this.mResultCode = MessagePlayGacha.Status.NONE;
		this.mMessageOnCompletedCallback = callback;

		new MessagePlayGachaEleven (
			new Network.Message.Callback (callbackPlayGachaEleven),
			groupData.id, this.mGachaScene.requestCost, award_id).Send ();
	}

	/// <summary>
	/// Unlike the single draw, any successful reply ends in the completion callback, even when no
	/// entry has a result.
	/// </summary>
	private bool callbackPlayGachaEleven (Network.Message message)
	{
		// グループ内での抽選
		bool isCheckInGroup = GachaScene.CheckInGachaGroupEnabled;

		if (message.Command == Network.Command.PlayGachaEleven)
		{
			MessagePlayGachaEleven playGachaEleven = (MessagePlayGachaEleven)message;
			if (message.IsSuccess) {

				List<GachaScene.ElevenResultData> results = new List<GachaScene.ElevenResultData>();

				int i = 0;
				int j = 0;
				// Each entry with a non-zero gacha_result becomes an ElevenResultData, and entries
				// with result 0 are skipped. So the result list can be shorter than the reply, and
				// mSelectedPlayerNo ends with the last kept entry's value.
				for (i = 0; i < playGachaEleven.ElevenDataList.Count; i++) {
					GachaScene.ElevenResultData elevenResultData = new GachaScene.ElevenResultData ();
					MessagePlayGachaEleven.ElevenData data = playGachaEleven.ElevenDataList [i];
					// The index lookup uses the list merged from the eleven-gacha's high and low
					// groups, not the group's own list.
					GachaElevensData gachaElevesData = GachaElevensDataManager.GetGachaElevensData(this.mGachaGroupData.gacha_eleven_id);
					GachaData[] tmp_playerList = GachaDataManager.MakeList2(gachaElevesData.gacha_group_id_high, gachaElevesData.gacha_group_id_low, false);
					if (data.gacha_result != 0) {
						if (isCheckInGroup) {
							// When no footballer id matches, mSelectedPlayerNo keeps its earlier
							// value.
							for (j = 0; j < tmp_playerList.Length; j++) {
								if (tmp_playerList[j].pc_footballer_id == data.pc_footballer_id) {
									this.mSelectedPlayerNo = j;
									elevenResultData.SelectedPlayerNo = j;
									break;
								}
							}
						} else {
							this.mSelectedPlayerNo = elevenResultData.SelectedPlayerNo = data.pc_footballer_id;
						}
						// A result of 1 is the only value for which this handler adds the
						// footballer and updates the team.
						if (data.gacha_result == 1) {
							// チームに入れる時だけ、所持選手とチーム情報を更新
							OwnedFootballerData footballer = data.user_footballer;
							if (footballer != null && playGachaEleven.TeamData != null) {
								footballer.SetupMyTeam ();
								GameStateManager.OwnedFootballerData.Value.Add (footballer.id, footballer);
								playGachaEleven.TeamData.ParamToWork(false);
								GameStateManager.TeamData.UpdateData (playGachaEleven.TeamData);
							}
						}

						elevenResultData.gacha_result = data.gacha_result;
						results.Add (elevenResultData);
					}
				}

				// Replaces any earlier results held in GachaScene's static list.
				GachaScene.ElevenResultDataList = results;

				// ユーザ情報の更新
				if( playGachaEleven.MyData != null ) {
					GameStateManager.SetInboxNum( playGachaEleven.MyData.user_box_cnt );
					GameStateManager.SetInvitedNum( playGachaEleven.MyData.friend_invited_count );

					// チュートリアルフラグの状態を見て通信する間にサーバで書き変わっている可能性があるので更新する
					UserData userData = GameStateManager.UserData.Value;
					if( userData != null ) {
						userData.tutorial2.CopyFrom( playGachaEleven.MyData.tutorial2 );
					}
				}

				// 獲得したキャンペーンID
				this.mGetAwardItemGroupID = playGachaEleven.GetAwardItemGroupID;

				// Here the award id is already set before the completion callback runs, unlike in
				// the single draw.
				this.mGachaHistories = playGachaEleven.GachaHistories;            // ガチャ履歴
				this.mGachaCampaignHistories = playGachaEleven.GachaCampaignHistories;        // ガチャキャンペン
				this.mGachaAwardsHistories = playGachaEleven.GachaAwardsHistories;        // ガチャ当選履歴
				// 取得後のイベント
				this.mMessageOnCompletedCallback (this.mGachaHistories);
				return true;
			} else {
				this.mGachaScene.getUserData ();
				if (playGachaEleven.IsNgDiffPoint) {
					this.mGachaScene.isPushButton = false;
					this.diffErrorDialog (playGachaEleven.StatusCode);
					return true;
				} else if (playGachaEleven.IsAwardError) {
					this.mGachaScene.isPushButton = false;
					this.awardErrorDialog (playGachaEleven.StatusCode);
					return true;
				}
			}
			this.mGachaScene.isPushButton = false;
		} 
		return false;
	}

	/// <summary>
	/// A mixer draw spends the given owned footballers. On success it sends a second request,
	/// MessageGetUserTeam, and the completion callback runs only after that reply succeeds.
	/// </summary>
	public void sendPlayMixerGacha(GachaGroupData groupData, MessagePlayMixerGacha.MaterialFootballer[] footballers, int award_id, OnMessageCompletedCallback callback)
	{
		this.mGachaGroupData = groupData;
		this.mResultCode = MessagePlayGacha.Status.NONE;
		this.mMessageOnCompletedCallback = callback;

		// 抽選結果取得コールバック
		Message.Callback playMixerGachaCallback = (Message message) => {
			MessagePlayMixerGacha playGacha = (MessagePlayMixerGacha)message;

			if(playGacha.IsSuccess)
			{
				// No single footballer is added here, because team and owned players are reloaded
				// in full by the follow-up request.
				if ((this.mResultCode = playGacha.GachaPcFootballerStatus) != MessagePlayGacha.Status.NONE)
				{
					// グループ内での抽選
					if (GachaScene.CheckInGachaGroupEnabled) {
						GachaData[] playerList = GachaDataManager.MakeList (this.mGachaGroupData.id, false);
						for (int i = 0; i < playerList.Length; i++) {
							if (playerList [i].pc_footballer_id == playGacha.GachaPcFootballerId) {
								this.mSelectedPlayerNo = i;
								break;
							}
						}
					} else {
						this.mSelectedPlayerNo = playGacha.GachaPcFootballerId;
					}
					
					// ユーザ情報の更新
					if( playGacha.MyData != null ) {
						GameStateManager.SetInboxNum( playGacha.MyData.user_box_cnt );
						GameStateManager.SetInvitedNum( playGacha.MyData.friend_invited_count );

						// チュートリアルフラグの状態を見て通信する間にサーバで書き変わっている可能性があるので更新する
						UserData userData = GameStateManager.UserData.Value;
						if( userData != null ) {
							userData.tutorial2.CopyFrom( playGacha.MyData.tutorial2 );
						}
					}
					
					this.mGachaHistories = playGacha.GachaHistories;            // ガチャ履歴
					this.mGachaCampaignHistories = playGacha.GachaCampaignHistories;        // ガチャキャンペン
					this.mGachaAwardsHistories = playGacha.GachaAwardsHistories;        // ガチャ当選履歴
					// 獲得したキャンペーンID
					this.mGetAwardItemGroupID = playGacha.GetAwardItemGroupID;
					
					// 結果を表示
					this.mGachaScene.setResult(this.mResultCode);
					
					// チーム情報を取得
					new Network.MessageGetUserTeam (
						new Network.Message.Callback((Message message2) => {
							// If the team fetch fails, false is returned and the completion
							// callback is never invoked for this draw.
							if(message2.IsSuccess)
							{
								Network.MessageGetUserTeam mes = (Network.MessageGetUserTeam)message2;
								GameStateManager.TeamData.UpdateData (mes.TeamData);
								GameStateManager.OwnedFootballerData.UpdateData (mes.OwnedFootballers);
								this.mMessageOnCompletedCallback(this.mGachaHistories);
								return true;
							}
							return false;
						}), null
					).Send();
					// Returns true as soon as the follow-up is sent, before team data has been
					// updated.
					return true;
				}
			}
			else {
				this.mGachaScene.getUserData();
				// Mixer failures pick the diff dialog through IsPlayableError rather than
				// IsNgDiffPoint. That dialog also handles the same-players code.
				if (playGacha.IsPlayableError) {
					this.mGachaScene.isPushButton = false;
					this.diffErrorDialog(playGacha.StatusCode);
					return true;
				}
				else if (playGacha.IsAwardError) {
					this.mGachaScene.isPushButton = false;
					this.awardErrorDialog(playGacha.StatusCode);
					return true;
				}
				
			}
			this.mGachaScene.isPushButton = false;
			return false;
		};

		// ガチャ抽選を開始(お手持ち選手)
		new MessagePlayMixerGacha(new Network.Message.Callback(playMixerGachaCallback), groupData.id, footballers, award_id).Send ();
	}

	// エラーダイアログ
	private void diffErrorDialog(StatusCode statusCode)
	{
		// Maps the status code to a text key, and unknown codes fall back to the BFB-point
		// message. Only the mixer same-players error keeps the user on the current screen; every
		// other case reloads the Gachapon scene after OK.
		bool isGotoTop = true;
		string errorMes = "C_GACHA_ERROR_DIFF_BFB_POINT";
		if (statusCode == Network.StatusCode.GACHA_NG_DIFF_FRIEND_POINT) {
			errorMes = "C_GACHA_ERROR_DIFF_FRIEND_POINT";
		} else if (statusCode == Network.StatusCode.GACHA_NG_DIFF_CLUB_MOMEY) {
			errorMes = "C_GACHA_ERROR_DIFF_CLUB_MONEY";
		} else if (statusCode == Network.StatusCode.GACHA_NG_DIFF_BFB_POINT) {
			errorMes = "C_GACHA_ERROR_DIFF_BFB_POINT";
		} else if (statusCode == Network.StatusCode.GACHA_NG_MIXER_SAME_PLAYERS) {
			errorMes = "C_GACHA_MIXER_ERROR_SAME_PLAYERS";
			isGotoTop = false;
		}
		DialogManager.Instance.CallAppliDialog (
			TextDataManager.Change (errorMes),
			SystemDialog.AppearanceType.Warning,
			SystemDialog.ButtonType.Ok,
			(Dialog dialog, int result) => {
				if(isGotoTop){
					GameStateManager.GotoScene (GameScene.Gachapon, true);
				}
			});
	}
	
	// エラーダイアログ
	private void awardErrorDialog(StatusCode statusCode)
	{
		// Award-not-found is the default key, so any code other than out-of-period shows it.
		// isGotoTop is never cleared, so OK always reloads the Gachapon scene.
		bool isGotoTop = true;
		string errorMes = "C_GACHA_ERROR_AWARD_NOT_FOUND";
		if (statusCode == Network.StatusCode.GACHA_AWARD_NOT_FOUND) {
			errorMes = "C_GACHA_ERROR_AWARD_NOT_FOUND";
		} else if (statusCode == Network.StatusCode.GACHA_AWARD_OUT_OF_PERIOD) {
			errorMes = "C_GACHA_ERROR_AWARD_OUT_OF_PERIOD";
		}
		DialogManager.Instance.CallAppliDialog (
			TextDataManager.Change (errorMes),
			SystemDialog.AppearanceType.Warning,
			SystemDialog.ButtonType.Ok,
			(Dialog dialog, int result) => {
				if(isGotoTop){
					GameStateManager.GotoScene (GameScene.Gachapon, true);
				}
			});
	}
}
