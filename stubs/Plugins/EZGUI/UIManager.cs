// Stand-in for the EZ GUI toolkit's UIManager: the one input manager, here only answering which pointer last reached a control.
// It is made on first use (UIManager.instance) as an object "UIManager" that survives scene loads.
using UnityEngine;

public class UIManager : MonoBehaviour
{
    static UIManager s_instance;

    public float dragThreshold = 8f;

    public static UIManager instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = (UIManager)FindObjectOfType(typeof(UIManager));
                if (s_instance == null)
                {
                    GameObject go = new GameObject("UIManager");
                    DontDestroyOnLoad(go);
                    s_instance = go.AddComponent<UIManager>();
                }
            }
            return s_instance;
        }
    }
    public static bool Exists() { return s_instance != null; }

    // Copies into ptr the last pointer event the control received (from Tap() or Drag()); false when it had none.
    public bool GetPointer(IUIObject obj, ref POINTER_INFO ptr)
    {
        ControlBase control = obj as ControlBase;
        if (control == null || control.LastPointer.targetObj == null) return false;
        ptr = control.LastPointer;
        return true;
    }
}
