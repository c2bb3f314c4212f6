/*
 * Drives the gacha category scroll list. initialize stores the scene and the group data, and setup
 * passes them to the list's GachaListGenerator. When there are more items than the threshold,
 * setup also plays an opening scroll. A per-frame timer, reset by setup and reSetup, feeds a
 * sine-based flash alpha that list items read every frame.
 */
using System;
using UnityEngine;
using System.Collections;

public class GachaCategoryPanel : MonoBehaviour 
{
	/// <summary>
	/// カテゴリーリスト
	/// </summary>
	public UIScrollList gachaCategoryList;
	/// <summary>
	/// 最初の表示でスクロールさせないアイテムの数
	/// </summary>
	private int NO_SCROLL_ITEM_NUM = 4;

	private GachaScene mGachaScene;
	private GachaGroupData[] mGachaGroupDatas;

	private float flashTimer;
	
	/// <summary>
	/// The timer only grows here and is zeroed by setup and reSetup, so the flash phase restarts
	/// whenever the list is rebuilt.
	/// </summary>
	public void Update() {
		flashTimer += Time.deltaTime;
	}

	public void initialize(GachaScene gachaScene, GachaGroupData[] gachaGroupDatas)
	{
		mGachaScene = gachaScene;
		mGachaGroupDatas = gachaGroupDatas;
	}
	
	public void setup()
	{
		if (mGachaScene == null) {
			return;
		}

		GachaListGenerator generator = gachaCategoryList.GetComponent<GachaListGenerator>();
		if (generator != null) {
			generator.SetItemList(mGachaScene, mGachaGroupDatas);
		}

		//	スクロールさせない数より多ければ、初回にスクロールさせる
		int num = gachaCategoryList.Count;
		if( num > NO_SCROLL_ITEM_NUM ){
			// With 6 items the list jumps to its end (1.0), waits 0.5 s, then scrolls back to item
			// 0 over (6-4)*0.7 = 1.4 s; 4 or fewer items get no opening scroll.
			gachaCategoryList.ScrollListTo( 1.0f );
			StartCoroutine( listScroll( waitTime:0.5f, scrollTime:(num-NO_SCROLL_ITEM_NUM)*0.7f ) );
		}
		
		if (mGachaScene.isTutorial())
		{
			gachaCategoryList.touchScroll = false;
		}
		
		this.flashTimer = 0;
	}

	public void reSetup()
	{
		if (mGachaScene == null) {
			return;
		}
		
		GachaListGenerator generator = gachaCategoryList.GetComponent<GachaListGenerator>();
		if (generator != null) {
			generator.ReSetupText();
		}

		this.flashTimer = 0;	
		GameStateManager.SetupBlinkGacha();
	}
	
	public float GetFlashAlpha() {

		// Result is sin(2t)*0.9, so it swings between -0.9 and 0.9 with a period of about 3.14 s.
		float v = this.flashTimer * 2.0f;
		return (float)Math.Sin(v) * 0.9f;
	}
	
	
	//********************************************************
	// 内部実装
	//********************************************************
	/// <summary>
	/// リストをスクロールさせる
	/// </summary>
	/// <param name="waitTime"></param>
	/// <param name="scrollTime"></param>
	/// <returns></returns>
	private		IEnumerator		listScroll(float waitTime, float scrollTime){
		yield return new WaitForSeconds( waitTime );
		
		gachaCategoryList.ScrollToItem(0, scrollTime);
	}
}
