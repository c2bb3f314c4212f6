/*
 * Displays one footballer's details in a popup and keeps the player object, camera and team state
 * in step while the popup is open. UpdateTheInformation fills it once for a given player object:
 * it moves that object to BALL_LAYER, aims avatarCamera at it, and fills labels and numbers. It
 * also destroys whichever widgets do not apply to a keeper, field player, opponent or helper. The
 * status and affiliation buttons each open a child window, hide this one and hand the shared
 * screen mask over to the child; the matching end handler takes the mask back and re-shows this
 * window. isPushButton blocks a second action while a child window is open or closing has begun.
 * CloseTheWindow undoes the layer, visibility and selection changes, reports 0 to the stored
 * callback and destroys the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerInformationWindow : MonoBehaviour
{
	/// <summary>
	/// Player object currently shown; set by UpdateTheInformation and read by the barcode icon,
	/// close and end handlers.
	/// </summary>
	public  GameObject		thisPlayer;
	/// <summary>
	/// Filled from GameStateManager.OwnedFootballerData only for the user's own non-helper player;
	/// when it is null, the EXP, gift-label and skill-ball steps are skipped or hidden.
	/// </summary>
	public  OwnedFootballerData	playerData;
	public  PlayerNameLabel		theName;
	/// <summary>
	/// Only one of these two arrays survives UpdateTheInformation: the set that does not match the
	/// player's kind is destroyed.
	/// </summary>
	public  PlayerParameterRenderer[]	FieldPlayerParameters;
	public  PlayerParameterRenderer[]	GoalKeeperParameters;
	public  PlayerParameterRenderer	parametersLevel;
	public  PlayerParameterRenderer	exp;
	public  PlayerParameterTextLabel	labelsL;
	public  PlayerParameterTextLabel	labelsR;
	public  PlayerParameterTextLabel	labelsGK;
	public	 PlayerParameterTextLabel	labelsLevel;
	public	 PlayerParameterTextLabel	labelsEXP;
	public  GameObject		allocateButton;
	public  GameObject		affiliationButton;
	public  GameObject		iconSkillBall;			// スキル付与しているフットボーラーの場合
	public  Label			labelsNotPresent;
	public  Label			labelYear;
	public  PlayerParameterRenderer	allocatablePt;
	public	 GameObject		affiliationBase;
	public	 Label		affiliationName;
	public PlayerInformationCamera	avatarCamera;
	public float			cameraOffsetX;
	public float			cameraOffsetY;
	public float			cameraW;
	public float			cameraH;
	public Label			skill1;	// 基礎スキル表示
	public Label			skill2;	// 基礎スキル表示
	public Label			skill3;	// 基礎スキル表示
	/// <summary>
	/// Layer the player had before the window switched it to BALL_LAYER; CloseTheWindow puts it
	/// back.
	/// </summary>
	int				oldLayer;
	public static readonly int	BALL_LAYER = 30;
	public GameObject		barcodeIcon;	// バーコードアイコン
	public GameObject		positionIcon;	// ポジションアイコン
	public GameObject		nationalityIcon;	// 所属国アイコン
	public GameObject		starPrefab;	// レアリティ表記用のお星さまプレハブ
	public GameObject		screenMaskPrefab;	// 画面全体に表示するマスク
	/// <summary>
	/// Created in Awake as a child of this window, then reparented under whichever child window is
	/// in front so it stays visible while this window is inactive.
	/// </summary>
	GameObject				screenMaskObject;	// 画面全体に表示するマスク
	public PlayerStatusSetup		playerStatussSetupPrefab;
	PlayerStatusSetup	playerStatussSetupObject;
	public FD_UserDetailedInfoView	userDetailedInfoViewPrefab;
	FD_UserDetailedInfoView	userDetailedInfoViewObject;
	public Light		playerLight;		//選手の照明のライトコンポーネント

	/// <summary>
	/// Values of 15 and above are treated as bench players, who are hidden while the window is open
	/// and shown again on close.
	/// </summary>
	int				positonID;
	/// <summary>
	/// CloseTheWindow reports 0 to the callback, which is the value of NONE.
	/// </summary>
	public enum CallbackResult
	{
		NONE,	// 閉じた
		USE,	// 使用した
	}
	public delegate void Callback(int _result);
	Callback		callback;
	/// <summary>
	/// Set by CloseTheWindow and both button handlers, and cleared again only by the two end
	/// handlers.
	/// </summary>
	bool			isPushButton;	// 表示中のウインドウから別のウインドウを表示する場合はtrueになっている（二重処理防止で）
	bool		isCleanAvatar;
	/// <summary>
	/// Result of TeamManager.ResetReserveAvatar; when true, CloseTheWindow calls
	/// Resources.UnloadUnusedAssets after destroying the window.
	/// </summary>
	bool		resUnloadFlag;
	
	public Label	labelAnnotation1;	//「この選手の基礎属性OP値」
	public Label	labelAnnotation2;	//「この選手の1人OP値」
	public Label	labelBonusType1;	//「この選手はゴール前が推奨」
	public Label	labelBonusType2;	//6種類の文章

	TheGame				game;
	System.Action<OwnedFootballerData>
						onEndPlayerStatusSetup = null;
	public void Awake(){
		// The mask is a child of this window so it is destroyed with it unless a child window has
		// taken it.
		screenMaskObject = Instantiate(screenMaskPrefab) as GameObject;
		screenMaskObject.transform.parent = this.gameObject.transform;
		game = FindObjectOfType(typeof(TheGame)) as TheGame;
		if ( game != null ) {
		}
		onEndPlayerStatusSetup = null;
	}
	
	// 情報の更新（指定した選手の情報で表示を更新する）
	public void UpdateTheInformation(GameObject player, bool isOpponent, Callback _callback = null, bool isUngiftableInboxPlayer = false) {
		thisPlayer = player;
		int			status = -1;	// グループID 属性というか色というか見ただけの感じ
		string		playerName = string.Empty;
		// The layer is saved before SetLayer so that CloseTheWindow can restore it.
		oldLayer = thisPlayer.layer;
		// 照明と被らないように、照明と違うレイヤーに変更
		SetLayer( thisPlayer, BALL_LAYER );
		callback = _callback;
		labelYear.Text = string.Empty;		// 選手の年月。次のIf文でゲットできない場合、そのまま空欄になるように初期化
		cameraOffsetX = 0f;
		cameraOffsetY = 64f;	// 人間全体を映すようにカメラのオフセットを定義 32基本
		PlayerAvatar.AvatarController		ac = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if ( ac != null ){
			// A clean avatar is the real model and is generated by LoadAvatar; otherwise the
			// offset is chosen from the mockup's current animation.
			isCleanAvatar = ac.IsClean();
			if ( isCleanAvatar ){
				// 本物
				// 予備選手を見れるアバターの数に上限があるので、その場合でも題名は予備の選手を参照できるようにする
				TeamManager		teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
				if ( teamManager != null ){
					resUnloadFlag = teamManager.ResetReserveAvatar();
				}
				// The coroutine resumes only after its first yield, so the camera setup below runs
				// first and LoadAvatar then adds its own offset on top of the base of 64.
				StartCoroutine( LoadAvatar() );	// カメラのセッティングを待たす為呼ぶ順番が大事
			} else {
				// モックアップ
				const float rateOffsetY = -10f;
				if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Fullspeed ) ){
					cameraOffsetY += rateOffsetY;
					avatarCamera.transform.parent = player.transform;
				} else
				if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Halfspeed ) ){
					cameraOffsetY += 15f + rateOffsetY;
					avatarCamera.transform.parent = player.transform;
				} else
				if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Walk ) ){
					cameraOffsetY += 22f + rateOffsetY;
					avatarCamera.transform.parent = player.transform;
				} else
				if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Decline ) ){
					cameraOffsetY += 20f + rateOffsetY;
					avatarCamera.transform.parent = player.transform;
				} else
				if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.C_Select ) ){
					cameraOffsetY += 50f + rateOffsetY;
				} else {
				}
			}
		}
		avatarCamera.transform.position = this.transform.position;
		// X and Y follow the player plus the offsets, while Z stays at the window's depth.
		avatarCamera.transform.position = new Vector3( player.transform.position.x + cameraOffsetX, player.transform.position.y + cameraOffsetY, this.transform.position.z );
		// Both branches add to the camera's current values, so each call shifts them further:
		// pos_y by 40 when the window sits exactly at y 40, otherwise area_y by 20.
		if(this.gameObject.transform.position.y == 40f){
			avatarCamera.pos_y += 40f;
		} else {
			avatarCamera.pos_y = avatarCamera.pos_y;
			avatarCamera.area_y += 20.0f;
		}
		avatarCamera.UpdateSetting();

		PlayerParameterRenderer.GetPlayerParameters(player, isOpponent);

		// Kept true while the window is open; CloseTheWindow sets it back to false.
		PlayerDragAndDrop.windowOn = true;
		int		skill_slot_number = -1;
		// フィールドプレイヤーだった場合
		FieldPlayer fp = player.GetComponent<FieldPlayer>();
		if( fp ){
			fp.Selected();
			if ( isOpponent == false && fp.IsHelper == false && fp.IsLegendHelper == false ){
				// The club number indexes the owned-footballer table; this lookup is done only for
				// the user's own player that is neither a helper nor a legend helper.
				long		index = fp.NumberInTheClub;
				playerData = GameStateManager.OwnedFootballerData.Value[index];
				if ( playerData != null ){
					skill_slot_number = playerData.skill_slot_number;
				}
			}
			skill1.Text = fp.GetSkillNameByIndex(0);
			skill2.Text = fp.GetSkillNameByIndex(1);
			skill3.Text = fp.GetSkillNameByIndex(2);
			// Positioning runs before the parameters are fetched again, so the shown numbers
			// reflect the current position.
			fp.Positioning();
			PlayerParameterRenderer.GetPlayerParameters(player, isOpponent);
			// FPパラメータを表示させる
			foreach( PlayerParameterRenderer pp in FieldPlayerParameters ){
				if( pp ){
					pp.ShowTheNumber();
				}
			}
			// GKパラメータとGKのラベルを破棄する
			foreach( PlayerParameterRenderer pp in GoalKeeperParameters ){
				if( pp ){
					Destroy( pp.gameObject );
				}
			}
			Destroy( labelsGK.gameObject );
			
			// Opponents lose both the points display and the allocate button; an own player with 0
			// points loses only the button.
			if( isOpponent ){
				// 相手選手の場合はPT表示、ポイント配分ボタンを破棄にする。
				Destroy (allocatablePt.gameObject);
				Destroy (allocateButton);
			} else if ( fp.AllocatablePt == 0 ) {
				Destroy (allocateButton);
			}

			// パラメーターのラベルを表示させる
			labelsL.ShowTheLabel(player);
			labelsR.ShowTheLabel(player);
			SetupIcons( fp );
			positonID = fp.positionID;
			// status stays -1 for keepers, which hides the position-bonus labels further down.
			status = fp.GetPositionBonusID(positonID);
			if( positonID < 10 ){	// サポートメンバは55
				playerName = fp.Name;
			}
			labelYear.Text = fp.PlayingYear;
		} else {
		
			GoalKeeper	gk = player.GetComponent<GoalKeeper>();
			if( gk ){
				gk.Selected();
				if ( isOpponent == false && gk.IsHelper == false && gk.IsLegendHelper == false ){
					long		index = gk.NumberInTheClub;
					playerData = GameStateManager.OwnedFootballerData.Value[index];
					if ( playerData != null ){
						skill_slot_number = playerData.skill_slot_number;
					}
				}
				skill1.Text = gk.GetSkillNameByIndex(0);
				skill2.Text = gk.GetSkillNameByIndex(1);
				skill3.Text = gk.GetSkillNameByIndex(2);
			
				// GKパラメータを表示する
				foreach( PlayerParameterRenderer pp in GoalKeeperParameters ){
					if( pp ){
						pp.ShowTheNumber();
					}
				}
				// FPパラメータとポジションラベルを削除する
				foreach(PlayerParameterRenderer pp in FieldPlayerParameters){
					if( pp ){
						Destroy( pp.gameObject );
					}
				}
				Destroy (labelsL.gameObject);
				Destroy (labelsR.gameObject);

				SetupIcons( gk );
				positonID = gk.positionID;
				labelYear.Text = gk.PlayingYear;
			} else {
				// Neither a field player nor a keeper: the window destroys itself and returns
				// before any label is filled.
				Destroy(this.gameObject);
				return;
			}
			if ( isOpponent ){
				// 相手選手の場合はPT表示、ポイント配分ボタンを破棄にする。
				Destroy (allocatablePt.gameObject);
				Destroy (allocateButton);
			} else if ( gk.AllocatablePt == 0 ){
				Destroy(allocateButton);
			}
			// パラメーターのラベルを表示させる
			labelsGK.ShowTheLabel(player);
		}
		theName.UpdatePlayerName(player);					// 名前リフレッシュ
		parametersLevel.ShowTheNumber();					// レベル表示
		labelsLevel.ShowTheLabel(player);					// レベル表記
		
		// EXP is shown only for the user's own player below the level cap; for example, level 30
		// with levelMax 30 hides it.
		if( isOpponent == false ){
			bool	isMax = false;
			if ( playerData != null ){
				isMax = playerData.level >= playerData.levelMax;
				if( isMax == false ){
					labelsEXP.ShowTheLabel(player);
					exp.ShowTheNumber();							// EXP表示
				}
			}
		}
		if ( playerData != null ){
			// The year from the owned data replaces the one taken from the player component.
			labelYear.Text = playerData.commonData.playing_year;
			// The no-gift label is shown by default. A Pc footballer can be gifted when
			// pcData.can_gift is nonzero, unless the owned entry's own can_gift is 0. A Barcode
			// footballer depends only on barcodeData.can_gift, and any other type stays not
			// giftable.
			bool	notPresent = true;
			if ( playerData.footballer_type == OwnedFootballerType.Pc ){
				if ( playerData.pcData.can_gift != 0 ){
					notPresent = false;
				}
				if ( playerData.can_gift == 0 ){
					notPresent = true;	// ギフト不可アイテム経由で取得しているので
				}
			} else
			if ( playerData.footballer_type == OwnedFootballerType.Barcode ){
				if ( playerData.barcodeData.can_gift != 0 ){
					notPresent = false;
				}
			}
			if ( notPresent == true ){
				labelsNotPresent.text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
			}
		} else if ( isUngiftableInboxPlayer == true ){
			labelsNotPresent.text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
		}
		
		SetUpBarcodeIcon();
		
		allocatablePt.ShowTheNumber();	//あまり数
		
		// A status of 0 or more is only possible for a field player; both annotation labels are
		// turned off in either branch.
		if( isOpponent == false && status >= 0 ){
			labelAnnotation1.enabled = false;
			labelAnnotation2.enabled = false;
			labelBonusType1.enabled = true;
			labelBonusType2.enabled = true;
			PositionBonusData	_data = PositionBonusDataManager.Get( status );
			labelBonusType2.Text = _data.description;
		} else {
			labelAnnotation1.enabled = false;
			labelAnnotation2.enabled = false;
			labelBonusType1.enabled = false;
			labelBonusType2.enabled = false;
		}
		

		// 控え選手は透明にする
		if ( positonID >= 15 ){	// 選手の状態がBENCH(15)から
			PlayerShowOrHide(thisPlayer, true );
		}
		Player	p = player.GetComponent<Player>();
		// Helpers and legend helpers show the lending user's club name and cannot allocate points;
		// all other players have the affiliation widgets destroyed.
		if ( p != null && p.IsHelper == true ){
			// ヘルパーの場合
			Destroy (allocatablePt.gameObject);
			Destroy (allocateButton);
			affiliationName.Text = p.helperData.user.club_name;
			labelYear.Text = p.PlayingYear;
		} else if ( p != null && p.IsLegendHelper == true ){
			// レジェンドヘルパーの場合
			Destroy (allocatablePt.gameObject);
			Destroy (allocateButton);
			affiliationName.Text = p.legend_helperData.user.club_name;
			labelYear.Text = p.PlayingYear;
		} else {
			Destroy (affiliationBase.gameObject);
			Destroy (affiliationName.gameObject);
			Destroy (affiliationButton);
		}
		// The slot stays -1 when no owned data was loaded, which hides the ball.
		SetupSkillBallIcon( skill_slot_number );
	}
	
	/// <summary>
	/// Shows the skill ball at 32x32 next to skill label 1, 2 or 3 and hides any other slot by
	/// scaling it to 0. Example: slot 2 places the ball at skill2's Y plus 5. The scale is held as
	/// a Vector2, so writing it back sets the Z scale to 0.
	/// </summary>
	void SetupSkillBallIcon( int no ){
		Vector2		ballScale = iconSkillBall.transform.localScale;
		Vector3		ballPos = iconSkillBall.transform.localPosition;
		if ( no > 0 ){
			ballScale.x = 32f;
			ballScale.y = 32f;
			if ( no == 1 ){
				ballPos.y = skill1.transform.localPosition.y + 5f;
			} else
			if ( no == 2 ){
				ballPos.y = skill2.transform.localPosition.y + 5f;
			} else
			if ( no == 3 ){
				ballPos.y = skill3.transform.localPosition.y + 5f;
			} else {
				ballScale.x = 0f;
				ballScale.y = 0f;
			}
		} else {
			ballScale.x = 0f;
			ballScale.y = 0f;
		}
		iconSkillBall.transform.localPosition = ballPos;
		iconSkillBall.transform.localScale = ballScale;
	}
	
	
	// バーコードアイコンの設定。表示の更新時と作成時の重複コードを一つに纏めている
	void SetUpBarcodeIcon() {
		if ( thisPlayer == null ){
			return;
		}
		
		// Barcode footballers always count as complete, and Pc footballers do only when
		// Utility.IsBarcodeAwards accepts their id. If the object has no Player component, the
		// icon is left as it is.
		Player	player = thisPlayer.GetComponent<Player>();
		
		if ( player != null ) {
			bool		isComplete = false;	
			if ( player.footballer_type == OwnedFootballerType.Pc){
				if ( Utility.IsBarcodeAwards( player.id ) == true) {
					isComplete = true;
				}
			} else 
			if ( player.footballer_type == OwnedFootballerType.Barcode ){
				isComplete = true;
			}

			if( isComplete ) {
				GameStateManager.DeactivateChildren( barcodeIcon, true );
				barcodeIcon.SetActiveRecursively(true);
			} else {
				GameStateManager.DeactivateChildren( barcodeIcon, false );
				barcodeIcon.SetActiveRecursively(false);
			}
		}
	}	

	IEnumerator LoadAvatar() {
		// Waiting one frame lets UpdateTheInformation finish the camera setup before the avatar is
		// generated.
		yield return true;
		PlayerAvatar.AvatarController		ac = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
		if( ac != null ){
			// Same animation table as the mockup branch but with +8.7 instead of -10; for example,
			// F_Fullspeed ends at 64 + 8.7 = 72.7.
			const float		rateOffsetY = 8.7f;
			ac.Generate();
			Player player = thisPlayer.GetComponent( typeof (Player)) as Player;
				// The running animation must be started before the animation checks below, which
				// read the animation that is now playing.
				player.StartRunningAnimation();
			if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Fullspeed ) ){
				cameraOffsetY += rateOffsetY;
				avatarCamera.transform.parent = thisPlayer.transform;
			} else
			if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Halfspeed ) ){
				cameraOffsetY += 15f + rateOffsetY;
				avatarCamera.transform.parent = thisPlayer.transform;
			} else
			if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Walk ) ){
				cameraOffsetY += 22f + rateOffsetY;
				avatarCamera.transform.parent = thisPlayer.transform;
			} else
			if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.F_Decline ) ){
				cameraOffsetY += 20f + rateOffsetY;
				avatarCamera.transform.parent = thisPlayer.transform;
			} else
			if ( ac.IsPlayingAnimation( PlayerAvatar.AnimationId.C_Select ) ){
				cameraOffsetY += 50f + rateOffsetY;
			}
			avatarCamera.transform.position = new Vector3( thisPlayer.transform.position.x + cameraOffsetX, thisPlayer.transform.position.y + cameraOffsetY, this.transform.position.z );
		}
		yield return true;
	}
	
	public void CloseTheWindow(){
		// Checked so that repeated clicks close the window only once; the flag is not reset
		// because the window is destroyed.
		if ( isPushButton == false ){
			isPushButton = true;
			if( thisPlayer != null ) {
				SetLayer( thisPlayer, oldLayer );
				// The camera is pulled back under this window so it is destroyed with the window
				// instead of staying on the player.
				avatarCamera.transform.parent = this.gameObject.transform;
				// 控え選手の透明を戻す
				if( positonID >= 15 ){	// 選手の状態がBENCH(15)から
					PlayerShowOrHide(thisPlayer, false );
				}
				PlayerDragAndDrop.windowOn = false;
				// The tag decides which component's NotSelected is called; objects with other tags
				// keep their selection state.
				if( thisPlayer.tag == "Goal Keeper" ) {
					thisPlayer.GetComponent<GoalKeeper>().NotSelected();
				} else if ( thisPlayer.tag == "Field Player" ) {
					thisPlayer.GetComponent<FieldPlayer>().NotSelected();
				} 
			}
	
			if (callback != null) {
				callback (0);
			}
			Destroy( this.gameObject );
			// Runs after the window is scheduled for destruction, so its assets can be released
			// too.
			if ( resUnloadFlag == true ){
				Resources.UnloadUnusedAssets();
			}
		}
	}
	
	// ポジション表示と所属国旗表示
	void SetupIcons(Player _player) {
		// Loads the position texture through the Resources path that PlayerPositionIcon builds
		// from the position category.
		positionIcon.renderer.material.mainTexture = Resources.Load( PlayerPositionIcon.GetIconPath( _player.positionCategory, true ), typeof(Texture2D) ) as Texture2D;	
		NationalityData	nd = NationalityDataManager.Get( _player.nationalityID );
		// The flag is left unchanged when there is no nationality entry for the id.
		if( nd != null )
		{
			// 国旗テクスチャセット
			nationalityIcon.renderer.material.mainTexture = nd.LoadIcon();
		}
		// お星さま表示
		int		num = _player.rarityCount;
		Vector3	at = new Vector3(-315.0f, 170.0f, -2.0f);
		for( int i = 0; i < num; i++ ) {
			GameObject	star = Instantiate(starPrefab) as GameObject;
			star.transform.parent = this.transform;
			star.transform.position = this.transform.position + at;
			star.layer = this.gameObject.layer;
			at.x += 30.0f;
		}
	}

	// プレイヤーの表示、非表示
	void PlayerShowOrHide( GameObject player, bool flag ) {
		// Uses the FieldPlayer component if there is one, otherwise the GoalKeeper component.
		FieldPlayer	fp = player.GetComponent<FieldPlayer>();
		if( fp ){
			fp.ShowOrHide( flag );
		} else {
			GoalKeeper	gk = player.GetComponent<GoalKeeper>();
			gk.ShowOrHide( flag );
		}
	}
	
	// イベント処理 ==========================================================
	
	// ステータス再配分ボタン
	public void OnClickStatusSetupButton() {
		if ( isPushButton == false ){
			isPushButton = true;
			// The avatar camera is stopped while the child window covers this one;
			// OnPlayerStatusSetupEnd turns it back on.
			avatarCamera.camera.enabled = false;				// カメラを止める
			playerStatussSetupObject = Instantiate( playerStatussSetupPrefab ) as PlayerStatusSetup;
			playerStatussSetupObject.gameObject.transform.position = this.transform.position;
			// The mask moves to the child before this window is deactivated, so the mask stays
			// active.
			screenMaskObject.transform.parent = playerStatussSetupObject.gameObject.transform;
			Utility.SetLayerRecursively( playerStatussSetupObject.gameObject, this.gameObject.layer );
			GameStateManager.DeactivateChildren( this.gameObject, false );
			this.gameObject.SetActiveRecursively(false);
			// The setup window is given this component as scriptWithMethodToInvoke and the current
			// owned data to edit.
			playerStatussSetupObject.scriptWithMethodToInvoke = this;
			playerStatussSetupObject.UpdateSelectPlayer( playerData );
		}
	}
	
	public void SetOnEndPlayerStatusSetup( System.Action<OwnedFootballerData> callback ){
		onEndPlayerStatusSetup = callback;
	}
	
	// ステータス再配分を終了する
	public void OnPlayerStatusSetupEnd() {
		// Reverses the steps of OnClickStatusSetupButton, then reloads the edited footballer and
		// pushes the new values into the player.
		screenMaskObject.transform.parent = this.gameObject.transform;
		Destroy( playerStatussSetupObject.gameObject );
		playerStatussSetupObject = null;
		GameStateManager.DeactivateChildren( this.gameObject, true );
		this.gameObject.SetActiveRecursively(true);
		avatarCamera.camera.enabled = true;
		
		int		chkPoint = -1;
		if ( thisPlayer != null ) {
			FieldPlayer fp = thisPlayer.GetComponent<FieldPlayer>();
			if( fp ){
				playerData = GameStateManager.OwnedFootballerData.Value[fp.NumberInTheClub];
				// dynamicData fields are copied onto the component stats; note that finish goes to
				// Agility and strategy goes to Tactics.
				fp.ShotPower = playerData.dynamicData.kick;
				fp.Header = playerData.dynamicData.heading;
				fp.Speed = playerData.dynamicData.speed;
				fp.Toughness = playerData.dynamicData.toughness;
				fp.Stamina = playerData.dynamicData.stamina;
				fp.Agility = playerData.dynamicData.finish;
				fp.Assist = playerData.dynamicData.assist;
				fp.Control = playerData.dynamicData.control;
				fp.Defense = playerData.dynamicData.defense;
				fp.Tactics = playerData.dynamicData.strategy;
				fp.AllocatablePt = playerData.bonus_point;
				// chkPoint stays -1 when no player is set, so the allocate button is removed only
				// when the reloaded points are exactly 0.
				chkPoint = playerData.bonus_point;
				fp.Positioning();
				PlayerParameterRenderer.GetPlayerParameters(thisPlayer, false);
				foreach( PlayerParameterRenderer pp in FieldPlayerParameters ){
					if( pp ){
						pp.ShowTheNumber();
					}
				}
				if ( onEndPlayerStatusSetup != null ){
					onEndPlayerStatusSetup( playerData );
				}
		    } else {
		    	GoalKeeper gk = thisPlayer.GetComponent<GoalKeeper>();
		    	if( gk ){
		    		playerData = GameStateManager.OwnedFootballerData.Value[gk.NumberInTheClub];
		    		gk.Jump = playerData.dynamicData.jump;
		    		gk.Saving = playerData.dynamicData.saving;
		    		gk.Toughness = playerData.dynamicData.toughness;
		    		gk.Stamina = playerData.dynamicData.stamina;
		    		gk.Defense = playerData.dynamicData.defense;
					gk.AllocatablePt = playerData.bonus_point;
					chkPoint = playerData.bonus_point;
					TeamManager		teamManager = FindObjectOfType(typeof(TeamManager)) as TeamManager;
					if ( teamManager != null ){
						// フィールドプレイヤーのゴールキーパー分を「-1(ゴールキーパー補正)」計算してるので、キーパー配分時にフィールドプレーヤーに影響する
						// だからキーパーの時だけ、フィールドプレーヤーも計算し直している
						for ( int i = 0; i < teamManager.nowShowing.fieldPlayers.Length; i++ ){
							FieldPlayer		tempFP = teamManager.nowShowing.fieldPlayers[i].GetComponent<FieldPlayer>();
							tempFP.Positioning();
						}
						teamManager.UpdateTheTotal( teamManager.nowShowing );
					}
					PlayerParameterRenderer.GetPlayerParameters(thisPlayer, false);
					foreach( PlayerParameterRenderer pp in GoalKeeperParameters ){
						if( pp ){
							pp.ShowTheNumber();
						}
					}
					if ( onEndPlayerStatusSetup != null ){
						onEndPlayerStatusSetup( playerData );
					}
		    	}				
			}
			// キャラクリ画面の割り振り時にもそのチームを参照
			TeamManager		teamMgr = FindObjectOfType(typeof(TeamManager)) as TeamManager;
			if ( teamMgr != null ){
				teamMgr.UpdatePlayerList();
			}
		} else {
		}
		allocatablePt.ShowTheNumber();									// PTを表示していく
		SetUpBarcodeIcon();
		if ( chkPoint == 0 ){
			// ポイントが0ならポイント割り振りができないのでボタンを消す
			Destroy( allocateButton );
		}
		
		if ( thisPlayer != null ) {
			FieldPlayer fp = thisPlayer.GetComponent<FieldPlayer>();
			if( fp ){
				// ラベル変更（ポジションタイプ）
				labelBonusType2.Text = PositionBonusDataManager.Get( fp.GetPositionBonusID( fp.positionID ) ).description;
			}
		}
		// Re-enables the window's buttons only after all refreshing is done.
		isPushButton = false;
	}
	
	public void OnClickAffiliationButton() {
		if( isPushButton == false ){
			isPushButton = true;
			avatarCamera.camera.enabled = false;				// カメラを止める
			userDetailedInfoViewObject = Instantiate( userDetailedInfoViewPrefab ) as FD_UserDetailedInfoView;
			userDetailedInfoViewObject.gameObject.transform.position = this.transform.position;
			screenMaskObject.transform.parent = userDetailedInfoViewObject.gameObject.transform;
			GameStateManager.DeactivateChildren( this.gameObject, false );
			this.gameObject.SetActiveRecursively(false);
			Player	player = thisPlayer.GetComponent<Player>();
			UserData		userData = null;
			if ( game != null ){
				// Legend missions take the user from legend_helperData; everything else, including
				// when no TheGame exists, uses helperData.
				if ( game.matchType == TheGame.MatchType.LegendMission ){
					userData = player.legend_helperData.user;
				} else {
					userData = player.helperData.user;
				}
			} else {
				userData = player.helperData.user;
			}
			FriendData		friendData = new FriendData( userData, FriendData.STATE.STATUS_CUP, null, false );
			userDetailedInfoViewObject.SetUserData( friendData );
			// The detail window calls OnUserDetailedInfoViewEnd when it closes.
			userDetailedInfoViewObject.OpendWindow( FD_UserDetailedInfoView.VIEW_TYPE.NPC, OnUserDetailedInfoViewEnd );
		}
	}
	
	/// <summary>
	/// The friend data and result are ignored; this only undoes what OnClickAffiliationButton did
	/// and refreshes the barcode icon.
	/// </summary>
	public void OnUserDetailedInfoViewEnd( FriendData _data, FD_UserDetailedInfoView.RESULT _result ){
		screenMaskObject.transform.parent = this.gameObject.transform;
		Destroy( userDetailedInfoViewObject.gameObject );
		userDetailedInfoViewObject = null;
		GameStateManager.DeactivateChildren( this.gameObject, true );
		this.gameObject.SetActiveRecursively(true);
		avatarCamera.camera.enabled = true;
		SetUpBarcodeIcon();
		isPushButton = false;
	}
	
	/// <summary>
	/// Applies the layer to the whole hierarchy by recursion. Objects tagged Stadium or named
	/// LabelBase(Clone) keep their own layer, but their children are still changed.
	/// </summary>
	public void SetLayer( GameObject _obj, int _layer ) {
		if( _obj == null ){
			return;
		}
		if (_obj.tag != "Stadium" && !_obj.name.Equals ("LabelBase(Clone)")) {
			_obj.layer = _layer;
		}
		for( int i = 0, n = _obj.transform.childCount; i < n; i++ ) {
			GameObject	child = _obj.transform.GetChild(i).gameObject;
			SetLayer( child, _layer );
		}
	}
}
