/*
 * A component whose Awake, Start and Update are empty, so attaching it has no runtime effect.
 */
using UnityEngine;

public class CutSceneTrigger : MonoBehaviour
{
	private void Awake()
	{
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
}
