/*
 * Shows two players side by side in a swap-confirmation window and reports the choice through a
 * Callback. OpendWindow fills the "_A" widgets with the second player and the "_B" widgets with
 * the first. The order matters: the second player's pass records its positionID in
 * changePositionID, and the first player's pass uses it to preview that player at the new
 * position. PlayerDragAndDrop.windowOn stays true from OpendWindow until CloseWindow. CloseWindow
 * then passes 1 for OK or 0 for Cancel to the callback.
 */
using UnityEngine;

public class MemberChangeWindow : MonoBehaviour
{
	// ====================================================================
	// Public Datas
	public delegate void Callback( int _result );
	
	
	// ====================================================================
	// Inspector Settings
	// Player A
	private GameObject player_A;
	public PlayerNameLabel name_A;
	public PlayerParameterTextLabel levelLabel_A;
	public PlayerParameterTextLabel expLabel_A;
	public PlayerParameterRenderer levelValue_A;
	public PlayerParameterRenderer expValue_A;
	public GameObject positionIcon_A;
	public GameObject nationalityIcon_A;
	// フィールドプレイヤー
	public PlayerParameterTextLabel fieldPlayerParamslabelsL_A;
	public PlayerParameterTextLabel fieldPlayerParamslabelsR_A;
	public PlayerParameterTextLabel goalKeeperParamslabels_A;
	public PlayerParameterRenderer[] fieldPlayerParams_A;
	public PlayerParameterRenderer[] goalKeeperParams_A;
	
	// Player B
	private GameObject player_B;
	public PlayerNameLabel name_B;
	public PlayerParameterTextLabel levelLabel_B;
	public PlayerParameterTextLabel expLabel_B;
	public PlayerParameterRenderer levelValue_B;
	public PlayerParameterRenderer expValue_B;
	public GameObject positionIcon_B;
	public GameObject nationalityIcon_B;
	// フィールドプレイヤー
	public PlayerParameterTextLabel fieldPlayerParamslabelsL_B;
	public PlayerParameterTextLabel fieldPlayerParamslabelsR_B;
	public PlayerParameterTextLabel goalKeeperParamslabels_B;
	public PlayerParameterRenderer[] fieldPlayerParams_B;
	public PlayerParameterRenderer[] goalKeeperParams_B;

	//レアリティ
	public GameObject starPrefab;
	
	/// <summary>
	/// Instantiated once in Awake and parented under this window.
	/// </summary>
	public GameObject screenMaskPrefab;
	private GameObject screenMaskObject;


	// ====================================================================
	// Private Datas
	private Callback callback;
	/// <summary>
	/// Stays -1 until the "_A" side has been filled. While it is -1, SetPlayerParams runs no
	/// position preview for the "_B" side.
	/// </summary>
	private int changePositionID = -1;
	
	
	// ====================================================================
	void Awake()
	{
		// The mask is parented with transform.parent, which keeps its world position rather than
		// its local offset.
		this.screenMaskObject = Instantiate( this.screenMaskPrefab ) as GameObject;
		this.screenMaskObject.transform.parent = this.gameObject.transform;
	}
	
	void Start()
	{
	}
	
	void Update()
	{
	}
	
	/// <summary>
	/// Both players must carry a FieldPlayer or GoalKeeper component for their stat widgets and
	/// icons to be filled. The name, level and exp widgets are updated either way.
	/// </summary>
	public void OpendWindow( GameObject _playerA, GameObject _playerB, Callback _callback) 
	{
		this.player_A = _playerA;
		this.player_B = _playerB;
		
		// Must come first so changePositionID holds the second player's position when the first
		// player's stats are computed.
		this.SetPlayerParams( this.player_B, true );
		this.SetPlayerParams( this.player_A, false );
		
		// Blocks other UI, such as PlayerInformationButton, while the window is open.
		PlayerDragAndDrop.windowOn = true;
		this.callback = _callback;
	}
	
	/// <summary>
	/// Clears the shared flag before calling back, so the callback can open another window.
	/// </summary>
	public void CloseWindow( int _result )
	{
		PlayerDragAndDrop.windowOn = false;
		
		if ( this.callback != null )
		{
			this.callback( _result );
		}
	}
	
	
	/// <summary>
	/// The _left argument picks the "_A" widgets when true and the "_B" widgets when false. Stats
	/// are fetched fresh on every call because the displayed values depend on the player's current
	/// position.
	/// </summary>
	private void SetPlayerParams( GameObject _player, bool _left )
	{
		// 選手のパラメータを取得（選手のみに計算式が適応されて、アイコンには成長値はないので毎回パラメータを取りなおして表示）
		PlayerParameterRenderer.GetPlayerParameters( _player, false );
		
		////////////////////////////////////////////////
		// 表示対象の取得
		PlayerNameLabel name 				= ( _left == true )? this.name_A : this.name_B;
		PlayerParameterTextLabel levelLabel = ( _left == true )? this.levelLabel_A : this.levelLabel_B;
		PlayerParameterTextLabel expLabel 	= ( _left == true )? this.expLabel_A : this.expLabel_B;
		PlayerParameterRenderer levelValue 	= ( _left == true )? this.levelValue_A : this.levelValue_B;
		PlayerParameterRenderer expValue 	= ( _left == true )? this.expValue_A : this.expValue_B;
		
		PlayerParameterRenderer[] fieldPlayerParams  = ( _left == true )? this.fieldPlayerParams_A : this.fieldPlayerParams_B;
		PlayerParameterRenderer[] goalKeeperParams   = ( _left == true )? this.goalKeeperParams_A : this.goalKeeperParams_B;
		PlayerParameterTextLabel fieldPlayerParamslabelsL  = ( _left == true )? this.fieldPlayerParamslabelsL_A : this.fieldPlayerParamslabelsL_B;
		PlayerParameterTextLabel fieldPlayerParamslabelsR  = ( _left == true )? this.fieldPlayerParamslabelsR_A : this.fieldPlayerParamslabelsR_B;
		PlayerParameterTextLabel goalKeeperParamslabels   = ( _left == true )? this.goalKeeperParamslabels_A : this.goalKeeperParamslabels_B;
		
		////////////////////////////////////////////////
		// パラメータの更新
		FieldPlayer	player = _player.GetComponent<FieldPlayer>();
		bool levelMax = false;
		bool isHelper = false;
		
		// A player with neither FieldPlayer nor GoalKeeper skips both branches, so levelMax and
		// isHelper stay false and the exp widgets are shown.
		if ( player )					// フィールド
		{
			// ポジションが変わるときの戦力計算（Aもプレビューが反映される）
			if( _left == false && this.changePositionID >= 0 )
			{
				// The player is moved to the other side's position only around the
				// GetPlayerParameters call and then moved back, so its own positionID ends
				// unchanged.
				int nowChangePositionID = player.positionID;
				player.Positioning( this.changePositionID, false );
				
				// 選手のパラメータを取得（選手のみに計算式が適応されて、アイコンには成長値はないので毎回パラメータを取りなおして表示）
				PlayerParameterRenderer.GetPlayerParameters( player.gameObject, false );
				
				player.Positioning( nowChangePositionID, false );
			}
		
			// 表示対象表更新
			foreach( PlayerParameterRenderer r in fieldPlayerParams )
			{
				if( r != null )
					r.ShowTheNumber();
			}
			
			// PtやLvUpに必要経験値のラベルを演出表示
			fieldPlayerParamslabelsL.ShowTheLabel( _player );
			fieldPlayerParamslabelsR.ShowTheLabel( _player );
			
			// The unused goalkeeper widgets are destroyed rather than hidden, so a later call on
			// this window cannot show them again.
			foreach( PlayerParameterRenderer r in goalKeeperParams )
			{
				if( r != null ) Destroy( r.gameObject );
			}
			Destroy( goalKeeperParamslabels.gameObject );
			
			this.SetupIcons( player, _left );
			
			// ポジションが変わるときの戦力計算
			if( _left == true )
			{
				// Bは左側
				this.changePositionID = player.positionID;
			}
			// For example, CurrentLevel 50 with MaxLevel 50 counts as max level, which hides the
			// exp value and label below.
			levelMax = ( player.CurrentLevel >= player.MaxLevel );
			isHelper = player.IsHelper || player.IsLegendHelper;
		}
		else
		{								// ゴールキーパー
			// Same steps as the field branch, but it shows goalkeeper stats and destroys the
			// field-player widgets.
			GoalKeeper gkPlayer = _player.GetComponent<GoalKeeper>();
			if (gkPlayer)
			{
				// 表示対象表更新
				foreach( PlayerParameterRenderer r in goalKeeperParams )
				{
					if( r != null )
						r.ShowTheNumber();
				}
				
				// PtやLvUpに必要経験値のラベルを演出表示
				goalKeeperParamslabels.ShowTheLabel( _player );
				
				foreach( PlayerParameterRenderer r in fieldPlayerParams )
				{
					if( r != null ) Destroy( r.gameObject );
				}
				
				Destroy( fieldPlayerParamslabelsL.gameObject );
				Destroy( fieldPlayerParamslabelsR.gameObject );
				
				this.SetupIcons( gkPlayer, _left );
				
				// ポジションが変わるときの戦力計算
				if( _left == true )
				{
					// Bは左側
					this.changePositionID = gkPlayer.positionID;
				}
				levelMax = ( gkPlayer.CurrentLevel >= gkPlayer.MaxLevel );
				isHelper = ( gkPlayer.IsHelper || gkPlayer.IsLegendHelper );
			}
		}
		
		// 名前の表示処理
		name.UpdatePlayerName( _player );
		
		// Ptは表示
		levelValue.ShowTheNumber();
		// レベル
		levelLabel.ShowTheLabel( _player );
		// レベルマックスでもヘルパーでもないときは経験値を表示
		if( levelMax == false && isHelper == false )
		{
			// Exp is shown only for a player who is neither at max level nor a cup or legend
			// helper.
			expValue.ShowTheNumber();
			expLabel.ShowTheLabel( _player );
		}
	}
	
	/// <summary>
	/// Sets the position and nationality textures and lays one star per rarity point in a row.
	/// Stars are added on every call and never removed here.
	/// </summary>
	private void SetupIcons( Player _player, bool _left )
	{
		GameObject positionIcon = ( _left == true )? this.positionIcon_A : this.positionIcon_B;
		GameObject nationality = ( _left == true )? this.nationalityIcon_A : this.nationalityIcon_B;
		
		// Start offsets from the window's position, one for each side. Each star then moves 30
		// units right: rarity 3 on the "_A" side puts stars at x -325, -295 and -265.
		Vector3 v = ( _left == true )? new Vector3( -325, 155, -2 ) : new Vector3( 135, 155, -2 );
						
		positionIcon.renderer.material.mainTexture = Resources.Load( 
			PlayerPositionIcon.GetIconPath( _player.positionCategory, true ), typeof( Texture2D ) ) as Texture2D;
		
		NationalityData nationalityData = NationalityDataManager.Get( _player.nationalityID );
		// If no nationality data is found, the icon keeps whatever texture it had before.
		if( nationalityData != null )
			nationality.renderer.material.mainTexture = nationalityData.LoadIcon();
		
		//rarityによって星の数を変更
		int rarity = _player.rarityCount;
		// Stars take this window as parent and share its layer, so they render with it and go away
		// when it is destroyed.
		for( int j = 0 ; j < rarity ; j++ )
		{
			GameObject star = Instantiate( this.starPrefab ) as GameObject;
			star.transform.parent 	 = this.transform;
			star.transform.position  = this.transform.position + v;
			star.layer		 = this.gameObject.layer;
			v.x = v.x  + 30;
		}
	}
	
	
	////////////////////////////////////////////////
	// ボタン
	public void OnClickOKButton()
	{
		// Result 1 means confirmed.
		this.CloseWindow( 1 );
	}
	
	public void OnClickCancelButton()
	{
		// Result 0 means cancelled.
		this.CloseWindow( 0 );
	}
}
