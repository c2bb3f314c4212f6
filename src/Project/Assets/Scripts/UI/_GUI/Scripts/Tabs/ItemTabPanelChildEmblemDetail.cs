/*
 * Shows an emblem item's icon, name and description, and lets the player set it as the user's
 * emblem. On OK the new emblem id is written into user data at once and sent to the server, and
 * the old id is restored if the send fails. After a successful send the panel returns to the item
 * panel and may start the tutorial2 clear scene. When that scene runs, leaving to the previous
 * scene is deferred to CallbackTutorial2; otherwise it happens right away for direct entry.
 */
using UnityEngine;
using Network;
using CommonItemData = ItemData;

public class ItemTabPanelChildEmblemDetail : ItemTabPanelChild {
    public Renderer mPreviewRenderer;
    public Label mItemName;
    public Label mItemDesc;
    public GameObject mButtonOkCancel;
    
    /// <summary>
    /// 能動的に使う
    /// </summary>
	public override void activate(ItemTabPanel parent, ItemData itemData, int count, bool skip = false)
    {
        if (mPanelManager == null)
        {
            return;
        }

		base.activate(parent, itemData, count, skip);
        mPanelManager.BringIn(GetComponent<UIPanel>());
        setup(itemData);

        GuidanceManager.StartGuidanceStateEasy(GuidanceState.EMBLEM_CONFIRM, true);
    }

	private void setup(ItemData itemData)
    {
        if (itemData != null)
        {
            // The preview material shows the item's icon texture.
            mPreviewRenderer.material.mainTexture = itemData.LoadIcon();

            string name, desc;
            // The name and description come from the emblem data for this item id, not from the
            // item record.
            getNameAndDesc(itemData.id, out name, out desc);
            mItemName.Text = name;
            mItemDesc.Text = desc;

            // Labels are changed only for direct entry, and only when a button set is assigned.
            if (mParent.getSpecifiedItemId() > 0 && mButtonOkCancel != null)
            {
                changeButtonLabel(mButtonOkCancel);
            }
        }
    }

	//--------------------------------------------------------------------------
	// OnClikck
	
	public void onCLickOk()
	{
		EmblemData emblem = getEmblemData((ItemData)mCurrentItemData);
		UserData userData = GameStateManager.UserData.Value;

		// エンブレム変更、tut2 bit変更時送信
		bool is_send = userData != null && userData.emblem_id != emblem.id;
		
		// ゲーム開始時のエンブレム選択が、T2用にパーティー画面で受けている為、チュートリアル分の送信は行なわない
		{
			Tutorial2State t2State = userData.tutorial2;
			// A send also happens when tutorial2 is at progress 1 and its state 7 is not yet set,
			// even if the emblem is unchanged.
			bool t2_emblem_clear = t2State.progress == 1 && t2State.GetState(7) == false;
			is_send = is_send || t2_emblem_clear;
		}

		if (is_send)
		{
			int old_id = userData.emblem_id;
			// The id is set before sending, and the old id is kept so the failure branch can
			// restore it.
			userData.emblem_id = emblem.id;
			mParent.SendSaveUserEmblemUniform(userData.emblem_id, null, null, (isSuccess) =>
			{
				if(!isSuccess)
				{
					// 失敗したら戻しておく
					userData.emblem_id = old_id;
					return;
				}
				
				// パネルに戻る
				mParent.backFromChild(0);
				// When the tutorial scene starts, CallbackTutorial2 handles leaving to the
				// previous scene instead.
				if (StartT2MissionClear())
				{
					return;
				}

				// アイテム一覧からの直接遷移の場合は前シーンに戻る
				if (mParent.getSpecifiedItemId() > 0)
				{
				    GameStateManager.GotoPrevScene();
				}
			});
		
		}
		else
		{
			// パネルに戻る
			mParent.backFromChild(0);
		}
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

    //--------------------------------------------------------------------------
    // Inside.
    private EmblemData getEmblemData(CommonItemData itemData)
    {
        return EmblemDataManager.GetData(itemData);
    }

    private void getNameAndDesc(int itemId, out string name, out string desc)
    {
        // Looks up the item record by id, then reads the emblem data for it.
        EmblemData emblem = getEmblemData(ItemDataManager.Get(itemId));
        name = emblem.name;
        desc = emblem.description;
    }

    /// <summary>
    /// Holds the tutorial2 scene between StartT2MissionClear and CallbackTutorial2.
    /// </summary>
    private Tutorial2Scene objectT2scene;
    /// <summary>
    /// アイテム装備に関連付いたクリアビットの反映処理
    /// </summary>
    private bool StartT2MissionClear()
    {
        bool status_use = false;
        UserData ud = GameStateManager.UserData.Value;

        // Runs only when tutorial2 is at progress 1 and reports clear.
        if ( ud != null &&  ud.tutorial2.progress == 1 && ud.tutorial2.IsClear() )
        {

            // TutorialScene.
            Object prefab = Resources.Load( Tutorial2Scene.PREFAB_PATH );
            GameObject.Instantiate( prefab );
            objectT2scene = GameObject.FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;

            if( objectT2scene != null )
            {
                objectT2scene.StartClearActionWithClearBits( ud.tutorial2.clear_status, CallbackTutorial2, false );
                // Clear status is reset after its bits are handed to the scene.
                ud.tutorial2.InitializeClearStatus();

                status_use = true;
            }
        }

        return status_use;
    }

    /// <summary>
    /// T2結果通知CallBack
    /// </summary>
    private void CallbackTutorial2( int _result )
    {
        if( objectT2scene != null )
        {
            GameObject.Destroy( objectT2scene.gameObject );
            objectT2scene = null;

            // メモリクリーンアップ
            Resources.UnloadUnusedAssets();
        }

		// アイテム一覧からの直接遷移の場合は前シーンに戻る
		if (mParent.getSpecifiedItemId() > 0)
		{
		    // Completes the direct-entry exit that onCLickOk skipped while the tutorial scene was
		    // running.
		    GameStateManager.GotoPrevScene();
		}
    }
}
