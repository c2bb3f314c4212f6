using UnityEngine;

// 選手データCSVの読み込み
public class ReadingCSV : MonoBehaviour {

	public TextAsset PlayersData;
	public GameObject myPlayer;

	private char[] lineFeed = new char[] { '\n' };

	void Awake ()
	{
		PlayersData = Resources.Load("PlayersData") as TextAsset;
		// Splits on '\n' only, so lines from CRLF files keep a trailing '\r'.
		string[] lines = PlayersData.text.Split(lineFeed[0]);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
