/*
 * Runs the same timed logo sequence as the game-purpose screen, plus a slow background pan and a
 * mask fade-out after the click. Awake enlarges the background by ZOOM_BACK and derives the pan's
 * start and end positions. isScroll and timerScroll advance apart from the phase timer and drive
 * the pan at the end of every UpdateView. A click at step 50 leads through the mask fades of 51
 * and 52 to 90, where the callback fires.
 */
using UnityEngine;

public class ImageScreenForTutorialFinish : MonoBehaviour {
	public delegate void Callback(ImageScreenForTutorialFinish instance);
	Callback callback = null;

	public GameObject imageMask = null;
	public GameObject imageBack = null;
	public GameObject imageLogo = null;
	public GameObject imageFlash = null;
	public GameObject imageTouch = null;
	public LabelButton maskHit = null;

	private static readonly float	WAIT_TOUCH_BLINK = 1.0f;
	private static readonly float	WAIT_SCREEN_FADEOUT = 0.5f;
	private static readonly float	WAIT_FADEIN = 0.5f;
	private static readonly float	WAIT_LOGO_MOVE_1 = 0.5f;
	private static readonly float	WAIT_LOGO_MOVE_2 = 0.1f;
	private static readonly float	WAIT_LOGO_MOVE_3 = 0.05f;
	private static readonly float	WAIT_LOGO_COMPLETE = 0.25f;
	private static readonly float	WAIT_LOGO_FLASH = 0.5f;
	private static readonly float	WAIT_COMPLETE = 1.0f;
	private static readonly float	WAIT_FADEOUT = 0.5f;
	private static readonly float	WAIT_SCREEN_FADEIN = 0.5f;
	/// <summary>
	/// The sum of the phase lengths from step 11 to step 40 is 0.5 + 0.5 + 0.1 + 0.05 + 0.25 + 0.5
	/// + 1.0 = 2.9 s, so the pan ends about when step 50 begins. It must stay below the fields it
	/// adds, because static initializers run in textual order.
	/// </summary>
	private static readonly float	WAIT_BACK_SCROLL = WAIT_FADEIN + WAIT_LOGO_MOVE_1 + WAIT_LOGO_MOVE_2 + WAIT_LOGO_MOVE_3 + WAIT_LOGO_COMPLETE + WAIT_LOGO_FLASH + WAIT_COMPLETE;
	private static readonly float	ZOOM_BACK = 1.2f;


	int		step = 0;
	float	timer = 0.0f;
	/// <summary>
	/// The pan runs only while this is true: it is set when step 10 finishes and cleared on
	/// reaching step 50.
	/// </summary>
	bool	isScroll = false;
	float	timerScroll = 0.0f;
	Vector3	posScrollStart;
	Vector3	posScrollEnd;

	float	posLogoX;

	public void Awake()
	{
		GameStateManager.DeactivateChildren (gameObject, false);
		gameObject.SetActiveRecursively (false);

		// 背景スクロール設定
		{
			Vector3	scale = imageBack.transform.localScale;
			imageBack.transform.localScale = scale * ZOOM_BACK;

			Vector3	pos = imageBack.transform.localPosition;
			// This is half the extra width from the zoom. For example, a 1000-wide texture gives
			// 1000 × 0.2 / 2 = 100, and the pan runs from the scene X to 100 units left of it.
			float	diff = (float)(imageBack.renderer.material.mainTexture.width)*(ZOOM_BACK-1.0f)/2.0f;
			pos.x -= diff;
			posScrollEnd = pos;
			pos.x += diff;
			posScrollStart = pos;
		}

		posLogoX = imageLogo.transform.localPosition.x;
	}

	public void Update()
	{
		float dt = Time.deltaTime;
		timer += dt;

		// timerScroll advances only while isScroll is set, independent of timer, which each phase
		// rewinds.
		if(isScroll) {
			timerScroll += dt;
		}

		UpdateView ();
	}

	void UpdateView()
	{
		switch(step) {
		case 0:
			{
				timer = 0f;
				// Clears the pan so that a later SetStart begins it again from zero.
				isScroll = false;
				timerScroll = 0.0f;
				GameStateManager.DeactivateChildren (gameObject, false);
				gameObject.SetActiveRecursively (false);
				gameObject.active = true;

				GameStateManager.DeactivateChildren (maskHit.gameObject, true);
				maskHit.gameObject.SetActiveRecursively (true);

				step = 10;
			}
			break;

		case 10:
			{
				float	wait = WAIT_SCREEN_FADEOUT;
				float	rate = timer/wait;
				if((rate) >= 1.0f) {
					rate = 1.0f;
					++step;
					timer -= wait;
					// The pan starts here. The scroll block at the end of this same call places
					// the background at posScrollStart, because timerScroll is still 0 this frame.
					isScroll = true;
				}
				Color color = imageMask.renderer.material.color;
				GameStateManager.DeactivateChildren( imageMask, true );
				imageMask.SetActiveRecursively (true);
				imageMask.renderer.material.color = new Color( color.r, color.g, color.b, rate);
			}
			break;
		case 11:
			{
				float	wait = WAIT_FADEIN;
				float	rate = timer/wait;
				if((rate) >= 1.0f) {
					rate = 1.0f;
					step = 20;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageBack, true );
				imageBack.SetActiveRecursively (true);
				Color color = imageMask.renderer.material.color;
				imageMask.renderer.material.color = new Color( color.r, color.g, color.b, 1.0f-rate);
			}
			break;
		case 20:
			{
				float	wait = WAIT_LOGO_MOVE_1;
				float	rate = timer/wait;
				if(rate >= 1.0f) {
					rate = 1.0f;
					++step;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageLogo, true );
				imageLogo.SetActiveRecursively (true);
				// The logo slides from one texture width left of the origin to 100 past its rest
				// X; steps 21 and 22 then bounce it to 50 short and settle it.
				float	x0 = (float)(-imageLogo.renderer.material.mainTexture.width);
				float	x1 = posLogoX + 100f;
				Vector3	pos = imageLogo.transform.localPosition;
				imageLogo.transform.localPosition = new Vector3( x0+(x1-x0)*rate, pos.y, pos.z);
			}
			break;
		case 21:
			{
				float	wait = WAIT_LOGO_MOVE_2;
				float	rate = timer/wait;
				if(rate >= 1.0f) {
					rate = 1.0f;
					++step;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageLogo, true );
				imageLogo.SetActiveRecursively (true);
				float	x0 = posLogoX + 100f;
				float	x1 = posLogoX - 50f;
				Vector3	pos = imageLogo.transform.localPosition;
				imageLogo.transform.localPosition = new Vector3( x0+(x1-x0)*rate, pos.y, pos.z);
			}
			break;
		case 22:
			{
				float	wait = WAIT_LOGO_MOVE_3;
				float	rate = timer/wait;
				if(rate >= 1.0f) {
					rate = 1.0f;
					++step;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageLogo, true );
				imageLogo.SetActiveRecursively (true);
				float	x0 = posLogoX - 50f;
				float	x1 = posLogoX;
				Vector3	pos = imageLogo.transform.localPosition;
				imageLogo.transform.localPosition = new Vector3( x0+(x1-x0)*rate, pos.y, pos.z);
			}
			break;
		case 23:
			{
				float	wait = WAIT_LOGO_COMPLETE;
				float	rate = timer/wait;
				if(rate >= 1.0f) {
					rate = 1.0f;
					step = 30;
					timer -= wait;
				}
			}
			break;
		case 30:
			{
				float	wait = WAIT_LOGO_FLASH;
				float	rate = timer/wait;
				if(rate >= 1.0f) {
					rate = 1.0f;
					step = 40;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren( imageFlash, true );
				imageFlash.SetActiveRecursively (true);
				{
					Vector3 pos = imageLogo.transform.localPosition;
					imageFlash.transform.localPosition = new Vector3( pos.x, pos.y, imageFlash.transform.localPosition.z);
					Color color0 = imageFlash.renderer.material.GetColor("_TintColor");
					// Flash tint alpha peaks at 0.5 halfway through: rate 0.25 and rate 0.75 both
					// give 0.25.
					imageFlash.renderer.material.SetColor( "_TintColor", new Color( color0.r, color0.g, color0.b, ((rate<0.5f)?(rate*2):((1.0f-rate)*2))*0.5f));
				}
			}
			break;
		case 40:
			{
				float	wait = WAIT_COMPLETE;
				float	rate = timer/wait;
				if(rate >= 1.0f) {
					rate = 1.0f;
					step = 50;
					timer -= wait;
				}
			}
			break;
		case 50:
			{
				// Freezes the background wherever the pan reached. The prompt then blinks on even
				// whole seconds of timer until clicked.
				isScroll = false;
				GameStateManager.DeactivateChildren (imageTouch.gameObject, true);
				imageTouch.gameObject.SetActiveRecursively (true);
				imageTouch.gameObject.renderer.enabled = (((int)(timer/WAIT_TOUCH_BLINK)) & 0x00001)==0;
			}
			break;

		case 51:
			{
				float	wait = WAIT_FADEOUT;
				// After the click, the mask alpha goes from 0 to 1 over 0.5 s with the prompt
				// hidden, covering the scene.
				float	rate = timer/wait;
				if(rate >= 1.0f) {
					rate = 1.0f;
					++step;
					timer -= wait;
				}
				GameStateManager.DeactivateChildren (imageTouch.gameObject, false);
				imageTouch.gameObject.SetActiveRecursively (false);
				Color	color = imageMask.renderer.material.color;
				imageMask.renderer.material.color = new Color( color.r, color.g, color.b, rate);
			}
			break;
		case 52:
			{
				float	wait = WAIT_SCREEN_FADEIN;
				float	rate = timer/wait;
				if(rate >= 1.0f) {
					rate = 1.0f;
					step = 90;
					timer -= wait;
				}
				// The content under the now opaque mask is turned off, then the mask fades from 1
				// to 0 before step 90.
				GameStateManager.DeactivateChildren (imageBack, false);
				GameStateManager.DeactivateChildren (imageLogo, false);
				GameStateManager.DeactivateChildren (imageFlash, false);
				imageBack.SetActiveRecursively (false);
				imageLogo.SetActiveRecursively (false);
				imageFlash.SetActiveRecursively (false);
				Color color = imageMask.renderer.material.color;
				imageMask.renderer.material.color = new Color( color.r, color.g, color.b, 1.0f-rate);
			}
			break;

		case 90:
			{
				// With the object inactive its Update stops, so the callback is raised once.
				GameStateManager.DeactivateChildren (gameObject, false);
				gameObject.SetActiveRecursively (false);
				if(callback != null) {
					callback(this);
				}
			}
			break;
		}

		if(isScroll) {
			float	rate = timerScroll/WAIT_BACK_SCROLL;
			// Clamped because timerScroll can pass WAIT_BACK_SCROLL before step 50 clears
			// isScroll.
			if(rate > 1.0f) {
				rate = 1.0f;
			}
			imageBack.transform.localPosition = Vector3.Lerp( posScrollStart, posScrollEnd, rate);
		}

	}

	/*
		_callback
		抜けをかけるためのコールバック
	*/
	public void		SetStart( Callback callback) {
		this.callback = callback;

		step = 0;
		// Runs step 0 at once, because the object has been inactive since Awake and Update would
		// not start it.
		UpdateView ();
	}

	void OnClickImage()
	{
		if(step != 50) {
			return;
		}
		Sound.PlaySe (LabelButton.DEFAULT_SE_CLICK);

		// Moves to 51 so the mask fades over the scene instead of the screen ending at once. timer
		// restarts that fade from 0.
		++step;
		timer = 0.0f;
	}

}
