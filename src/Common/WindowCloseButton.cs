/*
 * Registers itself as the button's value-changed handler; when pressed it clears the drag-and-drop
 * window flag and destroys the parent window.
 */
using UnityEngine;

// ウィンドウを閉じるボタン
public class WindowCloseButton : MonoBehaviour
{
	private UIButton button;

	void Awake()
	{
		button = gameObject.GetComponent<UIButton>();
		button.SetValueChangedDelegate(CloseTheWindow);
	}

	// 親のウィンドウを破棄する
	public void CloseTheWindow(IUIObject obj)
	{
		PlayerDragAndDrop.windowOn = false;
		Transform window = gameObject.transform.parent;
		Destroy(window.gameObject);
	}
}
