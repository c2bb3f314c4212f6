/*
 * Options window for BGM, sound effects and frame rate; each toggle is applied at once and written
 * to save data. OpendWindow loads the saved frame rate into Frame before SetupWindow draws the
 * button labels. Each toggle handler flips a setting, redraws, saves and clears the isPushButton
 * guard. Update also refreshes the frame rate label from save data whenever the frame button's
 * text is empty. CloseWindow deactivates the view and reports result 0.
 */
using UnityEngine;

public class OP_OptionSetView : MonoBehaviour
{
    
    const int FPS_60 = 60;
    const int FPS_30 = 30;
    public LabelButtonWrapper buttonBGM;
    
    public LabelButtonWrapper buttonSE;
    
    public GameObject prefabScreenMask;

	public LabelButton pFrameButton;
	public Label pFrameLabel;
	
	/// <summary>
	/// Frame rate shown on the button; SetUpFrameButton shows 30 for 30 and treats any other value
	/// as 60.
	/// </summary>
	public int Frame = FPS_60;
	
	private bool isPushButton;
	
	void Awake()
	{
	}
	
    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
		// Runs every frame until the label has text, so a button whose text was cleared or not yet
		// set picks up the saved rate.
		if(pFrameButton.view.text == string.Empty)
		{
			Frame = SaveDataManager.Data.frame_rate;
			SetUpFrameButton();
		}
    }
    
    private void SetupButton()
    {
        string text = string.Empty;

        text = "BGM: ";
        if(Sound.EnableBgm == true)
        {
            text += "ON";
        }
        else
        {
            text += "OFF";
        }
        buttonBGM.text = text;
        buttonBGM.UpdatePart();

        text = "SE: ";
        if(Sound.EnableSe == true)
        {
            text += "ON";
        }
        else
        {
            text += "OFF";
        }
        buttonSE.text = text;
        buttonSE.UpdatePart();
    }
    
    private GameObject objectScreenMask = null;
    
    public delegate void Callback(int _result);
    
    private Callback callback = null;
    
    public void OpendWindow(Callback _callback = null)
    {
        // 画面全体を覆うマスク
        objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
        objectScreenMask.transform.parent = transform;
        
        GameStateManager.DeactivateChildren(gameObject);
        gameObject.SetActiveRecursively(true);
        
		Frame = SaveDataManager.Data.frame_rate;
        SetupWindow();
        this.callback = _callback;
        
        isPushButton = false;
    }
    
    public void CloseWindow()
    {
        // The click sound plays even when the guard below rejects the close.
        Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
        
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;
        
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
        
        if(callback != null)
        {
            callback(0);
        }
    }
    
    private void SetupWindow()
    {
        SetupButton();
        SetUpFrameButton();
    }
    
    public void OnButtonClickBGM()
    {
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;

        Sound.EnableBgm = !(Sound.EnableBgm);
        SetupButton();
        SaveDataManager.Data.soundBgmEnable = Sound.EnableBgm;
        SaveDataManager.Save();
        
        // ゲーム中ならBGM再生
        if(GameStateManager.IsInGame == true)
        {
            // Runs after the toggle in either direction, so turning BGM off in game still issues
            // this play call.
            Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
        }

        isPushButton = false;
    }
    
    public void OnButtonClickSE()
    {
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;

        Sound.EnableSe = !(Sound.EnableSe);
        SetupButton();
        SaveDataManager.Data.soundSeEnable = Sound.EnableSe;
        SaveDataManager.Save();

        isPushButton = false;
    }
    
    public void OnButtonClickCancel()
    {
        CloseWindow();
    }
	
	
	
	public void OnButtonClickFrameRate()
	{
		if(isPushButton == true)
		{
			return;
		}
		isPushButton = true;
		
		// The next rate is chosen from Application.targetFrameRate, not from Frame: exactly 60
		// switches to 30, and any other value switches to 60.
		if(Application.targetFrameRate == FPS_60) {
			Frame = FPS_30;
		} else {
			Frame = FPS_60;
		}
		
		SetUpFrameButton();
		
		// Frame is applied to Application.targetFrameRate here, so the next press compares against
		// the new value.
		Application.targetFrameRate = Frame;
		SaveDataManager.Data.frame_rate = Frame;
		SaveDataManager.Save();
		
		isPushButton = false;
	}
        
	private void SetUpFrameButton() {
		if(Frame == FPS_30)
		{
			pFrameButton.view.Text = TextDataManager.Change("C_OPTION_LABEL_30FPS");
		}
		else
		{
			pFrameButton.view.Text = TextDataManager.Change("C_OPTION_LABEL_60FPS");
		}
	}
        
}
