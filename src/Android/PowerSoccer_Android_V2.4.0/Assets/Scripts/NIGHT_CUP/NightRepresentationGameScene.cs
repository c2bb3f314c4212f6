/*
 * Runs the night cup representative match scene. When a match has just finished, Awake hides the
 * panels and opens the match result screen. Start waits while isOpenResult is true, then shows the
 * panels and asks for night cup info; that reply may show the unviewed previous cup's award and
 * requests the current cup's ranking. isPushButton starts true, so the sign-up and match buttons
 * stay locked until the info reply finds no current cup or the ranking reply arrives. Each of
 * those buttons sets it again, so repeat taps do nothing while its request or scene load runs.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// ナイト代表戦シーン
/// </summary>
public class NightRepresentationGameScene : MonoBehaviour
{
	public UIPanelManager	panelManager;				// パネルマネージャー
	public GameResultScreen	resultPrefab = null;		// リザルト画面プレハブ
	public bool				isOpenResult = false;		// リザルトが開かれている最中
	public Label			LabelCupName = null;		// 開催中のナイトカップ名
	public ScrollList		ListRank = null;			// 順位一覧 (NightCupRecordListGenerator)
	public GameObject		theGame = null;				// 試合プレハブ
	public NightAwardWindow	awardWindow = null;			// 終了したナイトカップの結果 (賞品)
	public Label			LabelResultRank = null;		// 終了したナイトカップの順位

	private int				currentScheduleID = 0;		// 開催中のナイトカップのスケジュールID
	private int				resultScheduleID = 0;		// 結果を表示中のナイトカップのスケジュールID
	private OpponentData	opponent = null;			// 対戦相手
	private bool			isPushButton = true;

	void Awake()
	{
		GameStateManager.SetUseFullScreen(false);

		// 試合後のリザルト表示
		if (GameResult.isGameFinished)
		{
			// Start waits a frame at a time while this is true, so the panels and the night cup
			// request are held back until it is cleared.
			isOpenResult = true;
			if (panelManager != null)
			{
				GameStateManager.DeactivateChildren(panelManager.gameObject, false);
				panelManager.gameObject.SetActiveRecursively(false);
			}
			if (resultPrefab != null)
			{
				Instantiate(resultPrefab);
			}
			else
			{
				// With no result prefab there is nothing to wait for, so Start goes on at once.
				isOpenResult = false;
			}
		}
	}

	IEnumerator Start()
	{
		// リザルトを見ているときは待つ
		while (isOpenResult)
		{
			yield return null;
		}

		if (panelManager != null)
		{
			GameStateManager.DeactivateChildren(panelManager.gameObject, true);
			panelManager.gameObject.SetActiveRecursively(true);
			panelManager.BringIn(0);
		}

		// ナイトカップ情報
		new Network.MessageGetNightCupInfo(CallbackGetNightCupInfo).Send();
	}

	/// ナイトカップ情報を受け取ったら、開催中の大会の順位を取得
	private bool CallbackGetNightCupInfo(Network.Message _message)
	{
		if (_message.IsSuccess == false) {
			return false;
		}
		Network.MessageGetNightCupInfo msg = (Network.MessageGetNightCupInfo)_message;
		GameStateManager.NightCupInfo.UpdateData(msg.InfoData);
		// 終了したナイトカップの結果を見ていなければ、順位と賞品を表示する
		NightCupResultInfo previous = msg.InfoData.previous_night_cup_result;
		// Only a previous cup that had a group and whose result is unviewed gives its cup_number
		// here. A value of 0 means no award window, and the close button then does nothing.
		resultScheduleID = (previous.group_number != 0 && previous.result_viewed == false) ? previous.cup_number : 0;
		awardWindow.gameObject.SetActive(resultScheduleID != 0);
		if (resultScheduleID != 0) {
			awardWindow.startChange(resultScheduleID);
			LabelResultRank.Text = string.Format(TextDataManager.Change("C_CUP_VALUE_RANK"), previous.ranking);
		}
		currentScheduleID = msg.InfoData.current_night_cup_schedule_id;
		// With no running cup no ranking is requested, so the buttons unlock here; the match
		// button still refuses while currentScheduleID is 0.
		if (currentScheduleID > 0) {
			NightCupScheduleData schedule = NightCupScheduleDataManager.Get(currentScheduleID);
			if (schedule != null) {
				LabelCupName.Text = schedule.name.Replace("$disp_cup_number", schedule.disp_night_cup_number.ToString());
			}
			new Network.MessageGetNightCupRankUsers(currentScheduleID, CallbackGetNightCupRankUsers).Send();
		}
		else {
			isPushButton = false;
		}
		return true;
	}

	/// 順位一覧を表示
	private bool CallbackGetNightCupRankUsers(Network.Message _message)
	{
		if (_message.IsSuccess == false) {
			return false;
		}
		Network.MessageGetNightCupRankUsers msg = (Network.MessageGetNightCupRankUsers)_message;
		ListRank.GetComponent<NightCupRecordListGenerator>().SetupList(msg.RankingList.ToArray(), currentScheduleID);
		isPushButton = false;
		return true;
	}

	/// 結果の閉じるボタン: 結果を表示済みとしてサーバーに保存する
	public void OnClickResultCloseButton()
	{
		if (resultScheduleID == 0) {
			return;
		}
		// Sent without a callback; the window closes at once rather than after the reply.
		new Network.MessageSaveNightCupResultViewed(resultScheduleID, null).Send();
		resultScheduleID = 0;
		awardWindow.gameObject.SetActive(false);
	}

	/// チーム登録ボタン: 次のナイトカップに出るチームを編成画面で登録する
	public void OnClickTeamSignUpButton()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;
		GameStateManager.IsNightCupDeck = true;
		GameStateManager.LoadLevelAndEffect("Blank");
	}

	/// 試合ボタン: 対戦相手を取得して試合を始める
	public void OnClickMatchButton()
	{
		if (isPushButton || currentScheduleID == 0) {
			return;
		}
		isPushButton = true;
		new Network.MessageGetNightCupMatchOpponent(currentScheduleID, CallbackGetOpponent).Send();
	}

	/// 対戦相手を受け取ったら試合を始める
	private bool CallbackGetOpponent(Network.Message _message)
	{
		if (_message.IsSuccess == false) {
			// 大会に参加していない
			if (((Network.MessageGetNightCupMatchOpponent)_message).IsNotJoinedCup) {
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_CUP_MESSAGE_NOT_ENTRY"), SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, delegate(Dialog dialog, int result) {
					isPushButton = false;
				});
				return true;
			}
			isPushButton = false;
			return false;
		}
		opponent = ((Network.MessageGetNightCupMatchOpponent)_message).Opponent;

		// The schedule comes from the stored night cup info's current result cup_number rather
		// than from currentScheduleID; its regulation sets the match point cost.
		NightCupScheduleData schedule = NightCupScheduleDataManager.GetData(GameStateManager.NightCupInfo.Value.current_night_cup_result.cup_number);
		NightCupRegulationData regulation = NightCupRegulationDataManager.Get(schedule.night_cup_regulation_id);
		GameObject newGame = Instantiate(theGame, Vector3.zero, Quaternion.identity) as GameObject;
		TheGame game = newGame.GetComponent<TheGame>();
		game.gameCost = regulation.match_point_cost;
		game.matchType = TheGame.MatchType.NightRepresentationGame;
		game.isHomeGame = true;
		game.isYaocho = false;
		game.cup_schedule_id = currentScheduleID;

		Team opposingTeam = OpposingTeamManager.InstantiateOpposingTeam(opponent).GetComponent<Team>();
		GameResult.opponentEmblemID = opponent.user.emblem_id;
		GameResult.opponentDomainID = opponent.user.domain_id;
		// The scene leaves through Blank only when the opponent object has a Team component;
		// otherwise the buttons unlock and the created match object stays.
		if (opposingTeam != null) {
			GameStateManager.LoadLevelAndEffect("Blank");
		}
		else {
			isPushButton = false;
		}
		return true;
	}
}
