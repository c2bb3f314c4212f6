/*
 * Modal window for entering a post message: opening clears the field and adds a screen mask, the
 * input handler copies the field text, and OK or Cancel closes the window and passes the text to
 * the callback with result 1 or 0.
 */
using UnityEngine;

public class OP_FacebookPostView : MonoBehaviour
{
	public delegate void Callback(int _result, string _message);
	
	private Callback			callback;

	public TextField InputMessageField;

	public GameObject				prefabScreenMask;
	private GameObject				objectScreenMask;

	private string postStr = string.Empty;

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void OpendWindow(Callback _callback)
	{
		postStr = string.Empty;
		InputMessageField.Text = postStr;
		objectScreenMask = GameObject.Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;	// 位置をあわせる

		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);

		SetupWindow();

		callback = _callback;
	}
	
	public void CloseWindow()
	{
		// Closing does not call the callback here; each button handler does so itself after
		// closing.
		Destroy(objectScreenMask);
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
	}
	
	void SetupWindow()
	{
	}

	/// <summary>
	/// postStr only follows the field when this handler runs, so the callback gets the text from
	/// the last input event.
	/// </summary>
	public void OnFieldInputPostStr() {
		postStr = InputMessageField.Text;
	}

	#region ボタン

	public void ClickPostButton_OK() {
		CloseWindow();

		if (callback != null) {
			callback(1, postStr);
		}
	}

	public void ClickPostButton_Cancel()
	{
		CloseWindow();

		if (callback != null) {
			callback(0, postStr);
		}
	}

	#endregion
}
