using UnityEngine;


/// <summary>
/// Start and Update are empty, so the component adds no behaviour.
/// </summary>
public class BannerController : MonoBehaviour 
{
	string m_methodInvockName;

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
