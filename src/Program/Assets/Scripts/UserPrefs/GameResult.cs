/*
 * Static store for one match's outcome that every reader shares: line-ups and ratings, per-half
 * FinishPattern results, goal scorers and times, scores, and user and footballer data captured
 * before and after the match. ResetThemAll returns it to an empty state. GetResult and
 * IsLeagueRankUp derive answers from the stored values. ReportLevelUp turns the before/after pairs
 * into a queue of level-up reports and plays them. Because all members are static, the snapshots
 * must be stored after a reset and before ReportLevelUp or IsLeagueRankUp reads them.
 */
using ClassDefine;
using PlayerAvatar;
using System.Collections.Generic;
using UnityEngine;

public class GameResult : MonoBehaviour
{
	public static string[] playerTeamMembers = new string[16];
	public static float[] playerTeamRatings = new float[16];
	/// <summary>
	/// Five slots per half. ResetThemAll replaces these arrays with new ones rather than clearing
	/// them.
	/// </summary>
	public static FinishPattern[] FirstHalfResults = new FinishPattern[5];
	public static FinishPattern[] SecondHalfResults = new FinishPattern[5];
	public static string[] playerTeamsScoreres = new string[10];
	public static string[] opposingTeamsScoreres = new string[10];
	public static int[] playerTeamScoredTime = new int[10];
	public static int[] opposingTeamScoredTime = new int[10];
	public static List<long> playerTeamsScoreresList = new List<long>();
	public static List<long> opposingTeamsScoreresList = new List<long>();
	public static string opponentName;
	public static int opponentDomainID;
	public static int opponentEmblemID;
	public static int playerTeamScore;
	public static int opposingTeamScore;
	public static int playerTeamScoreInCutScenes;
	public static int opposingTeamScoreInCutScenes;
	public static long user_scorer_footballer_id;
	public static string user_scorer_footballer_name;
	public static long opponent_scorer_footballer_id;
	public static string opponent_scorer_footballer_name;
	public static UserData oldUserData;
	public static UserData newUserData;
	public static Dictionary<long, OwnedFootballerData> oldOwnedFootballerData;
	public static Dictionary<long, OwnedFootballerData> newOwnedFootballerData;
	public static int newFormationId;

	public static bool getNewFormation = false;
	public static bool isGameFinished = false;
	public static bool isVictory = false;
	public static bool isCupNotOpen = false;

	/// <summary>
	/// Stays NULL until some caller assigns it. GetResult computes its answer from the scores and
	/// never writes here.
	/// </summary>
	public static GameResult.Result result = GameResult.Result.NULL;

	public static void ResetThemAll()
	{
		result = GameResult.Result.NULL;

		// Arrays are replaced with new instances, so any code still holding the previous arrays
		// keeps the old contents. The two scorer lists further down are cleared in place instead
		// and remain the same objects.
		FirstHalfResults = new FinishPattern[5];
		SecondHalfResults = new FinishPattern[5];

		playerTeamScore = 0;

		user_scorer_footballer_id = 0L;
		user_scorer_footballer_name = null;

		playerTeamsScoreres = new string[10];
		playerTeamScoredTime = new int[10];
		playerTeamMembers = new string[16];
		playerTeamRatings = new float[16];
		
		playerTeamScoreInCutScenes = 0;
		playerTeamsScoreresList.Clear();
		
		opposingTeamScore = 0;

		opponent_scorer_footballer_id = 0L;
		opponent_scorer_footballer_name = null;

		opposingTeamsScoreres = new string[10];
		opposingTeamScoredTime = new int[10];

		opposingTeamScoreInCutScenes = 0;
		opposingTeamsScoreresList.Clear();

		oldUserData = null;
		newUserData = null;
		// The footballer maps are recreated empty rather than set to null, unlike the user data
		// snapshots above.
		oldOwnedFootballerData = new Dictionary<long, OwnedFootballerData>();
		newOwnedFootballerData = new Dictionary<long, OwnedFootballerData>();

		isGameFinished = false;
		getNewFormation = false;
		isVictory = false;
		isCupNotOpen = false;
	}

	/// <summary>
	/// Compares the two scores: 2–1 gives WIN, 1–1 gives Draw, and 0–2 gives Loss.
	/// </summary>
	public static GameResult.Result GetResult()
	{
		if (playerTeamScore > opposingTeamScore)
			return GameResult.Result.WIN;
		if (playerTeamScore == opposingTeamScore)
			return GameResult.Result.Draw;
		if (playerTeamScore < opposingTeamScore)
			return GameResult.Result.Loss;
		return GameResult.Result.NULL;
	}

	public static bool DestroyFinishPatternObjects()
	{
		// FindObjectsOfType returns only active, loaded components. Destroy removes each whole
		// GameObject at the end of the frame. The method returns true whether or not any objects
		// were found.
		FinishPattern[] fpts = FindObjectsOfType(typeof(FinishPattern)) as FinishPattern[];
		foreach (FinishPattern fpt in fpts)
		{
			Destroy(fpt.gameObject);
		}
		return true;
	}

	public static void DestroyMotion()
	{
		AvatarController.DestroyMotion();
	}

	public static void ReportLevelUp(CallbackReportLevelUp callback = null)
	{
		// During the short tutorial no report is built. The callback runs at once and the
		// tutorial's MATCH_START state is closed instead.
		if (ShortTutorialManager.IsExec())
		{
			if (callback != null) callback ();

			ShortTutorialManager.EndTutorialStateEasy (ShortTutorialState.MATCH_START);
			return;
		}
		
		var list = new LevelUpReportList ();

		// When isCupNotOpen is set, the list stays empty, yet StartReport is still called, so the
		// callback still runs through the same completion delegate.
		if (isCupNotOpen == false)
		{
			if (getNewFormation)
			{
				list.Add (LevelUpReportData.CreateFormationGet (newFormationId));
			}
			
			// These calls receive the before and after snapshots held in the static fields, so
			// they see whatever was stored since the last ResetThemAll.
			list.AutoAddLeagueUp (oldUserData, newUserData);
			list.AutoAddClubLevelUp (oldUserData, newUserData);
			list.AutoAddHomeTownStadiumLevelUp(oldUserData, newUserData);
			list.AutoAddFootballerLevelUp (oldOwnedFootballerData, newOwnedFootballerData);
		}

		list.StartReport (delegate {

			if (callback != null) callback();
			switch(Application.loadedLevelName)
			{
			case "League":
				break;
			case "Training":
				break;
				
			case "RepresentationGame":
				break;
			}
		});
	}

	public static bool IsLeagueRankUp()
	{
		// Any change of league_id counts. A missing snapshot on either side gives false.
		if (oldUserData == null || newUserData == null) return false;

		return oldUserData.league_id != newUserData.league_id;
	}

	public delegate void CallbackReportLevelUp();


	public enum Result
	{
		NULL,
		WIN,
		Draw,
		Loss,
	}
}
