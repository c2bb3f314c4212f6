// Stand-in for the EZ GUI toolkit's panels (UIPanelBase, UIPanel): a panel shown by activating its GameObject; no transitions are drawn.
// Bringing a panel in activates it and all its children, as the toolkit does; dismissing deactivates it when
// deactivateAllOnDismiss is set (the default here, so a dismissed panel's labels are not "on screen").
using UnityEngine;

public abstract class UIPanelBase : MonoBehaviour
{
    public int index;
    public bool deactivateAllOnDismiss = true;
    protected bool m_showing;

    public bool IsShowing { get { return m_showing; } }

    public virtual void BringIn()
    {
        m_showing = true;
        gameObject.SetActiveRecursively(true);
    }

    public virtual void Dismiss()
    {
        m_showing = false;
        if (deactivateAllOnDismiss) gameObject.SetActiveRecursively(false);
    }

    public void BringInImmediate() { BringIn(); }
    public void DismissImmediate() { Dismiss(); }
}

public class UIPanel : UIPanelBase
{
}
