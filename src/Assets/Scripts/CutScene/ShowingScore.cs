/*
 * Animates the two team emblems and the two score objects along named iTween paths, then snaps and
 * shifts them. Start launches four path moves and three coroutines. ShowPlayerTeamScore reveals
 * the player score mesh just before its move ends. Flash fades the screen out after the score move
 * plus the flash fade-in time and then calls MoveForward. StopMoving waits for the cut scene's
 * skip flag, then pauses each tween and jumps its object to the last node of its path.
 */
using UnityEngine;
using System.Collections;

public class ShowingScore : MonoBehaviour
{
    private CutScene cutScene;

    public float playerScoreMovingTime;
    public iTween.EaseType easeTypePlayerScore;

    public float opponentScoreMovingTime;
    public iTween.EaseType easeTypeOpponentScore;

    public float playerEmblemMovingTime;
    public iTween.EaseType easeTypePlayerEmblem;

    public float opponentEmblemMovingTime;
    public iTween.EaseType easeTypeOpponentEmblem;

    public ScreenFadeInOut flashScreen;

    private GameObject playerTeamScore;
    private GameObject opponentScore;

    private Vector3[] nodes;
    private Vector3 pos;

    private bool canStart;

    void Awake()
    {
        // A failed lookup is only logged in development builds, and the fields stay null.
        try
        {
            playerTeamScore = GameObject.Find("PlayerTeamScore");
            opponentScore = GameObject.Find("OpposingTeamScore");
            cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
        }
        catch
        {
            if (Debug.isDebugBuild)
            {
                print("<color=red>exception@ShowingScore-Awake</color>");
            }
        }
    }

	// Use this for initialization
    void Start()
    {
        try
        {
            //PlayerEmblem
            iTween.MoveTo(cutScene.playerTeamEmblem, iTween.Hash("path", iTweenPath.GetPath("Player Emblem"), "time", playerEmblemMovingTime, "easetype", easeTypePlayerEmblem, "movetopath", false));

            //OpponentEmblem
            iTween.MoveTo(cutScene.opposingTeamEmblem, iTween.Hash("path", iTweenPath.GetPath("Opponent Emblem"), "time", opponentEmblemMovingTime, "easetype", easeTypeOpponentEmblem, "movetopath", false));

            //PlayerScore
            iTween.MoveTo(playerTeamScore, iTween.Hash("path", iTweenPath.GetPath("Player Score"), "time", playerScoreMovingTime, "easetype", easeTypePlayerScore, "movetopath", false));

            //OpponentScore
            iTween.MoveTo(opponentScore, iTween.Hash("path", iTweenPath.GetPath("Opponent Score"), "time", opponentScoreMovingTime, "easetype", easeTypeOpponentScore, "movetopath", false));
        }
        catch
        {
            if (Debug.isDebugBuild)
            {
                print("<color=red>exception@ShowingScore-Start</color>");
            }
        }

        // The coroutines start even if the path moves threw.
        StartCoroutine(Flash());
        StartCoroutine(StopMoving());
        StartCoroutine(ShowPlayerTeamScore());
	}

    private IEnumerator ShowPlayerTeamScore()
    {
        // Reveals the score 0.1 s before its move time ends. Example: a move time of 1.5 s shows
        // the mesh at 1.4 s.
        yield return new WaitForSeconds(playerScoreMovingTime - 0.1f);

        playerTeamScore.GetComponent<MeshRenderer>().enabled = true;

        yield return true;
    }

    IEnumerator Flash()
    {
        // Example: a 1.5 s score move and a 0.3 s fade-in give a fade-out at 1.8 s, skipped when
        // the skip flag is already set, and then MoveForward 0.5 s later.
        yield return new WaitForSeconds(playerScoreMovingTime + flashScreen.fadeInTime);
        
        if (!cutScene.resultSceneSkipFlag)
        {
            flashScreen.FadeOut();
        }
        
        yield return new WaitForSeconds(0.5f);

        MoveForward();
    }

    IEnumerator StopMoving()
    {
        // canStart is set only in WaitForGoSign when the skip flag comes up, so the snap below
        // runs only after a skip.
        yield return StartCoroutine(WaitForGoSign());

        flashScreen.FadeOut();

        //PlayerEmblem
        iTween.Pause(cutScene.playerTeamEmblem);

        //nodesの最後の位置を計算
        nodes = iTweenPath.GetPath("Player Emblem");
        // The last node is the end of the path; a 0.01 s MoveTo jumps the paused object there.
        pos = nodes[nodes.Length - 1];

        iTween.MoveTo(cutScene.playerTeamEmblem, pos, 0.01f);

        //OpponentEmblem
        iTween.Pause(cutScene.opposingTeamEmblem);

        //nodesの最後の位置を計算
        nodes = iTweenPath.GetPath("Opponent Emblem");
        pos = nodes[nodes.Length - 1];

        iTween.MoveTo(cutScene.opposingTeamEmblem, pos, 0.01f);

        //PlayerScore
        iTween.Pause(playerTeamScore);

        //nodesの最後の位置を計算
        nodes = iTweenPath.GetPath("Player Score");
        pos = nodes[nodes.Length - 1];

        iTween.MoveTo(playerTeamScore, pos, 0.01f);

        //OpponentScore
        iTween.Pause(opponentScore);

        //nodesの最後の位置を計算
        nodes = iTweenPath.GetPath("Opponent Score");
        pos = nodes[nodes.Length - 1];

        iTween.MoveTo(opponentScore, pos, 0.01f);
    }

    private IEnumerator WaitForGoSign()
    {
        // Polled once per frame until the skip flag is seen.
        while(!canStart)
        {
            if(cutScene.resultSceneSkipFlag)
            {
                canStart = true;
            }

            yield return null;
        }

        yield return true;
    }

    public void MoveForward()
    {
        //PlayerEmblem
        //nodesの最後の位置を計算
        nodes = iTweenPath.GetPath("Player Emblem");
        pos = nodes[nodes.Length - 1];

        // 100 + 1 = 101 units are added on z only, so x and y stay at the path's end point.
        pos = pos + new Vector3(0, 0, 100 + 1);

        iTween.MoveTo(cutScene.playerTeamEmblem, pos, 0.01f);

        //OpponentEmblem
        //nodesの最後の位置を計算
        nodes = iTweenPath.GetPath("Opponent Emblem");
        pos = nodes[nodes.Length - 1];

        pos = pos + new Vector3(0, 0, 100 + 1);

        iTween.MoveTo(cutScene.opposingTeamEmblem, pos, 0.01f);

        //PlayerScore
        //nodesの最後の位置を計算
        nodes = iTweenPath.GetPath("Player Score");
        pos = nodes[nodes.Length - 1];

        pos = pos + new Vector3(0, 0, 100 + 1);

        iTween.MoveTo(playerTeamScore, pos, 0.01f);

        //OpponentScore
        //nodesの最後の位置を計算
        nodes = iTweenPath.GetPath("Opponent Score");
        pos = nodes[nodes.Length - 1];

        pos = pos + new Vector3(0, 0, 100 + 1);

        iTween.MoveTo(opponentScore, pos, 0.01f);
    }
}
