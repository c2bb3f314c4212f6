/*
 * Draws a three-colored target ring that follows a chosen player object and switches which ring
 * color is visible. Start sets all three rings pulsing in scale, and Update keeps the ring object
 * on the target's x and y while spinning the blue and orange rings. Callers change state through
 * Catch (orange, while locking on), Hit (blue or red, while tackling) and End (all hidden, target
 * cleared).
 */
using UnityEngine;

public class TargetRing : MonoBehaviour
{
	public GameObject ring_Bule;
	public GameObject ring_Orange;
	public GameObject ring_Red;
	
	GameObject target;
	
	/// <summary>
	/// Kept in [0, 360): with speed 100, deltaTime 0.02 and rot 359, rot becomes 361 and wraps to
	/// 1.
	/// </summary>
	float	rot;		//ターゲットリングが回転する角度(リング・ブルーに適用する)
	Vector3 pos = new Vector3();
	public float speed = 100.0f;
	
	/*--- 初期化処理 ---*/
	void Awake(){

	}
	void OnDestroy(){

	}
	
	/*--- 起動処理 ---*/
	void Start()
	{
		// Each ring scales toward 2.5 and back over 0.65 seconds, looping forever; the three
		// tweens run independently of the visibility changes below.
		iTween.ScaleTo(ring_Bule, iTween.Hash ( "name", "Scaling", "scale", new Vector3(2.5f,2.5f,2.5f), "includechildren" , true, "time", 0.65f, "easetype",iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
		iTween.ScaleTo(ring_Orange, iTween.Hash ( "name", "Scaling", "scale", new Vector3(2.5f,2.5f,2.5f), "includechildren" , true, "time", 0.65f, "easetype",iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
		iTween.ScaleTo(ring_Red, iTween.Hash ( "name", "Scaling", "scale", new Vector3(2.5f,2.5f,2.5f), "includechildren" , true, "time", 0.65f, "easetype",iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong));
	}
	
	/*--- 更新処理 ---*/
	void Update()
	{
		// 選手が取得されてるか
		if(target != null)
		{
			// リング・ブルー角度
			if(speed != 0.0f)
			{
				// Uses rot before it is advanced, so each frame shows the previous frame's angle;
				// a speed of zero freezes both rings at their current angle.
				ring_Bule.transform.rotation = Quaternion.Euler(0.0f,0.0f,-rot);
				ring_Orange.transform.rotation = ring_Bule.transform.rotation;
				
				rot += Time.deltaTime * speed;
				if(rot >= 360.0f)
				{
					rot -= 360.0f;
				}
			}
			
			// ターゲットの位置を参照
			pos.x = target.gameObject.transform.position.x;
			pos.y = target.gameObject.transform.position.y;
			// The fixed z of 500 keeps the ring at a set depth whatever the target's own z.
			pos.z = 500.0f;
			
			transform.position = pos;
		}
	}
	
	/*--- ターゲットしている個体を取る ---*/
	public void Catch ( GameObject _obj )
	{
		// Re-catching the same target while orange is already showing does nothing.
		if(target != _obj || !ring_Orange.renderer.enabled)
		{
			ring_Bule.renderer.enabled = false;
			
			ring_Orange.renderer.enabled = true;	// 光オレンジ表示
			ring_Red.renderer.enabled = false;		// 光赤消す
			
			target = _obj;
		}
		
	}

	/*--- タックルしている ---*/
	public void Hit ( GameObject _obj, bool _change )
	{
		// _change true shows blue, and false shows red; orange is hidden in both cases.
		ring_Bule.renderer.enabled = _change;
		
		ring_Orange.renderer.enabled = false;
		ring_Red.renderer.enabled = !_change;
		
		target = _obj;
		transform.parent = null;
	}
	
	/*--- ターゲットから外れる ---*/
	public void End ()
	{
		ring_Bule.renderer.enabled = false;
		ring_Orange.renderer.enabled = false;		// 光オレンジ消す
		ring_Red.renderer.enabled = false;			// 光赤消す
		
		target = null;
		transform.parent = null;
	}
}
