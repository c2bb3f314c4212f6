/*
 * Exposes a match panel's back button and switches whether it is enabled.
 */
using UnityEngine;

public class RtmButtonAliasMatch : MonoBehaviour
{
	public LabelButton mButtonBack;

	public LabelButton ButtonBack
	{
		get
		{
			return this.mButtonBack;
		}
	}

	public void SetEnabled(bool isEnabled)
	{
		this.mButtonBack.enabled = isEnabled;
	}
}
