/*
 * Plays a timed sequence of effect prefabs and then removes itself. Each effect waits its own
 * delay after the previous one was created, so delays add up: delays of 1 and 2 seconds start the
 * effects at 1 and 3 seconds. Buttons inside an effect that name a method are pointed at the
 * listener. The object then polls each frame until no active iTweenHelper child remains, runs the
 * callback and destroys itself.
 */
using System.Collections;

using UnityEngine;

public class SlotEffectEmitter : RtmEffectEmitter
{
	MonoBehaviour mButtonEventListener;

	override protected IEnumerator Start()
	{
		foreach (RtmEffectEmitter.EffectDesc effect in mEffects)
		{
			if (effect.delay > 0)
			{
				yield return new WaitForSeconds(effect.delay);
			}

			GameObject effectObj = iTweenHelper.Create(effect.effectPrefab, gameObject);
			UIButton[] buttons = effectObj.GetComponentsInChildren<UIButton>(true);
			foreach (UIButton button in buttons)
			{
				if (!string.IsNullOrEmpty(button.methodToInvoke))
				{
					button.scriptWithMethodToInvoke = mButtonEventListener;
				}
			}
		}

		while (true)
		{
			iTweenHelper[] helpers = GetComponentsInChildren<iTweenHelper>();
			int anyChildAlive = helpers.Length;
			if (anyChildAlive == 0)
			{
				break;
			}

			// update wait
			yield return 0;
		}

		if (mCallback != null)
		{
			mCallback();
		}
		Destroy(gameObject);
	}

	public void SetButtonEventListener(MonoBehaviour monoObj)
	{
		mButtonEventListener = monoObj;
	}
}
