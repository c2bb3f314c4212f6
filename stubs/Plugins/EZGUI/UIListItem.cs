// Stand-in for the EZ GUI toolkit's UIListItem: a button that lives in a UIScrollList; no drawing.
// Player and test hook: Tap() (from ControlBase) selects the item in its list (the list's select method and
// delegates run), then does what a UIButton tap does. A selected item is in the ACTIVE control state.
using UnityEngine;

public class UIListItem : UIButton, IUIListObject
{
    protected UIScrollList list;
    protected int m_index;
    protected bool m_selected;

    public virtual int Index { get { return m_index; } set { m_index = value; } }
    public virtual bool selected
    {
        get { return m_selected; }
        set
        {
            m_selected = value;
            if (m_ctrlState != CONTROL_STATE.DISABLED) SetControlState(value ? CONTROL_STATE.ACTIVE : CONTROL_STATE.NORMAL);
        }
    }
    public bool IsContainer() { return false; }
    public virtual void SetList(UIScrollList c) { list = c; }
    public UIScrollList GetScrollList() { return list; }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && m_controlIsEnabled && list != null) list.DidClick(this);
        base.OnInput(ref ptr);
    }
}
