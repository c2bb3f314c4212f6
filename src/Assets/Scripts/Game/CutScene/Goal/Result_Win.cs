/*
 * Prepares the victory result cut scene in the same order as the loss scene: music stopped,
 * stadium yaw reset to 180 degrees, emblem icons loaded, roles filled, players positioned and
 * score labels written. ChangeFlag holds canNotSkip for 2.5 seconds before switching progress to
 * Level2 and playing the win music. ChangeBGM plays that music once resultSceneSkipFlag is seen.
 */
using UnityEngine;
using System.Collections;

public class Result_Win : CutScene
{
	public Label playerTeamScore;
	public Label opposingTeamScore;
	
	private bool canStart = false;  // サウンドエフェクトがスキップの影響を受けるのを避ける

	IEnumerator Start()
	{
		StartCoroutine( ChangeFlag() );
		StartCoroutine( ChangeBGM() );
	
		Sound.StopBgm();
	
		// ステージの回転を反転させたので、カットシーンでの画面デザインが正常になるように戻しておく
		stadium.transform.localRotation = Quaternion.Euler( 0, 180, 0 );

		if( ! isDebug )
		{
			UserData userData = GameStateManager.UserData.Value;
			EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get( userData.emblem_id );
			
			// ルール説明中
			if( ShortTutorialManager.IsExec() )
			{
				// In the tutorial, the user-data emblem is kept when no TheGame object or no
				// playerTeam is found.
				TheGame game = FindObjectOfType(typeof(TheGame)) as TheGame;
				if( game != null && game.playerTeam != null )
				{
					emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get( game.playerTeam.emblermID );
				}
			}

			playerTeamEmblem.renderer.material.mainTexture
								= emblemData.LoadIcon();

			emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get( GameResult.opponentEmblemID );
			if( emblemData.LoadIcon() == null )
			{
			}
			opposingTeamEmblem.renderer.material.mainTexture
								= emblemData.LoadIcon();
		}

		yield return StartCoroutine( SelectMembers() );
		Positioning(false);

		playerTeamScore.Text = GameResult.playerTeamScoreInCutScenes.ToString();
		playerTeamScore.renderer.enabled = false;
		opposingTeamScore.Text = GameResult.opposingTeamScoreInCutScenes.ToString();
	}

	IEnumerator SelectMembers()
	{
		if( ! isDebug )
		{
			// Every role here, including the keeper and the roles named as opponents, is taken
			// from playerTeam, using its goalkeeper and field slots 0 to 9.
			theKeeper = playerTeam.goalKeeper;
			initiator = playerTeam.fieldPlayers[0];
			initiatorOpponent = playerTeam.fieldPlayers[1];
			lastPasser = playerTeam.fieldPlayers[2];
			lastPasserOpponent = playerTeam.fieldPlayers[3];
			shooter = playerTeam.fieldPlayers[4];
			shooterOpponent = playerTeam.fieldPlayers[5];
			otherAttackerA = playerTeam.fieldPlayers[6];
			otherAttackerB = playerTeam.fieldPlayers[7];
			otherAttackerC = playerTeam.fieldPlayers[8];
			otherDefenderA = playerTeam.fieldPlayers[9];
		}
		yield return true;
	}
		
	IEnumerator ChangeFlag()
	{
		// Skipping is blocked from the first frame until the music starts. When progress is
		// already Level2, canNotSkip stays true.
		canNotSkip = true;
		yield return new WaitForSeconds(2.5f);
		if( progress != Progress.Level2 )
		{
			progress = Progress.Level2;	// 観客からの歓声開始
			yield return new WaitForSeconds(0.05f);
			Sound.PlayBgm( BGM_WIN );
			canNotSkip = false;
		}
	}

	IEnumerator ChangeBGM()
	{
		yield return StartCoroutine( WaitForGoSign() );
		// This delay matches the one in ChangeFlag, so either path starts the music 0.05 seconds
		// after its trigger.
		yield return new WaitForSeconds(0.05f);	// 時間差をつける
		Sound.PlayBgm( BGM_WIN );
	}

	IEnumerator WaitForGoSign()
	{
		while( canStart == false )
		{
			if( resultSceneSkipFlag )
			{
				canStart = true;
			}
			yield return null;
		}

		yield return true;
	}
}
