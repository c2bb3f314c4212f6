/*
 * Plays a one-time intro animation on the cup screen: schedule parts, the menu window, menu
 * buttons, the side button, progress buttons and an award window are hidden, then revealed on a
 * staggered timeline. GimmickInit must run before GimmickStart, because it schedules the Init_
 * methods that hide each part and record the state the Start_ methods later restore. GimmickStart
 * then sets the shared static IsFinished, after which both calls return at once. ScreenMask blocks
 * input from GimmickStart until the award step, the last in the sequence, turns it off, which is
 * when IsDone becomes true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RepGameGimmick : MonoBehaviour
{
	/// <summary>
	/// An entry counts as usable only when window is assigned; Init_AwardWindow then expects bg,
	/// bar, trophy, content and playerOrItem to be set, while silhouette is optional.
	/// </summary>
	[System.Serializable]
	public class Award 
	{
		// アワードマスクGameObject
		public GameObject	window;
		// アワード背景GameObject
		public GameObject	bg;
		// アワード文字帯GameObject
		public GameObject	bar;
		// アワードトロフィーGameObject
		public GameObject	trophy;
		// アワード文字GameObject
		public GameObject	content;
		// アワードシルエットGameObject
		public GameObject	silhouette;
		// アワードプレイヤーorアイテムGameObject
		public GameObject	playerOrItem;
	}

	// シルエットマテリアル
	public Material		ColorOverlayMat;

	// スケジュールパーツGameObject配列(0～4)
	public GameObject[]	ScheduleParts;
	public GameObject SchePartIcon;

	// (ok)メニューウィンドウGameObject
	public GameObject	MenuWindow;
	
	// (ok)メニューボタンGameObject配列
	public GameObject[]	MenuButtons;
	
	// (ok)サイドメニューボタンGameObject
	public GameObject	SideButton;
	
	// アワードデータ
	public Award[]		AwardWindows;
	
	// 進展ボタンGameObject配列
	public GameObject[]	ProgButtons;
	
	// (ok)遷移画面中の操作禁止GameObject
	public GameObject	ScreenMask;
	
	// 有効アワードデータ
	private Award validAward;

	// アイコンの元のスケール
	private Vector3 awardOrgScale;
	
	// スケジュールパーツの元の表示状態
	private bool isScheTimerActive;
	private bool isScheRankActive;


	// 遅延時間倍率
	public float DelayTimeScale = 1.2f;

	// 全体のディレイタイム
	public float StsrtDelayTime = 0.2f;

	//１週目演出終わったかどうか
	public static bool IsFinished = false;

	//! 演出終了判定
	public bool IsDone
	{
		get
		{	// 黒マスクがなくなり、演出完了した記録があったら完全終了
			// When the constant disables the animation, GimmickStart never turns ScreenMask on, so
			// the result depends only on the mask's state in the scene.
			return !this.ScreenMask.activeSelf && IsFinished;
		}
	}

	///////////////////////////////////////////////////////
	// パーツアニメーション呼び出しリスト
	///////////////////////////////////////////////////////

	// ギミック設定(Invoke呼び出し用)
	private class GimmickLogic{
		public string	initFunc;	// (start前に呼ばれる)初期化用メソッド名
		public float	delayTime;	// 遅延時間
		public string	startFunc;	// startで遅延して呼ばれるメソッド名
	}

	//!パーツ表示演出開始リスト(使いやすいようにソート済み)
	private static readonly List<GimmickLogic> gimmickSeq = new List<GimmickLogic>() {
		new GimmickLogic(){ initFunc = "Init_ScheduleParts",	startFunc = "Start_ScheduleParts" }, // スケジュールパーツ
		new GimmickLogic(){ initFunc = "Init_MenuWindow",		delayTime = 0.5f,	startFunc = "Start_MenuWindow" }, // メニューウィンドウ
		new GimmickLogic(){ initFunc = "Init_MenuButtons",		delayTime = 0.8f,	startFunc = "Start_MenuButtons" }, // 通常ボタン
		new GimmickLogic(){ initFunc = "Init_SideButtons",		delayTime = 0.8f,	startFunc = "Start_SideButtons" }, // サイドボタン
		new GimmickLogic(){ initFunc = "Init_ProgButtons",		delayTime = 1.2f,	startFunc = "Start_ProgButtons" }, // 進展ボタン
		new GimmickLogic(){ initFunc = "Init_AwardWindow",		delayTime = 1.3f,	startFunc = "Start_AwardWindow" }, // パーツアイテム & アワードウィンドウ
	};

	void Awake() {
		// Checked only while IsFinished is false; a missing constant leaves the animation enabled,
		// and only a present value of 0 disables it.
		if ( !IsFinished ) {
			// データベースにフラグがONだったら消す(ゲーム開始時、フラグ始めに必ず一回だけ通過するはず)
			GameConstantData gcData = GameConstantDataManager.Get("ENABLE_CUP_GIMMICK_ANIMATION");
			// データがない = セットされていない or そもそも0が入ってる
			if( gcData != null && gcData.intValue == 0 ) {
				IsFinished = true;
			}
		}
	}

	void OnDestroy(){
		// Cancels pending Init_ and Start_ calls so none of them runs against a destroyed object.
		CancelInvoke();// 消えたら忘れろ
	}

	//Start前に呼ばれるアニメ演出のKickOff
	public void GimmickInit(){
		if (IsFinished) {// 何かのことで2回以上再生されないように。
			return;
		}
		// 各パーツ呼び出し予約
		foreach( GimmickLogic pc in gimmickSeq ){
			// Invoke finds the method by name at run time, so the strings in gimmickSeq must match
			// the private Init_ and Start_ method names exactly.
			Invoke( pc.initFunc, 0 );
		}
	}
	//Start後に呼ばれるアニメ演出のKickOff
	public void GimmickStart(){
		if (IsFinished) {// 何かのことで2回以上再生されないように。
			return;
		}

		// 時間止め
		ScreenMask.SetActive(true);

		// 各パーツ呼び出し予約
		foreach( GimmickLogic pc in gimmickSeq ){
			// With the defaults, schedule parts start at (0 + 0.2) × 1.2 = 0.24 s, the menu window
			// at (0.5 + 0.2) × 1.2 = 0.84 s and the award window at (1.3 + 0.2) × 1.2 = 1.8 s.
			Invoke( pc.startFunc, (pc.delayTime + StsrtDelayTime) * DelayTimeScale );
		}
		// 2回目以降が起こらないようにする
		IsFinished = true;
	}

	///////////////////////////////////////////////////////
	// パーツアニメーション
	///////////////////////////////////////////////////////

	private enum SchePart{// ScheduleParts参照番号
		/// <summary>
		/// These values index ScheduleParts, which therefore needs at least five entries in this
		/// order.
		/// </summary>
		Bg = 0,
		Bar = 1,
		Text = 2,
		Timer = 3,
		Rank = 4,
	}

	//! (ok)表示される前に位置を固定
	private void Init_ScheduleParts() {
		// Records Timer and Rank visibility before everything is hidden, because the start step
		// restores exactly these states rather than showing both.
		isScheTimerActive = ScheduleParts[(int)SchePart.Timer].activeSelf;
		isScheRankActive = ScheduleParts[(int)SchePart.Rank].activeSelf;

		// 見えると見にくいので非表示に
		foreach( GameObject go in ScheduleParts ) {
			go.SetActive(false);
		}
	}

	//! スケジュールパーツアニメ
	private void Start_ScheduleParts() {
		// BAR
		// 左からスライドしてくる
		float orix = this.ScheduleParts[(int)SchePart.Bar].transform.localPosition.x - 400f;
		// MoveFrom slides the bar from 400 units left of its laid-out x back into place; the
		// background follows at 0.25 s and the text, rank and timer at 0.6 s.
		ScheduleParts[(int)SchePart.Bar].SetActive(true);
		iTween.MoveFrom(ScheduleParts[(int)SchePart.Bar], iTween.Hash("islocal", true, "x", orix, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuint));

		//! 背景
		WaitToCallback(0.25f, ()=>{
			ScheduleParts[(int)SchePart.Bg].SetActive(true);
			iTween.ScaleFrom(ScheduleParts[(int)SchePart.Bg], iTween.Hash("x", 0.01f, "y", 0.01f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuint));
			CreateColorOverlay(SchePartIcon, -20f, true, 0.3f);
		});
		
		WaitToCallback(0.6f, ()=>{//文字出現
			ScheduleParts[(int)SchePart.Text].SetActive(true);
			ScheduleParts[(int)SchePart.Rank].SetActive(isScheRankActive);

			// タイマーは元々表示されていた場合のみ描画する
			if (isScheTimerActive) {
				ScheduleParts[(int)SchePart.Timer].SetActive(true);
				iTween.FadeFrom(ScheduleParts[(int)SchePart.Timer], 0f, 0.2f);
				// The timer rises from 50 units below its position with a bounce while fading in.
				float startPosY = ScheduleParts[(int)SchePart.Timer].transform.localPosition.y - 50f;
				iTween.MoveFrom(ScheduleParts[(int)SchePart.Timer], iTween.Hash("islocal", true, "y", startPosY, "time", 0.3f, "easeType", iTween.EaseType.easeOutBounce));
			}
		});
	}

	//! メニューウィンドウアニメ
	private void Init_MenuWindow(){
		// hide
		MenuWindow.SetActive(false);
	}
	private void Start_MenuWindow(){
		// 縦に開く
		MenuWindow.SetActive(true);
		// Scaling from 0.01 on y alone opens the window vertically from a thin line to its set
		// scale.
		iTween.ScaleFrom(MenuWindow, iTween.Hash("y", 0.01f, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuint));
	}
	//! (ok)メニューボタンアニメ
	private void Init_MenuButtons(){
		// hide
		foreach( GameObject go in MenuButtons) {
			go.SetActive(false);
		}
	}
	private void Start_MenuButtons(){
		// 順番に表示される
		for(int i = 0 ; i < MenuButtons.Length ; i++){
			// Copies the loop variable so each delayed lambda shows its own button rather than the
			// last value of i; button 0 appears at once and button 3 at 0.3 s.
			int idx = i;
			WaitToCallback(0.1f * i, ()=>{
				MenuButtons[idx].SetActive(true);
				CreateColorOverlay( MenuButtons[idx], -20f, true, 0.3f );
			});
		}
	}
	//! (ok)サイドボタン
	private void Init_SideButtons(){
		// hide
		SideButton.SetActive(false);
	}
	private void Start_SideButtons(){
		// 右からスライドイン
		SideButton.SetActive(true);
		// Starts 100 units to the right of its position and slides back in over 0.5 s.
		float startPosX = SideButton.transform.localPosition.x + 100f;
		iTween.MoveFrom(SideButton, iTween.Hash("islocal", true, "x", startPosX, "time", 0.5f, "easeType", iTween.EaseType.easeOutQuint));
	}
	//! (ok)進展ボタン
	private void Init_ProgButtons(){
		// hide
		ProgButtons[0].transform.parent.gameObject.SetActive(false);
	}
	/// <summary>
	/// Init hid the parent of ProgButtons[0] as a group; showing it again reveals everything under
	/// that parent, then each listed button gets a fading overlay.
	/// </summary>
	private void Start_ProgButtons(){
		// シルエットを重ねる
		ProgButtons[0].transform.parent.gameObject.SetActive(true);
		foreach( GameObject go in ProgButtons){
			CreateColorOverlay( go, -20f, true, 0.3f );
		}
	}
    //! (ok)アワードウィンドウ
	private void Init_AwardWindow(){
		// hide

		// 有効なアワードを特定する
		validAward = null;
		// If several entries have a window, the last one wins: each earlier one is still hidden
		// and shrunk but never revealed, and awardOrgScale keeps only the last entry's scale.
		foreach( Award tmpAward in AwardWindows) {
			if( tmpAward.window != null ) {
				// ウィンドウが設定されていれば有効なアワード
				validAward = tmpAward;

				validAward.bg.SetActive(false);
				validAward.bar.SetActive(false);
				validAward.trophy.SetActive(false);
				validAward.content.SetActive(false);
				if( validAward.silhouette != null ) {
					validAward.silhouette.SetActive(false);
				}

				awardOrgScale = validAward.playerOrItem.transform.localScale;
				// playerOrItem is shrunk to 0.01 instead of being deactivated; Start_AwardWindow
				// restores awardOrgScale at 0.5 s.
				validAward.playerOrItem.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
			}
		}
	}
	private void Start_AwardWindow(){
		// Even without a usable award, for example when GimmickInit never ran, this last step
		// clears ScreenMask so that IsDone can become true.
		if( validAward == null ) {
			// 有効アワードがない場合、演出終了としてマスクを開ける
			ScreenMask.SetActive(false);
			return;
		}

		/////////////////////////////////////////////////
		// BAR→TROPHY→BG→TEXT→(PLAYER|ITEM)
		/////////////////////////////////////////////////
		// BAR
		validAward.bar.SetActive(true);
		// Bar and trophy appear together at once, the background at 0.15 s, the text at 0.4 s, the
		// player or item at 0.5 s, and the mask clears at 1 s, about 2.8 s after GimmickStart with
		// default settings.
		iTween.FadeFrom(validAward.bar, 0f, 0.2f);
		float startPosX = validAward.bar.transform.localPosition.x - 50f;
		iTween.MoveFrom(validAward.bar, iTween.Hash("islocal", true, "x", startPosX, "time", 0.3f, "easeType", iTween.EaseType.easeOutQuint));
		
		// TROPHY
		validAward.trophy.SetActive(true);
		iTween.FadeFrom(validAward.trophy, 0f, 0.3f);
		iTween.ScaleFrom(validAward.trophy, iTween.Hash("x", 1.2f, "y", 1.2f, "time", 0.3f, "easeType", iTween.EaseType.easeInQuint));

		// BG
		WaitToCallback(0.15f, ()=>{
			validAward.bg.SetActive(true);
			iTween.ScaleFrom(validAward.bg, iTween.Hash("y", (float)0.01, "time", 0.3f, "easeType", iTween.EaseType.easeOutQuint));
		});
		
		// CONTENT
		WaitToCallback(0.4f, ()=>{
			validAward.content.SetActive(true);
		});

		// PLAYER or ITEM
		WaitToCallback(0.5f, ()=>{
			validAward.playerOrItem.transform.localScale = awardOrgScale;
			
			// シルエットGO
			if( validAward.silhouette != null ) {
				validAward.silhouette.SetActive(true);
				validAward.silhouette.renderer.enabled = true;
				// FadeFrom with 1.0 fades the silhouette from fully opaque to its own alpha; its
				// renderer is switched off again at 1 s.
				iTween.FadeFrom(validAward.silhouette, 1.0f, 0.5f);
			}
			else {
				// シルエットマテリアルをかぶせる
				CreateColorOverlay( validAward.playerOrItem, 20f, true, 0.5f );
			}
		});
		
		WaitToCallback(1f, ()=>{
			// シルエット off
			if( validAward.silhouette != null ) {
				validAward.silhouette.renderer.enabled = false;
			}

			// 演出終了としてマスクを開ける
			ScreenMask.SetActive(false);
		});
	}
	
	/// <summary>
	/// カラーオーバーレイGOの作成
	/// </summary>
	public GameObject CreateColorOverlay( GameObject gameObj, float depthOffset = -20f, bool isFlushAnim = true, float animTime = 0.3f )
	{
		// 非アクティブは処理しない
		if (!gameObj.activeSelf) return null;

		// 親
		Transform srcTrans = gameObj.transform;

		//オブジェクトのコピー
		GameObject colorOverlayGO = Instantiate(gameObj) as GameObject;
		// An inactive source has already returned null; the copy goes under the same parent with
		// the source's local position and rotation, then Translate moves it depthOffset along its
		// own z axis.
		Utility.SetParent(srcTrans.parent.gameObject, colorOverlayGO);
		colorOverlayGO.transform.localPosition = srcTrans.localPosition;
		colorOverlayGO.transform.localRotation = srcTrans.localRotation;
		colorOverlayGO.transform.Translate(0f, 0f, depthOffset);

		// マテリアルを変更する
		colorOverlayGO.renderer.material = Instantiate(ColorOverlayMat) as Material;
		
		// もともと持ってたテクスチャを使用する。
		colorOverlayGO.renderer.material.mainTexture = gameObj.renderer.material.mainTexture;
		
		// GetComponentsInChildren includes the copy's own transform, so that is skipped;
		// destroying the copied children leaves a single textured object, and with isFlushAnim
		// false the caller must remove the returned copy.
		Transform[] trans = colorOverlayGO.GetComponentsInChildren<Transform>(true);
		foreach(Transform tran in trans){
			if(!tran.Equals(colorOverlayGO.transform)){
				Destroy(tran.gameObject);
			}
		}

		if( isFlushAnim ) {
			// シルエットGOをフェードアウト
			iTween.ColorTo(colorOverlayGO, iTween.Hash("a",0.0F,"time" , animTime));
			// 自分を削除させるためのスクリプト装着
			colorOverlayGO.AddComponent<iTweenAutoDestroy>();
		}
		return colorOverlayGO;
	}
	
	private void WaitToCallback(float waitTime, System.Action callback) {
		// StartCoroutine runs the coroutine up to its first yield at once, so with waitTime 0 or
		// less the callback runs before WaitToCallback returns.
		this.StartCoroutine(this.coWaitToCallback(waitTime, callback));
	}
	
	private System.Collections.IEnumerator coWaitToCallback(float waitTime, System.Action callback) {
		// ブロックのタメ
		if (waitTime > 0) {
			yield return new WaitForSeconds(waitTime);
		}
		callback();
	}
}
