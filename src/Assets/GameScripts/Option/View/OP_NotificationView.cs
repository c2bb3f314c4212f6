/*
 * Lets the player switch local notifications on or off and pick a start and end time, then saves
 * them. SetupWindow reads the saved flag and times into the radio state and four choice lists.
 * Every change of currentRadioState goes through SetUpRadioButton and SetUpPulldown, so the check
 * marks and the enabled look of the time pickers stay in step. Nothing is written to save data
 * until OnButtonClickApply, which copies the radio state and the selected item data of each choice
 * back and shows a confirmation dialog. Cancel only closes the window and reports result 0.
 */
using UnityEngine;

public class OP_NotificationView : MonoBehaviour
{
    private enum RADIO_STATE
    {
        ON,
        OFF,
    };
    
    public MeshFilter radioButtonCheckOn;
    
    public MeshFilter radioButtonCheckOff;
    
    public Choice choiceStartHour;
    
    public Choice choiceStartMinute;
    
    public Choice choiceEndHour;
    
    public Choice choiceEndMinute;
    
    public UIButton globalNotificationButton;
    
    public GameObject localNotificationSetting;
    
    public Label attentionLabel;
    
    public GameObject prefabScreenMask;
    
    private bool isPushButton;
    
    /// <summary>
    /// Local y position of the local notification settings group, captured in Awake before any
    /// opening.
    /// </summary>
    private float localNotificationSettingPositionY;
	
	public void Awake()
	{
		localNotificationSettingPositionY = localNotificationSetting.transform.localPosition.y;
	}
	
    // Use this for initialization
    public void Start()
    {
        
    }
    
    // Update is called once per frame
    public void Update()
    {
        
    }
    
    
    private GameObject objectScreenMask = null;
    
    public delegate void Callback(int _result);
    
    private Callback callback = null;
    
    /// <summary>
    /// Working copy of the on/off choice; it is loaded from save data on opening and only persisted
    /// by OnButtonClickApply.
    /// </summary>
    private RADIO_STATE currentRadioState = RADIO_STATE.OFF;
    
    // 通知設定画面のオープン
    public void OpendWindow(Callback _callback = null)
    {
        // The mask is created only when none exists. After CloseWindow destroys it, Unity's
        // overloaded null check reports the destroyed object as null, so a later opening makes a
        // new one.
        if(objectScreenMask == null)
        {
            // 画面全体を覆うマスク
            objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
            objectScreenMask.transform.parent = transform;
            objectScreenMask.transform.position = transform.position;
        }
        GameStateManager.DeactivateChildren(gameObject);
        gameObject.SetActiveRecursively(true);
        
        SetupWindow();
        this.callback = _callback;
        
		
        isPushButton = false;
    }
    
    public void CloseWindow()
    {
        Destroy(objectScreenMask);
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
        
        if(callback != null)
        {
            callback(0);
        }
    }
	
    /// <summary>
    /// Rebuilds every control from save data, so edits abandoned with Cancel are gone the next time
    /// the window opens.
    /// </summary>
    private void SetupWindow()
    {
        
        // ラジオボタンを初期化
        if(SaveDataManager.Data.localNotificationFlag == 1)
        {
            // Only a stored flag of 1 means on; any other value, including the 2 that
            // OnButtonClickApply writes for off, shows off.
            currentRadioState = RADIO_STATE.ON;
        }
        else
        {
            currentRadioState = RADIO_STATE.OFF;
        }
        SetUpRadioButton();
        
        int select = 0;
        
        choiceStartHour.SetupList();
        choiceStartMinute.SetupList();
        choiceEndHour.SetupList();
        choiceEndMinute.SetupList();
        
        select = SaveDataManager.Data.localNotificationStartHour;
        choiceStartHour.SetSelectedItem(select);
        
        // Minutes are selected by tens: a saved 30 selects item 3, and integer division makes a
        // saved 45 select item 4.
        select = SaveDataManager.Data.localNotificationStartMinute / 10;
        choiceStartMinute.SetSelectedItem(select);
        
        select = SaveDataManager.Data.localNotificationEndHour;
        choiceEndHour.SetSelectedItem(select);
        
        select = SaveDataManager.Data.localNotificationEndMinute / 10;
        choiceEndMinute.SetSelectedItem(select);
        
        SetUpPulldown();
        
        //グローバルの通知をオープンする場合は「この機能を利用するには…」はオフ
        
        GameStateManager.DeactivateChildren(attentionLabel.gameObject, false);
        // The attention label is always hidden when this window opens.
        attentionLabel.gameObject.SetActiveRecursively(false);
    }
    private void SetUpRadioButton()
    {
        
        // After this call exactly one of the two check marks is active, matching
        // currentRadioState.
        if(currentRadioState == RADIO_STATE.ON)
        {
            GameStateManager.DeactivateChildren(radioButtonCheckOff.gameObject, false);
            radioButtonCheckOff.gameObject.SetActiveRecursively(false);
            GameStateManager.DeactivateChildren(radioButtonCheckOn.gameObject, true);
            radioButtonCheckOn.gameObject.SetActiveRecursively(true);
        }
        else
        {
            GameStateManager.DeactivateChildren(radioButtonCheckOff.gameObject, true);
            radioButtonCheckOff.gameObject.SetActiveRecursively(true);
            GameStateManager.DeactivateChildren(radioButtonCheckOn.gameObject, false);
            radioButtonCheckOn.gameObject.SetActiveRecursively(false);
        }
    }
    
    /// <summary>
    /// Each Choice must have a child named "Label(LNLabelBase)" with a Label component; otherwise
    /// FindChild returns null and the GetComponent call throws.
    /// </summary>
    private void SetUpPulldown()
    {
        
        Label label=null;
        
        
        // When on, the pickers accept input and their labels are opaque white. When off, input is
        // disabled and the labels drop to 30% alpha, so the times stay visible but cannot be
        // changed.
        if(currentRadioState == RADIO_STATE.ON)
        {
            choiceStartHour.GetComponent<UIButton>().controlIsEnabled = true;
            label = choiceStartHour.transform.FindChild("Label(LNLabelBase)").GetComponent<Label>();
            label.textColor = Color.white;
            
            choiceStartMinute.GetComponent<UIButton>().controlIsEnabled = true;
            label = choiceStartMinute.transform.FindChild("Label(LNLabelBase)").GetComponent<Label>();
            label.textColor = Color.white;
            
            choiceEndHour.GetComponent<UIButton>().controlIsEnabled = true;
            label = choiceEndHour.transform.FindChild("Label(LNLabelBase)").GetComponent<Label>();
            label.textColor = Color.white;
            
            choiceEndMinute.GetComponent<UIButton>().controlIsEnabled = true;
            label = choiceEndMinute.transform.FindChild("Label(LNLabelBase)").GetComponent<Label>();
            label.textColor = Color.white;
        }
        else
        {
            choiceStartHour.GetComponent<UIButton>().controlIsEnabled = false;
            label = choiceStartHour.transform.FindChild("Label(LNLabelBase)").GetComponent<Label>();
            label.textColor = new Color(1f, 1f, 1f, 0.3f);
            
            choiceStartMinute.GetComponent<UIButton>().controlIsEnabled = false;
            label = choiceStartMinute.transform.FindChild("Label(LNLabelBase)").GetComponent<Label>();
            label.textColor = new Color(1f, 1f, 1f, 0.3f);
            
            choiceEndHour.GetComponent<UIButton>().controlIsEnabled = false;
            label = choiceEndHour.transform.FindChild("Label(LNLabelBase)").GetComponent<Label>();
            label.textColor = new Color(1f, 1f, 1f, 0.3f);
            
            choiceEndMinute.GetComponent<UIButton>().controlIsEnabled = false;
            label = choiceEndMinute.transform.FindChild("Label(LNLabelBase)").GetComponent<Label>();
            label.textColor = new Color(1f, 1f, 1f, 0.3f);
        }
    }
    
    // 「キャンセル」ボタンの処理
    public void OnButtonClickCancel()
    {
        // The guard blocks a second press while this handler runs, and it is cleared again after
        // closing so the next opening starts unguarded.
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;
		
		
        CloseWindow();
        isPushButton = false;
    }
    
    // 「OSの通知設定を開く」ボタンの処理
    public void OnButtonClickGlobalNotification()
    {
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;
		// Only Android does anything here; on other platforms the press just sets and clears the
		// guard. Both the activity and the class come from LoginScene, and the static
		// launchPerfActivity call is skipped when either is null.
		if (Application.platform == RuntimePlatform.Android) {
					//現状プラグインで実機はコレ
					AndroidJavaObject activity = LoginScene.getActivity();
					AndroidJavaClass gcm = LoginScene.getGcmClass();
			 
					if(gcm != null && activity!=null){
						//ネイティブの関数読んでます
						gcm.CallStatic("launchPerfActivity", new object[] {activity});
					}
			 
			}
    	isPushButton = false;
    }
    
    // 「設定を適用する」ボタンの処理
    public void OnButtonClickApply()
    {
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;

        // Off is stored as 2 rather than 0; SetupWindow reads anything but 1 as off.
        if(currentRadioState == RADIO_STATE.ON)
        {
            SaveDataManager.Data.localNotificationFlag = 1;
        }
        else
        {
            SaveDataManager.Data.localNotificationFlag = 2;
        }
        
        // Each value is the Data object of the selected item cast to int, so every choice item
        // must carry an int in Data or the cast throws. SetupWindow later selects minutes by the
        // saved value divided by ten.
        SaveDataManager.Data.localNotificationStartHour   = (int)choiceStartHour.list.SelectedItem.Data;
        SaveDataManager.Data.localNotificationStartMinute = (int)choiceStartMinute.list.SelectedItem.Data;

        SaveDataManager.Data.localNotificationEndHour     = (int)choiceEndHour.list.SelectedItem.Data;
        SaveDataManager.Data.localNotificationEndMinute   = (int)choiceEndMinute.list.SelectedItem.Data;

        // Save data is written before the confirmation dialog is shown, so the settings are stored
        // however the dialog is dismissed.
        SaveDataManager.Save();
        //ダイアログを表示する。
        DialogManager dialogManager = DialogManager.Instance;
        dialogManager.CallAppliDialog(TextDataManager.Change("C_OPTION_LOCAL_NOTIFICATION_SETTING_SAVED_MESSAGE")
            , SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok
            ,null, 0.0f);      
        
        isPushButton = false;
        
    }
    
    //ラジオボタンＯＮが押される
    private void onRadioButtonOnClick()
    {
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;
        
        // Pressing the option that is already active returns early, without the sound or any
        // redraw.
        if(currentRadioState == RADIO_STATE.ON)
        {
            isPushButton = false;
            return;
        }
        
        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        
        currentRadioState = RADIO_STATE.ON;
        //変更したラジオボタンを反映する
        SetUpRadioButton();
        SetUpPulldown();
        
        
        isPushButton = false;
    }
    //ラジオボタンＯＦＦが
    private void onRadioButtonOffClick()
    {
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;
        
        // Same as the on handler: no sound or redraw when off is already selected.
        if(currentRadioState == RADIO_STATE.OFF)
        {
            isPushButton = false;
            return;
        }
        
        Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
        
        currentRadioState = RADIO_STATE.OFF;
        //変更したラジオボタンを反映する
        SetUpRadioButton();
        SetUpPulldown();
        
        
        isPushButton = false;
    }
    
    //選択ウィンドウ　開始時間時
    public void OnChoicePanelStartHour() {
    }

    //開始時間　分
    public void OnChoicePanelStartMinute() {
    }

    //終了時間　時間
    public void OnChoicePanelEndHour() {
    }
    
    //終了時間　分
    public void OnChoicePanelEndMinute() {
    }
}
