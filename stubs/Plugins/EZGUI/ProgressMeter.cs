// Stand-in for the EZ GUI toolkit's ProgressMeter: keeps its progress (0..1, as field progress or property Progress) and visibility, no drawing.
using UnityEngine;

public class ProgressMeter : MonoBehaviour
{
    public float progress;
    protected bool m_visible = true;

    public virtual float Progress { get { return progress; } set { progress = Mathf.Clamp01(value); } }
    public bool IsVisible { get { return m_visible; } }
    public virtual void SetVisible(bool visible) { m_visible = visible; }
}
