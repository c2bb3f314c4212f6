/*
 * Draw result cut scene built on CutScene. Start launches two coroutines, stops the current music,
 * turns the stadium 180 degrees, loads both team emblems outside debug mode, then assigns roles
 * and positions and writes both scores, hiding the player team's score. ChangeFlag blocks skipping
 * for 2.5 seconds, then moves progress to Level2 and plays the draw music. ChangeBGM plays the
 * same music once resultSceneSkipFlag is set.
 */
using UnityEngine;
using System.Collections;

public class Result_Draw : CutScene 
{
	public Label playerTeamScore;
	public Label opposingTeamScore;
	
    private bool canStart = false;
	
	IEnumerator Start () 
	{
		StartCoroutine(ChangeFlag());
		StartCoroutine(ChangeBGM());
		Sound.StopBgm();	//	ƒŠƒUƒ‹ƒgŽž‚É‚’Ô”wŒi‚É‘‚´—¬‚ê‚¢‚é‰¹Šy‚ð~‚ß‚é
		
		CutScene.stadium.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
		
		if(!isDebug)
		{
			UserData data = GameStateManager.UserData.Value;
			EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(data.emblem_id);
			
			if(ShortTutorialManager.IsExec())
			{
        	    // During the short tutorial, the player emblem comes from the running TheGame's
        	    // team instead of the saved user data, when both exist.
        	    var game = FindObjectOfType(typeof(TheGame)) as TheGame;
				if(null != game && null != game.playerTeam)
				{
					emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(game.playerTeam.emblermID);
				}
			}
			playerTeamEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
			
            emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(GameResult.opponentEmblemID);
			//#9100-r1	—L’néR‹s‚ÌƒRƒKƒƒCƒR‚ª”wŒiŠG‚©‚ç‚Í‚Ý‚¾‚µ‚Ä‚¢‚é‚Ì‚Å@ŠëŒÀŽ~‚ß‚æ@@•‰’S‚Ålogcat‚Ö‚Ì‚‚Ý‚à‚‚Ô‚¹Šm”F‚¯‚Á
			if(null == emblemData.LoadIcon())
			{
			}
			opposingTeamEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
		}
		
		yield return StartCoroutine(SelectMembers());
		
		Positioning(false);
		
		playerTeamScore.Text = GameResult.playerTeamScoreInCutScenes.ToString();// #9068 ÅI“_‚ð¬Œ÷“_‚ÉÝ’è‚·‚é [w] ÅI“–““‚ð¬Œ÷“–“‚É•ÏX
		playerTeamScore.renderer.enabled = false;	//	wDrawŒã‚É’Ê–Ú‚Ì¬Œ÷“_‚ª•`‚©‚ê‚é‚Ì‚ð–h«wDraw‚Ì‚Æ‚«‚Í•‰‚¯‚È‚¢‚·‚òˆ—‚Ì‚½‚ßg‚í‚È‚¢
		opposingTeamScore.Text = GameResult.opposingTeamScoreInCutScenes.ToString();// #9068 ÅI“_‚ð¬Œ÷“_‚ÉÝ’è‚·‚é [w] ÅI“–““‚ð¬Œ÷“–“‚É•ÏX
	}
	
	IEnumerator SelectMembers()
	{
		if(!isDebug){
			
			// Roles come from fixed indices, so opposingTeam needs at least 8 field players and
			// playerTeam at least 10.
			lastPasserOpponent = opposingTeam.fieldPlayers[0];
			lastPasser = opposingTeam.fieldPlayers[1];
			initiator = opposingTeam.fieldPlayers[5];
			initiatorOpponent = opposingTeam.fieldPlayers[6];
			shooterOpponent = opposingTeam.fieldPlayers[7];
			otherAttackerB = playerTeam.fieldPlayers[5];
			otherAttackerC = playerTeam.fieldPlayers[6];
			otherDefenderA = playerTeam.fieldPlayers[7];
			otherAttackerA = playerTeam.fieldPlayers[8];
			shooter = playerTeam.fieldPlayers[9];
			theKeeper = playerTeam.goalKeeper;
			
		}
		yield return true;
	}
	
	IEnumerator ChangeFlag()
	{
        canNotSkip = true;
        yield return new WaitForSeconds(2.5f);
		// If progress is already Level2 when the 2.5 s end, nothing here runs and canNotSkip keeps
		// its current value.
		if(progress != Progress.Level2){
			progress = Progress.Level2;
			
			yield return new WaitForSeconds (0.05f);
			Sound.PlayBgm(BGM_DRAW);
			
	        canNotSkip = false;
		}
	}
		
	IEnumerator ChangeBGM()
	{
        yield return StartCoroutine (WaitForGoSign());
		yield return new WaitForSeconds (0.05f);
	   	Sound.PlayBgm(BGM_DRAW);
	}
	
	  IEnumerator WaitForGoSign ()
	  {
	      while (!canStart)
	      {
	          // Checked once per frame, so the music starts a frame or more after the flag is set,
	          // plus the 0.05 s wait in ChangeBGM.
	          if (resultSceneSkipFlag)
	          {
	              canStart = true;
	          }
	          yield return null;
	      }
         yield return true;
	  }
}
