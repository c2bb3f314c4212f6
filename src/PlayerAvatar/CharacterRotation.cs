using UnityEngine;

/// <summary>
/// Spins about its own up axis at 15 degrees per second, independent of frame rate.
/// </summary>
public class CharacterRotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		//Up
		transform.Rotate(Vector3.up * Time. deltaTime * 15, Space. Self);
	}
}
