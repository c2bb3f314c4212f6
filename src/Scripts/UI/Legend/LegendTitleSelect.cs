/*
 * Runs the three-phrase title selection window. OpenWindow records the starting phrase ids,
 * re-enables the three choice buttons, adds a screen mask, resets each choice to its first item
 * and stores the callback. Choosing a phrase replaces that slot's id with one read from the item's
 * data text. OK or Cancel passes 0 or -1 to the callback along with the three current ids.
 * CloseWindow removes the mask and hides the window.
 */
using UnityEngine;

public class LegendTitleSelect : MonoBehaviour
{
	public delegate void Callback( int _result, int _id1, int _id2, int _id3 );	// 結果と現在選択しているフレーズのIDを三つ渡す
	
	private int phrases_id1;
	private int phrases_id2;
	private int phrases_id3;

	public Choice phraseChoice1;
	public Choice phraseChoice2;
	public Choice phraseChoice3;

	public ScrollList phraseList1;
	public ScrollList phraseList2;
	public ScrollList phraseList3;

	Callback callback;

	public GameObject prefabScreenMask;
	GameObject objectScreenMask;
	private bool isPushButton;

	public void Awake()
	{
		// The window starts with all three phrase lists hidden.
		GameStateManager.DeactivateChildren(phraseList1.gameObject, false);
		GameStateManager.DeactivateChildren(phraseList2.gameObject, false);
		GameStateManager.DeactivateChildren(phraseList3.gameObject, false);
		phraseList1.gameObject.SetActiveRecursively(false);
		phraseList2.gameObject.SetActiveRecursively(false);
		phraseList3.gameObject.SetActiveRecursively(false);
	}

	public void Start()
	{

	}

	public void Update()
	{
	}

	// データ設定
	public void Setup()
	{
		LegendTitleLIstGenerator titleList = null;

		// フレーズリストの初期化
		phraseChoice1.SetupList();
		phraseChoice2.SetupList();
		phraseChoice3.SetupList();

		titleList = phraseList1.GetComponent<LegendTitleLIstGenerator>();
		// Each choice is reset to its first item on every open; this method leaves the stored
		// phrase ids unchanged.
		phraseChoice1.SetSelectedItem(0);
		

		titleList = phraseList2.GetComponent<LegendTitleLIstGenerator>();
		phraseChoice2.SetSelectedItem(0);


		titleList = phraseList3.GetComponent<LegendTitleLIstGenerator>();
		phraseChoice3.SetSelectedItem(0);

	}

	// アクティブ化
	public void OpenWindow( Callback _callback, int _id1, int _id2, int _id3)
	{
		phrases_id1 = _id1;
		phrases_id2 = _id2;
		phrases_id3 = _id3;
		isPushButton = false;
		phraseChoice1.GetComponent<UIButton>().controlIsEnabled = true;
		phraseChoice2.GetComponent<UIButton>().controlIsEnabled = true;
		phraseChoice3.GetComponent<UIButton>().controlIsEnabled = true;

		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = transform;	//スクリーンマスク生成

		Setup();

		callback = _callback;
	}

	// 非アクティブ化
	public void CloseWindow()
	{
		Destroy( objectScreenMask );
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
	}

	public void OnClickButtonOK()
	{
		// Clicks are ignored while a modal dialog is open. isPushButton makes the callback fire at
		// most once per opening, and disabling the choices stops further phrase changes.
		if( DialogManager.Instance.IsModal ) return;
		if(!isPushButton)
        {
			isPushButton = true;
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;
			if (callback != null)
			{
				callback(0, phrases_id1, phrases_id2, phrases_id3);
			}
		}
	}

	public void OnClickButtonCancel()
	{
		// Uses the same guard as OK; the result -1 tells the callback that the window was
		// cancelled.
		if( DialogManager.Instance.IsModal ) return;
		if(!isPushButton)
        {
			isPushButton = true;
			phraseChoice1.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice2.GetComponent<UIButton>().controlIsEnabled = false;
			phraseChoice3.GetComponent<UIButton>().controlIsEnabled = false;
			if (callback != null)
			{
				callback(-1, phrases_id1, phrases_id2, phrases_id3);
			}
		}
	}

	public void OnChoicePanelPhrase1()
	{
		string text = (string)phraseChoice1.list.SelectedItem.Data;

		// Only the single character at position 10 is read, so an id is one digit from 0 to 9. A
		// non-digit there, or text shorter than 11 characters, makes this line throw.
		int id = int.Parse(text.Substring(10,1));

		phrases_id1 = id;	// 選択したフレーズのID格納
	}

	public void OnChoicePanelPhrase2()
	{
		string text = (string)phraseChoice2.list.SelectedItem.Data;

		int id = int.Parse(text.Substring(10,1));

		phrases_id2 = id;	// 選択したフレーズのID格納
	}

	public void OnChoicePanelPhrase3()
	{
		string text = (string)phraseChoice3.list.SelectedItem.Data;

		int id = int.Parse(text.Substring(10,1));  // 選択しているリストアイテムの左から10文字目から１文字取り出す

		phrases_id3 = id;	// 選択したフレーズのID格納
	}
}
