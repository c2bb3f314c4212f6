/*
 * Spawns a list of effect prefabs under one object, waits until they finish, then removes itself.
 * Create instantiates the prefab under an anchor and stores the callback. Unity then runs the
 * Start coroutine, which spawns each entry in list order, polls every frame until no iTweenHelper
 * remains among its children, invokes the callback if set, and destroys its own GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RtmEffectEmitter : MonoBehaviour
{
	[Serializable]
	public class EffectDesc
	{
		public float delay;

		public GameObject effectPrefab;
	}

	protected Action mCallback;

	public List<RtmEffectEmitter.EffectDesc> mEffects = new List<RtmEffectEmitter.EffectDesc>();

	protected virtual IEnumerator Start()
	{
		foreach (RtmEffectEmitter.EffectDesc current in this.mEffects)
		{
			// Delays run one after another, so they add up: delays of 1s and then 0.5s spawn the
			// second effect 1.5s after start.
			if (current.delay > 0f)
			{
				yield return new WaitForSeconds(current.delay);
			}
			iTweenHelper.Create(current.effectPrefab, base.gameObject);
		}
		while (true)
		{
			iTweenHelper[] helpers = base.GetComponentsInChildren<iTweenHelper>();
			if (helpers.Length <= 0)
			{
				break;
			}
			yield return 0;
		}
		if (this.mCallback != null)
		{
			this.mCallback();
		}
		UnityEngine.Object.Destroy(base.gameObject);
		yield break;
	}

	public static RtmEffectEmitter Create(GameObject prefab, GameObject anchor, Action callback = null)
	{
		GameObject gameObject = UnityEngine.Object.Instantiate(prefab) as GameObject;
		Utility.SetParent(anchor, gameObject);
		RtmEffectEmitter component = gameObject.GetComponent<RtmEffectEmitter>();
		component.mCallback = callback;
		return component;
	}
}
