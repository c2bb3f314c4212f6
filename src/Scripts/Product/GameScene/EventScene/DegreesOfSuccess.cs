/*
 * Shows an integer on a label; UpdateTheNumber tweens it from the stored number to a new one over
 * 0.45 s, with iTween calling ShowValueChanging on each step.
 */
using UnityEngine;

public class DegreesOfSuccess : MonoBehaviour
{
	public Label label;
	public int number;

	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{

	}

	public void UpdateTheNumber(int numberTo)
	{
		iTween.ValueTo(gameObject, iTween.Hash("from", number, "to", numberTo, "time", 0.45f, "onupdate", "ShowValueChanging", "onupdatetarget", gameObject));

		// Stored at once, so a second call mid-tween starts from the new target, not the shown
		// value.
		number = numberTo;
	}

	public void ShowValueChanging(float newValue)
	{
		label.text = ((int)newValue).ToString();
	}
}
