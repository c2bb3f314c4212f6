/*
 * Shows a popup with one selected player's details and lets the user apply a skill-ball,
 * skill-eraser or skill-extract item to that player. UpdateTheInformation must run first. It moves
 * the player onto layer 9, aims the avatar camera, fills the labels and icons, and destroys the
 * widgets that do not apply to a keeper, a field player, an opponent or a helper.
 * OnClickStatusSetupButton works in two presses. The first press shows a preview: the replacement
 * panel, whose callback chengeSkillLabel marks the chosen slot, or the eraser/extract layout. The
 * second press sends the network request, and its success callback stores the returned data,
 * restores the player, destroys the window and reports 1 through the stored Callback.
 * CloseTheWindow either cancels an open preview or closes and reports 0, with isPushButton,
 * m_isSkillBallUseWindowDraw and m_isEraserWindow shared as the state between these paths.
 */
using UnityEngine;
using System.Collections;
using Miladex.Bfb.Network;

//=============================================================================
/**
 *  @class  ItemTabPanelChildItemSkillBall
 *  @brief  スキル玉表示ウインドウ
 *  @date   2013/02/16 : 2011/08/05 修正
 */
//=============================================================================
public class ItemTabPanelChildItemSkillBall : MonoBehaviour
{
	//-------------------------------------------------------------------------
    /*! @brief  コールバック */
    //-------------------------------------------------------------------------
	public delegate void Callback(int _result);

    public static readonly int BALL_LAYER = 30;

    /// <summary>
    /// Player object the window describes, set by UpdateTheInformation; the close paths restore its
    /// layer and selection only when it is still non-null.
    /// </summary>
    public GameObject   thisPlayer;

    /// <summary>
    /// Owned footballer record looked up by the player's NumberInTheClub; it stays null for
    /// opponents and helpers, and the skill methods read it directly, so they rely on it having
    /// been set.
    /// </summary>
    public OwnedFootballerData playerData;

    /// <summary>
    /// FieldPlayerParameters are shown for field players and destroyed for keepers, and
    /// GoalKeeperParameters the other way round, so only one set survives UpdateTheInformation.
    /// </summary>
    public PlayerNameLabel theName;
    public PlayerParameterRenderer[] FieldPlayerParameters;
    public PlayerParameterRenderer[] GoalKeeperParameters;

    public PlayerParameterRenderer      parametersLevel;
    public PlayerParameterRenderer      exp;

    /// <summary>
    /// labelsL and labelsR belong to the field-player layout and labelsGK to the keeper layout; the
    /// set that does not apply is destroyed.
    /// </summary>
    public PlayerParameterTextLabel     labelsL;
    public PlayerParameterTextLabel     labelsR;
    public PlayerParameterTextLabel     labelsGK;
    public PlayerParameterTextLabel     labelsLevel;
    public PlayerParameterTextLabel     labelsEXP;

    /// <summary>
    /// Placed beside the slot holding the skill ball by SetupSkillBallIcon, and hidden by shrinking
    /// its scale to zero rather than by deactivating it.
    /// </summary>
    public GameObject   iconSkillBall;                  //!< スキル玉アイコン
    /// <summary>
    /// Receives the C_PRESENT_LABEL_SEND_NG text when the gift check in UpdateTheInformation leaves
    /// isGiftEnable true.
    /// </summary>
    public Label        labelsNotPresent;            //!< プレゼントできないイメージ
    public Label        labelYear;
    /// <summary>
    /// Destroyed for opponents and helpers, so only the owner's own players show the allocatable
    /// points.
    /// </summary>
    public PlayerParameterRenderer      allocatablePt;

	/// <summary>
	/// The affiliation base, name and button survive only for helper players, whose club name is
	/// written into affiliationName.
	/// </summary>
	public GameObject   affiliationBase;
    public Label        affiliationName;

    public PlayerInformationCamera avatarCamera;
    /// <summary>
    /// UpdateTheInformation resets the offsets to 0 and 64 and then adds an amount chosen by the
    /// avatar's current animation before the camera is placed.
    /// </summary>
    public float cameraOffsetX;
    public float cameraOffsetY;
    public float cameraW;
    public float cameraH;

    public Label        skill1;
    public Label        skill2;
    public Label        skill3;

    /// <summary>
    /// Layer the player had before the window switched its hierarchy to layer 9; the close paths
    /// pass it back to SetLayer.
    /// </summary>
    private int oldLayer;

    public GameObject   barcodeIcon;

    public GameObject   positionIcon;
    public GameObject   nationalityIcon;

    public GameObject   starPrefab;

    public GameObject   screenMaskPrefab;               //!< 画面マスク用プレハブ
    /// <summary>
    /// Child of the window, moved under the user-info view while that view is open and moved back
    /// when it ends.
    /// </summary>
    private GameObject  screenMaskObject;               //!< 画面マスク

    public PlayerStatusSetup  playerStatussSetupPrefab;
    /// <summary>
    /// Destroyed and cleared by OnPlayerStatusSetupEnd, which therefore expects it to be set when
    /// that method is called.
    /// </summary>
    private PlayerStatusSetup playerStatussSetupObject;

	public FD_UserDetailedInfoView userDetailedInfoViewPrefab;	//!< プレハブ
	/// <summary>
	/// Created by OnClickAffiliationButton and destroyed by OnUserDetailedInfoViewEnd.
	/// </summary>
	private FD_UserDetailedInfoView userDetailedInfoViewObject;	//!< 状態表示

    public Light playerLight;

	/// <summary>
	/// Destroyed for opponents and helpers, and also by OnPlayerStatusSetupEnd when the bonus
	/// points reach 0.
	/// </summary>
	public GameObject allocateButton;			// 割り振りボタン
	public GameObject affiliationButton;		//!< 所属

    /// <summary>
    /// Copied from the player's positionID; a value of 15 or more makes the window show the player
    /// while open and hide it again on close.
    /// </summary>
    private int positonID;

	//= スキル付け替え
	public ItemTabPanelChildItemSkillBallUse m_panelSkillBallUsePrefub;		// スキル付け替え用のパネルのプレハブ
	/// <summary>
	/// While this is non-null, CloseTheWindow and OnClickStatusSetupButton return at once so that
	/// the replacement panel's own buttons keep working.
	/// </summary>
	private ItemTabPanelChildItemSkillBallUse m_panelSkilBallUse;			// スキル付け替え用のパネルのオブジェクト
	/// <summary>
	/// True while a preview is on screen; it turns CloseTheWindow into a cancel and makes the next
	/// status-setup press send the request.
	/// </summary>
	private bool m_isSkillBallUseWindowDraw;								// スキル付け替え中かどうか
	/// <summary>
	/// Hidden in Awake and shown while a preview is on screen; for SKILL_SPOIT its text is replaced
	/// in UpdateTheInformation.
	/// </summary>
	public Label m_checkLabel;												// スキル付け替えの確認メッセージ
	
	/// <summary>
	/// Item id of the skill ball; it is sent as the item id of the give-skill request, and
	/// getSkillName looks up the skill name from it.
	/// </summary>
	private int m_skillBallItemId;											// アイテムID
	/// <summary>
	/// Selects one of three flows: SKILL_BALL uses the replacement panel, while SKILL_ERASER and
	/// SKILL_SPOIT use the in-window preview.
	/// </summary>
	public ItemCategoryId m_eItemCategoryId;
	/// <summary>
	/// Set on the first eraser/extract press so the preview is built only once;
	/// checkSkillBallSlot(false) and the success callbacks clear it.
	/// </summary>
	public bool m_isEraserWindow;
	public int SkillBallId { get { return m_skillBallItemId; } set { m_skillBallItemId = value; } }

    /// <summary>
    /// -1 until a slot is picked; chengeSkillLabel stores the 1-based slot number (index 0 gives
    /// 1), which the give-skill request sends.
    /// </summary>
    public int            selectCheckBoxId;                                 // スキルをスキル付け替え
    
	/// <summary>
	/// Invoked with 0 when the window closes without using an item and with 1 after a successful
	/// request.
	/// </summary>
	private Callback callback;

    /// <summary>
    /// Its id is sent as the item id of the eraser and extract requests.
    /// </summary>
    public ItemData useItemData;
    /// <summary>
    /// Guards CloseTheWindow and OnClickAffiliationButton against a repeated press;
    /// chengeSkillLabel, OnPlayerStatusSetupEnd, OnUserDetailedInfoViewEnd and the preview-cancel
    /// path clear it.
    /// </summary>
    private bool isPushButton;
    /// <summary>
    /// True when the avatar reported IsClean, in which case the LoadAvatar coroutine generates it
    /// and places the camera.
    /// </summary>
    private bool isCleanAvatar;
    /// <summary>
    /// Result of TeamManager.ResetReserveAvatar; when true, every closing path calls
    /// Resources.UnloadUnusedAssets after destroying the window.
    /// </summary>
    private bool resUnloadFlag;

    public void Awake()
    {
        // The mask is created here, so it exists before OnClickAffiliationButton or
        // OnPlayerStatusSetupEnd reparent it; as a child it is destroyed along with the window.
        screenMaskObject = Instantiate(screenMaskPrefab) as GameObject;
        screenMaskObject.transform.parent = gameObject.transform;

        m_checkLabel.gameObject.SetActive( false );

        // -1 means no slot has been chosen yet.
        selectCheckBoxId    = -1;
    }
    //-------------------------------------------------------------------------
	/*! @brief  開いた時の処理 */
    //-------------------------------------------------------------------------
	public void UpdateTheInformation( GameObject player, ItemData in_itemData, bool isOpponent, Callback _callback = null )
    {
        // Entry point after instantiation; it must run before any button handler, because those
        // handlers read thisPlayer, playerData and the flags it sets up.
        this.thisPlayer = player;
        this.useItemData    = in_itemData;

        // The old layer is saved before SetLayer moves the whole player hierarchy to layer 9, so
        // the close paths can undo the change.
        this.oldLayer = this.thisPlayer.layer;
        SetLayer(this.thisPlayer, 9);

		this.callback	= _callback;

        // Cleared first and filled later from the player component, then overwritten from
        // playerData.commonData when the record exists.
        this.labelYear.Text = string.Empty;

        if( m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT )
        {
            m_checkLabel.Text = TextDataManager.Change( "C_ITEM_MESSAGE_USE_SKILL_SPOIT_CONFIRM" );
        }

        // The offsets are reset on every call because the animation branches below and LoadAvatar
        // add to cameraOffsetY instead of assigning it.
        cameraOffsetX = 0f;
        cameraOffsetY = 64f;

        PlayerAvatar.AvatarController playerAvatarController = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
        if( playerAvatarController != null )
        {
            // A clean avatar has nothing generated yet, so the camera adjustment is left to
            // LoadAvatar, which starts from the 64 set above.
            isCleanAvatar = playerAvatarController.IsClean();
            if( isCleanAvatar )
            {
                TeamManager chaos = FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
                if( chaos != null ) {
                    resUnloadFlag = chaos.ResetReserveAvatar();
                }

                // The coroutine resumes only on a later frame, so the camera position written
                // below for this case is replaced by LoadAvatar.
                StartCoroutine( LoadAvatar() ); 
            }
            else
            { 

                //===================================================
                float avatarOffsetY = -10f;
                // Only the first matching animation applies; for example F_Walk gives 64 + 22 - 10
                // = 76, and the running states also parent the camera to the player so it follows
                // the player.
                if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.F_Fullspeed)) {
				    cameraOffsetY += avatarOffsetY;
				    avatarCamera.transform.parent = player.transform;
                }
                else if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.F_Halfspeed)) {
				    cameraOffsetY += (15f+avatarOffsetY);
				    avatarCamera.transform.parent = player.transform;
                }
                else if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.F_Walk)) {
				    cameraOffsetY += (22f+avatarOffsetY);
				    avatarCamera.transform.parent = player.transform;
                }
                else if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.F_Decline)) {
				    cameraOffsetY += (20f+avatarOffsetY);
				    avatarCamera.transform.parent = player.transform;
                }
                else if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.C_Select)) {
				    // C_Select gives 64 + 50 - 10 = 104 and is the only branch that leaves the
				    // camera's parent unchanged.
				    cameraOffsetY += (50f+avatarOffsetY);
                }
            }
        }

		// The camera takes the player's x and y plus the offsets, but keeps the window's z.
		avatarCamera.transform.position = transform.position;
        avatarCamera.transform.position =
            new Vector3( player.transform.position.x + cameraOffsetX,
                        player.transform.position.y + cameraOffsetY,
                        transform.position.z  );


        // This is an exact float comparison: a window at y 40 raises the camera's pos_y by 40, and
        // any other y widens area_y by 20 instead.
        if (gameObject.transform.position.y == 40.0f) {
            avatarCamera.pos_y += 40f;
        }
        else {
            avatarCamera.pos_y = avatarCamera.pos_y;
            avatarCamera.area_y += 20f;
        }

        // Applies the pos_y and area_y values changed just above.
        avatarCamera.UpdateSetting();

        PlayerParameterRenderer.GetPlayerParameters( player, isOpponent );


        // CloseTheWindow and the three success callbacks set this back to false when thisPlayer is
        // still set.
        PlayerDragAndDrop.windowOn = true;

        // Stays -1 for opponents and helpers, which makes SetupSkillBallIcon hide the icon.
        int skillSlotNumber = -1;

        FieldPlayer _fieldPlayer = (FieldPlayer)player.GetComponent<FieldPlayer>();
        if (_fieldPlayer)
        {
            _fieldPlayer.Selected();
            if( isOpponent    == false &&
                _fieldPlayer.IsHelper == false )
            {

                // The owned record is looked up only for the user's own non-helper players, by
                // their NumberInTheClub index.
                playerData = GameStateManager.OwnedFootballerData.Value[_fieldPlayer.NumberInTheClub];
                if( playerData != null ) {
                    skillSlotNumber = playerData.skill_slot_number;
                }
            }

            // These names come from the player component; checkSkillBallSlot at the end of this
            // method rewrites the labels from playerData.
            skill1.Text = _fieldPlayer.GetSkillNameByIndex(0);
            skill2.Text = _fieldPlayer.GetSkillNameByIndex(1);
            skill3.Text = _fieldPlayer.GetSkillNameByIndex(2);

            // Positioning runs before the parameters are read again, so the numbers shown reflect
            // the repositioned player.
            _fieldPlayer.Positioning();
            PlayerParameterRenderer.GetPlayerParameters(player, isOpponent);

            foreach (PlayerParameterRenderer r in FieldPlayerParameters)
            {
                // Unity's bool conversion on an object skips entries that are missing or already
                // destroyed.
                if ((bool)r)
                {
                    r.ShowTheNumber();
                }
            }

            // The keeper widgets are destroyed in the field-player layout, so only one set of
            // parameter renderers and labels remains.
            foreach (PlayerParameterRenderer r in GoalKeeperParameters)
            {
                if ((bool)r)
                {
                    Destroy(r.gameObject);
                }
            }
            Destroy(labelsGK.gameObject);

            // Opponents cannot allocate points, so their allocation display and button are
            // removed.
            if (isOpponent)
            {
                Destroy(allocatablePt.gameObject);
                Destroy(allocateButton);
            }

            labelsL.ShowTheLabel(player);
            labelsR.ShowTheLabel(player);

            SetupIcons(_fieldPlayer);

            // Saved so the close paths know whether to hide the player again.
            positonID = _fieldPlayer.positionID;
            labelYear.Text = _fieldPlayer.PlayingYear;
        }
        else
        {
            // Keeper branch, the mirror of the field-player branch, which removes the field-player
            // renderers and the left and right labels.
            GoalKeeper _goalKeeper = (GoalKeeper)player.GetComponent<GoalKeeper>();
            if (_goalKeeper)
            {
                _goalKeeper.Selected();
                if( isOpponent    == false &&
                    _goalKeeper.IsHelper == false )
                {
                    playerData = GameStateManager.OwnedFootballerData.Value[_goalKeeper.NumberInTheClub];
                    if( playerData != null ) {
                        skillSlotNumber = playerData.skill_slot_number;
                    }
                }

                skill1.Text = _goalKeeper.GetSkillNameByIndex(0);
                skill2.Text = _goalKeeper.GetSkillNameByIndex(1);
                skill3.Text = _goalKeeper.GetSkillNameByIndex(2);
                foreach (PlayerParameterRenderer r in GoalKeeperParameters)
                {
                    if ((bool)r)
                    {
                        r.ShowTheNumber();
                    }
                }

                foreach (PlayerParameterRenderer r in FieldPlayerParameters)
                {
                    if ((bool)r)
                    {
                        Destroy(r.gameObject);
                    }
                }
                Destroy(labelsL.gameObject);
                Destroy(labelsR.gameObject);

                SetupIcons(_goalKeeper);

                positonID = _goalKeeper.positionID;
                labelYear.Text = _goalKeeper.PlayingYear;
            }
            else
            {
                // A player with neither component gets no window; the return skips all of the
                // remaining setup.
                Destroy(gameObject);
                return;
            }

            if (isOpponent)
            {
                Destroy(allocatablePt.gameObject);
                Destroy(allocateButton);
            }

            labelsGK.ShowTheLabel(player);
        }

        theName.UpdatePlayerName(player);
        parametersLevel.ShowTheNumber();
        exp.ShowTheNumber();
        labelsLevel.ShowTheLabel(player);

        // The EXP label is shown only for own players below their cap; for example level 50 with
        // levelMax 50 hides it.
        if (!isOpponent)
        {
            bool isMaxLevel = false;
            if( playerData != null ) {
                isMaxLevel = (playerData.level >= playerData.levelMax);
            }
            if( ! isMaxLevel ) {
                labelsEXP.ShowTheLabel( player );
            }
        }

        if( playerData != null )
        {
            // isGiftEnable ends true by default, for a PC whose pcData.can_gift is 0, or for a PC
            // with pcData.can_gift nonzero but can_gift 0; it ends false for a PC with both values
            // nonzero and for a barcode player with barcodeData.can_gift nonzero.
            bool isGiftEnable = true;
            labelYear.Text = playerData.commonData.playing_year;
            
            if( playerData.footballer_type == OwnedFootballerType.Pc )
            {
                {
                    if( playerData.pcData.can_gift != 0)
                    {
                        isGiftEnable = false;
                        if( playerData.can_gift == 0 )
                        {
                            isGiftEnable = true;
                        }
                    }
                }
            }
            else if( playerData.footballer_type == OwnedFootballerType.Barcode )
            {
                if( playerData.barcodeData.can_gift != 0)
                {
                    isGiftEnable = false;
                }
            }

            if( isGiftEnable == true )
            {
                labelsNotPresent.text = TextDataManager.Change("C_PRESENT_LABEL_SEND_NG");
            }
        }

        // Runs after playerData is known, but it reads the type and id from the Player component.
        SetUpBarcodeIcon();

        allocatablePt.ShowTheNumber();

        // Players with positionID 15 or more are shown while the window is open; CloseTheWindow
        // and the success callbacks hide them again.
        if (positonID >= 15)
        {
            PlayerShowOrHide(thisPlayer, true);
        }

        // Helpers lose the allocation widgets and show their owner's club name; every other player
        // loses the affiliation widgets, which is why OnClickAffiliationButton can rely on
        // helperData.
        Player thisPlayerScript = player.GetComponent<Player> ();
        if (thisPlayerScript != null && thisPlayerScript.IsHelper) {
            Destroy(allocatablePt.gameObject);
            Destroy(allocateButton);
            affiliationName.Text = thisPlayerScript.helperData.user.club_name;
        } else {
            Destroy(affiliationBase.gameObject);
            Destroy(affiliationName.gameObject);
            Destroy(affiliationButton);
        }

        // Only z changes, which places the player at depth 780 while the window is shown.
        thisPlayer.transform.position = new Vector3( thisPlayer.transform.position.x, thisPlayer.transform.position.y, 780);

		// スキル付け替え
		checkSkillBallSlot();
		SetupSkillBallIcon( skillSlotNumber );
    }

	// スキル玉アイコンのポジションを設定
	//#############################################################################
	private void SetupSkillBallIcon( int no )
	{
		// A slot number from 1 to 3 gives a 32 x 32 icon placed 5 units above that skill label,
		// e.g. 2 puts it at skill2's y + 5; 0, -1 or any other value hides it with a scale of 0.
		Vector2 scale	= iconSkillBall.transform.localScale;
		Vector3 pos		= iconSkillBall.transform.localPosition;
		
		if( no > 0 )
		{
			scale.x	= 32;
			scale.y	= 32;
			
			if( no == 1 )
			{
				pos.y	= skill1.transform.localPosition.y + 5;
			}
			else if( no == 2 )
			{
				pos.y	= skill2.transform.localPosition.y + 5;
			}
			else if( no == 3 )
			{
				pos.y	= skill3.transform.localPosition.y + 5;
			}
			else
			{
				scale.x	= 0;
				scale.y	= 0;
			}
		}
		else
		{
			scale.x	= 0;
			scale.y = 0;
		}

		iconSkillBall.transform.localPosition	= pos;
		iconSkillBall.transform.localScale		= scale;
	}
	
    //-------------------------------------------------------------------------
    /*! @brief  バーコードアイコン表示の更新 */
    //-------------------------------------------------------------------------
    void SetUpBarcodeIcon()
    {
        // Without a player the icon is left as it is.
        if ( thisPlayer == null ) return;
        
        Player _player = thisPlayer.GetComponent<Player>();
		
        if( _player != null )
        {
            bool isBarcode = false;
            // PC players show the icon only when Utility.IsBarcodeAwards accepts their id, barcode
            // players always show it, and every other type hides it.
            if     ( _player.footballer_type == OwnedFootballerType.Pc )
            {
                if ( Utility.IsBarcodeAwards( _player.id ) ) {
                    isBarcode = true;
                }
            }
            else if( _player.footballer_type == OwnedFootballerType.Barcode )
            {
                isBarcode = true;
            }
			
            if      ( isBarcode == true ) {
                // The children are toggled through GameStateManager.DeactivateChildren and the
                // icon itself through SetActiveRecursively, so both always get the same state.
                GameStateManager.DeactivateChildren(barcodeIcon, true);
                barcodeIcon.SetActiveRecursively(true);
            }
            else {                          
                GameStateManager.DeactivateChildren(barcodeIcon, false);
                barcodeIcon.SetActiveRecursively(false);
            }
        }
    }
	
	//-------------------------------------------------------------------------
    /*! @brief  開いた時の処理 */
    //-------------------------------------------------------------------------
    IEnumerator LoadAvatar()
    {
        // Waits one frame before generating the avatar.
        yield return true;
        PlayerAvatar.AvatarController playerAvatarController = thisPlayer.GetComponentInChildren<PlayerAvatar.AvatarController>();
        if( playerAvatarController != null )
        {
            //===================================================
			float avatarOffsetY = 8.7f;	// PlayerHelperControllerがPlayerAvatarControllerの表示位置を11落としているので。。。
            // The running animation is started right after generation so that the animation checks
            // below find a playing state.
            playerAvatarController.Generate();
            Player _player = (Player)thisPlayer.GetComponent(typeof(Player));
            _player.StartRunningAnimation();

			// オフセット表示
          	if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.F_Fullspeed)) {
			   	cameraOffsetY += avatarOffsetY;
			   	avatarCamera.transform.parent = thisPlayer.transform;
          	} else if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.F_Halfspeed)) {
			   	cameraOffsetY += (15f+avatarOffsetY);
			   	avatarCamera.transform.parent = thisPlayer.transform;
			} else if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.F_Walk)) {
			   	cameraOffsetY += (22f+avatarOffsetY);
			   	avatarCamera.transform.parent = thisPlayer.transform;
				} else if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.F_Decline)) {
			   	cameraOffsetY += (20f+avatarOffsetY);
			   	avatarCamera.transform.parent = thisPlayer.transform;
			} else if (playerAvatarController.IsPlayingAnimation (PlayerAvatar.AnimationId.C_Select)) {
			   	cameraOffsetY += (50f+avatarOffsetY);
			}

            // The camera is re-placed from the player's current x and y with the new offsets, and
            // keeps the window's z.
            avatarCamera.transform.position =
                new Vector3( thisPlayer.transform.position.x + cameraOffsetX,
                            thisPlayer.transform.position.y + cameraOffsetY,
                            transform.position.z  );
        }

        yield return true;
    }

    //-------------------------------------------------------------------------
    /*! @brief  ウインドウを閉じる */
    //-------------------------------------------------------------------------
    public void CloseTheWindow()
	{
		// While the replacement panel exists, closing is ignored so that the panel's buttons keep
		// responding.
		if( m_panelSkilBallUse != null ) {
			// 下のプロセスをおこすとスキル付け替えパネルのボタンが反応しない
			return;
		}
		
		if( isPushButton == false ) 
		{
			isPushButton = true;
			// With no preview open this is a real close; with a preview open the else branch only
			// cancels the preview.
			if( m_isSkillBallUseWindowDraw == false )
			{
		        if ( thisPlayer != null )
		        {
		            SetLayer(thisPlayer, this.oldLayer);
		            // The camera is moved back under the window so it goes away with the window
		            // instead of staying under the player.
		            avatarCamera.transform.parent = gameObject.transform;
		            
		            if( positonID >= 15 ) {
		                PlayerShowOrHide( thisPlayer, false );
		            }
		            
		            PlayerDragAndDrop.windowOn = false;
		        
		            // The tag decides which component receives NotSelected; a player with neither
		            // tag stays selected.
		            if ( thisPlayer.tag == "Goal Keeper" ) thisPlayer.GetComponent<GoalKeeper>().NotSelected();
		            else if( thisPlayer.tag == "Field Player" ) thisPlayer.GetComponent<FieldPlayer>().NotSelected();
		        }
				
		        // Unity defers Destroy to the end of the frame, so the unload, the callback and
		        // the flag resets below still run.
		        Destroy(gameObject);
		        if( resUnloadFlag == true ) {
		            Resources.UnloadUnusedAssets();
		        }
		
				if( callback != null )
				{
					callback(0);
				}
			}
			else
			{
				// Cancelling a preview: SKILL_BALL reopens the replacement panel, while eraser and
				// extract restore the current skills and the icon position.
				isPushButton = false;
				if( m_eItemCategoryId == ItemCategoryId.SKILL_BALL )
				{
					createSkillBallPanel();
				}
				else if( m_eItemCategoryId == ItemCategoryId.SKILL_ERASER
						|| m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT )
				{
					checkSkillBallSlot();
					SetupSkillBallIcon( playerData.skill_slot_number );
				}
			}
			// Both branches hide the confirmation message and leave the preview flag false.
			m_checkLabel.gameObject.SetActive( false );
			m_isSkillBallUseWindowDraw = false;
		}
    }

    //-------------------------------------------------------------------------
    /*! @brief  アイコンズのセットアップ */
    //-------------------------------------------------------------------------
    void SetupIcons(Player _player)
    {
        // The position icon texture is loaded from Resources using the path for the player's
        // position category.
        positionIcon.renderer.material.mainTexture
            = Resources.Load(PlayerPositionIcon.GetIconPath(_player.positionCategory, true), typeof(Texture2D)) as Texture2D;

        // An unknown nationality leaves the icon texture unchanged.
        NationalityData nationality = NationalityDataManager.Get(_player.nationalityID);
        if (nationality != null)
        {
            nationalityIcon.renderer.material.mainTexture = nationality.LoadIcon();
        }

        // (1-5)
        int rarity = _player.rarityCount;
        Vector3 posStar = new Vector3(-315f, 170f, -2f);
        for (int idStar = 0; idStar < rarity; idStar++)
        {
            GameObject star = Instantiate(starPrefab) as GameObject;
            star.transform.parent = base.transform;
            star.transform.position = base.transform.position + posStar;
            // Each star takes the window's layer so the same camera renders it.
            star.layer = base.gameObject.layer;
            posStar.x += 30f;
        }
    }

    //-------------------------------------------------------------------------
    /*! @brief  プレイヤーは表示・非表示を切り替える */
    //-------------------------------------------------------------------------
    void PlayerShowOrHide(GameObject player, bool flag)
    {
        // Any player without a FieldPlayer component is treated as a keeper.
        FieldPlayer _fieldPlayer = (FieldPlayer)player.GetComponent<FieldPlayer>();
        if (_fieldPlayer)
        {
            _fieldPlayer.ShowOrHide(flag);
        }
        else
        {
            GoalKeeper _goalKeeper = (GoalKeeper)player.GetComponent<GoalKeeper>();
            _goalKeeper.ShowOrHide(flag);
        }
    }
	// スキル玉を使用される選手のステータスと上書き用のステータスのパネルを表示する処理
	//####################################################################################
	private void createSkillBallPanel()
	{
		// The panel gets chengeSkillLabel as its callback together with the player's record and
		// the skill-ball id; once it is set, the close and status buttons are blocked.
		m_panelSkilBallUse = Instantiate ( m_panelSkillBallUsePrefub ) as ItemTabPanelChildItemSkillBallUse;
		
		if( m_panelSkilBallUse != null )
		{
			m_panelSkilBallUse.gameObject.SetActive( true );
			m_panelSkilBallUse.setCallBack( chengeSkillLabel );
			m_panelSkilBallUse.setSkillData( playerData, m_skillBallItemId );
		}
		else
		{
			Debug.LogError( "Miss Null Refarence : m_panelSkilBallUse" );
		}
	}
	
    //-------------------------------------------------------------------------
    /*! @brief  能力編集ボタン押下 */
    //-------------------------------------------------------------------------
	public void OnClickStatusSetupButton()
	{
		// Blocked while the replacement panel exists, for the same reason as in CloseTheWindow.
		if( m_panelSkilBallUse != null ) {
			// 下のプロセスをおこすとスキル付け替えパネルのボタンが反応しない
			return;
		}
		
		// First SKILL_BALL press: if the player already has a skill-ball slot, a warning dialog
		// opens first and the panel opens only after OK.
		if( m_isSkillBallUseWindowDraw == false
			&& m_eItemCategoryId == ItemCategoryId.SKILL_BALL )
		{
			if( playerData.skill_slot_number > 0 ) {
			    DialogManager.Instance.CallAppliDialog(
			                                      TextDataManager.Change("C_SELECTPLAYER_WARNING_SKILLBALL"),
			                                      SystemDialog.AppearanceType.Warning,
			                                      SystemDialog.ButtonType.Ok,
			                                      delegate(Dialog _dialog, int _result) {
														createSkillBallPanel();	// スキル玉使用パネル表示
													},
			                                      0f );
			}
			else {
				createSkillBallPanel();	// スキル玉使用パネル表示
			}
		}
		else
		{
			// スキル消せる君/スキル抽出君
			if( m_isSkillBallUseWindowDraw == false )
			{
				// First eraser/extract press: it builds the preview of the base skills, hides the
				// icon, sets both flags and returns without sending; the next press reaches the
				// requests below.
				if( m_eItemCategoryId == ItemCategoryId.SKILL_ERASER
					|| m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT )
				{
					if( m_isEraserWindow == false )
					{
						m_isEraserWindow = true;
						
						// スキル枠リセットする
						checkSkillBallSlot(true);
						SetupSkillBallIcon( 0 );
						m_isSkillBallUseWindowDraw = true;
					}
					return;
				}
			}
			
			// スキル消せる君
			if( m_eItemCategoryId == ItemCategoryId.SKILL_ERASER )
			{
				// The eraser request sends the footballer id and the item's id, and its result
				// arrives in checkSkillEraserCallback.
				new Network.MessageUseItemFootballerDelSkill(
					new Network.Message.Callback( checkSkillEraserCallback ),
					playerData.id,
					useItemData.id
				).Send();
			}else if( m_eItemCategoryId == ItemCategoryId.SKILL_SPOIT ){
                // The extract request sends the same two ids, and its result arrives in
                // callbackExtractSkillBall.
                Miladex.Bfb.Network.MessageExtractSkillBall msg = new Miladex.Bfb.Network.MessageExtractSkillBall(
                    new Network.Message.Callback(callbackExtractSkillBall), 
                    playerData.id, 
                    useItemData.id);
                msg.Send();
			}
			else	// スキル玉セットの時
			{
				// Reached with a preview active in any flow other than eraser and extract; it
				// sends the skill-ball item id and the 1-based slot that chengeSkillLabel stored.
				new Network.MessageUseItemFootballerGiveSkill(
					new Network.Message.Callback( checkCallback ),
					playerData.id,			// FootbllerId
					SkillBallId,				// ItemId
					selectCheckBoxId
				).Send();
			}
		}
	}

    //----------------------------------------------------------------
    /*! @brief  スキル消せる君選択時のコールバック */
    //----------------------------------------------------------------
    public bool checkSkillEraserCallback( Network.Message in_message )
    {
		// On failure nothing changes and the window stays open with its preview.
		if ( in_message.IsSuccess == false ) {
			return false;
		}
		
		Network.MessageUseItemFootballerDelSkill msg = in_message as Network.MessageUseItemFootballerDelSkill;
		
        // パネルを閉じる
		GameStateManager.TeamData.UpdateData( msg.TeamData );
        GameStateManager.OwnedFootballerData.UpdateData( msg.OwnedFootballers );

        if ( thisPlayer != null )
        {
            SetLayer(thisPlayer, this.oldLayer);
            avatarCamera.transform.parent = gameObject.transform;
            
            if( positonID >= 15 )
            {
                PlayerShowOrHide( thisPlayer, false );
            }
            
            PlayerDragAndDrop.windowOn = false;
        
            if ( thisPlayer.tag == "Goal Keeper" ) thisPlayer.GetComponent<GoalKeeper>().NotSelected();
            else if( thisPlayer.tag == "Field Player" ) thisPlayer.GetComponent<FieldPlayer>().NotSelected();
        }
		
        Destroy(gameObject);
        if( resUnloadFlag == true ) {
            Resources.UnloadUnusedAssets();
        }
		
		if( callback != null )
		{
			callback(1);
		}
		
		// These lines still run after Destroy because destruction is deferred to the end of the
		// frame.
		m_checkLabel.gameObject.SetActive( false );
		m_isSkillBallUseWindowDraw = false;
		m_isEraserWindow = false;
		
		return true;
    }
    public bool callbackExtractSkillBall(Network.Message in_message)
    {
        // Same close sequence as checkSkillEraserCallback, but the team and footballer data come
        // from msg.Response.
        if(!in_message.IsSuccess) {
            return false;
        }

        Miladex.Bfb.Network.MessageExtractSkillBall msg = in_message as Miladex.Bfb.Network.MessageExtractSkillBall;
        
        // パネルを閉じる
        GameStateManager.TeamData.UpdateData(msg.Response.user_team);
        GameStateManager.OwnedFootballerData.UpdateData(msg.Response.OwnedFootballers());

        if(thisPlayer != null)
        {
            SetLayer(thisPlayer, oldLayer);
            avatarCamera.transform.parent = gameObject.transform;

            if(positonID >= 15)
            {
                PlayerShowOrHide(thisPlayer, false);
            }

            PlayerDragAndDrop.windowOn = false;

            if(thisPlayer.tag == "Goal Keeper") {
                thisPlayer.GetComponent<GoalKeeper>().NotSelected();
            }
            else if(thisPlayer.tag == "Field Player") {
                thisPlayer.GetComponent<FieldPlayer>().NotSelected();
            }
        }

        Destroy(gameObject);
        if(resUnloadFlag == true) {
            Resources.UnloadUnusedAssets();
        }

        if(callback != null)
        {
            callback(1);
        }

        m_checkLabel.gameObject.SetActive( false );
        m_isSkillBallUseWindowDraw = false;
        m_isEraserWindow = false;

        return true;
    }

    //-------------------------------------------------------------------------
    /*! @brief  スキル付け替え選択時のコールバック */
    //-------------------------------------------------------------------------
	public bool checkCallback( Network.Message in_message )
	{
		// Same close sequence as the eraser callback, applied after the give-skill request
		// succeeds.
		if ( in_message.IsSuccess == false ) {
			return false;
		}
		
		Network.MessageUseItemFootballerGiveSkill msg = in_message as Network.MessageUseItemFootballerGiveSkill;
		
        // パネルを閉じる
		GameStateManager.TeamData.UpdateData( msg.TeamData );
        GameStateManager.OwnedFootballerData.UpdateData( msg.OwnedFootballers );

        if ( thisPlayer != null )
        {
            SetLayer(thisPlayer, this.oldLayer);
            avatarCamera.transform.parent = gameObject.transform;
            
            if( positonID >= 15 )
            {
                PlayerShowOrHide( thisPlayer, false );
            }
            
            PlayerDragAndDrop.windowOn = false;
        
            if ( thisPlayer.tag == "Goal Keeper" ) thisPlayer.GetComponent<GoalKeeper>().NotSelected();
            else if( thisPlayer.tag == "Field Player" ) thisPlayer.GetComponent<FieldPlayer>().NotSelected();
        }
		
        Destroy(gameObject);
        if( resUnloadFlag == true ) {
            Resources.UnloadUnusedAssets();
        }
		
		if( callback != null )
		{
			callback(1);
		}
		
		m_checkLabel.gameObject.SetActive( false );
		m_isSkillBallUseWindowDraw = false;
		m_isEraserWindow = false;
		
		return true;
	}
	
	//##############################################
	// スキル付け替え用のスキル枠設定
	private void checkSkillBallSlot( bool in_isTextColorWhite = false )
	{
		// The three skill labels are indexed 0 to 2, matching skill_slot_number 1 to 3.
		Label[] skillNoArray = 
		{
			skill1,
			skill2,
			skill3
		};
		
		// Default mode: with skill_slot_number 2 and ids {5, 7, 0}, slot 1 shows skill 5 in white,
		// slot 2 shows skill 7 in green, and slot 3 keeps its previous text and colour.
		if( in_isTextColorWhite == false ) {
			int[]   oldSkillArray =
			{
				playerData.skill_id1,
				playerData.skill_id2,
				playerData.skill_id3
			};
			
			for( sbyte index = 0; index < 3; index++ )
			{
			    if( playerData.skill_slot_number == ( index + 1 ) ) {
					skillNoArray[index].textColor = new Color( 0.5f, 1.0f, 0.0f, 1.0f );
					skillNoArray[index].Text = SkillDataManager.Get( oldSkillArray[index] ).name;
				}
				else if( oldSkillArray[index] != 0 )
				{
					skillNoArray[index].textColor = Color.white;
					skillNoArray[index].Text = SkillDataManager.Get( oldSkillArray[index] ).name;
				}
				
			}
			
			// The default mode also ends any preview by hiding the message and clearing both
			// flags.
			m_checkLabel.gameObject.SetActive( false );
			m_isSkillBallUseWindowDraw = false;
			m_isEraserWindow = false;
		}else{
			// Preview mode: PC players show their pcData base skills in white with empty ids
			// blank, and other players get three blank labels.
			if( playerData.footballer_type == OwnedFootballerType.Pc )
			{
				int[]   newSkillArray = {
					playerData.pcData.skill_id1,
					playerData.pcData.skill_id2,
					playerData.pcData.skill_id3
				};
				
				for( sbyte index = 0; index < 3; index++ )
				{
					skillNoArray[index].textColor = Color.white;
					if( newSkillArray[index] != 0 )
					{
						skillNoArray[index].Text = SkillDataManager.Get( newSkillArray[index] ).name;
					}else{
						skillNoArray[index].Text = string.Empty;
					}
				}
			}else{
				for( sbyte index = 0; index < 3; index++ )
				{
					skillNoArray[index].textColor = Color.white;
					skillNoArray[index].Text = string.Empty;
				}
			}

			// The preview mode leaves the flags alone; the caller sets them.
			m_checkLabel.gameObject.SetActive( true );
		}
		
	}
	private string getSkillName( int in_skillBallId, int in_selectSkillSlotIndex )
	{
		// The result depends only on the stored m_skillBallItemId, looked up with
		// GetFormSkillBallItemId.
		SkillData skillData = SkillDataManager.GetFormSkillBallItemId( m_skillBallItemId );
		return skillData.name;
	}
	// スキル表示部にスキル玉表示
	public void chengeSkillLabel( int in_index )
	{
		// コールバックした時の何番目に変更するかを渡している
		selectCheckBoxId = in_index + 1;
		
		// Called by the replacement panel with a slot index of 0 to 2, or -1, after
		// selectCheckBoxId has been set to index + 1 (1 gives 2, -1 gives 0). The "new" skills are
		// the base skills from pcData for PC players and from barcodeData otherwise; the "old"
		// skills are the player's current ones.
		int[]   newSkillArray = null;
		int[]   oldSkillArray = null;
		
		if( playerData.footballer_type == OwnedFootballerType.Pc )
		{
			newSkillArray =new int[]{
				playerData.pcData.skill_id1,
				playerData.pcData.skill_id2,
				playerData.pcData.skill_id3
			};
			
			oldSkillArray = new int[]{
				playerData.skill_id1,
				playerData.skill_id2,
				playerData.skill_id3
			};
		}else{
					
			newSkillArray =new int[]{
				playerData.barcodeData.skill_id1,
				playerData.barcodeData.skill_id2,
				playerData.barcodeData.skill_id3
			};
			
			oldSkillArray = new int[]{
				playerData.skill_id1,
				playerData.skill_id2,
				playerData.skill_id3
			};
		}
		
		Label[] skillNoArray = 
		{
			skill1,
			skill2,
			skill3
		};

		// The message is shown for every index; only the -1 branch hides it again.
		m_checkLabel.gameObject.SetActive( true );
		
		// The chosen slot turns green with the skill ball's name, the slot currently holding a
		// skill ball turns red, the rest turn white, and the other slots show base skills or
		// blank; e.g. index 1 with slot number 3 gives slot 1 white, slot 2 green and slot 3 red,
		// with the icon on slot 2.
		switch( in_index )
		{
		case 0:
			skill1.textColor = new Color( 0.5f, 1.0f, 0.0f, 1.0f );
			skill2.textColor = playerData.skill_slot_number == 2 ? Color.red : Color.white;
			skill3.textColor = playerData.skill_slot_number == 3 ? Color.red : Color.white;
		
			skill1.Text = getSkillName( m_skillBallItemId, in_index );
			
			if( newSkillArray[1] > 0 )
			{
				skill2.Text = SkillDataManager.Get( newSkillArray[1] ).name;
			}else{
				skill2.Text = string.Empty;
			}
			
			if( newSkillArray[2] > 0 )
			{
				skill3.Text = SkillDataManager.Get( newSkillArray[2] ).name;
			}else{
				skill3.Text = string.Empty;
			}
			
			m_isSkillBallUseWindowDraw = true;
			SetupSkillBallIcon( 1 );
			break;
		case 1:
			skill1.textColor = playerData.skill_slot_number == 1 ? Color.red : Color.white;
			skill2.textColor = new Color( 0.5f, 1.0f, 0.0f, 1.0f );
			skill3.textColor = playerData.skill_slot_number == 3 ? Color.red : Color.white;
		
			skill2.Text = getSkillName( m_skillBallItemId, in_index );
			
			if( newSkillArray[0] > 0 )
			{
				skill1.Text = SkillDataManager.Get( newSkillArray[0] ).name;
			}else{
				skill1.Text = string.Empty;
			}
			
			if( newSkillArray[2] > 0 )
			{
				skill3.Text = SkillDataManager.Get( newSkillArray[2] ).name;
			}
			else
			{
				skill3.Text = string.Empty;
			}
			m_isSkillBallUseWindowDraw = true;
			SetupSkillBallIcon( 2 );
			break;
		case 2:
			skill1.textColor = playerData.skill_slot_number == 1 ? Color.red : Color.white;
			skill2.textColor = playerData.skill_slot_number == 2 ? Color.red : Color.white;
			skill3.textColor = new Color( 0.5f, 1.0f, 0.0f, 1.0f );
		
			skill3.Text = getSkillName( m_skillBallItemId, in_index );
			if( newSkillArray[0] > 0 )
			{
				skill1.Text = SkillDataManager.Get( newSkillArray[0] ).name;
			}else{
				skill1.Text = string.Empty;
			}
			if( newSkillArray[1] > 0 )
			{
				skill2.Text = SkillDataManager.Get( newSkillArray[1] ).name;
			}else{
				skill2.Text = string.Empty;
			}
			
			m_isSkillBallUseWindowDraw = true;
			SetupSkillBallIcon( 3 );
			break;
		default:
			// -1 restores the current layout: the skill-ball slot in green with its current skill,
			// the other slots in white with their base skills, and the icon back on the current
			// slot; any other unlisted index changes only selectCheckBoxId and the message.
			if( in_index == -1 )
			{
				m_checkLabel.gameObject.SetActive( false );
				for( int index = 0; index < newSkillArray.Length; index++ )
				{
					if( ( playerData.skill_slot_number > 0 )
						&& ( playerData.skill_slot_number == ( index + 1 ) ) ) {
						skillNoArray[index].textColor = new Color( 0.5f, 1.0f, 0.0f, 1.0f );
						if( oldSkillArray[index] != 0 )
						{
							skillNoArray[index].Text = SkillDataManager.Get( oldSkillArray[index] ).name;
						}
						else
						{
							skillNoArray[index].Text = string.Empty;
						}

					}
					else
					{
						skillNoArray[index].textColor = Color.white;
						if( newSkillArray[index] != 0 )
						{
							skillNoArray[index].Text = SkillDataManager.Get( newSkillArray[index] ).name;
						}else{
							skillNoArray[index].Text = string.Empty;
						}
						
					}
				}
				// スキル玉部分
				SetupSkillBallIcon( playerData.skill_slot_number );
			}
			break;
		}
		
		// Clears the guard so the window's buttons respond again.
		isPushButton = false;
	}

    //-------------------------------------------------------------------------
    /*! @brief  能力編集画面終了 */
    //-------------------------------------------------------------------------
    public void OnPlayerStatusSetupEnd()
    {
        // The mask returns to the window, the status setup object is destroyed and the window and
        // camera become active again.
        screenMaskObject.transform.parent    = gameObject.transform;

        Destroy( playerStatussSetupObject.gameObject );
        playerStatussSetupObject    = null;

        GameStateManager.DeactivateChildren(gameObject, true);
        gameObject.SetActiveRecursively(true);
        avatarCamera.camera.enabled = true;

        int bonus = -1;

        if ( thisPlayer != null )
        {
            FieldPlayer _fieldPlayer = (FieldPlayer)thisPlayer.GetComponent<FieldPlayer>();
            if ( _fieldPlayer )
            {
                // The edited dynamic stats are copied back onto the component, with finish stored
                // in Agility and strategy in Tactics, before repositioning and redrawing.
                playerData = GameStateManager.OwnedFootballerData.Value[_fieldPlayer.NumberInTheClub];
                _fieldPlayer.ShotPower  = playerData.dynamicData.kick;
                _fieldPlayer.Header     = playerData.dynamicData.heading;
                _fieldPlayer.Speed      = playerData.dynamicData.speed;
                _fieldPlayer.Toughness  = playerData.dynamicData.toughness;
                _fieldPlayer.Stamina    = playerData.dynamicData.stamina;
                _fieldPlayer.Agility    = playerData.dynamicData.finish;
                _fieldPlayer.Assist     = playerData.dynamicData.assist;
                _fieldPlayer.Control    = playerData.dynamicData.control;
                _fieldPlayer.Defense    = playerData.dynamicData.defense;
                _fieldPlayer.Tactics    = playerData.dynamicData.strategy;
                _fieldPlayer.AllocatablePt  = playerData.bonus_point;
                bonus   = playerData.bonus_point;

                _fieldPlayer.Positioning();
                PlayerParameterRenderer.GetPlayerParameters( thisPlayer, false );

                foreach (PlayerParameterRenderer r in FieldPlayerParameters)
                {
                    if ((bool)r)
                    {
                        r.ShowTheNumber();
                    }
                }
            }
            else
            {
                GoalKeeper _goalKeeper = (GoalKeeper)thisPlayer.GetComponent<GoalKeeper>();
                if ( _goalKeeper )
                {
                    playerData = GameStateManager.OwnedFootballerData.Value[_goalKeeper.NumberInTheClub];
                    _goalKeeper.Jump        = playerData.dynamicData.jump;
                    _goalKeeper.Saving      = playerData.dynamicData.saving;
                    _goalKeeper.Toughness   = playerData.dynamicData.toughness;
                    _goalKeeper.Stamina     = playerData.dynamicData.stamina;
                    _goalKeeper.Defense     = playerData.dynamicData.defense;
                    _goalKeeper.AllocatablePt   = playerData.bonus_point;
                    bonus   = playerData.bonus_point;

                    // After a keeper edit, every field player in the team manager's nowShowing is
                    // repositioned and the team total is recalculated.
                    TeamManager chaos = FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
                    if( chaos != null )
                    {
                        for (int positionNum = 0; positionNum < chaos.nowShowing.fieldPlayers.Length; positionNum++)
                        {
                            FieldPlayer fieldPlayer;
                            fieldPlayer = chaos.nowShowing.fieldPlayers[positionNum].GetComponent<FieldPlayer>();
                            fieldPlayer.Positioning();
                        }
                        chaos.UpdateTheTotal( chaos.nowShowing );
                    }
                    PlayerParameterRenderer.GetPlayerParameters( thisPlayer, false );
                    foreach (PlayerParameterRenderer r in GoalKeeperParameters)
                    {
                        if ((bool)r)
                        {
                            r.ShowTheNumber();
                        }
                    }
                }
            }

            // The team manager's player list is refreshed for both kinds of player.
            TeamManager _chaos = FindObjectOfType( typeof( TeamManager ) ) as TeamManager;
            if( _chaos != null ) 
            {
                _chaos.UpdatePlayerList();
            }
        }

        allocatablePt.ShowTheNumber();
        SetUpBarcodeIcon();

        // bonus stays -1 when no player component was found, so the button is removed only when
        // the points really reach 0.
        if( bonus == 0 ) {
            Destroy( allocateButton );
        }

        isPushButton = false;
    }

	//-------------------------------------------------------------------------
	/*! @brief  所属ボタンが押下された時 */
	//-------------------------------------------------------------------------
	public void OnClickAffiliationButton()
	{
	    // Hides this window and opens the user-info view for the helper's owner, which calls
	    // OnUserDetailedInfoViewEnd when it closes.
	    if (isPushButton == false)
	    {
	        isPushButton = true;
	        avatarCamera.camera.enabled = false;

			userDetailedInfoViewObject = Instantiate( userDetailedInfoViewPrefab ) as FD_UserDetailedInfoView;
			userDetailedInfoViewObject.gameObject.transform.position = transform.position;
			// The mask moves under the view so it stays visible while this window is deactivated.
			screenMaskObject.transform.parent = userDetailedInfoViewObject.gameObject.transform;
			GameStateManager.DeactivateChildren(gameObject, false);
			gameObject.SetActiveRecursively( false );

			Player scr = thisPlayer.GetComponent<Player> ();
			UserData userData = scr.helperData.user;
			// The helper's user data is wrapped as a STATUS_CUP FriendData and shown in the NPC
			// view type.
			FriendData friendData = new FriendData (userData, FriendData.STATE.STATUS_CUP, null, false);
			userDetailedInfoViewObject.SetUserData( friendData );
			userDetailedInfoViewObject.OpendWindow( FD_UserDetailedInfoView.VIEW_TYPE.NPC, OnUserDetailedInfoViewEnd );
		}
	}

	//-----------------------------------------------------------------------------
	/*! @brief  状態表示終了通知 */
	//-----------------------------------------------------------------------------
	public void OnUserDetailedInfoViewEnd( FriendData _data, FD_UserDetailedInfoView.RESULT _result )
	{
		// Reverses OnClickAffiliationButton: the mask returns, the view is destroyed, and the
		// window and camera are reactivated.
		screenMaskObject.transform.parent = gameObject.transform;
		Destroy( userDetailedInfoViewObject.gameObject );
		userDetailedInfoViewObject = null;
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively( true );
		avatarCamera.camera.enabled	= true;

		SetUpBarcodeIcon();
		isPushButton = false;
	}
	
    //-------------------------------------------------------------------------
    /*! @brief  レイヤー設定 */
    //-------------------------------------------------------------------------
    public void SetLayer( GameObject _obj, int _layer )
    {
        // Works depth-first over the whole hierarchy; objects tagged Stadium or named
        // LabelBase(Clone) keep their own layer, but their children are still visited.
        if( _obj == null ) {
            return;
        }

        if( (_obj.tag != "Stadium") && (_obj.name.Equals("LabelBase(Clone)") == false) ) {
            _obj.layer = _layer;
        }

        int childNum = _obj.transform.childCount;
        for( int i = 0; i < childNum; i++ )
        {
            GameObject childObj = _obj.transform.GetChild(i).gameObject;
            this.SetLayer( childObj, _layer );
        }
    }
}
