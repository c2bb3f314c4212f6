// Stand-in for the EZ GUI toolkit's control base: data, enabled state, text, input and value-changed delegates.
// Test and player hooks: Tap() delivers a finger tap (PRESS, then TAP) to the control as the toolkit would;
// Drag(delta) delivers PRESS, DRAG and TAP (or RELEASE_OFF past UIManager's drag threshold). Both do nothing and
// return false unless IsTappable: the control is enabled and not hidden, its script enabled and its GameObject active.
// Drag(string "x,y") is the same drag for a typed line (`tap NAME Drag 0,-5`), whose argument reaches the method as a string.
using UnityEngine;

public abstract class ControlBase : SpriteRoot, IUIObject
{
    [SerializeField] protected string text = "";
    protected bool m_controlIsEnabled = true;
    protected object m_data;
    protected bool m_isDraggable;
    protected EZInputDelegate inputDelegate;
    protected EZValueChangedDelegate changeDelegate;
    protected POINTER_INFO m_lastPointer;

    public virtual object Data { get { return m_data; } set { m_data = value; } }
    public virtual bool IsDraggable { get { return m_isDraggable; } set { m_isDraggable = value; } }
    public virtual bool controlIsEnabled { get { return m_controlIsEnabled; } set { m_controlIsEnabled = value; } }
    public virtual string Text { get { return text; } set { text = value ?? ""; } }
    public POINTER_INFO LastPointer { get { return m_lastPointer; } }

    public virtual void OnInput(ref POINTER_INFO ptr)
    {
        m_lastPointer = ptr;
        if (inputDelegate != null) inputDelegate(ref ptr);
    }

    public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }
    public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }
    public void RemoveInputDelegate(EZInputDelegate del) { inputDelegate -= del; }
    public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }
    public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }
    public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate -= del; }
    protected void CallValueChanged() { if (changeDelegate != null) changeDelegate(this); }

    // True when a finger on the control would reach it: enabled, shown, its script enabled and its GameObject active.
    public bool IsTappable { get { return this != null && enabled && gameObject.activeInHierarchy && controlIsEnabled && !m_hidden; } }

    public virtual bool Tap()
    {
        if (!IsTappable) return false;
        Deliver(POINTER_INFO.INPUT_EVENT.PRESS, Vector3.zero, true);
        Deliver(POINTER_INFO.INPUT_EVENT.TAP, Vector3.zero, true);
        return true;
    }

    public virtual bool Drag(Vector3 delta)
    {
        if (!IsTappable) return false;
        bool isTap = delta.magnitude <= UIManager.instance.dragThreshold;
        Deliver(POINTER_INFO.INPUT_EVENT.PRESS, Vector3.zero, true);
        Deliver(POINTER_INFO.INPUT_EVENT.DRAG, delta, isTap);
        Deliver(isTap ? POINTER_INFO.INPUT_EVENT.TAP : POINTER_INFO.INPUT_EVENT.RELEASE_OFF, delta, isTap);
        return true;
    }

    // A typed line's form of Drag: "x,y" (the player passes its argument as a string).
    public bool Drag(string delta)
    {
        string[] xy = delta.Split(',');
        return Drag(new Vector3(float.Parse(xy[0], System.Globalization.CultureInfo.InvariantCulture), float.Parse(xy[1], System.Globalization.CultureInfo.InvariantCulture), 0f));
    }

    protected void Deliver(POINTER_INFO.INPUT_EVENT evt, Vector3 delta, bool isTap)
    {
        POINTER_INFO ptr = new POINTER_INFO();
        ptr.evt = evt;
        ptr.inputDelta = delta;
        ptr.devicePos = transform.position + delta;
        ptr.origPos = transform.position;
        ptr.isTap = isTap;
        ptr.active = evt != POINTER_INFO.INPUT_EVENT.TAP && evt != POINTER_INFO.INPUT_EVENT.RELEASE && evt != POINTER_INFO.INPUT_EVENT.RELEASE_OFF;
        ptr.targetObj = this;
        OnInput(ref ptr);
    }
}

// How the toolkit reaches a script by method name: at once (SendMessage) or after a delay (Invoke).
internal static class EZMessage
{
    internal static void Send(MonoBehaviour script, string method, float delay)
    {
        if (script == null || string.IsNullOrEmpty(method)) return;
        if (delay > 0f) script.Invoke(method, delay);
        else script.SendMessage(method, SendMessageOptions.DontRequireReceiver);
    }
}
