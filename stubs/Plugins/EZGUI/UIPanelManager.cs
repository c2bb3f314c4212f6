// Stand-in for the EZ GUI toolkit's UIPanelManager: one current panel at a time and a history for MoveBack; no transitions are drawn.
// Panels are UIPanelBase scripts under the manager (or any panel passed in). A panel asked for by index or name that
// the manager does not hold is made as a child ("Panel<index>" or the name), since scenes here hold only their root scripts.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIPanelManager : MonoBehaviour
{
    public UIPanelBase initialPanel;
    // As the toolkit's: when set, Start deactivates every panel but the initial one (panels are active while the scene wakes).
    public bool deactivateAllButInitialAtStart;
    protected UIPanelBase curPanel;
    protected List<UIPanelBase> history = new List<UIPanelBase>();

    public UIPanelBase CurrentPanel { get { return curPanel; } }

    protected virtual void Start()
    {
        if (curPanel == null && initialPanel != null) BringInImmediate(initialPanel);
        if (deactivateAllButInitialAtStart)
        {
            foreach (UIPanelBase panel in GetPanels())
            {
                if (panel != initialPanel && panel != curPanel) panel.gameObject.SetActiveRecursively(false);
            }
        }
    }

    public UIPanelBase[] GetPanels()
    {
        return GetComponentsInChildren<UIPanelBase>(true).OrderBy(p => p.index).ToArray();
    }

    public void BringIn(UIPanelBase panel) { Show(panel, true); }
    public void BringIn(int panelIndex) { Show(PanelAt(panelIndex), true); }
    public void BringIn(string panelName) { Show(PanelNamed(panelName), true); }
    public void BringInImmediate(UIPanelBase panel) { Show(panel, true); }
    public void BringInImmediate(int panelIndex) { Show(PanelAt(panelIndex), true); }
    public void BringInImmediate(string panelName) { Show(PanelNamed(panelName), true); }

    public void Dismiss()
    {
        if (curPanel == null) return;
        history.Add(curPanel);
        curPanel.Dismiss();
        curPanel = null;
    }
    public void DismissImmediate() { Dismiss(); }

    public bool MoveBack()
    {
        if (history.Count == 0) return false;
        UIPanelBase prev = history[history.Count - 1];
        history.RemoveAt(history.Count - 1);
        Show(prev, false);
        return true;
    }

    public bool MoveForward()
    {
        UIPanelBase next = GetPanels().FirstOrDefault(p => curPanel == null || p.index > curPanel.index);
        if (next == null) return false;
        Show(next, true);
        return true;
    }

    protected void Show(UIPanelBase panel, bool remember)
    {
        if (panel == null) return;
        if (curPanel == panel)
        {
            panel.BringIn();
            return;
        }
        if (curPanel != null)
        {
            if (remember) history.Add(curPanel);
            curPanel.Dismiss();
        }
        curPanel = panel;
        panel.BringIn();
    }

    protected UIPanelBase PanelAt(int panelIndex)
    {
        UIPanelBase panel = GetComponentsInChildren<UIPanelBase>(true).FirstOrDefault(p => p.index == panelIndex);
        return panel ?? MakePanel("Panel" + panelIndex, panelIndex);
    }

    protected UIPanelBase PanelNamed(string panelName)
    {
        UIPanelBase panel = GetComponentsInChildren<UIPanelBase>(true).FirstOrDefault(p => p.name == panelName);
        return panel ?? MakePanel(panelName, GetPanels().Select(p => p.index + 1).DefaultIfEmpty(0).Max());
    }

    protected UIPanelBase MakePanel(string panelName, int panelIndex)
    {
        GameObject go = new GameObject(panelName);
        go.transform.parent = transform;
        go.transform.localPosition = Vector3.zero;
        UIPanel panel = go.AddComponent<UIPanel>();
        panel.index = panelIndex;
        return panel;
    }
}
