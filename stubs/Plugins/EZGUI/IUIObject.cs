// Stand-in for the EZ GUI toolkit's control interfaces: IEZDragDrop, IUIObject and IUIListObject.
using UnityEngine;

public interface IEZDragDrop
{
    object Data { get; set; }
    bool IsDraggable { get; set; }
    GameObject gameObject { get; }
    Transform transform { get; }
    string name { get; set; }
}

public interface IUIObject : IEZDragDrop
{
    bool controlIsEnabled { get; set; }
    void OnInput(ref POINTER_INFO ptr);
    void SetInputDelegate(EZInputDelegate del);
    void AddInputDelegate(EZInputDelegate del);
    void RemoveInputDelegate(EZInputDelegate del);
    void SetValueChangedDelegate(EZValueChangedDelegate del);
    void AddValueChangedDelegate(EZValueChangedDelegate del);
    void RemoveValueChangedDelegate(EZValueChangedDelegate del);
}

public interface IUIListObject : IUIObject
{
    int Index { get; set; }
    string Text { get; set; }
    bool selected { get; set; }
    bool IsContainer();
    void SetList(UIScrollList list);
    UIScrollList GetScrollList();
}
