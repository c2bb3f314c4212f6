/*
 * Shows a 3D preview of an avatar item on the item screen and offers equip, cancel and, when
 * allowed, sell. activate brings the panel in and runs setup, which clears crateAvatarFlg so that
 * Update builds the preview through createAvatar once an AvatarController is found under
 * mAvatarPreview. The built preview object and the original and previewed uniforms live in static
 * fields, so the sale confirm and result panels reuse the same model through getAvatarPreview and
 * animateAvatar. Equipping sends an edited clone of the user data, and copies its uniform sets
 * into the live user data only after the server reports success.
 */
using UnityEngine;
using Network;

/// <summary>
/// アイテム画面　アバター詳細パネル項目
/// </summary>
public class ItemTabPanelChildAvatarDetail : ItemTabPanelChild
{
	/// <summary>
	/// Every replay of the preview, here and on the sale panels, uses this one animation.
	/// </summary>
	private const PlayerAvatar.AnimationId AVATAR_ANIM_ID = PlayerAvatar.AnimationId.C_Select;

	/// <summary>
	///選択リクエストリスナー 
	/// </summary>
	public interface OnClickListener : ItemTabPanelChild.OnClickListenerBase
	{
		/// <summary> 売却リクエストコールバック </summary>
 	   void onCLickSale(ItemTabPanelChild itemTabPanelChild);
	}

    public GameObject mAvatarPreview;
    public Label mItemName;
    public Label mItemDesc;
	public GameObject mButtonOkCancel;
	public GameObject mButtonOkCancelSale;		// 売却
    /// <summary>
    /// Uniform object taken from user data (or from master data when there is none); ApplyAvatar
    /// overwrites it with the previewed uniform.
    /// </summary>
    private static UniformAvatarInfomation sAvatarOrgUniform;
    /// <summary>
    /// Copy of the original uniform with the item's parts applied; this is what the preview wears.
    /// </summary>
    private static UniformAvatarInfomation sAvatarNewUniform;

    // Tutorial2Scene
    private Tutorial2Scene objectT2scene;

    /// <summary>
    /// False means a preview build is pending. setup clears it and Update sets it back after
    /// createAvatar runs, so the model is built once per setup.
    /// </summary>
    private bool crateAvatarFlg = true;

	/// <summary>
	/// 外部処理を呼びだした時の共通処理
	/// </summary>
	public override void initialize(UIPanelManager panelManager, OnClickListenerBase onClickListener)
	{
		base.initialize(panelManager, onClickListener);
		// Clearing the shared preview makes the next createAvatar build a new model instead of
		// only replaying the animation on the old one.
		sAvatarPreview = null;
	}

	/// <summary>
	/// 能動的に使う
	/// </summary>
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
	{
		// Without a panel manager the panel cannot be brought in, so activation is skipped.
		if(mPanelManager == null)
		{
			return;
		}

		base.activate(parent, itemData, count, skip);
		mPanelManager.BringIn(GetComponent<UIPanel>());
		setup(itemData);

        GuidanceManager.StartGuidanceStateEasy(GuidanceState.UNIFORM_CONFIRM, true);
	}

    private void Update()
    {
        // The controller may not exist yet on the frame setup runs, so polling each frame defers
        // the build until it does.
        PlayerAvatar.AvatarController avatarCtl = mAvatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();
        if (avatarCtl != null && !crateAvatarFlg)
        {
            createAvatar((ItemData)mCurrentItemData, mAvatarPreview, null);
            crateAvatarFlg = true;
        }
    }

    //--------------------------------------------------------------------------
	// Private
	/// <summary>
	/// 構築
	/// </summary>
	private void setup(ItemData itemData)
    {
        crateAvatarFlg = false;

		// The sale panels reparent this same shared object to themselves, so it is moved back
		// under this panel each time.
		mAvatarPreview.transform.parent = GetComponent<UIPanel>().transform;
        GameStateManager.DeactivateChildren(mAvatarPreview, true);
        mAvatarPreview.SetActiveRecursively(true);

		mItemName.Text = itemData.name;
		mItemDesc.Text = itemData.description;

		GameObject activeParts;			// ここで、Buttonの状態を切り替える。
		// The sell button set is shown only when the item is sellable at all and IsCanSaleAvater
		// allows it; otherwise the plain OK/Cancel set is used.
		if(itemData.can_sell > 0 && IsCanSaleAvater(itemData))
		{
			GameStateManager.DeactivateChildren(mButtonOkCancel, false);
			mButtonOkCancel.SetActiveRecursively(false);
			activeParts = mButtonOkCancelSale;
		}
		else
		{
			GameStateManager.DeactivateChildren(mButtonOkCancelSale, false);
			mButtonOkCancelSale.SetActiveRecursively(false);
			activeParts = mButtonOkCancel;
		}

        // A positive specified item id means the screen was opened directly for one item, and the
        // active button set gets its labels changed for that case.
        if (mParent.getSpecifiedItemId() > 0)
        {
            changeButtonLabel(activeParts);
        }
	}

	/// <summary>
	/// 所持アバターを売却出来るか
	/// </summary>
	/// <param name="_item"></param>
	/// <returns></returns>
	private bool IsCanSaleAvater(ItemData _item)
	{
		if(_item == null)
		{
			return false;
		}

		// アイテムを２つ以上持っている場合は売却可能。
		if(GameStateManager.HaveItemStack(_item.id) > 1)
		{
			return true;
		}

		// アイテムを１つしか持っていないアバター装備品は、他のアバター装備品を持っている前提で装備中では無い場合は売却可能。
		UserData userData = GameStateManager.UserData.Value;
		// Example: with a stack of 1, a copy that is part of the worn uniform returns false, and
		// the same copy not worn returns true.
		if(userData.CheckUniformUseItem(_item.id))
		{
			return false;
		}

		return true;
	}

	//--------------------------------------------------------------------------
	// OnClikck

    public void onCLickOk()
    {
		// The edit is made on a clone, so a failed send leaves the live user data unchanged.
		var cloneUserData = (UserData)GameStateManager.UserData.Value.Clone();
		var itemData = (ItemData)mCurrentItemData;
		cloneUserData.SetUniformItem(itemData.id);

		// Only the field and keeper uniform lists are sent here, with 0 as the emblem argument.
		mParent.SendSaveUserEmblemUniform(0, cloneUserData.field_uniform_items, cloneUserData.keeper_uniform_items, (isSuccess) => 
		{
			if(!isSuccess)
			{
				return;
			}

			// Reached only on success. The clone's uniform sets replace the live ones, and the
			// worn uniform is refreshed.
			GameStateManager.UserData.Value.SetUniformItemSets(cloneUserData.GetUniformItemSets());
			GameStateManager.Instance.UpdateUserUniform();

            // アイテム一覧からの直接遷移の場合は前シーンに戻る
            if (mParent.getSpecifiedItemId() > 0)
            {
                GameStateManager.GotoPrevScene();
            }
            else
            {
                // The tutorial2 clear check runs only on the path back to the item panel, not when
                // returning to the previous scene.
                mParent.backFromChild(0);
                StartT2MissionClear();
            }
        });
    }

    public void onCLickCancel()
    {
        // アイテム一覧からの直接遷移の場合は前シーンに戻る
        if (mParent.getSpecifiedItemId() > 0)
        {
            GameStateManager.GotoPrevScene();
        }
        else
        {
            mParent.backFromChild(0);
        }
    }

	/// <summary>
	/// 売却ボタンが押されました。
	/// </summary>
	public void onCLickSale()
	{
		// The cast requires the listener given to initialize to implement this class's
		// OnClickListener.
		if(mOnClickListener != null)
		{
			((OnClickListener)mOnClickListener).onCLickSale(this);
		}
	}

    //--------------------------------------------------------------------------
    // プレハブ利用共通処理
    /// <summary> Avatar用プレハブ </summary>
    static private GameObject sAvatarPreview = null;
    /// <summary>
    /// Returns null until createAvatar has finished a build. The sale panels reparent the returned
    /// object directly.
    /// </summary>
    static public GameObject getAvatarPreview() { return sAvatarPreview; }

    /// <summary>
    /// Clearing all three statics makes the next createAvatar start again from the user's current
    /// uniform.
    /// </summary>
    static public void cleanupAvatar()
    {
        sAvatarPreview = null;
        sAvatarNewUniform = null;
        sAvatarOrgUniform = null;
    }

    /// <summary>
    /// Avatarプレハブ生成.
    /// </summary>
    static public void createAvatar(ItemData itemData, GameObject avatarPreview, CommonFootballerData playerData)
    {
        // Avatarのcontroller.
		PlayerAvatar.AvatarController ctl = avatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();

        // 生成済みの場合は何もしない.
        if (sAvatarPreview != null)
		{
			// Once a preview exists, later calls only replay the animation on the given object's
			// controller, even for a different item, until initialize or cleanupAvatar clears it.
			ctl.PlayAnimation(AVATAR_ANIM_ID);
			return;
		}

        // オーナーのパーソナルデータ.
        PersonAvatarInfomation person;

        // キーパー着用しているか(playerDataがあれば、そちらから参照)
        bool isKeeper = false;

        // 着用しているユニフォーム.
        UniformAvatarInfomation uniform;

        // ユーザー情報から取ってくる.
        UserData userData = GameStateManager.UserData.Value;
        // With no user data, the person and uniform come from master data entry 1.
        if (userData != null)
        {
            if ( playerData != null )
            {
                // When a footballer is given, its own position and appearance decide what is
                // shown. PcFootballerData supplies person, and any other type is read as
                // BarcodeFootballerData.
                isKeeper = (playerData.position_id == FootballerPositionType.GK);
                if ( playerData.GetType() == typeof(PcFootballerData) ) {
                    person = ((PcFootballerData)playerData).person;
                } else {
                    person = ((BarcodeFootballerData)playerData).appearance;
                }
            }
            else
            {
			    // アバター装備が選手かキーパー(忘れた)
			    isKeeper = itemData.avatar_player_type == PlayerAvatarType.GoalKeeper;

			    // 表示用に一番強いフィールド用とGK用のパーソナルデータを取っている
			    TeamData teamData = GameStateManager.TeamData.Value;
			    // Goalkeeper items use the team's keeper slot; other items use the first field
			    // player.
			    long memberId = isKeeper ? teamData.goalKeeper : teamData.fieldPlayers[0];
			    OwnedFootballerData cpFootballerData = GameStateManager.OwnedFootballerData.Value[memberId];
			    person = cpFootballerData.commonData.person;
            }

		    // ついでに着てるユニフォーム.
		    uniform = isKeeper ? userData.keeper_uniform : userData.field_uniform;
        }
        else
        {
            person = PcFootballerDataManager.Get(1).person;
            uniform = new UniformAvatarInfomation();
            UniformSetData uniformSet = UniformSetDataManager.Get(1);
            uniform = isKeeper ? uniformSet.keeper_uniform : uniformSet.field_uniform;
        }

        // The original is kept by reference while the preview works on a copy, so the worn uniform
        // changes only when ApplyAvatar copies the preview back.
        sAvatarOrgUniform = uniform;
        uniform = copyUniform(new UniformAvatarInfomation(), sAvatarOrgUniform);

        //装備中の部位用ユニフォームセットを取得
        if (playerData == null)
        {
            // The item's parts are applied only when previewing an item, not when showing a given
            // footballer's own uniform.
            applyPartToUniform(itemData, uniform, isKeeper);
        }

        sAvatarNewUniform = uniform;

        // Person and uniform are set and corrected before Generate builds the model. The animation
        // is then started and set to loop.
        ctl.Infomation.SetInfomation( person );
	    ctl.Infomation.SetInfomation( uniform );
	    ctl.Infomation.Correct ();
	    ctl.Generate ();
		ctl.PlayAnimation(AVATAR_ANIM_ID);
        ctl.GetAnimation().wrapMode = WrapMode.Loop;
        // Set last, so later calls skip the build only after a preview has been fully built.
        sAvatarPreview = avatarPreview;
    }

	static public void animateAvatar(GameObject avatarPreview)
	{
        // Avatarのcontroller.
        PlayerAvatar.AvatarController ctl = avatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();
		ctl.PlayAnimation(AVATAR_ANIM_ID);
	}

    static public void ApplyAvatar()
    {
        // Writes the previewed uniform into the original object, which for a logged-in user is the
        // uniform held in user data.
        copyUniform(sAvatarOrgUniform, sAvatarNewUniform);
    }

    //--------------------------------------------------------------------------
    // Working member

    static private UniformAvatarInfomation copyUniform(UniformAvatarInfomation dst, UniformAvatarInfomation src)
    {
        // dst is filled in place and returned, so a copy can be created and filled in one
        // expression.
        dst.CopyFrom(src);
        return dst;
    }

    /// <summary>
    /// 装備中のユニフォームのうち指定された部位のみアバターアイテムを適用する
    /// </summary>
    static private void applyPartToUniform(ItemData itemData, UniformAvatarInfomation uniform, bool isKeeper)
    {
        itemData.SetupUniform(ref uniform);
    }

    /// <summary>
    /// アイテム装備に関連付いたクリアビットの反映処理
    /// </summary>
    private bool StartT2MissionClear()
    {
        bool status_use = false;
        UserData ud = GameStateManager.UserData.Value;

        // Runs only when tutorial2 is at progress 1 and reports clear.
        if (ud != null && ud.tutorial2.progress == 1 && ud.tutorial2.IsClear())
        {

            // TutorialScene.
            Object prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
            GameObject.Instantiate(prefab);
            // After instantiation, the scene is looked up by type rather than taken from
            // Instantiate's return value.
            objectT2scene = GameObject.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;

            if (objectT2scene != null)
            {
                objectT2scene.StartClearActionWithClearBits(ud.tutorial2.clear_status, CallbackTutorial2, false);
                // Clear status is reset after its bits are handed to the scene.
                ud.tutorial2.InitializeClearStatus();

                status_use = true;
            }
        }

        // True tells the caller that a tutorial scene was started.
        return status_use;
    }

    /// <summary>
    /// T2結果通知CallBack
    /// </summary>
    private void CallbackTutorial2(int _result)
    {
        // Destroying the scene and unloading unused assets frees what the loaded prefab brought
        // in.
        if (objectT2scene != null)
        {
            GameObject.Destroy(objectT2scene.gameObject);
            objectT2scene = null;

            // メモリクリーンアップ
            Resources.UnloadUnusedAssets();
        }
    }
}
