// Stand-in for the EZ GUI toolkit's UIButton: keeps state (text, colour, control state, enabled), no drawing.
// Player and test hook: Tap() (from ControlBase) acts as a finger tap does: when the event matches whenToInvoke
// (TAP by default) the value-changed delegates are called, then methodToInvoke is sent to scriptWithMethodToInvoke
// (SendMessage at once, or Invoke after `delay` seconds when delay > 0). A disabled button ignores taps.
using UnityEngine;

public class UIButton : ControlBase
{
    public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED, DISABLE = DISABLED }

    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvoke = "";
    public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
    public float delay;
    protected CONTROL_STATE m_ctrlState = CONTROL_STATE.NORMAL;

    public CONTROL_STATE controlState { get { return m_ctrlState; } }

    public override bool controlIsEnabled
    {
        get { return m_controlIsEnabled; }
        set { if (value != m_controlIsEnabled || value != (m_ctrlState != CONTROL_STATE.DISABLED)) SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED); }
    }

    public virtual void SetControlState(CONTROL_STATE s)
    {
        m_ctrlState = s;
        m_controlIsEnabled = s != CONTROL_STATE.DISABLED;
    }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        base.OnInput(ref ptr);
        if (!m_controlIsEnabled) return;
        bool fire = ptr.evt == whenToInvoke || (whenToInvoke == POINTER_INFO.INPUT_EVENT.RELEASE && ptr.evt == POINTER_INFO.INPUT_EVENT.TAP);
        if (!fire) return;
        CallValueChanged();
        EZMessage.Send(scriptWithMethodToInvoke, methodToInvoke, delay);
    }
}
