/*
 * Opens the player information window for the list item's player when the button is pressed.
 * Nothing opens while the swap window is open, while a drag is in progress, or while the game is
 * starting. Any window already open is destroyed first. The reserve flag is true when the opposing
 * team is on display, and the bonus-point tutorial dialog is ended.
 */
using UnityEngine;

public class PlayerInformationButton : MonoBehaviour
{
	public UIButton button;
	public GameObject theWindow;
	public PlayerListItem playerListItem;
	
	private TeamManager teamManager;
	
	void Awake()
	{
		this.button.SetValueChangedDelegate( this.ShowTheWindow );
	}
	
	public void ShowTheWindow( IUIObject obj )
	{
		//「ポジションチェンジ」実行中ならウィンドウは出さない
		if ( PlayerDragAndDrop.windowOn == true )
		{
			return;
		}
		
		// ドラッグ中は出さない
		if ( PlayerDragAndDrop.isDragging == true )
		{
			return;
		}
		
		TheGame theGame = FindObjectOfType( typeof( TheGame ) ) as TheGame;
		if ( theGame && theGame.isStarting )
		{
			return;
		}
		
		GameObject player = this.playerListItem.currentPlayer;
		bool reserveFlg = false;
		
		//PlayerInformationWindowがすでに表示されていたらそれを消す
		GameObject player_info_window = GameObject.Find("Player Information Window(Clone)");
		if(player_info_window)
		{
			Destroy( player_info_window );
		}
		
		GameObject informationObj = Instantiate( this.theWindow, new Vector3( 0, 40, 390 ), Quaternion.identity ) as GameObject;
		this.teamManager = FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
		
		// 相手チームを表示しているとき
		if ( this.teamManager.nowShowing == this.teamManager.opposingTeam )
		{
			reserveFlg = true;
		}
		
		PlayerInformationWindow piw = informationObj.GetComponent< PlayerInformationWindow >();
		piw.UpdateTheInformation( player, reserveFlg );
		
		// ボーナスポイントのチュートリアルダイアログを終了
		if (GuidanceManager.IsGuidanceStateEasy(GuidanceState.BONUS_POINT_FIRST_DIALOG))
		{
			GuidanceManager.EndGuidanceStateEasy( GuidanceState.BONUS_POINT_FIRST_DIALOG);
		}
	}
}
