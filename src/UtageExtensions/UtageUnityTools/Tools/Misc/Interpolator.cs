/*
 * Static easing helpers that move a float from start to target. Each timed overload returns start
 * for time ≤ 0 and target once time ≥ duration; in between it divides time by duration to get a
 * 0..1 rate, maps that rate through a calc* curve and returns start + curve × (target − start).
 * The ratio overloads do the same with the ratio given directly. The calc* methods are public and
 * take no clamping, so calling them outside 0..1 extrapolates. With duration 0, time 0 already
 * counts as finished and returns target.
 */
using UnityEngine;

public class Interpolator
{
	/// <summary>
	/// Example: lerp(0, 100, 2, 0.5) gives rate 0.25 and returns 25.
	/// </summary>
	public static float lerp(float startValue, float targetValue, float duration, float timeSinceStart)
	{
		float result = startValue;
		if(timeSinceStart > 0 && timeSinceStart < duration){
			// 線形補間
			float diff = targetValue - startValue;
			float rate = timeSinceStart / duration;
			result = rate * diff + startValue;
		} else if(timeSinceStart >= duration){
			result = targetValue;
		}
		return result;
	}
	
	public static float lerp(float startValue, float targetValue, float ratio)
	{
		float result = startValue;
		if(ratio > 0 && ratio < 1){
			// 線形補間
			float diff = targetValue - startValue;
			result = ratio * diff + startValue;
		} else if(ratio >= 1){
			result = targetValue;
		}
		return result;
	}
	
	public static float easeIn(float startValue, float targetValue, float duration, float timeSinceStart)
	{
		float result = startValue;
		if(timeSinceStart > 0 && timeSinceStart < duration){
			float diff = targetValue - startValue;
			float rate = timeSinceStart / duration;
			result = calcEaseIn(rate, 1) * diff + startValue;
		} else if(timeSinceStart >= duration){
			result = targetValue;
		}
		return result;
	}
	
	public static float easeIn(float startValue, float targetValue, float ratio)
	{
		float result = startValue;
		if(ratio > 0 && ratio < 1){
			float diff = targetValue - startValue;
			result = calcEaseIn(ratio, 1) * diff + startValue;
		} else if(ratio >= 1){
			result = targetValue;
		}
		return result;
	}
	
	/// <summary>
	/// Factor 1 is plain squaring; any other factor raises ratio to factor × 2, so factor 2 gives
	/// ratio⁴.
	/// </summary>
	public static float calcEaseIn(float ratio, float factor) {
		if (factor == 1) {
			return ratio * ratio;
		}
		else {
			return Mathf.Pow(ratio, factor * 2);
		}
	}
	
	
	public static float easeOut(float startValue, float targetValue, float duration, float timeSinceStart)
	{
		float result = startValue;
		if(timeSinceStart > 0 && timeSinceStart < duration){
			float diff = targetValue - startValue;
			float rate = timeSinceStart / duration;
			result = calcEaseOut(rate, 1) * diff + startValue;
		} else if(timeSinceStart >= duration){
			result = targetValue;
		}
		return result;
	}
	
	public static float easeOut(float startValue, float targetValue, float ratio)
	{
		float result = startValue;
		if(ratio > 0 && ratio < 1){
			float diff = targetValue - startValue;
			result = calcEaseOut(ratio, 1) * diff + startValue;
		} else if(ratio >= 1){
			result = targetValue;
		}
		return result;
	}
	
	public static float calcEaseOut(float ratio, float factor)	{
		if (factor == 1) {
			// Mirror of calcEaseIn: ratio 0.5 gives 1 − 0.25 = 0.75, so progress is fast at first
			// and slows at the end.
			return 1 - (1 - ratio) * (1 - ratio);
		}
		else {
			return 1 - Mathf.Pow(1 - ratio, factor * 2);
		}
	}
	
	// Sine.easeInOut
	public static float easeInOut(float startValue, float targetValue, float duration, float timeSinceStart)
	{
		float result = startValue;
		if(timeSinceStart > 0 && timeSinceStart < duration){
			float diff = targetValue - startValue;
			float rate = timeSinceStart / duration;
			result = calcEaseInOut(rate) * diff + startValue;
		} else if(timeSinceStart >= duration){
			result = targetValue;
		}
		return result;
	}
	public static float calcEaseInOut(float ratio)	{
		// Half a cosine wave shifted to 0..1: ratio 0 gives cos π = −1, so 0; ratio 0.5 gives 0.5;
		// ratio 1 gives 1.
		return Mathf.Cos((ratio + 1) * 3.1415927f) / 2 + 0.5f;
	}

	// Back.easeIn
	public static float shakedEaseIn(float startValue, float targetValue, float duration, float timeSinceStart)
	{
		float result = startValue;
		if(timeSinceStart > 0 && timeSinceStart < duration){
			float diff = targetValue - startValue;
			float rate = timeSinceStart / duration;
			result = calcShakedEaseIn(rate, 1f) * diff + startValue;
		} else if(timeSinceStart >= duration){
			result = targetValue;
		}
		return result;
	}
	public static float calcShakedEaseIn(float ratio, float tension)
	{
		// Dips below 0 before rising: with tension 1, ratio 0.25 gives 0.0625 × (0.5 − 1) =
		// −0.03125; ratio 1 gives exactly 1.
		return ratio * ratio * ((tension + 1) * ratio - tension);
	}	
	
	// Back.easeOut
	public static float shakedEaseOut(float startValue, float targetValue, float duration, float timeSinceStart)
	{
		float result = startValue;
		if(timeSinceStart > 0 && timeSinceStart < duration){
			float diff = targetValue - startValue;
			float rate = timeSinceStart / duration;
			result = calcShakedEaseOut(rate, 2) * diff + startValue;
		} else if(timeSinceStart >= duration){
			result = targetValue;
		}
		return result;
	}
	public static float calcShakedEaseOut(float ratio, float tension)
	{
		// Shifts ratio into −1..0 so that ratio 1 gives exactly 1; with tension 2, ratio 0.5 gives
		// 1.125, which overshoots the target before settling.
		ratio--;
		return ratio * ratio * ((tension + 1) * ratio + tension) + 1;
	}
	
	// Back.easeInOut
	public static float shakedEaseInOut(float startValue, float targetValue, float duration, float timeSinceStart)
	{
		float result = startValue;
		if(timeSinceStart > 0 && timeSinceStart < duration){
			float diff = targetValue - startValue;
			float rate = timeSinceStart / duration;
			result = calcShakedEaseInOut(rate, 2) * diff + startValue;
		} else if(timeSinceStart >= duration){
			result = targetValue;
		}
		return result;
	}
	public static float calcShakedEaseInOut(float ratio, float tension)
	{
		// Tension 2 from the caller becomes 3. The first half runs the "in" shape on ratio × 2 and
		// the second half runs the "out" shape on ratio × 2 − 2, each halved; both halves give 0.5
		// at ratio 0.5, so the curve is continuous there.
		tension *= 1.5f;
		if (ratio < 0.5f)
		{
			return 0.5f * shakeIn_(ratio * 2, tension);
		}
		return 0.5f * (shakeOut_(ratio * 2 - 2, tension) + 2);
	}
	private static float shakeIn_(float t, float s) {
        return t * t * ((s + 1) * t - s);
    }
	private static float shakeOut_(float t, float s) {
        return t * t * ((s + 1) * t + s);
    }
	
	// Bounce.easeIn
	public static float boundedEaseIn(float startValue, float targetValue, float duration, float timeSinceStart)
	{
		float result = startValue;
		if(timeSinceStart > 0 && timeSinceStart < duration){
			float diff = targetValue - startValue;
			float rate = timeSinceStart / duration;
			result = calcBoundedEaseIn(rate) * diff + startValue;
		} else if(timeSinceStart >= duration){
			result = targetValue;
		}
		return result;
	}
	public static float calcBoundedEaseIn(float ratio)
	{
		// Stretches ratio by 1.1226 and splits it into four 8t² parabolas. The first reaches about
		// 1 at 0.3535, then the curve dips to 0.7, 0.9 and 0.95 with peaks near 1 between them. At
		// ratio 1, t ≈ 0.079 gives about 0.95 + 0.05 = 1.
		ratio *= 1.1226f;
		if (ratio < 0.3535f)
		{
			return bounce_(ratio);
		}
		if (ratio < 0.7408f)
		{
			return bounce_(ratio - 0.54719f) + 0.7f;
		}
		if (ratio < 0.9644f)
		{
			return bounce_(ratio - 0.8526f) + 0.9f;
		}
		return bounce_(ratio - 1.0435f) + 0.95f;
	}
	private static float bounce_(float t) {
        return t * t * 8;
    }
	
}
