/*
 * Fades a supplied image in over a mask, blinks a touch prompt until the image is clicked, then
 * fades the image out and invokes the callback. SetImage supplies the texture, resets step and
 * sets isDraw; without isDraw, Update does nothing. UpdateView walks steps 0, 2, 3 and 4, and
 * OnClickImage is what moves step 3 to step 4. objMask plays its click sound only while the prompt
 * is up.
 */
using UnityEngine;

public class ImageScreenMask : MonoBehaviour {
	public delegate void Callback();

	public GameObject objTouchScreen = null;
	public GameObject objImage = null;
	public LabelButton objMask = null;

	private Callback callback = null;
	private bool isDraw = false;
	private int step = 0;
	private float timer = 0;

	private static readonly float	WAIT_TOUCH_BLINK = 1.0f;
	private static readonly float	WAIT_SCREEN_FADEOUT = 0.5f;
	private static readonly float	WAIT_SCREEN_FADEIN = 0.5f;

	private void Awake()
	{
		GameStateManager.DeactivateChildren(objTouchScreen, false);
		GameStateManager.DeactivateChildren(objImage, false);
		objTouchScreen.SetActiveRecursively(false);
		objImage.SetActiveRecursively(false);
		// The click sound stays off until the image has fully faded in.
		objMask.isPlaySeClick = false;
	}

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
		if (!isDraw) { return; }

		timer += Time.deltaTime;

		UpdateView();
	}

	private void UpdateView() {
		switch(step) {
			case 0: {
				timer = 0.0f;
				GameStateManager.DeactivateChildren(objMask.gameObject, true);
				objMask.gameObject.SetActiveRecursively(true);
				step = 2;
			}
				break;
			case 2: {
				float wait = WAIT_SCREEN_FADEOUT;
				float rate = timer / wait;
				if ((rate) >= 1.0f) {
					rate = 1.0f;
					step = 3;
					timer -= wait;
					GameStateManager.DeactivateChildren(objTouchScreen.gameObject, true);
					objTouchScreen.gameObject.SetActiveRecursively(true);
					objMask.isPlaySeClick = true;
				}
				Color color = objImage.renderer.material.color;
				objImage.renderer.material.color = new Color(color.r, color.g, color.b, rate);
				GameStateManager.DeactivateChildren(objImage, true);
				objImage.SetActiveRecursively(true);
			}
				break;
			case 3: {
				// The prompt blinks on even whole periods of timer, which holds the leftover from
				// the fade-in.
				objTouchScreen.gameObject.renderer.enabled = (((int)(timer / WAIT_TOUCH_BLINK)) & 0x00001) == 0;
			}
				break;
			case 4: {
				float wait = WAIT_SCREEN_FADEIN;
				float rate = timer / wait;
				if ((rate) >= 1.0f) {
					rate = 1.0f;
					// Step 90 has no case, so after the callback UpdateView does nothing more
					// until SetImage resets step.
					step = 90;
					timer -= wait;
					if (callback != null) {
						callback();
					}
				}
				Color color = objImage.renderer.material.color;
				objImage.renderer.material.color = new Color(color.r, color.g, color.b, 1.0f - rate);
			}
				break;
		}
	}

	private void OnClickImage()
	{
		if(step == 3) {
			step = 4;
			timer = 0.0f;
			GameStateManager.DeactivateChildren(objTouchScreen.gameObject, false);
			objTouchScreen.gameObject.SetActiveRecursively(false);
			objMask.isPlaySeClick = false;
		}
	}

	public void SetImage(string _resource_path, Callback _callback) {
		Texture2D tex = (Resources.Load(_resource_path)) as Texture2D;
		SetImage (tex, _callback);
	}

	public void SetImage(Texture2D _tex, Callback _callback) {
		// A null texture, such as a Resources.Load miss, keeps the previous texture and size.
		// Otherwise the quad is scaled to the texture's pixel dimensions.
		if (null != _tex) {
			objImage.renderer.material.mainTexture = _tex;
			objImage.transform.localScale = new Vector3((float)(_tex.width), (float)(_tex.height), 1);
		}
		GameStateManager.DeactivateChildren(objImage, false);
		objImage.SetActiveRecursively (false);
		step = 0;
		timer = 0.0f;
		isDraw = true;
		callback = _callback;
	}
} // ImageScreenMask
