/*
 * Shows one gacha prize row. SetItem writes the formatted name and count, scales the label text
 * and sets the icon texture; the static LoadIcon picks the icon from the item data first, then
 * from the footballer's position, and otherwise returns null.
 */
using UnityEngine;

public class GachaItemListItem : MonoBehaviour
{
#region Public Properties

    public Label NameAndCount;
    public LabelTextScaler TextScaler;

    public Renderer RendererIcon;

#endregion

#region MonoBehaviour Methods

    void Awake ()
    {
    }

    void OnDestroy ()
    {
        // Releases the icon texture that SetItem put on the material when the row is destroyed.
        Resources.UnloadAsset (RendererIcon.material.mainTexture);
    }

#endregion

#region Public Methods

    public void SetItem (Content content)
    {
        NameAndCount.Text = string.Format (TextDataManager.Change ("C_GACHA_ITEM_SLOT_CONTENT"), content.Name, content.Count);
        TextScaler.Scaling (NameAndCount.Text, NameAndCount.drawAlign, 1);

        RendererIcon.material.mainTexture = LoadIcon (content);
    }

    public static Texture LoadIcon(Content content)
    {
        if (content.ItemData != null) {
            return content.ItemData.LoadIcon();
        }
        if (content.playerData != null) {
            return Resources.Load (PlayerPositionIcon.GetIconPath2 ((int)content.playerData.position_id), typeof(Texture)) as Texture;
        }
        return null;
    }
#endregion


#region Content class

    /// <summary>
    /// One of ItemData or playerData is expected to be set per prize; with neither, LoadIcon
    /// returns null.
    /// </summary>
    public class Content {
        public ItemData ItemData;
        public CommonFootballerData playerData;
        public string Name;
        public int Count;
        public int SlotItemDataId;
    }

#endregion
}
