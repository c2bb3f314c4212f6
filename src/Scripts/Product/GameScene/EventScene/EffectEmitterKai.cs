/*
 * Counts frame time, hides every direct child each frame after subDuration, and destroys the
 * object at mainDuration.
 */
using UnityEngine;

public class EffectEmitterKai : MonoBehaviour
{
	public float mainDuration;
	public float subDuration;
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
		// If subDuration is not below mainDuration, the children are never hidden first.
		if (t >= mainDuration)
		{
			Destroy(gameObject);
		}
		else if(t >= subDuration)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
