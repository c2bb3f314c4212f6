/*
 * Moves a shared button or text object under a panel and points its buttons at a listener. Text is
 * applied later: attachText stores the label in static fields. Update is called each frame by
 * PresentTabPanelChildCommon and writes the label into the first Label found under the object,
 * then clears the pending state. Only one text can be pending; a second attachText before the
 * write replaces the first.
 */
using UnityEngine;


public class PresentTabPanelChildAttacher
{
	static string labelBuf = string.Empty;
	static bool updateAtatachTextFlg = false;
	static GameObject _attachText = null;
	
	public static void Update()
	{
		if(_attachText == null)
        {
            return;
        }

		Label text = _attachText.GetComponentInChildren<Label>();
		
		// The flag and the null reset make the label write happen once per attachText call.
		if(updateAtatachTextFlg == false && text != null)
        {
			updateAtatachTextFlg = true;
			
			text.Text = labelBuf;
            
			_attachText = null;
			labelBuf = string.Empty;
        }
	}
	
	public static void attachButton(GameObject attachButton, GameObject attachTo, MonoBehaviour buttonListener)
	{
		LabelButton[] buttons;

		// Hides every button already under attachTo, including attachButton itself if it was
		// attached before; it is reactivated just below.
		buttons = attachTo.GetComponentsInChildren<LabelButton>();
        foreach(LabelButton button in buttons)
        {
            GameStateManager.DeactivateChildren(button.gameObject, false);
            button.gameObject.SetActiveRecursively(false);
        }

		attachButton.transform.parent = attachTo.transform;
        GameStateManager.DeactivateChildren(attachButton, true);
		attachButton.SetActiveRecursively(true);

		buttons = attachButton.GetComponentsInChildren<LabelButton>();
        foreach (LabelButton button in buttons)
        {
			// Clicks on these buttons invoke methods on buttonListener.
			button.scriptWithMethodToInvoke = buttonListener;
        }
	}	
	
	public static void attachText(GameObject attachText, GameObject attachTo, string label)
	{
		attachText.transform.parent = attachTo.transform;
        GameStateManager.DeactivateChildren(attachText, true);
		attachText.SetActiveRecursively(true);

		updateAtatachTextFlg = false;
		labelBuf = label;
		_attachText = attachText;
	}
	
}
