/*
 * Lists the owned footballers in three groups (starting lineup, bench, reserves) and starts a
 * training minigame for the one the user taps. A tap either opens the information window or runs a
 * chain of steps. First comes the training-point check, then a transaction request, then a start
 * request that is sent only after the transaction succeeds, and finally the minigame scene loads
 * with the values MinigameMain reads. The isBusy flag blocks further taps while a request, the
 * information window or the challenge-mission clear effect is open. When the user comes back from
 * the minigame, Start shows the last result taken from the scene delivery data and may play the
 * mission clear effect.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 個人トレーニング画面
/// 選手を一覧にして、選んだ選手でミニゲームを始める
/// </summary>
public class SelfTrainingScene : MonoBehaviour
{
	/// <summary>経験値の係数（キャンペーン中は上がる）</summary>
	public static int trainingVal = 0;

	/// <summary>ミニゲームのシーン名</summary>
	public const string MINIGAME_SCENE = "Minigame";

	public SelfTrainingMemberList			memberList;
	public PlayerInformationWindow			playerInfoWindowPrefab;
	public Label							resultLabel;		// 前回の結果

	private PlayerInformationWindow			playerInfoWindow;
	private GameObject						infoAvatar;
	private Tutorial2Scene					objectT2scene;
	/// <summary>
	/// Set while a request chain, the information window or the mission clear effect is running,
	/// and cleared in their callbacks. OnClickPanel ignores every tap while it is true.
	/// </summary>
	private bool							isBusy;

	/// <summary>
	/// ゲーム開始・終了時に状態を消す
	/// </summary>
	public static void Clean()
	{
		// Zero makes the next Start read the coefficient from constant data again.
		trainingVal = 0;
	}

	void Awake()
	{
		GameStateManager.SetUseFullScreen(false);
		// The training master is loaded only when it is empty, and OnDestroy resets it, so each
		// visit to this screen starts from a fresh load.
		if (IndividualTrainingDataManager.Count == 0) {
			IndividualTrainingDataManager.Instance.Load();
		}
	}

	void OnDestroy()
	{
		if (IndividualTrainingDataManager.IsExistInstance) IndividualTrainingDataManager.Instance.Reset();
	}

	void Start()
	{
		// The field is static and survives scene loads. The constant is therefore read only on the
		// first entry or after Clean.
		if (trainingVal == 0)
		{
			trainingVal = GameConstantDataManager.Get("SELF_TRANING_COEFFICIENT_POINT").intValue;
		}

		// ミニゲームから戻った時の結果
		MinigameResult result = GameStateManager.SceneDeliveryData as MinigameResult;
		if (result != null)
		{
			// Cleared so that a later entry into this scene does not show the same result again.
			GameStateManager.SceneDeliveryData = null;
			if (resultLabel != null && result.ownedData != null)
			{
				resultLabel.Text = string.Format("{0} EXP+{1}", result.ownedData.commonData.name, result.getExp);
			}
		}

		// The list is built before the mission clear effect starts, so the effect plays over a
		// filled list.
		UpdateMemberList();

		// The mission clear effect is tried only after returning from the minigame. A normal entry
		// starts the first-visit guidance instead.
		if (result != null)
		{
			// ミニゲームの保存でクリアしたチャレンジミッション
			StartT2MissionClear();
		}
		else
		{
			GuidanceManager.StartGuidanceStateEasy(GuidanceState.SELF_TRAINING_FIRST_DIALOG, true, null);
		}
	}

	/// <summary>
	/// チャレンジミッションのクリア演出と報酬を出す
	/// </summary>
	void StartT2MissionClear()
	{
		UserData user = GameStateManager.UserData.Value;
		// Proceeds only when the user data exists, tutorial2 progress is exactly 1 and its clear
		// check passes.
		if (user == null || user.tutorial2.progress != 1 || !user.tutorial2.IsClear()) return;

		Instantiate(Resources.Load(Tutorial2Scene.PREFAB_PATH));
		// Looks up the Tutorial2Scene component by type, which is expected to be the instance just
		// created from the prefab.
		objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
		if (objectT2scene != null)
		{
			isBusy = true;
			objectT2scene.StartClearActionWithClearBits(user.tutorial2.clear_status, CallbackTutorial2, false);
			// The clear bits have already been passed to the effect, so resetting them here keeps
			// the same missions from being celebrated again.
			user.tutorial2.InitializeClearStatus();
		}
	}

	/// <summary>
	/// Runs when the clear effect ends. It removes the effect object and releases the tap lock; the
	/// result value is not used.
	/// </summary>
	void CallbackTutorial2(int _result)
	{
		if (objectT2scene != null)
		{
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
		}
		isBusy = false;
	}

	/// <summary>
	/// スタメン、控え、リザーブの順に選手を並べる
	/// </summary>
	void UpdateMemberList()
	{
		// With no list component nothing is drawn. The owned-player check below runs only after
		// ResetAll, so a missing dictionary leaves the list empty.
		if (memberList == null) return;
		memberList.ResetAll();

		Dictionary<long, OwnedFootballerData> owned = GameStateManager.OwnedFootballerData.Value;
		TeamData team = GameStateManager.TeamData.Value;
		if (owned == null) return;

		// Tracks IDs already placed so a player appears only once. For example, a keeper who is
		// also in subPlayers shows only under the starting lineup.
		List<long> listed = new List<long>();
		int index = 0;

		// Without team data there are no starting or bench headers, and every owned player goes
		// under reserves.
		if (team != null)
		{
			memberList.AddStartingLineupsLabel();
			List<long> starting = new List<long>(team.fieldPlayers);
			// The keeper is inserted first, so list index 0 is the keeper and the field players
			// follow in team order.
			starting.Insert(0, team.goalKeeper);
			foreach (long id in starting)
			{
				// An ID of 0 marks an empty slot. IDs that are not owned are skipped without using
				// up an index.
				if (id != 0 && owned.ContainsKey(id) && !listed.Contains(id))
				{
					memberList.AddPlayer(index++, id, owned[id]);
					listed.Add(id);
				}
			}

			memberList.AddSubLabel();
			foreach (long id in team.subPlayers)
			{
				if (id != 0 && owned.ContainsKey(id) && !listed.Contains(id))
				{
					memberList.AddPlayer(index++, id, owned[id]);
					listed.Add(id);
				}
			}
		}

		memberList.AddReservesLabel();
		// Reserves are everyone not listed yet, in the dictionary's enumeration order.
		foreach (KeyValuePair<long, OwnedFootballerData> pair in owned)
		{
			if (!listed.Contains(pair.Key))
			{
				memberList.AddPlayer(index++, pair.Key, pair.Value);
				listed.Add(pair.Key);
			}
		}
	}

	/// <summary>
	/// 選手の項目が押された
	/// </summary>
	/// <param name="_index">一覧の位置</param>
	/// <param name="_id">所有選手ID</param>
	/// <param name="info">true:情報ボタン false:トレーニング開始</param>
	public void OnClickPanel(int _index, long _id, bool info)
	{
		// Also blocks info taps, so only one window or request runs at a time.
		if (isBusy) return;

		Dictionary<long, OwnedFootballerData> owned = GameStateManager.OwnedFootballerData.Value;
		if (owned == null || !owned.ContainsKey(_id)) return;
		OwnedFootballerData data = owned[_id];

		if (info)
		{
			ShowPlayerInfo(data);
			return;
		}

		// The player's level selects the highest training row available to it. If no row
		// qualifies, the tap does nothing.
		IndividualTrainingData training = GetTrainingData(data.level);
		if (training == null) return;

		// トレーニングポイントの確認
		if (!CostProcess.StartProcess(CostProcess.CostType.Training, training.training_point, true))
		{
			return;
		}

		// The lock is set only after the cost check passes, so a refused cost leaves the list
		// usable.
		isBusy = true;
		MessageMiniGameTransactionState.SendParameter transaction = new MessageMiniGameTransactionState.SendParameter();
		// The owned ID is narrowed to int for the request.
		transaction.user_footballer_id = (int)_id;
		// The request parameters are also kept on MinigameMain.
		MinigameMain.SendParameterTransaction = transaction;

		// The callback returns false on failure and clears isBusy. On success it goes on to the
		// start request while isBusy stays set.
		new MessageMiniGameTransactionState((Network.Message message) => {
			MessageMiniGameTransactionState res = (MessageMiniGameTransactionState)message;
			if (!message.IsSuccess)
			{
				isBusy = false;
				return false;
			}
			StartMinigame(res.TransactionId, data, training);
			return true;
		}, transaction).Send();
	}

	/// <summary>
	/// ミニゲームを開始する
	/// </summary>
	void StartMinigame(string transactionId, OwnedFootballerData data, IndividualTrainingData training)
	{
		MessageMiniGameStartState.SendParameter start = new MessageMiniGameStartState.SendParameter();
		start.transaction_id = transactionId;
		start.game_point = training.game_point;
		start.training_point = training.training_point;
		MinigameMain.SendParameterStart = start;

		new MessageMiniGameStartState((Network.Message message) => {
			// The lock is released whether the start request succeeds or fails.
			isBusy = false;
			if (!message.IsSuccess) return false;

			MinigameMain.TransactionId = transactionId;
			MinigameMain.PlayerId = (int)data.id;
			MinigameMain.PlayerLevel = data.level;
			MinigameMain.Player = data;
			MinigameMain.TrainingData = training;
			MinigameMain.CurExp = data.level_experience;
			// The experience needed comes from the player's current level data, alongside the
			// current level experience above.
			MinigameMain.NextExp = data.levelData.experience;
			MinigameMain.CoefficientExp = trainingVal;
			// The experience multiplier starts at 1, while the campaign coefficient is passed
			// separately through CoefficientExp.
			MinigameMain.ExpUp = 1;

			GameStateManager.LoadLevelAndEffect(MINIGAME_SCENE);
			return true;
		}, start).Send();
	}

	/// <summary>
	/// 選手のレベルで受けられる一番上のトレーニング
	/// </summary>
	IndividualTrainingData GetTrainingData(int level)
	{
		// Keeps the row with the largest footballer_level that does not exceed the given level.
		// For example, with rows at 1, 10 and 20, a level-15 player gets the level-10 row. A level
		// below every row gives null.
		IndividualTrainingData ret = null;
		foreach (IndividualTrainingData d in DataBase.ManagerBase<IndividualTrainingDataManager, IndividualTrainingData>.AllData)
		{
			if (d.footballer_level <= level && (ret == null || ret.footballer_level < d.footballer_level))
			{
				ret = d;
			}
		}
		return ret;
	}

	/// <summary>
	/// 選手情報ウィンドウ（能力の割り振りもここから）
	/// </summary>
	void ShowPlayerInfo(OwnedFootballerData data)
	{
		// Without a prefab no window opens and the lock is not set.
		if (playerInfoWindowPrefab == null) return;
		isBusy = true;
		playerInfoWindow = Instantiate(playerInfoWindowPrefab) as PlayerInformationWindow;
		// The avatar is created with this component passed in, and it is destroyed in the close
		// callback below.
		PlayerAvatar.AvatarController avatar = PlayerListScene.CreatePlayerData(data, this);
		infoAvatar = (avatar != null) ? avatar.gameObject : null;
		// The close callback destroys the avatar, releases the lock and rebuilds the list, so stat
		// changes made in the window show on return.
		playerInfoWindow.UpdateTheInformation(infoAvatar, false, delegate(int _result) {
			if (infoAvatar != null) Destroy(infoAvatar);
			infoAvatar = null;
			playerInfoWindow = null;
			isBusy = false;
			UpdateMemberList();
		});
	}
}
