// Stand-in for the EZ GUI toolkit's SpriteText: a text label that keeps its text and colour, no drawing.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    protected bool m_hidden;

    public virtual string Text { get { return text; } set { text = value ?? ""; } }
    public virtual Color Color { get { return color; } set { SetColor(value); } }
    public virtual void SetColor(Color c) { color = c; }
    public virtual void Hide(bool tf) { m_hidden = tf; }
    public bool IsHidden() { return m_hidden; }
}
