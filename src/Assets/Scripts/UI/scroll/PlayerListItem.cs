/*
 * Fills one row of a scroll list from a player GameObject and keeps the row's action buttons in
 * step every frame. InitiatePlayer and UpdatePlayer set the position icon, rarity icons, name and
 * parameter value, but only UpdatePlayer stores the player in currentPlayer, which Update reads to
 * choose the one active button. A "Field Player" tag selects the FieldPlayer component and any
 * other tag selects GoalKeeper. Start caches the TeamManager that the allocation check compares
 * against. The NG mark and gray-out are shown or hidden by scaling them to one or zero, and both
 * start hidden.
 */
using UnityEngine;

public class PlayerListItem : MonoBehaviour {
	//	スクロールリストのカメラ
	public Camera scrollListCamera;
	
	//	GUIのカメラ
	public Camera guiCamera;
	
	//	プレイヤー
	public GameObject currentPlayer;
	
	//	アンカー（親）
	public Transform theAnchor;
	
	public GameObject currentLabel;
	
	public GameObject	posLabel;
	
	//	プレイヤーエントリーに必要なパーツ
	public GameObject	GKLabel;
	public GameObject	FWLabel;
	public GameObject	MFLabel;
	public GameObject	DFLabel;
	public GameObject	allocatableButton;
	public GameObject	informationButton;
	public GameObject	friendButton;
	public PlayerNameLabel	nameLabel;
	public Label	playerParam;
	public GameObject[]	rarityList;
	
	//	フィルター系
	public PackedSprite RegulationNGMark;
	public PackedSprite grayout;
	
	private TeamManager team;
	
	// Use this for initialization
	void Awake () {
		//	カメラを取得
		guiCamera = GameObject.Find("GUI Camera").GetComponent<Camera>();
		
		// Both overlays start hidden, and callers turn them on later through the public toggles.
		RegulationNGMarkDraw(false);
		OutOfFilterGrayRectDraw(false);
	}
	
	
	void Start() {
		team = FindObjectOfType(typeof(TeamManager)) as TeamManager;
	}
	
	// Update is called once per frame
	void Update () {
		// Checked every frame, so the buttons follow changes to the helper flags or allocatable
		// points without another UpdatePlayer call.
		ChangeTheButton();
	}
	
	/// <summary>
	/// Leaves currentPlayer untouched, so ChangeTheButton does nothing for this row until
	/// UpdatePlayer sets a player.
	/// </summary>
	public void InitiatePlayer(GameObject player) {
		
		SetPlayerPositionLabel( player );
		
		nameLabel.UpdatePlayerName( player );
		//	パラメータ
		UpdatePlayerParam( player );
	}
	
	public void UpdatePlayer(GameObject player) {
		
		SetPlayerPositionLabel( player );
		nameLabel.UpdatePlayerName( player );
		UpdatePlayerParam( player );
		// Assigned after the labels are refreshed, and from the next Update on ChangeTheButton
		// reads this player.
		currentPlayer = player;
	}
	
	public void UpdatePlayerParam(GameObject player) {
		if( player.tag == "Field Player" ) {
			FieldPlayer fPlayer = player.GetComponent<FieldPlayer>();
			playerParam.Text = fPlayer.PlayerPower.ToString();
		}
		else {
			GoalKeeper gk = player.GetComponent<GoalKeeper>();
			// Keepers show the sum of five stats, for example 10+12+8+15+9 = 55, while field
			// players show PlayerPower directly.
			playerParam.Text = ( gk.Jump
			+ gk.Toughness 
			+ gk.Stamina 
			+ gk.Saving
			+ gk.Defense ).ToString();
		}
	}
	
	public void SetPlayerPositionLabel(GameObject player) {
		//	ポジションラベル
		PlayerPositionLabel plabel = (PlayerPositionLabel)(posLabel.GetComponent( typeof(PlayerPositionLabel) ));
		if( player.tag == "Field Player" ) {
			FieldPlayer fp = player.GetComponent<FieldPlayer>();
			// Categories 1 to 3 pass straight through as icon indices, and any other value leaves
			// the previous icon showing. Keepers always get icon 4.
			switch( fp.positionCategory ) {
			case 3:
				plabel.icon.SetIcon(3);
				break;
			case 2:
				plabel.icon.SetIcon(2);
				break;
			case 1:
				plabel.icon.SetIcon(1);
				break;
			default:
				break;
			}
		}
		else {
			plabel.icon.SetIcon( 4 );
		}
		
		//	Ready to DandD
		posLabel.GetComponent<PlayerPositionLabel>().ReadyForDandD( player );
		
		if( rarityList != null ) {
			Player p = player.GetComponent<Player>();
			int rarityCount = p.rarityCount;
			
			// With rarityCount 3 and five icons, icons 0, 1 and 2 sit at x 0, 22 and 44 at full
			// scale, and icons 3 and 4 move to x 0 and z 1 and shrink to 0.001. A count larger
			// than the array shows every icon.
			for( int i = 0; i < rarityList.Length; i++ ) {
				Vector3 pos = rarityList[i].transform.localPosition;
				Vector3 scl = rarityList[i].transform.localScale;
				
				if( i < rarityCount ) {
					pos.x = 22 * i;
					pos.z = 0f;
					scl = new Vector3( 1f, 1f, 1f );
				}
				else {
					pos.x = 0f;
					pos.z = 1f;
					scl = new Vector3( 0.001f, 0.001f, 0.001f );
				}
				
				rarityList[i].transform.localPosition = pos;
				rarityList[i].transform.localScale = scl;
			}
		}
		
		
	}
	
	//	ボタンを入れ替える
	//	条件：
	//	配分承認待ちか否かで分ける
	//	入っている選手が
	//	承認なしなら配分ボタン
	//	、承認ありなら人間アイコンのボタン
	private bool AllocatableOrNot( GameObject player ) {
		bool isAllocatable = false;
		if( player.tag == "Field Player" ) {
			FieldPlayer hisPlayer = player.GetComponent<FieldPlayer>();
			
			// Helpers are never allocatable, whatever their points are.
			if( hisPlayer.IsHelper || hisPlayer.IsLegendHelper ) {
				isAllocatable = false;
			}
			else {
				//	配分ポイントが0より大きいなら
				if( hisPlayer.AllocatablePt > 0 ) {
					isAllocatable = true;
				}
				
				//	所属が開催チームなら押せない
				if( hisPlayer.hisTeam == team.opposingTeam ) {
					isAllocatable = false;
				}
			}
		}
		else {
			GoalKeeper hisPlayer = player.GetComponent<GoalKeeper>();
			
			if( hisPlayer.IsHelper || hisPlayer.IsLegendHelper ) {
				isAllocatable = false;
			}
			else {
				if( hisPlayer.AllocatablePt > 0 ) {
					isAllocatable = true;
				}
				
				if( hisPlayer.hisTeam == team.opposingTeam ) {
					isAllocatable = false;
				}		
			}
		}
		
		return isAllocatable;
	}
	
	private bool IsHelper(GameObject player) {
		bool isHelper = false;
		if( player.tag == "Field Player" ) {
			FieldPlayer hisPlayer = player.GetComponent<FieldPlayer>();
			
			if( hisPlayer.IsHelper || hisPlayer.IsLegendHelper ) {
				isHelper = true;
			}
		}
		else {
			GoalKeeper hisPlayer = player.GetComponent<GoalKeeper>();
			
			if( hisPlayer.IsHelper || hisPlayer.IsLegendHelper ) {
				isHelper = true;
			}
		}
		return isHelper;
	}
	
	private void ChangeTheButton() {
		bool isAllocatable = false;
		bool isHelper = false;
		
		if( currentPlayer == null ) {
			return;
		}
		
		isAllocatable = AllocatableOrNot( currentPlayer );
		isHelper = IsHelper( currentPlayer );
		
		// Exactly one of the three buttons ends up active: the friend button for helpers,
		// otherwise the allocate button when allowed, otherwise the information button.
		if( isHelper ) {
			friendButton.active = true;
			informationButton.active = false;
			allocatableButton.active = false;
		}
		else {
			if( isAllocatable ) {
				informationButton.active = false;
				allocatableButton.active = true;
				friendButton.active = false;
			}
			else {
				informationButton.active = true;
				allocatableButton.active = false;
				friendButton.active = false;
			}
		}
	}
	
	//	レギュレーションNGマークの表示切替
	public void RegulationNGMarkDraw( bool enable ) {
		if( enable ) {
			// Hides the mark by scale rather than deactivating it, so its GameObject keeps
			// running.
			RegulationNGMark.gameObject.transform.localScale = Vector3.one;
		}
		else {
			RegulationNGMark.gameObject.transform.localScale = Vector3.zero;
		}
	}
	
	//	グレイアウトの表示切替
	public void OutOfFilterGrayRectDraw( bool enable ) {
		if( enable ) {
			grayout.gameObject.transform.localScale = Vector3.one;
		}
		else {
			grayout.gameObject.transform.localScale = Vector3.zero;
		}
	}
}
