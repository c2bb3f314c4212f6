/*
 * Modal text entry window that returns the typed message through a callback, with result 1 for OK
 * and 0 for Cancel. OpendWindow clears the field and the stored text. OnFieldInputPostStr copies
 * the field into postStr, so the callback receives the text as of the last input event.
 */
using UnityEngine;

public class OP_TwitterPinView : MonoBehaviour
{
    
    public TextField InputMessageField;
    
    public GameObject prefabScreenMask;
    
    string postStr = string.Empty;
	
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
    
    public delegate void Callback(int _result, string _message);
        
    private Callback callback = null;
    
    public void OpendWindow(Callback _callback = null)
    {
        postStr = string.Empty;
        InputMessageField.Text = postStr;
        
        // 画面全体を覆うマスク
        objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
        objectScreenMask.transform.parent = transform;
        
        GameStateManager.DeactivateChildren(gameObject);
        gameObject.SetActiveRecursively(true);
        
        SetupWindow();
        this.callback = _callback;
    }
    
    public void CloseWindow()
    {
        Destroy(objectScreenMask);
        GameStateManager.DeactivateChildren(gameObject, false);
        gameObject.SetActiveRecursively(false);
    }
    
    private void SetupWindow()
    {
    }
    
    public void OnFieldInputPostStr()
    {
        postStr = InputMessageField.Text;
    }
	
    /// <summary>
    /// The window is closed before the callback runs, so the callback sees this view already
    /// deactivated and its mask destroyed.
    /// </summary>
    public void ClickPostButton_OK()
    {
        CloseWindow();
        
        if(callback != null)
        {
            callback(1, postStr);
        }
    }
    
    public void ClickPostButton_Cancel()
    {
        CloseWindow();
        
        if(callback != null)
        {
            callback(0, postStr);
        }
    }
}
