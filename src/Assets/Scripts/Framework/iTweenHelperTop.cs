/*
 * Plays one iTween animation on its own GameObject, set up from inspector fields, and then
 * destroys that object. Create instantiates a prefab under an anchor and stores the completion
 * callback in a static field, so every instance shares one callback, and each later Create that
 * passes a callback replaces it. Start builds the iTween parameters, runs the chosen tween plus an
 * optional alpha fade, and sends completion back through onEffectComplete. LateUpdate handles
 * destruction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTweenHelperTop : MonoBehaviour
{
	public enum Method
	{
		MoveFrom,
		MoveTo,
		ScaleFrom,
		ScaleTo,
		AlphaFrom,
		AlphaTo
	}

	public enum FadeType
	{
		None,
		In,
		Out
	}

	[System.Serializable]
	public class Element
	{
		public string key;
		public float value;
	}

	public delegate void Callback(int result);

	public Method mMethod;
	public float mDuration = 1f;
	public float mDelay;
	public iTween.EaseType mEaseType = iTween.EaseType.linear;
	public iTween.LoopType mLoopType = iTween.LoopType.none;
	public FadeType mFadeType = FadeType.None;
	public float mFadeDuration;
	public List<Element> mElements = new List<Element>();
	public bool mIsAutoDestroy = true;
	public float mCountToDestroy;
	public int completeParam;

	private static readonly Dictionary<Method, System.Action<GameObject, Hashtable>> siTweenMethods = new Dictionary<Method, System.Action<GameObject, Hashtable>>
	{
		{ Method.MoveFrom, iTween.MoveFrom },
		{ Method.MoveTo, iTween.MoveTo },
		{ Method.ScaleFrom, iTween.ScaleFrom },
		{ Method.ScaleTo, iTween.ScaleTo },
		{ Method.AlphaFrom, iTween.ColorFrom },
		{ Method.AlphaTo, iTween.ColorTo }
	};

	private static readonly Dictionary<FadeType, System.Action<GameObject, Hashtable>> siTweenColorMethods = new Dictionary<FadeType, System.Action<GameObject, Hashtable>>
	{
		{ FadeType.In, iTween.ColorFrom },
		{ FadeType.Out, iTween.ColorTo }
	};

	private static Callback onCompleteCallback = null;

	void Start()
	{
		Hashtable param = new Hashtable();
		// Hashtable.Add throws on a repeated key, so mElements must not repeat a key or use time,
		// delay, easeType, loopType, oncomplete or oncompleteparams, which are added next.
		foreach (Element element in this.mElements)
		{
			param.Add(element.key, element.value);
		}

		param.Add("time", this.mDuration);
		param.Add("delay", this.mDelay);
		param.Add("easeType", this.mEaseType);
		param.Add("loopType", this.mLoopType);
		param.Add("oncomplete", "onEffectComplete");
		param.Add("oncompleteparams", this.completeParam);

		siTweenMethods[this.mMethod].Invoke(this.gameObject, param);

		if (this.mFadeType != FadeType.None)
		{
			// The fade uses the same mDelay as the main tween but runs for mFadeDuration, tweening
			// alpha to or from 0.
			siTweenColorMethods[this.mFadeType].Invoke(this.gameObject, iTween.Hash(
				"a", 0f,
				"time", mFadeDuration,
				"delay", mDelay
			));
		}
		this.mDestroyTimer = this.mCountToDestroy;
	}

	void LateUpdate()
	{
		if (mIsAutoDestroy)
		{
			var tweens = this.GetComponents<iTween>();
			if (tweens.Length == 0) Destroy(gameObject);
		}
		else
		{
			// With auto-destroy off, a zero or negative mCountToDestroy keeps the object alive
			// indefinitely; otherwise the object is destroyed that many seconds after Start.
			if (this.mCountToDestroy > 0.0f)
			{
				if ((this.mDestroyTimer -= Time.deltaTime) <= 0.0f) Destroy(gameObject);
			}
		}
	}

	float mDestroyTimer;

	public static iTweenHelperTop Create(GameObject prefab, GameObject anchor, Callback callback = null)
	{
		GameObject go = Instantiate(prefab) as GameObject;
		Utility.SetParent(anchor, go);
		if (callback != null)
		{
			onCompleteCallback = callback;
		}
		return go.GetComponent<iTweenHelperTop>();
	}

	void onEffectComplete(int param)
	{
		if (onCompleteCallback != null)
		{
			onCompleteCallback(param);
		}
	}
}
