/*
 * Base component for match cut scenes. On Awake it takes the current chance from this half's
 * FinishPattern array at TheGame.CutSceneIndex and copies its team, outcome and players into
 * public fields; when used directly rather than through a subclass, it also places those six
 * players and hides the rest. The progression coroutines then load the next scene by name. The
 * static flags isGoalScene and isPKScene survive those loads and tell the next Awake and
 * SkipAllScenes what has already happened for the same chance. Without a TheGame, Positioning,
 * GoToNextScene, SkipAllScenes and Replay do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// カットシーンの基底クラス
// 試合結果(FinishPattern)から登場する選手を選び、シーンの進行(次のシーン、ゴール、PK、FK、スキップ、リプレイ)を管理する
public class CutScene : MonoBehaviour
{
	public enum Progress
	{
		Level0,
		Level1,
		Level2,
		Level3,
	}

	// commentaryTexts のインデックス
	public enum Commentary
	{
		/// <summary>
		/// These values are positions in commentaryTexts, whose 11 slots match 0 through 10.
		/// </summary>
		Initiator			= 0,
		InitiatorOpponent	= 1,
		LastPasserOpponent	= 2,
		DefenseLine			= 3,
		LastPasser			= 4,
		Keeper				= 5,
		OtherAttacker		= 6,
		ShooterOpponent		= 7,
		Foul				= 8,
		Shooter				= 9,
		ShotCourse			= 10,
	}

	public enum SE
	{
		BALL_TOUCH,
		BALL_KICK,
		BOOING_OR_CHEERING_FOR_GOAL,
		BOOING_OR_CHEERING_FOR_SAVING,
		CHEERING_FOR_PROMOTION,
	}

	public static readonly string SE_BALL_TOUCH = "21_ball_touch";
	public static readonly string SE_BALL_KICK = "22_shoot";
	public static readonly string BGM_WIN = "05_win";
	public static readonly string BGM_LOSS = "06_loss";
	public static readonly string BGM_DRAW = "07_draw";

	// ゴールシーン(またはPKの後続シーン)を再生済みか
	public static bool isGoalScene = false;
	// PKシーンを再生中か
	private static bool isPKScene = false;
	/// <summary>
	/// The field is static, so it outlives scene loads; if a load destroyed the object, Unity's
	/// null check is true and Awake looks it up again.
	/// </summary>
	public static GameObject stadium;

	public FinishPattern theResult;
	public TheGame gameMaster;
	public Team team;
	public Team playerTeam;
	public Team opposingTeam;

	public bool is2ndHalf;
	public bool isDebug;
	public bool isHomeGame;
	public bool isBigStadium;
	public bool isResultScene;
	public bool canNotSkip;
	public bool resultSceneSkipFlag;
	public Progress progress;
	public FinishPattern.Result levelOfSuccess;
	public FinishPattern.ShotType shotType;
	public bool reverseFlag;

	public GameObject initiator;
	public GameObject initiatorOpponent;
	public GameObject lastPasser;
	public GameObject lastPasserOpponent;
	public GameObject shooter;
	public GameObject shooterOpponent;
	public GameObject shooter_PK;
	public GameObject secondFreeKicker;
	public bool secondFreeKickersShot;
	public GameObject theKeeper;
	public GameObject otherAttackerA;
	public GameObject otherAttackerB;
	public GameObject otherAttackerC;
	public GameObject otherDefenderA;
	public GameObject otherDefenderB;
	public GameObject otherDefenderC;
	/// <summary>
	/// These start empty rather than null because Positioning passes them to AddRange, which
	/// rejects null.
	/// </summary>
	public GameObject[] existingAttackers = new GameObject[0];
	public GameObject[] existingDefenders = new GameObject[0];

	public string[] commentaryTexts = new string[11];
	public string[] paramTypeLabels = new string[10];
	public Label commentary;
	public DegreesOfSuccess degreesOfSuccess;
	public ScreenFadeInOut blackScreen;
	public GameObject theBall;
	public GameObject playerTeamEmblem;
	public GameObject opposingTeamEmblem;

	private void Awake()
	{
		if (stadium == null)
		{
			stadium = GameObject.Find("Stadium");
		}

		if (stadium == null)
		{
			stadium = new GameObject("Stadium");
		}

		// With no TheGame in the scene, nothing is read and the component runs stand-alone.
		gameMaster = FindObjectOfType(typeof(TheGame)) as TheGame;
		if (gameMaster == null)
		{
			isDebug = true;
			return;
		}

		is2ndHalf = gameMaster.is2ndHalf;
		isHomeGame = gameMaster.isHomeGame;
		playerTeam = gameMaster.playerTeam;
		opposingTeam = gameMaster.opposingTeam;
		isResultScene = (GetComponent<Result_Win>() != null || GetComponent<Result_Loss>() != null || GetComponent<Result_Draw>() != null);

		// Result scenes choose no chance; they need only the teams and flags set above.
		if (isResultScene)
		{
			return;
		}

		// CutSceneIndex is advanced by GoToNextScene and reset to 0 by EndTheHalf and Replay.
		theResult = CurrentResults()[gameMaster.CutSceneIndex];
		team = theResult.team;
		// Inside a PK scene, the PK outcome replaces the chance's own outcome.
		levelOfSuccess = isPKScene ? theResult.result_PK : theResult.LevelOfSuccess;
		shotType = theResult.whichTypeOfShot;
		// Each XOR flips the side: in the second half with the player attacking and no stored
		// flag, false ^ (true ^ false) gives true; with the opponent attacking, false ^ (true ^
		// true) gives false.
		reverseFlag = theResult.reverseFlag ^ (is2ndHalf ^ (team != theResult.playerTeam));

		bool isFoulScene = (GetComponent<Foul>() != null || GetComponent<FoulNearPenaltyArea>() != null);
		// When no foul-time shooter is recorded, the normal chance players are used even in a foul
		// scene.
		if (isFoulScene && theResult.shooterInFoulScene != null)
		{
			// FK前のファールシーンはファール時点の選手で
			initiator = theResult.initiatorInFoulScene;
			initiatorOpponent = theResult.initiatorOpponentInFoulScene;
			lastPasser = theResult.lastPasserInFoulScene;
			lastPasserOpponent = theResult.lastPasserOpponentInFoulScene;
			shooter = theResult.shooterInFoulScene;
			shooterOpponent = theResult.shooterOpponentInFoulScene;
		}
		else
		{
			initiator = theResult.initiator;
			initiatorOpponent = theResult.initiatorOpponent;
			lastPasser = theResult.lastPasser;
			lastPasserOpponent = theResult.lastPasserOpponent;
			shooter = theResult.shooter;
			shooterOpponent = theResult.shooterOpponent;
		}

		shooter_PK = theResult.shooter_PK;
		secondFreeKicker = theResult.secondFreeKicker;
		secondFreeKickersShot = theResult.secondKickersShot;
		theKeeper = theResult.TheGoalKeeper;

		// This is an exact type check, so subclasses skip it and choose and place their own
		// players.
		if (GetType() == typeof(CutScene))
		{
			// 専用クラスのないシーンは試合結果の3人ずつで
			existingAttackers = new GameObject[] { initiator, lastPasser, shooter };
			existingDefenders = new GameObject[] { initiatorOpponent, lastPasserOpponent, shooterOpponent };
			Positioning(false);
		}
	}

	private FinishPattern[] CurrentResults()
	{
		return is2ndHalf ? GameResult.SecondHalfResults : GameResult.FirstHalfResults;
	}

	private Team DefendingTeam()
	{
		return (team == playerTeam) ? opposingTeam : playerTeam;
	}

	// roleId は Team.Roles、まだ登場していない選手を選ぶ
	public GameObject SelectAttacker(int roleId)
	{
		return SelectFromRole(team, roleId, existingAttackers);
	}

	public GameObject SelectDefender(int roleId)
	{
		return SelectFromRole(DefendingTeam(), roleId, existingDefenders);
	}

	public GameObject SelectRandomAttacker()
	{
		return SelectRandom(team, existingAttackers);
	}

	public GameObject SelectRandomDefender()
	{
		return SelectRandom(DefendingTeam(), existingDefenders);
	}

	/// <summary>
	/// Walks roleIndex[roleId] in order and returns the first non-null field player not already
	/// featured. It returns null for a bad role id, a missing list, or when every candidate is
	/// taken.
	/// </summary>
	private GameObject SelectFromRole(Team from, int roleId, GameObject[] existing)
	{
		if (from == null || from.roleIndex == null || roleId < 0 || roleId >= from.roleIndex.Length || from.roleIndex[roleId] == null)
		{
			return null;
		}

		foreach (int i in from.roleIndex[roleId])
		{
			GameObject candidate = from.fieldPlayers[i];
			if (candidate != null && IsFeatured(candidate, existing) == false)
			{
				return candidate;
			}
		}

		return null;
	}

	private GameObject SelectRandom(Team from, GameObject[] existing)
	{
		if (from == null)
		{
			return null;
		}

		List<GameObject> candidates = new List<GameObject>();
		foreach (GameObject p in from.fieldPlayers)
		{
			if (p != null && IsFeatured(p, existing) == false)
			{
				candidates.Add(p);
			}
		}

		if (candidates.Count == 0)
		{
			return null;
		}

		// The int overload of Random.Range excludes its upper bound, so every candidate index can
		// be drawn.
		return candidates[Random.Range(0, candidates.Count)];
	}

	private bool IsFeatured(GameObject player, GameObject[] existing)
	{
		if (existing == null)
		{
			return false;
		}

		foreach (GameObject p in existing)
		{
			if (p == player)
			{
				return true;
			}
		}

		return false;
	}

	// 登場する選手をシーンの開始位置に置き、showAll でなければ他の選手を隠す
	public void Positioning(bool showAll)
	{
		if (isDebug)
		{
			return;
		}

		if (stadium != null)
		{
			// Reversed scenes turn the stadium 180 degrees about the vertical axis.
			stadium.transform.localRotation = reverseFlag ? Quaternion.Euler(0, 180, 0) : Quaternion.identity;
		}

		List<GameObject> featured = new List<GameObject>();
		featured.AddRange(existingAttackers);
		featured.AddRange(existingDefenders);
		featured.AddRange(new GameObject[] {
			initiator, initiatorOpponent, lastPasser, lastPasserOpponent, shooter, shooterOpponent, theKeeper,
			otherAttackerA, otherAttackerB, otherAttackerC, otherDefenderA, otherDefenderB, otherDefenderC });

		foreach (Team t in new Team[] { playerTeam, opposingTeam })
		{
			if (t == null)
			{
				continue;
			}

			// The goalkeeper is added so keepers are hidden too unless featured, for example as
			// theKeeper.
			List<GameObject> members = new List<GameObject>(t.fieldPlayers);
			members.Add(t.goalKeeper);
			foreach (GameObject p in members)
			{
				if (p == null)
				{
					continue;
				}

				Player playerScript = p.GetComponent<Player>();
				if (playerScript != null)
				{
					playerScript.ShowOrHide(showAll || featured.Contains(p));
				}
			}
		}

		// Only the initiator and the shooter get a layer change; the others are only moved.
		PlaceAt(initiator, "initiator", "(Cut Scene) Initiator");
		PlaceAt(initiatorOpponent, "initiatorOpponent", null);
		PlaceAt(lastPasser, "lastPasser", null);
		PlaceAt(lastPasserOpponent, "lastPasserOpponent", null);
		PlaceAt(shooter, "shooter", "(Cut Scene) Shooter");
		PlaceAt(shooterOpponent, "shooterOpponent", null);
		PlaceAt(theKeeper, "theKeeper", null);
		PlaceAt(otherAttackerA, "otherAttackerA", null);
		PlaceAt(otherAttackerB, "otherAttackerB", null);
		PlaceAt(otherAttackerC, "otherAttackerC", null);
		PlaceAt(otherDefenderA, "otherDefenderA", null);
		PlaceAt(otherDefenderB, "otherDefenderB", null);
		PlaceAt(otherDefenderC, "otherDefenderC", null);
	}

	// シーンに置かれた同名の開始位置へ
	private void PlaceAt(GameObject player, string startPosName, string layerName)
	{
		if (player == null)
		{
			return;
		}

		// Transform.Find with a plain name looks among direct children; when none matches, the
		// player stays where it is but still gets the layer change.
		Transform startPos = transform.Find(startPosName);
		if (startPos != null)
		{
			player.transform.position = startPos.position;
			player.transform.rotation = startPos.rotation;
		}

		if (layerName != null)
		{
			Player playerScript = player.GetComponent<Player>();
			if (playerScript != null)
			{
				playerScript.ChangeLayerTo(player.transform, layerName);
			}
		}
	}

	//---------------------------------------------------------
	// シーンの再生
	//---------------------------------------------------------
	public static IEnumerator PlayTheScene(int finishPatternId)
	{
		isPKScene = false;
		MemoryUtility.SetDeviceSleep(false);
		Application.LoadLevel(SelectCutScene(finishPatternId));
		yield return true;
	}

	private static string SelectCutScene(int finishPatternId)
	{
		switch (finishPatternId)
		{
			// Both free-kick IDs open foul scenes. Any other ID becomes CS_ followed by the
			// Formation.FinishPattern member name, or by the bare number when no member has that
			// value.
			case (int)Formation.FinishPattern.L_FreeKick:	return "CS_Foul";
			case (int)Formation.FinishPattern.ShortRangeFK:	return "CS_FoulNearPenaltyArea";
			default:	return "CS_" + ((Formation.FinishPattern)finishPatternId).ToString();
		}
	}

	private static void LoadScene(string sceneName)
	{
		SceneSkipButton.pushed = false;
		Application.LoadLevel(sceneName);
	}

	// チャンスのゴールをカットシーン内のスコアに加える
	private static void AddScoreInCutScenes(FinishPattern result)
	{
		// A goal is credited to the player side when the attacking team is the player team, and to
		// the opponent otherwise.
		if (result.team == result.playerTeam)
		{
			GameResult.playerTeamScoreInCutScenes++;
		}
		else
		{
			GameResult.opposingTeamScoreInCutScenes++;
		}
	}

	private static bool IsGoaled(FinishPattern result)
	{
		if (result == null)
		{
			return false;
		}

		// A fouled chance counts as a goal only when its penalty kick scored.
		if (result.LevelOfSuccess == FinishPattern.Result.Fauled)
		{
			return result.result_PK == FinishPattern.Result.Goaled;
		}

		return result.LevelOfSuccess == FinishPattern.Result.Goaled;
	}

	// 次のチャンス、またはハーフの終わり
	public IEnumerator GoToNextScene()
	{
		// Both flags are cleared so that the next scene's Awake reads the chance's normal outcome.
		isGoalScene = false;
		isPKScene = false;

		if (isDebug)
		{
			yield break;
		}

		if (isResultScene)
		{
			yield return StartCoroutine(EndTheGame());
			yield break;
		}

		// With 3 results, moving from index 2 to 3 fails the range check and ends the half; a null
		// entry also ends it.
		gameMaster.CutSceneIndex++;
		FinishPattern[] results = CurrentResults();
		if (gameMaster.CutSceneIndex < results.Length && results[gameMaster.CutSceneIndex] != null)
		{
			yield return StartCoroutine(PlayTheScene(results[gameMaster.CutSceneIndex].FinishPatternID));
			yield break;
		}

		yield return StartCoroutine(EndTheHalf());
	}

	private IEnumerator EndTheHalf()
	{
		gameMaster.CutSceneIndex = 0;
		isGoalScene = false;
		isPKScene = false;

		// Setting is2ndHalf makes the next Awake read SecondHalfResults. During a replay the
		// second half starts at once, skipping the Team scene.
		if (is2ndHalf == false)
		{
			// 前半終了
			gameMaster.is2ndHalf = true;
			if (gameMaster.replay)
			{
				yield return StartCoroutine(PlayTheScene(GameResult.SecondHalfResults[0].FinishPatternID));
				yield break;
			}

			// ロッカールーム
			GameStateManager.LoadLevelAndEffect("Team");
			yield return true;
			yield break;
		}

		// 後半終了 → 結果シーン
		switch (GameResult.GetResult())
		{
			case GameResult.Result.WIN:		LoadScene("Result_Win");	break;
			case GameResult.Result.Loss:	LoadScene("Result_Loss");	break;
			default:						LoadScene("Result_Draw");	break;
		}
		yield return true;
	}

	// 試合終了 → 試合を始めたシーンへ(リーグ戦はチュートリアルの試合もリーグ戦画面へ)
	private IEnumerator EndTheGame()
	{
		gameMaster.replay = false;
		// Destroy takes effect after the current frame, so matchType can still be read on the next
		// line.
		Destroy(gameMaster.gameObject);
		GameStateManager.LoadLevelAndEffect(gameMaster.matchType == TheGame.MatchType.OfficialLeague ? "League" : GameStateManager.Scene.GetLabel());
		yield return true;
	}

	// ゴール後のシーン
	public IEnumerator RunningAfterGoal()
	{
		// isGoalScene stays true in CS_Goal, so SkipAllScenes started there does not count this
		// goal twice.
		isGoalScene = true;
		isPKScene = false;
		if (isDebug == false)
		{
			AddScoreInCutScenes(theResult);
		}

		LoadScene("CS_Goal");
		yield return true;
	}

	public IEnumerator StartPK()
	{
		// The flag survives the load, so the PK scene's Awake uses result_PK.
		isPKScene = true;
		LoadScene("CS_PenaltyKick");
		yield return true;
	}

	public IEnumerator ShortRangeFK()
	{
		LoadScene("CS_ShortRange_FreeKick");
		yield return true;
	}

	public IEnumerator LongRangeFK()
	{
		LoadScene("CS_L_FreeKick");
		yield return true;
	}

	// このハーフの残りのシーンを飛ばす
	public IEnumerator SkipAllScenes()
	{
		if (isDebug)
		{
			yield break;
		}

		if (isResultScene)
		{
			resultSceneSkipFlag = true;
			yield return StartCoroutine(EndTheGame());
			yield break;
		}

		FinishPattern[] results = CurrentResults();
		// Counting starts at the current chance. For example, from the goal scene of chance 2,
		// chance 2 is skipped as already counted, and chances 3 onward are added when they scored.
		for (int i = gameMaster.CutSceneIndex; i < results.Length; i++)
		{
			if (i == gameMaster.CutSceneIndex && isGoalScene)
			{
				// 今のチャンスのゴールは加算済み
				continue;
			}

			if (IsGoaled(results[i]))
			{
				AddScoreInCutScenes(results[i]);
			}
		}

		yield return StartCoroutine(EndTheHalf());
	}

	// 前半の最初のシーンからもう一度見る
	public IEnumerator Replay()
	{
		if (isDebug)
		{
			yield break;
		}

		// The replay flag makes EndTheHalf go straight to the second half instead of the Team
		// scene.
		gameMaster.replay = true;
		gameMaster.is2ndHalf = false;
		gameMaster.CutSceneIndex = 0;
		isGoalScene = false;
		// Scores restart at zero because the replayed goal scenes add every goal again.
		GameResult.playerTeamScoreInCutScenes = 0;
		GameResult.opposingTeamScoreInCutScenes = 0;

		yield return StartCoroutine(PlayTheScene(GameResult.FirstHalfResults[0].FinishPatternID));
	}
}
