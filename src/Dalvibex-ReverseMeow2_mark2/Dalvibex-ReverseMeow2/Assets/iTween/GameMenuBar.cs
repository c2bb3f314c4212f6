/*
 * Runs a scrollable top-menu bar whose item positions map by index to GameScene values. On the
 * first Update that finds the list populated, it caches the optional items, replaces the
 * tutorial-2 item with a freshly loaded prefab and hides the blink masks. Every later frame
 * CheckIconRemove inserts or removes each optional item from user progress and constant-data
 * switches, recording presence in the blActive flags, and BlinkIcon fades the masks.
 * OnListSelectGotoScene and GetAdjustIdx both use those same flags to convert between visible
 * positions and full scene indices, so the thresholds in all three methods must stay in step.
 */
using UnityEngine;

public class GameMenuBar : MonoBehaviour
{
	#region プロパティ
	public ScrollList	menuList;						//リスト
	public MenuNum		labelInvited;					//招待しているプレイヤーの数
	public MenuNum		labelInbox;						//記念品の数
	public MenuIcon		labelTrade;						//取引ボータブル(通信できてるかどうか)

	/// <summary>
	/// False while the one-time snap to the first item is still pending; ResetInitScroll sets it
	/// false again.
	/// </summary>
	bool	scrollFlag = false;							//スクロールフラグ为アニメーション用

	//見えるor見えないメニューに分類を行う为必要
	IUIListObject	listObjNightCup;						//ナイトカップ
	IUIListObject	listObjTutorial2;						//チュートリアル２
	IUIListObject	listObjLegend;							//レジェンド
	IUIListObject	listObjRealtimeMatch;					//リアルタイム対戦 
	IUIListObject	listObjExchange;						//交換所
	IUIListObject	listObjGacha;
	IUIListObject	listObjBarcode;							//バーコード読み取り

	Transform   	maskTrnNightCup;						//ナイトカップ点滅用
	Transform   	maskTrnTutorial2;						//チュートリアル２点滅用
	Transform   	maskTrnLegend;							//レジェンド点滅用
	Transform		maskTrnGacha;

	/// <summary>
	/// These presence flags start true because initialize leaves every optional item in the list;
	/// CheckIconRemove then removes the ones that should be hidden and keeps the flags matching the
	/// list.
	/// </summary>
	bool		blActiveNightCup	= true;					//ナイトカップ点滅フラグ
	bool		blActiveTutorial2	= true;					//チュートリアル2点滅フラグ
	bool		blActiveLegend		= true;					//レジェンド点滅フラグ
	bool		blActiveBlinkNightCup;						//ナイトカップお知らせ点滅フラグ
	bool		blActiveBlinkLegendMission;					//レジェンドミッションお知らせ点滅フラグ
	bool		blActiveBlinkGacha;							//ガチャお知らせ点滅フラグ
	bool		blActiveBarcode		= true;					// バーコード
	bool		blActiveRealtimeMatch = true;				//リアルタイム対戦 
	bool		blActiveExchange	= true;					//交換所 

	Tutorial2Scene						objectT2scene;		//チュートリアルシーンオブジェクト

	float		timer;										//点滅用タイマー
	/// <summary>
	/// Seconds counted down in Update before the snap to item 0 fires.
	/// </summary>
	float		wait = 0.5f;								//位置決めまでの待ち時間
	#endregion

	#region プロパティ为Const
	/// <summary>
	/// Index steps per second through afBlinkIconAlpha: with 20 entries, one fade cycle takes 20 /
	/// 12 ≈ 1.67 s.
	/// </summary>
	static readonly float ICON_BLINK_SPEED = 12f;
	static readonly float[] afBlinkIconAlpha =				//点滅
	{
		0.4f,
		0.36f,
		0.32f,
		0.28f,
		0.24f,
		0.2f,
		0.16f,
		0.12f,
		0.08f,
		0.04f,
		0.0f,
		0.04f,
		0.08f,
		0.12f,
		0.16f,
		0.2f,
		0.24f,
		0.28f,
		0.32f,
		0.36f,
	};
	#endregion

	void Awake ()
	{
	}

	void Start()
	{
	}

	bool m_bInitializeFlag;
	/// <summary>
	/// Retried every frame until the list has items. The indices 1, 6, 7, 8, 14, 16 and 17 are
	/// positions in the full list, which are the same numbers OnListSelectGotoScene casts to
	/// GameScene.
	/// </summary>
	void initialize()
	{
		if ( m_bInitializeFlag == true )
			return;

		if ( menuList.Count <= 0 )
			return;

		listObjNightCup		= menuList.GetItem(6);
		listObjTutorial2	= menuList.GetItem(1);
		listObjLegend		= menuList.GetItem(14);
		listObjBarcode		= menuList.GetItem(7);
		listObjGacha		= menuList.GetItem(8);
		listObjRealtimeMatch= menuList.GetItem(16);
		listObjExchange		= menuList.GetItem(17);

		// The tutorial-2 item is swapped for a prefab clone at the same index 1, so from here on
		// listObjTutorial2 refers to the clone.
		menuList.RemoveItem(listObjTutorial2,false,false);
		GameObject clone2 = Instantiate(Resources.Load("GUI/TopMenuListItemChallenge")) as GameObject;
		listObjTutorial2 =  clone2.GetComponent(typeof(IUIListObject)) as IUIListObject;
		clone2 = null;
		menuList.InsertItem(listObjTutorial2,1);

		// 輝く処理为初期化
		maskTrnNightCup  = listObjNightCup.transform.FindChild("Mask");		// ナイトカップ
		maskTrnTutorial2 = listObjTutorial2.transform.FindChild("Mask");	// チュートリアル2
		maskTrnLegend    = listObjLegend.transform.FindChild("Mask");		// レジェンド
		maskTrnGacha	 = listObjGacha.transform.FindChild("Mask");		// ガチャ

		GameStateManager.DeactivateChildren(maskTrnNightCup.gameObject, false);	// ナイトカップ
		GameStateManager.DeactivateChildren(maskTrnTutorial2.gameObject, false);	// チュートリアル2
		GameStateManager.DeactivateChildren(maskTrnLegend.gameObject, false);		// レジェンド
		GameStateManager.DeactivateChildren(maskTrnGacha.gameObject, false);		// ガチャ

		maskTrnNightCup.gameObject.SetActiveRecursively(false);				// ナイトカップ
		maskTrnTutorial2.gameObject.SetActiveRecursively(false);			// チュートリアル2
		maskTrnLegend.gameObject.SetActiveRecursively(false);				// レジェンド
		maskTrnGacha.gameObject.SetActiveRecursively(false);				// ガチャ

		//スクロールが効かない様にする为気持ち1ピクセル分スクロールをしておく

		menuList.ScrollListTo( 1.0f );

		// Set only after all setup has run; either early return above leaves it false, so the next
		// Update tries again.
		m_bInitializeFlag = true;
	}

	void Update ()
	{
		// Returning here means visibility checks and blinking start only on the frame after
		// initialization.
		if ( m_bInitializeFlag == false)
		{
			initialize ();
			return;
		}

		//アイコンを隠す処理をコード
		CheckIconRemove();

		if(scrollFlag == false)
		{
			//位置決め
			wait -= Time.deltaTime;
			// Once the countdown passes zero, item 0 is selected and scrolled to a single time,
			// until ResetInitScroll re-arms it.
			if (wait < 0f)
			{
				menuList.SetSelectedItem(0);
				menuList.ScrollToItem(0, 1.5f);
				scrollFlag = true;
			}
		}
		// アイコン点滅
		BlinkIcon();
	}

	/// <summary>
	/// ボタンを押した時に呼ぶ
	/// </summary>
	public void OnListSelectGotoScene()
	{
		int	selectedIdx = menuList.SelectedItem.Index;					//選ばれたインデックス
		// While the tutorial-2 item is shown, position 1 opens the tutorial overlay instead of
		// changing scene.
		if (blActiveTutorial2 == true && selectedIdx == 1)
		{
			StartT2Scene();
		}
		else
		{
			// Adds one for each hidden item at or before the running index, in ascending order, so
			// one bump can carry it past a later threshold. Example: tutorial 2 and night cup
			// hidden, visible 5 → 6 → 7, which is the barcode scene.
			if(blActiveTutorial2 == false && selectedIdx >= 1)
			{
				selectedIdx++;
			}
			if(blActiveNightCup == false && selectedIdx >= 6)
			{
				selectedIdx++;
			}
			if(blActiveBarcode == false && selectedIdx >= 7)
			{
				selectedIdx++;
			}
			if(blActiveLegend == false && selectedIdx >= 14)
			{
				selectedIdx++;
			}
			if(blActiveRealtimeMatch == false && selectedIdx >= 16)
			{
				selectedIdx++;
			}
			if(blActiveExchange == false && selectedIdx >= 17)
			{
				selectedIdx++;
			}

			GameScene nextScene = (GameScene)selectedIdx;
			// While the short tutorial runs, only the Gachapon scene may be entered.
			if( ShortTutorialManager.IsExec()==true && nextScene != GameScene.Gachapon  )
			{
				//ここに来られると困る
				return;
			}
			//選ばれたものによって行き先が変わる

			//スコアの未読数チェックの条件了を変更
			if ( nextScene == GameScene.RepresentationGame  )
			{
				// Clears the user-box item check for this scene unless the strict cup inbox check
				// is on.
				if( GameStateManager.IsCupRegulationInboxCheckStrict==false ){
					GameStateManager .IsGetUserBoxCheckItems = false;
				}
			}
			GameStateManager.GotoSceneFromMenuBar(nextScene, null);
		}
	}
	/// <summary>
	/// 招待しているプレイヤーの数を渡す。
	/// </summary>
	public void SetInvitedNum(int _num)
	{
		labelInvited.SetNumber(_num);
	}

	/// <summary>
	/// メールの数を渡す
	/// </summary>
	/// <param name="_num">メールの数</param>
	public void SetInboxNum(int _num)
	{
		labelInbox.SetNumber(_num);
	}

	/// <summary>
	/// タッチスクロールを可能か不可能か、できるようにするか？
	/// </summary>
	/// <param name="_enable">可能：true, 不可能：false</param>
	public void SetEnableTouchScroll(bool _enable)
	{
		// Null-guarded, so it can be called before the list is assigned.
		if (menuList != null)
		{
			menuList.touchScroll = _enable;
		}
	}

	/// <summary>
	/// 通信エラーがおきたら見えるように
	/// </summary>
	public void SetTradeIcon(bool _enable)
	{
		labelTrade.SetIcon(_enable);
	}

	/// <summary>
	/// Each block computes the item's visible insertion index by subtracting earlier items that are
	/// hidden, then touches the list only when the wanted state differs from its flag, so repeated
	/// frames with unchanged conditions do nothing. Removed items are reparented to this object and
	/// moved to (4096, 4096).
	/// </summary>
	public void CheckIconRemove()
	{
		int showIdx = 1;	//1:チュートリアル2の番号

		//チュートリアル2 is 非表示
		bool flag		= true;
		int progress	= 0;
		if ( GameStateManager.UserData.Value != null)
			 progress	= GameStateManager.UserData.Value.tutorial2.progress;

		// Shown only for progress exactly 1; missing user data leaves progress at 0, which hides
		// it.
		if(progress <= 0 || progress >= 2)
		{
			flag = false;
		}
		if(flag == true && blActiveTutorial2 == false)
		{
			//アクティブにする
			menuList.InsertItem(listObjTutorial2, showIdx);
			blActiveTutorial2 = true;
		}
		else if(flag == false && blActiveTutorial2 == true)
		{
			//いないものにしたい
			menuList.RemoveItem(listObjTutorial2, false, false);
			listObjTutorial2.transform.parent = gameObject.transform;
			blActiveTutorial2 = false;
			listObjTutorial2.transform.position = new Vector3(4096f,4096f,-1f);
		}

		// チュートリアル2のマスクを非表示にする
		GameStateManager.DeactivateChildren(maskTrnTutorial2.gameObject, blActiveTutorial2);
		maskTrnTutorial2.gameObject.SetActiveRecursively(blActiveTutorial2);

		// マスクのポジションがおかしいので直す
		if(blActiveTutorial2)
		{
			maskTrnTutorial2.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		}

		//レジェンド
		showIdx = 14;	//14:レジェンドの番号
		if(blActiveNightCup == false)
		{
			showIdx--;	//ナイトカップが無ければ歩の値が減る
		}
		if(blActiveBarcode == false)
		{
			showIdx--;	//バーコードが無ければ歩の値が減る
		}
		if(blActiveTutorial2 == false)
		{
			showIdx--;	//チュートリアルが無ければ歩の値が減る
		}

		flag = GameStateManager.IsEnableLegendMission();
		if(flag == true && blActiveLegend == false)
		{
			menuList.InsertItem(listObjLegend, showIdx);
			blActiveLegend = true;
		}
		else if(flag == false && blActiveLegend == true)
		{
			menuList.RemoveItem(listObjLegend, false, false);
			listObjLegend.transform.parent = gameObject.transform;
			blActiveLegend = false;
			listObjLegend.transform.position = new Vector3(4096f,4096f,-1f);
		}

		// レジェンドのマスクを非表示にする
		GameStateManager.DeactivateChildren(maskTrnLegend.gameObject, blActiveBlinkLegendMission);
		maskTrnLegend.gameObject.SetActiveRecursively(blActiveBlinkLegendMission);

		// マスクのポジションがおかしいので直す
		if(blActiveLegend)
		{
			maskTrnLegend.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		}

		//ナイトカップ
		showIdx = 6;	//6:ナイトカップの番号
		if(blActiveTutorial2 == false)
		{
			showIdx--;	//チュートリアルが無ければ歩の値が減る
		}

		if(GameConstantDataManager.Get("NIGHT_CUP_ENABLE").intValue == 1)
		{
			flag = true;
		}
		else
		{
			flag = false;
		}
		if(flag == true && blActiveNightCup == false)
		{
			menuList.InsertItem(listObjNightCup, showIdx);
			blActiveNightCup = true;
		}
		else if(flag == false && blActiveNightCup == true)
		{
			menuList.RemoveItem(listObjNightCup, false, false);
			listObjNightCup.transform.parent = gameObject.transform;
			blActiveNightCup = false;
			listObjNightCup.transform.position = new Vector3(4096f,4096f,-1f);
		}

		// ナイトカップのマスクを非表示にする
		GameStateManager.DeactivateChildren(maskTrnNightCup.gameObject, blActiveBlinkNightCup);
		maskTrnNightCup.gameObject.SetActiveRecursively(blActiveBlinkNightCup);

		// マスクのポジションがおかしいので直す
		if(blActiveNightCup)
		{
			maskTrnNightCup.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
		}


		//バーコード
		showIdx = 7;	//7:バーコードの番号
		if(blActiveNightCup == false)
		{
			showIdx--;	//ナイトカップが無ければ歩の値が減る
		}
		if(blActiveTutorial2 == false)
		{
			showIdx--;	//チュートリアルが無ければ歩の値が減る
		}


		if(GameConstantDataManager.Get("MENU_ENABLE_BARCODE").intValue == 1)
		{
			flag = true;
		}
		else
		{
			flag = false;
		}
		if(flag == true && blActiveBarcode == false)
		{
			menuList.InsertItem(listObjBarcode, showIdx);
			blActiveBarcode = true;
		}
		else if(flag == false && blActiveBarcode == true)
		{
			menuList.RemoveItem(listObjBarcode, false, false);
			listObjBarcode.transform.parent = gameObject.transform;
			blActiveBarcode = false;
			listObjBarcode.transform.position = new Vector3(4096f,4096f,-1f);
		}

		//リアルタイム対戦
		showIdx = 16;	//16:リアルタイム対戦の番号
		if(blActiveTutorial2 == false)
		{
			showIdx--;	//チュートリアルが無ければ歩の値が減る
		}
		if(blActiveLegend == false)
		{
			showIdx--;	//レジェンドが無ければ歩の値が減る
		}
		if(blActiveNightCup == false)
		{
			showIdx--;	//ナイトカップが無ければ歩の値が減る
		}



		if(blActiveBarcode == false)
		{
			showIdx--;	//バーコードが無ければ歩の値が減る
		}
		GameConstantData data   = GameConstantDataManager.Get("REALTIME_MATCH_ENABLE");
		// A missing constant entry counts as disabled.
		if(data != null && data.intValue == 1)
		{
			flag = true;
		}
		else
		{
			flag = false;
		}
		if(flag == true && blActiveRealtimeMatch == false)
		{
			menuList.InsertItem(listObjRealtimeMatch, showIdx);
			blActiveRealtimeMatch = true;
		}
		else if(flag == false && blActiveRealtimeMatch == true)
		{
			menuList.RemoveItem(listObjRealtimeMatch, false, false);
			listObjRealtimeMatch.transform.parent = gameObject.transform;
			blActiveRealtimeMatch = false;
			listObjRealtimeMatch.transform.position = new Vector3(4096f,4096f,-1f);
		}


		//交換所
		showIdx = 17;	//17:交換所の番号
		if(blActiveTutorial2 == false)
		{
			showIdx--;	//チュートリアルが無ければ歩の値が減る
		}
		if(blActiveLegend == false)
		{
			showIdx--;	//レジェンドが無ければ歩の値が減る
		}
		if(blActiveNightCup == false)
		{
			showIdx--;	//ナイトカップが無ければ歩の値が減る
		}
		if(blActiveRealtimeMatch == false)
		{
			showIdx--;	//リアルタイム対戦が無ければ歩の値が減る
		}
		if(blActiveBarcode == false)
		{
			showIdx--;	//バーコードが無ければ歩の値が減る
		}
		GameConstantData data2   = GameConstantDataManager.Get("ENABLE_EXCHANGE");
		// As with realtime match, a missing entry hides the exchange item.
		if(data2 != null && data2.intValue == 1)
		{
			flag = true;
		}
		else
		{
			flag = false;
		}
		if(flag == true && blActiveExchange == false)
		{
			menuList.InsertItem(listObjExchange, showIdx);
			blActiveExchange = true;
		}
		else if(flag == false && blActiveExchange == true)
		{
			menuList.RemoveItem(listObjExchange, false, false);
			listObjExchange.transform.parent = gameObject.transform;
			blActiveExchange = false;
			listObjExchange.transform.position = new Vector3(4096f,4096f,-1f);
		}

	}

	/// <summary>
	/// アイコンを点滅させる
	/// </summary>
	void BlinkIcon()
	{
		// The timer advances only while some mask can blink, so the phase pauses otherwise.
		if ((blActiveTutorial2)||(blActiveLegend)||(blActiveNightCup)||(blActiveBlinkGacha))
		{
			timer += Time.deltaTime;
			// Example: timer 1.0 → 12 % 20 = 12 → alpha 0.08; timer 2.0 → 24 % 20 = 4 → alpha
			// 0.24.
			int num = (int)(timer * ICON_BLINK_SPEED) % afBlinkIconAlpha.Length;
			float alpha = afBlinkIconAlpha[num];

			Color blinkColor = new Color(1, 1, 1, alpha);

			// ナイトカップ
			if ((blActiveNightCup)&&(blActiveBlinkNightCup))
			{
				// Night cup and legend blink only when both present and notified; tutorial 2
				// whenever present; gacha whenever its flag is set.
				maskTrnNightCup.renderer.material.color = blinkColor;
			}

			// チュートリアル2
			if ((blActiveTutorial2))
			{
				maskTrnTutorial2.renderer.material.color = blinkColor;
			}

			// レジェンド
			if ((blActiveLegend)&&(blActiveBlinkLegendMission))
			{
				maskTrnLegend.renderer.material.color = blinkColor;
			}

			//ガチャ
			if(blActiveBlinkGacha)
			{
				maskTrnGacha.renderer.material.color = blinkColor;
			}
		}
	}

	/// <summary>
	/// 特殊アイコンを取る
	/// </summary>
	public int GetAdjustIdx(int iPreIdx)
	{
		// Returns a zero or negative offset that turns a full scene index into a visible position.
		// Example: scene 15 with tutorial 2 and legend hidden → −2 → position 13.
		int iAdjust = 0;

		if(iPreIdx >= 1 && blActiveTutorial2 == false)
		{
			iAdjust --;
		}
		if(iPreIdx > 6 && blActiveNightCup == false)
		{
			iAdjust --;
		}
		if(iPreIdx > 7 && blActiveBarcode == false)
		{
			iAdjust --;
		}
		if(iPreIdx > 14 && blActiveLegend == false)
		{
			iAdjust --;
		}
		if(iPreIdx > 16 && blActiveRealtimeMatch == false)
		{
			iAdjust --;
		}
		if(iPreIdx > 17 && blActiveExchange == false)
		{
			iAdjust --;
		}

		return iAdjust;
	}

	/// <summary>
	/// Public entry, so something outside the menu can start the same tutorial flow.
	/// </summary>
	public void BannerStartT2Scene()
	{
		StartT2Scene();
	}

	/// <summary>
	/// チュートリアルシーンを始める
	/// </summary>
	void StartT2Scene()
	{
		// The null check keeps a second tutorial scene from being created while one is open. The
		// instance is located by type after instantiating, and StartScene runs only if one is
		// found.
		if(objectT2scene == null)
		{
			Object objTemp = Resources.Load(Tutorial2Scene.PREFAB_PATH);
			Instantiate(objTemp);
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
			if(objectT2scene != null)
			{
				objectT2scene.StartScene(CallbackTutorial2);
			}
		}
	}

	/// <summary>
	/// チュートリアル2コールバック
	/// </summary>
	/// <param name="_result">
	/// A <see cref="System.Int32"/>
	/// </param>
	void CallbackTutorial2(int _result)
	{
		// シーンオブジェクト破壊
		if(objectT2scene != null)
		{
			// Clearing the reference lets StartT2Scene create the tutorial again later.
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;

			// アンロード
			Resources.UnloadUnusedAssets();

			// 現在表示しているオプションにスクロールを合わせる
			int		preIdx	= (int)GameStateManager.Scene;
			int		addIdx	= GetAdjustIdx(preIdx);
			menuList.SetSelectedItem(preIdx + addIdx);
			menuList.SetPositionToSelectedItem(false);
		}
	}

	/// <summary>
	/// ナイトカップお知らせ点滅フラグをセットする
	/// </summary>
	/// <param name='_enable'>
	/// 有効：true、無効：false
	/// </param>
	public void SetBlinkNightCupFlg(bool _enable)
	{
		// CheckIconRemove reapplies the mask state from this flag every frame, so the flag decides
		// what persists.
		blActiveBlinkNightCup = _enable;

		maskTrnNightCup.gameObject.SetActive(_enable);
	}

	/// <summary>
	/// レジェンドミッションお知らせ点滅フラグをセットする
	/// </summary>
	/// <param name='_enable'>
	/// 有効：true、無効：false
	/// </param>
	public void SetBlinkLegendMissionFlg(bool _enable)
	{
		blActiveBlinkLegendMission = _enable;

		maskTrnLegend.gameObject.SetActive(_enable);
	}

	/// <summary>
	/// ガチャ画面を変える時に、呼ぶ
	/// </summary>
	/// <param name='_enable'>
	/// 有効：点滅させる、無効：点滅させない
	/// </param>
	public void SetBlinkGachaFlg(bool _enable)
	{
		blActiveBlinkGacha = _enable;

		// Gacha blinking is forced off while the short tutorial runs, whatever the caller passed.
		if(ShortTutorialManager.IsExec() == true)
		{
			blActiveBlinkGacha = false;
		}

		// The mask moves to z −1 when blinking and to z 10 when not, as well as being deactivated.
		maskTrnGacha.transform.localPosition = new Vector3(0.0f, 0.0f, blActiveBlinkGacha ? -1.0f : 10.0f);
		maskTrnGacha.gameObject.SetActive(blActiveBlinkGacha);
	}

	/// <summary>
	/// メニューバー内のリストの位置をすぐに調整する
	/// </summary>
	public void ResetInitScroll()
	{
		// Re-arms the delayed snap to item 0 that Update performs after 0.5 s.
		scrollFlag = false;
		wait = 0.5f;
	}
}
