// Stand-in for the EZ GUI toolkit's sprite base (SpriteRoot): size, colour, UVs and offset are kept, nothing is drawn.
using UnityEngine;

public abstract class SpriteRoot : MonoBehaviour
{
    public float width;
    public float height;
    public Color color = Color.white;
    public Vector3 offset;
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    protected bool m_hidden;

    public virtual Color Color { get { return color; } set { SetColor(value); } }
    public virtual void SetColor(Color c) { color = c; }
    public virtual void SetSize(float w, float h) { width = w; height = h; }
    public virtual void SetUVs(Rect uv) { uvRect = uv; }
    public virtual void UpdateUVs() { }
    public virtual void SetOffset(Vector3 o) { offset = o; }
    public virtual void Hide(bool tf) { m_hidden = tf; }
    public bool IsHidden() { return m_hidden; }
}
