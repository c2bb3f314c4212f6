/*
 * Adds up frame time and destroys its own GameObject once timer seconds have passed.
 */
using UnityEngine;

// メッセージを表示するクラス
public class ShowingMessage : MonoBehaviour 
{
	public float timer;
	private float t;		// 経過時間

	void Update ()  
	{ 
		t += Time.deltaTime;
		
		// timer秒後に破棄する
		if(t >= timer)
		{ 
			Destroy(gameObject);
		}
	}
}
