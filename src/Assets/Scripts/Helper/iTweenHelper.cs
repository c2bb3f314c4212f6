/*
 * Runs one iTween animation, plus an optional alpha fade, from values set in the Inspector, then
 * removes its own GameObject. Awake builds a single Hashtable from the element list and the timing
 * fields, looks up the chosen method in a static table and starts it on this object. LateUpdate
 * then destroys the object in one of two ways: when it has no iTween components left, or when a
 * countdown runs out. Create instantiates a prefab and parents it under an anchor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTweenHelper : MonoBehaviour
{
	[Serializable]
	public class Element
	{
		public string key;

		public float value;
	}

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

	public iTweenHelper.Method mMethod;

	/// <summary>
	/// Each entry becomes one Hashtable argument. A key containing a comma is read as argument name
	/// and path name, and is given the path from iTweenPath.GetPath instead of the float value.
	/// </summary>
	public List<iTweenHelper.Element> mElements = new List<iTweenHelper.Element>();

	public float mDuration = 1f;

	public float mDelay;

	public iTween.EaseType mEaseType = iTween.EaseType.linear;

	public iTween.LoopType mLoopType;

	public iTweenHelper.FadeType mFadeType;

	public float mFadeDuration;

	public bool mIsAutoDestroy = true;

	public float mCountToDestroy;

	private float mDestroyTimer;

	/// <summary>
	/// Maps each Method to the iTween call that Awake invokes. Both Alpha entries go to the color
	/// calls, so the alpha target has to come from mElements.
	/// </summary>
	private static readonly Dictionary<iTweenHelper.Method, Action<GameObject, Hashtable>> siTweenMethods = new Dictionary<iTweenHelper.Method, Action<GameObject, Hashtable>>
	{
		{
			iTweenHelper.Method.MoveFrom,
			new Action<GameObject, Hashtable>(iTween.MoveFrom)
		},
		{
			iTweenHelper.Method.MoveTo,
			new Action<GameObject, Hashtable>(iTween.MoveTo)
		},
		{
			iTweenHelper.Method.ScaleFrom,
			new Action<GameObject, Hashtable>(iTween.ScaleFrom)
		},
		{
			iTweenHelper.Method.ScaleTo,
			new Action<GameObject, Hashtable>(iTween.ScaleTo)
		},
		{
			iTweenHelper.Method.AlphaFrom,
			new Action<GameObject, Hashtable>(iTween.ColorFrom)
		},
		{
			iTweenHelper.Method.AlphaTo,
			new Action<GameObject, Hashtable>(iTween.ColorTo)
		}
	};

	private static readonly Dictionary<iTweenHelper.FadeType, Action<GameObject, Hashtable>> siTweenColorMethods = new Dictionary<iTweenHelper.FadeType, Action<GameObject, Hashtable>>
	{
		{
			iTweenHelper.FadeType.In,
			new Action<GameObject, Hashtable>(iTween.ColorFrom)
		},
		{
			iTweenHelper.FadeType.Out,
			new Action<GameObject, Hashtable>(iTween.ColorTo)
		}
	};

	private void Awake()
	{
		Hashtable hashtable = new Hashtable();
		foreach (iTweenHelper.Element current in this.mElements)
		{
			// For example, a key of "path,Intro" adds hashtable["path"] =
			// iTweenPath.GetPath("Intro") and ignores value. Only the first two parts of the split
			// are used. Hashtable.Add throws on a duplicate key, including "time", "delay",
			// "easeType" or "loopType" given again in mElements.
			if (current.key.Contains(","))
			{
				string[] array = current.key.Split(new char[]
				{
					','
				});
				hashtable.Add(array[0], iTweenPath.GetPath(array[1]));
			}
			else
			{
				hashtable.Add(current.key, current.value);
			}
		}
		hashtable.Add("time", this.mDuration);
		hashtable.Add("delay", this.mDelay);
		hashtable.Add("easeType", this.mEaseType);
		hashtable.Add("loopType", this.mLoopType);
		iTweenHelper.siTweenMethods[this.mMethod].Invoke(base.gameObject, hashtable);
		// The fade runs as a second tween toward alpha 0 with its own duration but the same delay.
		// In uses ColorFrom, so the object starts transparent; Out uses ColorTo, so it ends
		// transparent.
		if (this.mFadeType != iTweenHelper.FadeType.None)
		{
			iTweenHelper.siTweenColorMethods[this.mFadeType].Invoke(base.gameObject, iTween.Hash(new object[]
			{
				"a",
				0f,
				"time",
				this.mFadeDuration,
				"delay",
				this.mDelay
			}));
		}
		this.mDestroyTimer = this.mCountToDestroy;
	}

	/// <summary>
	/// Disabling this component or its object destroys the whole GameObject.
	/// </summary>
	public void OnDisable()
	{
		UnityEngine.Object.Destroy(base.gameObject);
	}

	private void LateUpdate()
	{
		// With auto destroy on, the countdown is ignored and the object goes in the first
		// LateUpdate that finds no iTween component on it. With it off, an mCountToDestroy of zero
		// or less keeps the object alive.
		if (this.mIsAutoDestroy)
		{
			iTween[] components = base.GetComponents<iTween>();
			if (components.Length == 0)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
		else if (this.mCountToDestroy > 0f)
		{
			// Example: mCountToDestroy 2 at 60 frames per second takes about 120 frames to reach
			// Destroy.
			if ((this.mDestroyTimer -= Time.deltaTime) <= 0f)
			{
				UnityEngine.Object.Destroy(base.gameObject);
			}
		}
	}

	public static GameObject Create(GameObject prefab, GameObject anchor)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		Utility.SetParent(anchor, gameObject);
		return gameObject;
	}
}
