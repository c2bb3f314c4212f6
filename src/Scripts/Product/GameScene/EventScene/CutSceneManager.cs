/*
 * Survives scene loads and, on Awake, additively loads the cut-scene level for the finish pattern
 * of element 0 of the current half's results. It keeps the team objects and the TheGame instance
 * found at Awake, so GoToLockerRoom can either set is2ndHalf and go to the half-time screen, or
 * destroy them all with itself and load the league screen.
 */
using System.Collections;
using UnityEngine;

public class CutSceneManager : MonoBehaviour
{
	private GameObject playerTeam;
	private GameObject opposingTeam;
	private TheGame gameMaster;

	public int sceneIndex;
	
	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
		gameMaster = FindObjectOfType(typeof(TheGame)) as TheGame;

		playerTeam = GameObject.Find("Player Team(Clone)");
		opposingTeam = GameObject.Find("Opposing Team(Clone)");

		if (gameMaster.is2ndHalf == false)
		{
			StartCoroutine(Play1stHalf());
		}
		else
		{
			StartCoroutine(Play2ndHalf());
		}
	}

	public void GoToLockerRoom()
	{
		if (gameMaster.is2ndHalf == false)
		{
			// 前半終了 → ロッカールーム
			gameMaster.is2ndHalf = true;
			// This manager survives the load because Awake marked it DontDestroyOnLoad; only the
			// half flag changes.
			GameStateManager.LoadLevelAndEffect("Team");
		}
		else
		{
			// 後半終了 ゲーム終了 → リーグ戦画面
			Destroy(gameObject);
			Destroy(playerTeam);
			Destroy(opposingTeam);
			Destroy(gameMaster.gameObject);

			GameStateManager.LoadLevelAndEffect("League");
		}
	}

	public IEnumerator StopCutScene()
	{
		yield return true;
	}

	public IEnumerator EndCutScene()
	{
		Destroy(gameObject);
		yield return true;
	}

	public IEnumerator GoToNextScene()
	{
		yield return true;
	}

	public IEnumerator Play1stHalf()
	{
		yield return PlayTheScene(GameResult.FirstHalfResults[0].FinishPatternID);
	}

	public IEnumerator Play2ndHalf()
	{
		yield return PlayTheScene(GameResult.SecondHalfResults[0].FinishPatternID);
	}

	public IEnumerator PlayTheScene(int sceneID)
	{
		var sceneName = SelectCutScene(sceneID);
		// Loads on top of the current level; a null name from SelectCutScene is passed on
		// unchanged.
		Application.LoadLevelAdditive(sceneName);
		yield return true;
	}

	/// <summary>
	/// Maps a finish pattern ID to a level name, e.g. 8 gives CS_CtoL_OneTwo; IDs 10 to 26 and any
	/// other unlisted value give null.
	/// </summary>
	private string SelectCutScene(int i)
	{
		// デバッグ用
		//i = 6;

		switch (i)
		{
			case 6:		return "CS_CtoC_Counter"	;
			case 7:		return "CS_CtoC_Through"	;
			case 8:		return "CS_CtoL_OneTwo"	;
			case 9:		return "CS_CtoR_OneTwo"	;
			case 0:		return "CS_LtoC_Cross"	;
			case 1:		return "CS_RtoC_Cross"	;
			case 2:		return "CS_LtoC_EarlyCross"	;
			case 3:		return "CS_RtoC_EarlyCross"	;
			case 4:		return "CS_LtoL_ShortPass";
			case 5:		return "CS_RtoR_ShortPass";
			case 27:	return "CS_LtoC_Cross_backpass";
			case 28:	return "CS_RtoC_Cross_backpass";
			case 29:	return "CS_LtoC_CutInDribble";
			case 30:	return "CS_RtoC_CutInDribble";
			default:	return null;
		}
	}
}
