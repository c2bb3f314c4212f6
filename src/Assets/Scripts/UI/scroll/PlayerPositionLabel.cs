/*
 * Remembers which player a list item's position label shows and whether he is a keeper.
 * ChangeKeeper and ChangeTheFieldPlayer move the given player's object to the drop position and
 * then point this label at it through ReadyForDandD.
 */
using UnityEngine;

/// <summary>
/// 選手一覧項目のポジション表示(ドラッグ＆ドロップで選手を入れ替える元)
/// positionID が INDEX_START_BENCH 未満ならスタメン、INDEX_START_RESERVER 未満ならベンチ、以降は控え
/// </summary>
public class PlayerPositionLabel : MonoBehaviour {

	/// <summary>
	/// Slot indexes 0 to 10 are starters, 11 to 15 are the bench, and 16 and up are reserves.
	/// </summary>
	public const int INDEX_START_BENCH		= 11;	// ベンチの先頭(スタメン11人)
	public const int INDEX_START_RESERVER	= 16;	// 控えの先頭(ベンチ5人)

	public PlayerPositionIcon	icon;		// ポジションアイコン
	public PlayerListItem		listItem;	// 一覧項目

	[HideInInspector]
	public Player	thisPlayer	= null;		// 表示中の選手
	[HideInInspector]
	public bool		isHeKeeper	= false;	// GKか

	/// <summary>
	/// ドラッグ＆ドロップの準備(表示する選手を設定する)
	/// </summary>
	public void ReadyForDandD( GameObject player ) {
		thisPlayer = player.GetComponent<Player>();
		// Keeper status comes from the GameObject tag, not from the component type.
		isHeKeeper = ( player.tag == "Goal Keeper" );
		if( listItem == null ) {
			listItem = GetComponentInParent<PlayerListItem>();
		}
	}

	/// <summary>
	/// GKを入れ替える(ドロップ先の位置へ)
	/// </summary>
	public void ChangeKeeper( GoalKeeper keeper, Vector3 position, Team userTeam ) {
		if( keeper == null ) return;
		keeper.gameObject.transform.position = position;
		ReadyForDandD( keeper.gameObject );
	}

	/// <summary>
	/// フィールドプレイヤーを入れ替える(ドロップ先の位置へ)
	/// </summary>
	public void ChangeTheFieldPlayer( FieldPlayer player, Vector3 position, Team userTeam ) {
		if( player == null ) return;
		player.gameObject.transform.position = position;
		ReadyForDandD( player.gameObject );
	}
}
