/*
 * Runs the greeting window for one target user. OpendWindow stores the user id, adds a screen
 * mask, fills the comment list and keeps the callback. OK sends the chosen comment id through
 * FD_FriendDataManager.Greeting, and Cancel closes at once. The reply shows a dialog; closing it
 * either starts the tutorial-2 clear effect, which later returns through CallbackTutorial2, or
 * refreshes the friend count and closes. CloseWindow reports the stored result to the callback.
 */
using UnityEngine;

public class FD_GreetingView : MonoBehaviour {

	//	data
	int			userID = 0;
	int			greetingID = 0;

	//	object
	public Choice	greetingChoice;

	public GameObject	prefabScreenMask;
	private GameObject	objectScreenMask;

	public ScrollList 	list;

	//	コールバック
	public delegate void Callback(int _result);
	
	/// <summary>
	/// 1 after a successful greeting, -1 when it was already sent, and 0 for cancel; it is reset on
	/// each OpendWindow.
	/// </summary>
	private int result = 0;
	
	private Callback	callback = null;

	/// <summary>
	/// Blocks repeat OK or Cancel presses. It is cleared when a request fails, or when the dialog
	/// path ends and closes the window.
	/// </summary>
	private bool		isPushButton = false;
	
	private Tutorial2Scene	objectT2scene = null;

	// Use this for initialization
	void Awake()
	{
		//	リストオブジェクトを非表示
		if(list != null)
		{
			// The list starts hidden and inactive.
			GameStateManager.DeactivateChildren(list.gameObject, false);
			list.gameObject.SetActiveRecursively(false);
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Falls back to a scene object named List_Greeting. If none exists, GameObject.Find
		// returns null and the GetComponent call throws.
		if (greetingChoice.list == null){
			ScrollList list = GameObject.Find("List_Greeting").GetComponent(typeof(ScrollList)) as ScrollList;
			greetingChoice.list = list;
		}
	}

	
	// Update is called once per frame
	void Update ()
	{ 
	}
	
	public void SetCallback(Callback _callback)
	{
		this.callback = _callback;
	}
	
	public void OpendWindow(int _userid, Callback _callback)
	{
		userID = _userid;
		result = 0;
		
		//	スクリーンマスク
		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = this.transform;
		objectScreenMask.transform.position = this.transform.position;
		
		//	リストの設定
		greetingChoice.SetupList();

		//	画面の初期化
		SetupWindow();
		
		//	コールバック
		SetCallback(_callback);
	}
	
	public void CloseWindow()
	{
		// Only the screen mask is destroyed here; the window object stays, and the callback
		// receives the stored result.
		Destroy(objectScreenMask);
		
		if(callback != null)
		{
			callback(result);
		}
	}
	
	private void SetupWindow()
	{
	}
	
	public void OnClickChoice()
	{
	}
	
	public void OnChoiceGreeting()
	{
		greetingID = (int)greetingChoice.list.SelectedItem.Data;
	}

	public void ClickButton_OK()
	{
		// Clicks are ignored while any modal dialog is open.
		if(DialogManager.Instance.IsModal == true) return;

		if(isPushButton == true) return;
		isPushButton = true;
		UIButton	button = greetingChoice.GetComponent<UIButton>();
		// The choice control stays disabled until CallBackGreeting runs, or is re-enabled at once
		// if no data manager exists.
		button.controlIsEnabled = false;

		FD_FriendDataManager fdm = FD_FriendDataManager.GetInstance();

		// The selection is read again at click time, so the comment sent does not depend on
		// OnChoiceGreeting having fired.
		greetingID = (int)greetingChoice.list.SelectedItem.Data;

		if(fdm != null)
		{
			fdm.Greeting(userID, greetingID, CallBackGreeting);
		}
		else
		{
			isPushButton = false;
			button.controlIsEnabled = true;
		}
	}

	public void ClickButton_Cancel()
	{
		if(DialogManager.Instance.IsModal == true) return;

		if(isPushButton == true) return;
		isPushButton = true;

		CloseWindow();
	}

	void CallBackGreeting(FD_FriendDataManager.RESULT _result, int _old_point, int _new_point)
	{
		// Success shows the old and new points in a dialog that closes after 1 second. Only the
		// success and already-sent cases leave isPushButton set until CallBackDialog finishes.
		if(_result == FD_FriendDataManager.RESULT.SUCCESS)
		{
			DialogManager dialogMng = DialogManager.Instance;

            string Message = string.Format(
                    TextDataManager.Change("C_FRIEND_MESSAGE_COMPLETE_GREETING2"),
                    _old_point,
                    _new_point);

			float close_time = 1.0f;
			dialogMng.CallAppliDialog(Message, 
						              SystemDialog.AppearanceType.Infomation, 
					                  SystemDialog.ButtonType.Ok, 
									  CallBackDialog, 
						              close_time);
			result = 1;
		}
		else if(_result == FD_FriendDataManager.RESULT.ALREADY_SEND)
		{
			DialogManager dialogMng = DialogManager.Instance;
			dialogMng.CallAppliDialog(TextDataManager.Change("C_FRIEND_WARNNING_ALREADY_GREETING"), 
						              SystemDialog.AppearanceType.Warning, 
					                  SystemDialog.ButtonType.Ok, 
									  CallBackDialog, 
					                  0.0f);

			result = -1;
			// Records the greeting locally, so the panels' SetupGreetingButton will hide greeting
			// buttons for this user.
			GameStateManager.UserData.Value.SetGreeting(userID);
		}
		else
		{
			// Any other result unlocks the buttons for a retry, and the window stays open.
			isPushButton = false;
		}
		
		UIButton	button = greetingChoice.GetComponent<UIButton>();
		button.controlIsEnabled = true;
	}
	
	void CallBackDialog(Dialog dialog, int _result)
	{
		// When the clear effect starts, the window stays open; CallbackTutorial2 later calls this
		// method again with a null dialog.
		if(StartT2MissionClear() == true)
		{
            
		}
		else
		{
			FriendScene	scene = FindObjectOfType(typeof(FriendScene)) as FriendScene;
			if(scene != null)
			{
				scene.SetupMyFriendCount();
			}
			
			isPushButton = false;
			CloseWindow();
		}
	}

	bool StartT2MissionClear()
	{
		bool	effectFlag = false ;
		UserData	userData = GameStateManager.UserData.Value ;
		// The effect runs only when tutorial 2 is at progress 1 and reports itself cleared. Its
		// clear status is reset once the effect starts.
		if(null != userData && userData.tutorial2.progress == 1 && userData.tutorial2.IsClear())
		{
			Object	prefab = Resources.Load(Tutorial2Scene.PREFAB_PATH);
			Instantiate(prefab);
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;

			if(null != objectT2scene)
			{
				// 演出開始
				objectT2scene.StartClearActionWithClearBits(userData.tutorial2.clear_status, this.CallbackTutorial2, false);
				userData.tutorial2.InitializeClearStatus();
				effectFlag = true ;
			}
		}

		return effectFlag ;
	}

	private void CallbackTutorial2(int _result)
	{
		if(null != objectT2scene)
		{
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			// Unused assets are unloaded after the tutorial scene object is destroyed.
			Resources.UnloadUnusedAssets();
		}

		CallBackDialog(null,0) ;
	}

}
