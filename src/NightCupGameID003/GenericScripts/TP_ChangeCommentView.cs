/*
 * Drives a window for changing a bulletin-board comment built from three phrases, one per phrase
 * category. OpenWindow stores the current phrase ids, adds a screen mask and calls Setup, which
 * fills the three lists and preselects the stored ids; selection callbacks then overwrite those
 * ids. OK or Cancel hands the three ids to the caller's callback with result 0 or -1, at most once
 * per opening, and CloseWindow removes the mask and hides the window.
 */
using UnityEngine;

/// <summary>
/// TP_ChangeCommentView
/// 掲示板 - コメントの変更画面のUI処理
/// </summary>
public class TP_ChangeCommentView : MonoBehaviour {

	#region callback
	/// <summary>
	/// Receives the result code (0 for OK, -1 for Cancel) and the three phrase ids.
	/// </summary>
	public delegate void Callback(int _result, int _id1, int _id2, int _id3);
	#endregion

	#region Member Variables
	/// <summary>
	/// Phrase id per slot: seeded by OpenWindow, then replaced by the OnChoicePanelPhrase handlers.
	/// </summary>
	private int phrases_id1;
	private int phrases_id2;
	private int phrases_id3;
	
	public Choice phraseChoice1;
	public Choice phraseChoice2;
	public Choice phraseChoice3;
	public ScrollList phraseList1;
	public ScrollList phraseList2;
	public ScrollList phraseList3;
	private Callback callback;

	public GameObject prefabScreenMask;
	private GameObject objectScreenMask;
	/// <summary>
	/// Set on the first OK or Cancel press and cleared only by OpenWindow.
	/// </summary>
	private bool isPushButton = false; 
	#endregion


	/// <summary>
	/// 初回処理用.
	/// </summary>
	public void Awake() {
		// The three phrase lists start inactive with their children.
		GameStateManager.DeactivateChildren(phraseList1.gameObject);
		GameStateManager.DeactivateChildren(phraseList2.gameObject);
		GameStateManager.DeactivateChildren(phraseList3.gameObject);
		phraseList1.gameObject.SetActiveRecursively(false);
		phraseList2.gameObject.SetActiveRecursively(false);
		phraseList3.gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// 更新前処理用
	/// </summary>
	public void Start () {
	}

	/// <summary>
	/// 更新処理用
	/// </summary>
	public void Update () {
	}

	/// <summary>
	/// 選択肢をセットアップする
	/// </summary>
	public void Setup()
	{
		TP_PhraseListGenerator phraseListGenerator = null;
		ClubPhraseData[] clubPhraseDatas = null;
		
		phraseChoice1.SetupList();
		phraseChoice2.SetupList();
		phraseChoice3.SetupList();
		
		
		// １つ目
		phraseListGenerator = phraseList1.GetComponent<TP_PhraseListGenerator>();
		// Setting Category makes the generator rebuild its list from that category.
		phraseListGenerator.Category = 1;
		// データを更新する
		clubPhraseDatas = ClubPhraseDataManager.MakeList(phraseListGenerator.Category);
		// The matching index is used as a list position, so this relies on MakeList returning
		// items in the same order as the generator's own call. With no match, the selection is
		// left as SetupList set it.
		for(int ii = 0; ii < clubPhraseDatas.Length; ii++) {  // リストの数だけループ
			if(phrases_id1 == clubPhraseDatas[ii].id) {  // 現在選べるリストの内容がデータ中のリストのIDと一致した場合は選択しているリストとして表示する
				phraseChoice1.SetSelectedItem(ii);
				break;
			}
		}

		// ２つ目
		phraseListGenerator = phraseList2.GetComponent<TP_PhraseListGenerator>();
		phraseListGenerator.Category = 2;
		// データを更新する
		clubPhraseDatas = ClubPhraseDataManager.MakeList(phraseListGenerator.Category);
		for(int ii = 0; ii < clubPhraseDatas.Length; ii++) {  // リストの数だけループ
			if(phrases_id2 == clubPhraseDatas[ii].id) {  // 現在選べるリストの内容がデータ中のリストのIDと一致した場合は選択しているリストとして表示する
				phraseChoice2.SetSelectedItem(ii);
				break;
			}
		}

		// ３つ目
		phraseListGenerator = phraseList3.GetComponent<TP_PhraseListGenerator>();
		phraseListGenerator.Category = 3;
		// データを更新する
		clubPhraseDatas = ClubPhraseDataManager.MakeList(phraseListGenerator.Category);
		for(int ii = 0; ii < clubPhraseDatas.Length; ii++) {  // リストの数だけループ
			if(phrases_id3 == clubPhraseDatas[ii].id) {  // 現在選べるリストの内容がデータ中のリストのIDと一致した場合は選択しているリストとして表示する
				phraseChoice3.SetSelectedItem(ii);
				break;
			}
		}
	}

	/// <summary>
	/// ウィンドウを開く処理用
	/// </summary>
	/// <param name='_callback'>
	/// _callback.
	/// </param>
	/// <param name='_id1'>
	/// _id1.
	/// </param>
	/// <param name='_id2'>
	/// _id2.
	/// </param>
	/// <param name='_id3'>
	/// _id3.
	/// </param>
	public void OpenWindow(Callback _callback, int _id1, int _id2, int _id3)
	{
		phrases_id1 = _id1;
		phrases_id2 = _id2;
		phrases_id3 = _id3;
		isPushButton = false;
		// Buttons disabled by an earlier OK or Cancel are re-enabled for this opening.
		phraseChoice1.GetComponent<UIButton>().controlIsEnabled = true;
		phraseChoice2.GetComponent<UIButton>().controlIsEnabled = true;
		phraseChoice3.GetComponent<UIButton>().controlIsEnabled = true;
		
		// A new mask is instantiated for each opening, and CloseWindow destroys it.
		objectScreenMask = Instantiate( prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;
		
		// 選択肢をセットアップする
		Setup();
		
		callback = _callback;
	}

	/// <summary>
	/// ウィンドウを閉じる処理用
	/// </summary>
	public void CloseWindow()
	{
		// Destory ScreenMask
		Destroy( objectScreenMask );
		
		GameStateManager.DeactivateChildren(gameObject);
		gameObject.SetActiveRecursively(false);
	}

	/// <summary>
	/// OnClickButtonOK用
	/// </summary>
	public void OnClickButtonOK()
	{
		// Dialogが表示中の場合は何もしない
		if(DialogManager.Instance.IsModal)
		{
			// Returning before isPushButton is set lets the press work once the dialog closes.
			return;
		}
		
		// 連打対策
		if(!isPushButton)
		{
			// Further presses of OK or Cancel do nothing until OpenWindow runs again.
			isPushButton = true;
			
			// ボタンを操作不可に
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;
			if(callback != null)
			{
				callback(0, phrases_id1, phrases_id2, phrases_id3);
			}
		}
	}

	/// <summary>
	/// OnClickButtonCancel用
	/// </summary>
	public void OnClickButtonCancel()
	{
		// Dialogが表示中の場合は何もしない
		if(DialogManager.Instance.IsModal)
		{
			return;
		}
		
		// 連打対策
		if(!isPushButton)
		{
			isPushButton = true;
			
			// ボタンを操作不可に
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;
			if(callback != null)
			{
				// Cancel still passes the current ids, which may hold changed selections, so the
				// receiver must check the result code.
				callback(-1, phrases_id1, phrases_id2, phrases_id3);
			}
		}
	}

	/// <summary>
	/// １つ目のリストが選択変更になった際のコールバック
	/// </summary>
	public void OnChoicePanelPhrase1()
	{
		// Data holds the phrase id written by TP_PhraseListGenerator.SetListItem.
		phrases_id1 = (int)phraseChoice1.list.SelectedItem.Data;
	}

	/// <summary>
	/// ２つ目のリストが選択変更になった際のコールバック
	/// </summary>
	public void OnChoicePanelPhrase2()
	{
		phrases_id2 = (int)phraseChoice2.list.SelectedItem.Data;
	}

	/// <summary>
	/// ３つ目のリストが選択変更になった際のコールバック
	/// </summary>
	public void OnChoicePanelPhrase3()
	{
		phrases_id3 = (int)phraseChoice3.list.SelectedItem.Data;
	}
}
