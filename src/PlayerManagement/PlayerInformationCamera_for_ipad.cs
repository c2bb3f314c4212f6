/*
 * Its Awake, Start and Update bodies are empty, so attaching it has no effect.
 */
using UnityEngine;

public class PlayerInformationCamera_for_ipad : MonoBehaviour
{
	void Awake()
	{
	}

	void Start()
	{
	}
	void Update()
	{
	}
}
