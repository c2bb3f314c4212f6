// Stand-in for the EZ GUI toolkit's UIListItemContainer: a list entry made of other controls; no drawing.
// Player and test hook: Tap() (from ControlBase) selects the entry in its list (the list's select method and
// delegates run) and calls its own input and value-changed delegates.
using UnityEngine;

public class UIListItemContainer : ControlBase, IUIListObject
{
    protected UIScrollList list;
    protected int m_index;
    protected bool m_selected;

    public virtual int Index { get { return m_index; } set { m_index = value; } }
    public virtual bool selected { get { return m_selected; } set { m_selected = value; } }
    public bool IsContainer() { return true; }
    public virtual void SetList(UIScrollList c) { list = c; }
    public UIScrollList GetScrollList() { return list; }

    public override void OnInput(ref POINTER_INFO ptr)
    {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && m_controlIsEnabled && list != null) list.DidClick(this);
        base.OnInput(ref ptr);
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP && m_controlIsEnabled) CallValueChanged();
    }
}
