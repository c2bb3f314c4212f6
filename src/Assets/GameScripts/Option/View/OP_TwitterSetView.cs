/*
 * Modal window that collects a user name and password from two text fields and returns them
 * through a callback, with result 1 for OK or 0 for Cancel. The field handlers copy each field
 * into userName and password. OpendWindow does not clear these, so the callback gets the last
 * values those handlers stored.
 */
using UnityEngine;

public class OP_TwitterSetView : MonoBehaviour
{
    
    public LabelButton buttonOK;
    
    public LabelButton buttonCancel;
    
    public TextField InputUserName;
    
    public TextField InputPassword;
    
    public GameObject prefabScreenMask;
    
	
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
    }
    
    private GameObject objectScreenMask = null;
    
    
    public delegate void Callback(int _result, string _username, string _password);
    
    private Callback callback = null;
    
    private string userName;
    
    private string password;
    
    /// <summary>
    /// Set by OK or Cancel and cleared only by OpendWindow, so after either button the window
    /// ignores further button presses until it is reopened.
    /// </summary>
    private bool isPushButton;
    
    public void OpendWindow(Callback _callback = null)
    {
        // 画面全体を覆うマスク
        objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
        objectScreenMask.transform.parent = transform;
        objectScreenMask.transform.position = transform.position;
        
        GameStateManager.DeactivateChildren(gameObject);
        gameObject.SetActiveRecursively(true);
        
        this.callback = _callback;
        
        isPushButton = false;
    }
    
    public void CloseWindow()
    {
        Destroy(objectScreenMask);
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
    }
    
    public void OnButtonClickOK()
    {
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;

        // CloseWindow runs before the callback, so the mask is already destroyed when the caller
        // is notified.
        CloseWindow();
        
        if(callback != null)
        {
            callback(1, userName, password);
        }
    }
    
    public void OnButtonClickCancel()
    {
        if(isPushButton == true)
        {
            return;
        }
        isPushButton = true;
        
        CloseWindow();
        
        if(callback != null)
        {
            callback(0, userName, password);
        }
    }
    
    public void OnFieldInputUserName()
    {
        userName = InputUserName.Text;
    }
    
    public void OnFieldInputPassword()
    {
        password = InputPassword.Text;
    }
    
}
