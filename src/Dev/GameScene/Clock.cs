using UnityEngine;

// 現在時刻を表示する
public class Clock : MonoBehaviour {

	public SpriteText clock;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Local time, refreshed every frame, e.g. "09 : 05 : 03".
		clock.Text = System.DateTime.Now.ToString("HH : mm : ss");
	}
}
