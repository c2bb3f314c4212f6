/*
 * Destroys its object once duration seconds of frame time have passed.
 */
using UnityEngine;

public class EffectEmitter : MonoBehaviour
{
	public float duration;
	private float t;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
		t += Time.deltaTime;
		if (t >= this.duration)
		{
			Destroy(gameObject);
		}
	}
}
