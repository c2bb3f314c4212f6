/*
 * Steps through tutorial page images behind a fade overlay, then calls back once the page after
 * the last is requested. SetStart enters FADE_OUT, and Update then runs the Step machine on
 * progTime, which SetStep resets at each change. Each FADE_OUT completion advances pageIndex,
 * loads that page and fades it in. BLINK_WAIT then keeps the touch prompt hidden before NONE shows
 * it blinking, and a click outside the two fades starts the next FADE_OUT.
 */
using UnityEngine;

public class GuideTourDialog : MonoBehaviour {

	public delegate void Callback(GuideTourDialog instance);
	Callback callback = null;

	public GameObject			imageObject = null;
	public GameObject			imageFade = null;
	public GameObject			imageTouch = null;
	public string[]				pageImageFileNames = null;

	private static string		RESOURCE_PATH = "Tutorial/GuideTour/";

	private static readonly float	FADE_TIME = 0.5f;
	private static readonly float	BLINK_WAIT_TIME = 1.5f;

	private enum Step {
		NONE,
		FADE_OUT,
		FADE_IN,
		BLINK_WAIT,
	};
	private Step				step = Step.NONE;

	/// <summary>
	/// Starts at -1 so the first FADE_OUT completion moves to page 0.
	/// </summary>
	private int					pageIndex = -1;
	private float				progTime = 0.0f;


	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		progTime += Time.deltaTime;

		switch(step) {
		case Step.NONE:
		{
			ProcessBlink ();
		}
			break;
		case Step.FADE_OUT:
		{
			bool flagComplete = ProcessFade ();

			if(flagComplete) {
				++pageIndex;
				if(pageIndex < pageImageFileNames.Length) {
					if(!imageObject.active) {
						imageObject.SetActiveRecursively(true);
					}
					SetTextureAtImageObject(GetPageImageFileName(pageIndex));
					SetStep(Step.FADE_IN);
				}
				else {
					if(callback != null) {
						// Copied and cleared before the call, so later frames that land in this
						// still-complete branch find callback null and call nothing.
						Callback finishedCallback = callback;
						callback = null;
						finishedCallback(this);
					}
				}
			}
		}
			break;
		case Step.FADE_IN:
		{
			bool flagComplete = ProcessFade ();
			if(flagComplete) {
				SetStep(Step.BLINK_WAIT);
			}
		}
			break;
		case Step.BLINK_WAIT:
		{
			if(progTime >= BLINK_WAIT_TIME) {
				SetStep(Step.NONE);
			}
		}
			break;
		}

	}

	/*
		_callback
		前のダイアログから呼ばれたときの処理。
		チュートリアル終了情報を上位に返す。
	*/
	public void	SetStart(Callback _callback) {
		callback = _callback;

		imageObject.SetActiveRecursively (false);

		SetStep (Step.FADE_OUT);
	}

	/*
		引数のページを取得
		_index
		取得対象の添え字
		返り値
		添え字に対応するページのファイル名
	*/
	private string		GetPageImageFileName(int _index) {
		if(_index < 0 || _index >= pageImageFileNames.Length) {
			return null;
		}
		return pageImageFileNames[_index];
	}

	private void	SetTextureAtImageObject(string fileName)
	{
		imageObject.renderer.material.mainTexture = null;
		imageObject.renderer.material.mainTexture = Resources.Load(RESOURCE_PATH + fileName) as Texture2D;
	}


	/*
		ステップ変更の関数
		_step
		変更先のステップ
	*/
	private void	SetStep(Step _step) {
		step = _step;

		// FADE_IN starts from a fully covering overlay (alpha 1) and every other step starts clear
		// (alpha 0); ProcessFade then ramps from there.
		float alpha = (_step == Step.FADE_IN) ? 1.0f : 0.0f;
		SetAlphaAtFadeObject (alpha);

		progTime = 0.0f;

		// The touch prompt is active only in NONE, while a click is awaited.
		bool flagActive = (step == Step.NONE);
		imageTouch.SetActiveRecursively (flagActive);
	}

	private void	SetAlphaAtFadeObject(float alpha)
	{
		Color color = imageFade.renderer.material.color;
		color.a = alpha;
		imageFade.renderer.material.color = color;
	}


	private	bool	ProcessFade() {
		// Example: progTime 0.2 gives alpha 0.4 in FADE_OUT and 0.6 in FADE_IN. Once progTime
		// reaches 0.5, alpha is pinned to exactly 1 or 0, because progTime usually overshoots by
		// part of a frame.
		bool	flagComplete = (progTime >= FADE_TIME);

		float	alpha = 1.0f;
		if(step == Step.FADE_OUT) {
			alpha = progTime / FADE_TIME;
			if(flagComplete) {
				alpha = 1.0f;
			}
		}
		else if(step == Step.FADE_IN) {
			alpha = 1.0f - progTime / FADE_TIME;
			if(flagComplete) {
				alpha = 0.0f;
			}
		}

		SetAlphaAtFadeObject (alpha);

		return flagComplete;
	}

	private void	ProcessBlink() {
		// Counts whole blink periods elapsed, and the prompt shows on even counts; with the
		// 1-second period, progTime 1.3 gives 1, so the prompt is hidden.
		int	flagBlink = (int)(progTime / ImageScreenForGamePurpose.WAIT_TOUCH_BLINK);

		imageTouch.gameObject.renderer.enabled = ((flagBlink % 2) == 0);
	}

	private void OnClickScreen()
	{
		if (step == Step.FADE_OUT || step == Step.FADE_IN) { return;}

		SetStep (Step.FADE_OUT);
	}
}
