/*
 * Holds the login button, screen mask and post view references; SetupButton sets the button to a
 * fixed login label and refreshes its display.
 */
using UnityEngine;

public class OP_FacebookSetView : MonoBehaviour
{
	public LabelButtonWrapper buttonFB;

	public GameObject				prefabScreenMask;
	private GameObject				objectScreenMask;

	public OP_FacebookPostView fbPostView;

	public SocialManager sm;

	void Awake()
	{
	}

	void Start()
	{
	}

	void Update()
	{
	}

	private void SetupButton(){

		string	strText = string.Empty;

		strText = "FB: ";

		strText += "log in";

		buttonFB.text = strText;
		buttonFB.UpdatePart();
	}
}
