/*
 * Drives a modal text-entry window for a search term. OpenWindow clears the field, adds a screen
 * mask under this object, shows the window and stores the callback. OK or Cancel then closes it
 * once, destroying the mask and invoking the callback with 0. OK also sets isSearchStart and
 * copies the entry into inputStrBuf for the caller to read.
 */
using UnityEngine;

public class FD_SearchInviteInputWindow : MonoBehaviour
{
	public delegate void Callback(int _result);
	private Callback		callback;

	public GameObject		prefabScreenMask;
	private GameObject		objectScreenMask;

	public TextField		inputField;

	/// <summary>
	/// Blocks a second OK or Cancel press once closing has begun; OpenWindow resets it for the next
	/// use.
	/// </summary>
	private bool			isPushButton;
	public bool				isSearchStart;
	private string			inputStr = string.Empty;
	public string			inputStrBuf = string.Empty;

	private void Awake()
	{
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	public void OpenWindow(Callback _callback)
	{
		inputStr = string.Empty;
		inputField.Text = inputStr;

		objectScreenMask = Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;

		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
		callback = _callback;
		isPushButton = false;
	}

	public void CloseWindow(int _result)
	{
		Destroy(objectScreenMask);

		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);
        if (callback != null) {
            callback(_result);                        
        }
	}

	public void OnClickOKButton()
	{
		if (isPushButton)
		{
			return;
		}

		// Reads the live field text into a local that hides the inputStr field, so the field
		// itself is not changed.
		string inputStr = inputField.Text;

		// An empty entry shows a warning and leaves the window open, with isPushButton still
		// false, so the user can retry.
		if (string.IsNullOrEmpty(inputStr))
		{
			DialogManager.Instance.CallAppliDialog
				(
					TextDataManager.Change("C_OPTION_WARNNING_INVITE_INPUT"),
					SystemDialog.AppearanceType.Warning,
					SystemDialog.ButtonType.Ok
            );
			return;
		}

		isPushButton = true;
		isSearchStart = true;
		inputStrBuf = inputStr;

		CloseWindow(0);
	}

	public void OnClickCancelButton()
	{
		if (isPushButton)
		{
			return;
		}

		isPushButton = true;
		CloseWindow(0);
	}
}
