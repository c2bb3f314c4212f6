/*
 * Shows a debug error dialog from a prefab, with the given text and a listener. Each button
 * reports its choice to the listener, true for OnClickToTitle and false for OnClickToDelete, then
 * destroys the dialog.
 */
using System;
using UnityEngine;

public class RtmDebugErrorDialog : MonoBehaviour
{
	public Label mText;

	private Action<bool> mOnClickListener;

	public static void Show(GameObject dialogPrefab, string text, Action<bool> listener)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(dialogPrefab) as GameObject;
		RtmDebugErrorDialog component = gameObject.GetComponent<RtmDebugErrorDialog>();
		component.mText.Text = text;
		component.mOnClickListener = listener;
	}

	public void OnClickToTitle()
	{
		if (this.mOnClickListener != null)
		{
			this.mOnClickListener(true);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	public void OnClickToDelete()
	{
		if (this.mOnClickListener != null)
		{
			this.mOnClickListener(false);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}
}
