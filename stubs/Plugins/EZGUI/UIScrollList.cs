// Stand-in for the EZ GUI toolkit's UIScrollList: keeps its items in order, the selection and the scroll position; no drawing.
// Items are made from their prefab (Instantiate), or are the sceneItems added at Start, and placed in order under a child object "Mover", laid out one
// after another along the list (item height, or width when horizontal, plus itemSpacing); the scroll position moves the Mover.
// A clone without a list-item script gets a UIListItemContainer. A removed item that is kept is deactivated.
// Player and test hook: TapItem(index) taps the item at index (see UIListItem / UIListItemContainer Tap()): the item
// becomes SelectedItem and LastClickedControl, the value-changed delegates run and methodToInvokeOnSelect is sent to
// scriptWithMethodToInvoke. DragToItem(index) is the user's drag that leaves the list at rest on the item at index.
// ScrollToItem moves the list and, as the toolkit's auto scroll does, calls the item-snapped delegates with the item it stops on
// when the scroll ends (after scrollTime, in a later frame's Update); a newer scroll replaces one still under way.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour, IUIObject
{
    public enum ORIENTATION { HORIZONTAL, VERTICAL }
    public delegate void ItemSnappedDelegate(IUIListObject item);

    public ORIENTATION orientation = ORIENTATION.VERTICAL;
    public Vector2 viewableArea;
    public float itemSpacing;
    public bool touchScroll = true;
    public MonoBehaviour scriptWithMethodToInvoke;
    public string methodToInvokeOnSelect = "";
    // Items placed in the list in the scene; added in order when the list starts, as the toolkit does.
    public GameObject[] sceneItems;

    protected List<IUIListObject> items = new List<IUIListObject>();
    protected HashSet<IUIListObject> keptAside = new HashSet<IUIListObject>();
    protected IUIListObject selectedItem;
    protected IUIObject lastClickedControl;
    protected float scrollPos;
    protected float contentExtents;
    protected GameObject mover;
    protected ItemSnappedDelegate itemSnappedDelegate;
    protected EZValueChangedDelegate changeDelegate;
    protected EZInputDelegate inputDelegate;
    protected object m_data;
    protected bool m_isDraggable;
    protected bool m_controlIsEnabled = true;
    protected IUIListObject snappingItem;
    protected float snapTimeLeft;

    // The camera that draws the list; a property, so that making the list from a scene table does not add a camera.
    public Camera renderCamera { get; set; }
    public int Count { get { return items.Count; } }
    public float ContentExtents { get { return contentExtents; } }
    public IUIObject LastClickedControl { get { return lastClickedControl; } }
    public virtual IUIListObject SelectedItem { get { return selectedItem; } set { Select(value); } }
    public virtual float ScrollPosition { get { return scrollPos; } set { scrollPos = Mathf.Clamp01(value); UpdateMover(); } }

    protected Transform Mover
    {
        get
        {
            if (mover == null)
            {
                mover = new GameObject("Mover");
                mover.transform.parent = transform;
                mover.transform.localPosition = Vector3.zero;
                mover.transform.localRotation = Quaternion.identity;
                mover.transform.localScale = Vector3.one;
            }
            return mover.transform;
        }
    }

    protected virtual void Start()
    {
        if (sceneItems == null) return;
        foreach (GameObject itemGO in sceneItems)
            if (itemGO != null) AddItem(itemGO);
    }

    public IUIListObject GetItem(int index) { return index >= 0 && index < items.Count ? items[index] : null; }

    public virtual IUIListObject CreateItem(GameObject prefab) { return CreateItem(prefab, items.Count, null); }
    public virtual IUIListObject CreateItem(GameObject prefab, string text) { return CreateItem(prefab, items.Count, text); }
    public virtual IUIListObject CreateItem(GameObject prefab, int position) { return CreateItem(prefab, position, null); }
    public virtual IUIListObject CreateItem(GameObject prefab, int position, string text)
    {
        if (prefab == null)
        {
            Debug.LogError("UIScrollList.CreateItem: no prefab");
            return null;
        }
        GameObject go = (GameObject)Instantiate(prefab);
        IUIListObject item = ListObjectOf(go);
        if (text != null) item.Text = text;
        InsertItem(item, position);
        return item;
    }

    public virtual void AddItem(GameObject itemGO) { if (itemGO != null) InsertItem(ListObjectOf(itemGO), items.Count); }
    public virtual void AddItem(IUIListObject item) { InsertItem(item, items.Count); }

    public virtual void InsertItem(IUIListObject item, int position)
    {
        if (item == null) return;
        items.Remove(item);
        position = Mathf.Clamp(position, 0, items.Count);
        item.SetList(this);
        item.transform.parent = Mover;
        if (keptAside.Remove(item)) item.gameObject.SetActive(true);
        items.Insert(position, item);
        PositionItems();
    }

    public virtual void RemoveItem(int index, bool destroy) { RemoveItem(GetItem(index), destroy, false); }
    public virtual void RemoveItem(int index, bool destroy, bool doEasing) { RemoveItem(GetItem(index), destroy, doEasing); }
    public virtual void RemoveItem(IUIListObject item, bool destroy) { RemoveItem(item, destroy, false); }
    public virtual void RemoveItem(IUIListObject item, bool destroy, bool doEasing)
    {
        if (item == null || !items.Remove(item)) return;
        if (selectedItem == item) selectedItem = null;
        if (lastClickedControl == item) lastClickedControl = null;
        item.SetList(null);
        if (destroy)
        {
            Destroy(item.gameObject);
        }
        else
        {
            item.gameObject.SetActive(false);
            keptAside.Add(item);
        }
        PositionItems();
        scrollPos = Mathf.Clamp01(scrollPos);
        UpdateMover();
    }

    public virtual void ClearList(bool destroy)
    {
        for (int i = items.Count - 1; i >= 0; i--) RemoveItem(items[i], destroy, false);
        selectedItem = null;
        lastClickedControl = null;
        scrollPos = 0f;
        UpdateMover();
    }

    public virtual void SetSelectedItem(int index) { Select(GetItem(index)); }

    protected void Select(IUIListObject item)
    {
        if (item != null && !items.Contains(item)) item = null;
        if (selectedItem != null && selectedItem != item) selectedItem.selected = false;
        selectedItem = item;
        if (item != null) item.selected = true;
    }

    // Called by a list item when it is tapped.
    public virtual void DidClick(IUIObject item)
    {
        lastClickedControl = item;
        IUIListObject listItem = item as IUIListObject;
        if (listItem != null && items.Contains(listItem)) Select(listItem);
        if (changeDelegate != null) changeDelegate(this);
        EZMessage.Send(scriptWithMethodToInvoke, methodToInvokeOnSelect, 0f);
    }

    public bool TapItem(int index)
    {
        ControlBase control = GetItem(index) as ControlBase;
        return control != null && control.Tap();
    }

    public virtual void ScrollListTo(float pos) { ScrollPosition = pos; }

    public virtual void ScrollToItem(int index, float scrollTime) { ScrollToItem(GetItem(index), scrollTime); }
    public virtual void ScrollToItem(IUIListObject item, float scrollTime)
    {
        int index = items.IndexOf(item);
        if (index < 0) return;
        float start = 0f;
        for (int i = 0; i < index; i++) start += Extent(items[i]) + itemSpacing;
        float room = contentExtents - ViewLength;
        ScrollPosition = room > 0f ? start / room : 0f;
        snappingItem = item;
        snapTimeLeft = scrollTime;
    }

    public void DragToItem(int index) { ScrollToItem(index, 0f); }

    protected virtual void Update()
    {
        if (snappingItem == null) return;
        snapTimeLeft -= Time.deltaTime;
        if (snapTimeLeft > 0f) return;
        IUIListObject item = snappingItem;
        snappingItem = null;
        if (itemSnappedDelegate != null) itemSnappedDelegate(item);
    }

    public void SetItemSnappedDelegate(ItemSnappedDelegate del) { itemSnappedDelegate = del; }
    public void AddItemSnappedDelegate(ItemSnappedDelegate del) { itemSnappedDelegate += del; }
    public void RemoveItemSnappedDelegate(ItemSnappedDelegate del) { itemSnappedDelegate -= del; }

    // Lays the items out one after another from the start of the viewable area, in list order.
    public virtual void PositionItems()
    {
        float cursor = 0f;
        for (int i = 0; i < items.Count; i++)
        {
            IUIListObject item = items[i];
            item.Index = i;
            float ext = Extent(item);
            if (orientation == ORIENTATION.VERTICAL) item.transform.localPosition = new Vector3(0f, viewableArea.y * 0.5f - cursor - ext * 0.5f, 0f);
            else item.transform.localPosition = new Vector3(cursor + ext * 0.5f - viewableArea.x * 0.5f, 0f, 0f);
            cursor += ext + itemSpacing;
        }
        contentExtents = items.Count > 0 ? cursor - itemSpacing : 0f;
        UpdateMover();
    }
    public void RepositionItems() { PositionItems(); }
    public void UpdateCamera() { }

    protected float ViewLength { get { return orientation == ORIENTATION.VERTICAL ? viewableArea.y : viewableArea.x; } }

    protected float Extent(IUIListObject item)
    {
        SpriteRoot sprite = item as SpriteRoot;
        if (sprite == null) return 0f;
        return orientation == ORIENTATION.VERTICAL ? sprite.height : sprite.width;
    }

    protected void UpdateMover()
    {
        if (mover == null && items.Count == 0) return;
        float travel = Mathf.Max(0f, contentExtents - ViewLength) * scrollPos;
        Mover.localPosition = orientation == ORIENTATION.VERTICAL ? new Vector3(0f, travel, 0f) : new Vector3(-travel, 0f, 0f);
    }

    protected static IUIListObject ListObjectOf(GameObject go)
    {
        IUIListObject item = go.GetComponent<IUIListObject>();
        return item ?? go.AddComponent<UIListItemContainer>();
    }

    // IUIObject
    public virtual object Data { get { return m_data; } set { m_data = value; } }
    public bool IsDraggable { get { return m_isDraggable; } set { m_isDraggable = value; } }
    public bool controlIsEnabled { get { return m_controlIsEnabled; } set { m_controlIsEnabled = value; } }
    public virtual void OnInput(ref POINTER_INFO ptr) { if (inputDelegate != null) inputDelegate(ref ptr); }
    public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }
    public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }
    public void RemoveInputDelegate(EZInputDelegate del) { inputDelegate -= del; }
    public void SetValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate = del; }
    public void AddValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate += del; }
    public void RemoveValueChangedDelegate(EZValueChangedDelegate del) { changeDelegate -= del; }
}
