/*
 * Wraps iTween calls that fade, recolor, scale, move and rotate the GameObject this component sits
 * on. Awake records the renderer's starting material color, and the color methods animate either
 * back to that default or to a given color, optionally sending a completion message. Scale tweens
 * run through iTween.ValueTo, which calls updateScale each frame. updateScale writes x and y of
 * localScale and forwards the value to the target and method stored by the latest scale call in
 * two shared fields. Single-axis moves and rotations share makeHash, which builds a local-space
 * hash for one axis.
 */
using UnityEngine;

///
///************************************************************* <summary>
/// <see cref="CObjectAnimation"/> class.						</summary>
/// <remarks>													</remarks>
///************************************************************* 
/// <remarks>	オブジェクトのアニメーション(iTween)				</remarks>
/// <remarks>	アルファ・色・スケール・移動・回転				</remarks>
///************************************************************* 
///
public class CObjectAnimation : MonoBehaviour
{
	/// <summary>
	/// 対象を指定しただけのスケールアニメーションで、途中経過を受け取るメソッド名
	/// </summary>
	public static readonly string DEFAULT_SCALE_UPDATE_METHOD = "scaleCheck";

	/// <summary>
	/// 基本の色(開始時のマテリアルの色)
	/// </summary>
	private Color m_defaultColor = Color.white;

	/// <summary>
	/// スケールの途中経過を受け取るオブジェクト
	/// </summary>
	private GameObject m_scaleUpdateTarget = null;

	/// <summary>
	/// スケールの途中経過を受け取るメソッド名
	/// </summary>
	private string m_scaleUpdateMethod = null;

	/// <summary>
	/// 初期化
	/// </summary>
	void Awake()
	{
		// Without a renderer the default stays opaque white, so any later return to the default
		// color targets white.
		if (renderer != null)
		{
			m_defaultColor = renderer.material.color;
		}
	}

	///
	///********************************************** 
	/// <summary>
	/// アルファの点滅を繰り返す
	/// </summary>
	/// <param name="in_time">1回の時間</param>
	/// <param name="in_loopType">ループの種類</param>
	///********************************************** 
	///
	public void callAlphaLoopAnimation(float in_time, iTween.LoopType in_loopType)
	{
		// Snaps every child renderer, inactive ones included, to the default alpha first so each
		// run starts from the same opacity, then fades linearly to zero; e.g. with in_time 1 and
		// LoopType.loop the object goes from default alpha to transparent every second.
		resetColor(EUSE_COLOR.ALPHA, m_defaultColor.a);
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.0f, "time", in_time, "looptype", in_loopType, "easetype", iTween.EaseType.linear));
	}

	///
	///********************************************** 
	/// <summary>
	/// アルファアニメーション開始
	/// </summary>
	/// <param name="in_alpha">目標のアルファ</param>
	/// <param name="in_speed">時間</param>
	/// <param name="in_delay">開始までのディレイ</param>
	///********************************************** 
	///
	public void callAlphaAnimationStart(float in_alpha, float in_speed, float in_delay)
	{
		// Unlike the other color calls this sets no easetype and no completion message, so
		// iTween's own defaults apply.
		iTween.FadeTo(gameObject, iTween.Hash("alpha", in_alpha, "time", in_speed, "delay", in_delay));
	}

	///
	///********************************************** 
	/// <summary>
	/// 基本の色へのアルファ・カラーアニメーション開始(終了時に通知)
	/// </summary>
	/// <param name="in_target">終了を受け取るオブジェクト</param>
	/// <param name="in_method">終了時に呼ぶメソッド名</param>
	/// <param name="in_use">変化させる要素</param>
	/// <param name="in_speed">時間</param>
	/// <param name="in_delay">開始までのディレイ</param>
	///********************************************** 
	///
	public void callAlphaAndColorAnimationStart(GameObject in_target, string in_method, EUSE_COLOR in_use, float in_speed, float in_delay)
	{
		// Animates back to the color captured in Awake; the completion message is attached only
		// when in_method is non-null.
		startColorAnimation(m_defaultColor, in_use, in_speed, in_delay, in_target, in_method);
	}

	///
	///********************************************** 
	/// <summary>
	/// 基本の色へのアルファ・カラーアニメーション開始
	/// </summary>
	///********************************************** 
	///
	public void callAlphaAndColorAnimationStart(EUSE_COLOR in_use, float in_speed, float in_delay)
	{
		startColorAnimation(m_defaultColor, in_use, in_speed, in_delay, null, null);
	}

	///
	///********************************************** 
	/// <summary>
	/// 指定の色へのアルファ・カラーアニメーション開始
	/// </summary>
	/// <param name="in_color">目標の色(ALPHAのときはアルファのみ使う)</param>
	///********************************************** 
	///
	public void callAlphaAndColorAnimationStart(Color in_color, EUSE_COLOR in_use, float in_speed, float in_delay)
	{
		startColorAnimation(in_color, in_use, in_speed, in_delay, null, null);
	}

	///
	///********************************************** 
	/// <summary>
	/// 色を即座に設定する
	/// </summary>
	/// <param name="in_use">ALPHA:アルファのみ / COLOR:RGBを同じ値に</param>
	/// <param name="in_value">値</param>
	///********************************************** 
	///
	public void resetColor(EUSE_COLOR in_use, float in_value)
	{
		// Sets colors at once without tweening. COLOR writes one gray level into r, g and b and
		// leaves alpha alone, so resetColor(COLOR, 0.5f) turns a (1, 0, 0, 0.8) material into
		// (0.5, 0.5, 0.5, 0.8).
		foreach (Renderer r in GetComponentsInChildren<Renderer>(true))
		{
			Color color = r.material.color;
			if (in_use == EUSE_COLOR.ALPHA)
			{
				color.a = in_value;
			}
			else
			{
				color.r = in_value;
				color.g = in_value;
				color.b = in_value;
			}
			// Color is a struct, so the edited copy has to be assigned back for the material to
			// change.
			r.material.color = color;
		}
	}

	///
	///********************************************** 
	/// <summary>
	/// スケールアニメーション開始(途中経過を DEFAULT_SCALE_UPDATE_METHOD で通知)
	/// </summary>
	/// <param name="in_target">途中経過を受け取るオブジェクト</param>
	/// <param name="in_scale">目標のスケール</param>
	/// <param name="in_speed">時間</param>
	/// <param name="in_delay">開始までのディレイ</param>
	///********************************************** 
	///
	public void callScaleAnimationStart(GameObject in_target, float in_scale, float in_speed, float in_delay)
	{
		// Sends each intermediate scale to in_target's "scaleCheck" method, using linear easing
		// and no completion message.
		startScaleAnimation(in_scale, in_speed, in_delay, iTween.EaseType.linear, in_target, DEFAULT_SCALE_UPDATE_METHOD, null);
	}

	///
	///********************************************** 
	/// <summary>
	/// スケールアニメーション開始(終了時に通知)
	/// </summary>
	///********************************************** 
	///
	public void callScaleAnimationStart(GameObject in_target, string in_method, float in_scale, float in_speed, float in_delay, iTween.EaseType in_easeType)
	{
		// No update method is stored, so updateScale only rescales this object and in_target
		// receives just the completion message.
		startScaleAnimation(in_scale, in_speed, in_delay, in_easeType, in_target, null, in_method);
	}

	///
	///********************************************** 
	/// <summary>
	/// スケールアニメーション開始(途中経過を毎フレーム通知)
	/// </summary>
	///********************************************** 
	///
	public void callScaleAnimationStartUpdate(GameObject in_target, string in_method, float in_scale, float in_speed, float in_delay, iTween.EaseType in_easeType)
	{
		// Forwards every frame's value to in_method on in_target and sends no completion message.
		startScaleAnimation(in_scale, in_speed, in_delay, in_easeType, in_target, in_method, null);
	}

	///
	///********************************************** 
	/// <summary>
	/// 座標移動(終了時に通知)
	/// </summary>
	/// <param name="in_pos">目標の座標(ローカル)</param>
	/// <param name="in_use">動かす軸</param>
	///********************************************** 
	///
	public void callPositionMoveTo(GameObject in_target, string in_method, float in_pos, EUSE_POSITION in_use, float in_speed, float in_delay, iTween.LoopType in_loopType, iTween.EaseType in_easeType)
	{
		iTween.MoveTo(gameObject, makeHash(in_use, in_pos, in_speed, in_delay, in_loopType, in_easeType, in_target, in_method));
	}

	///
	///********************************************** 
	/// <summary>
	/// 座標移動
	/// </summary>
	///********************************************** 
	///
	public void callPositionMoveTo(float in_pos, EUSE_POSITION in_use, float in_speed, float in_delay, iTween.LoopType in_loopType, iTween.EaseType in_easeType)
	{
		// A null method leaves oncomplete out of the hash, so nothing is notified.
		callPositionMoveTo(null, null, in_pos, in_use, in_speed, in_delay, in_loopType, in_easeType);
	}

	///
	///********************************************** 
	/// <summary>
	/// 回転(終了時に通知)
	/// </summary>
	/// <param name="in_angle">目標の角度(ローカル)</param>
	/// <param name="in_use">回転軸</param>
	///********************************************** 
	///
	public void callRotationAnim(GameObject in_target, string in_method, float in_angle, EUSE_POSITION in_use, float in_speed, float in_delay, iTween.LoopType in_loopType, iTween.EaseType in_easeType)
	{
		iTween.RotateTo(gameObject, makeHash(in_use, in_angle, in_speed, in_delay, in_loopType, in_easeType, in_target, in_method));
	}

	///
	///********************************************** 
	/// <summary>
	/// 回転
	/// </summary>
	///********************************************** 
	///
	public void callRotationAnim(float in_angle, EUSE_POSITION in_use, float in_speed, float in_delay, iTween.LoopType in_loopType, iTween.EaseType in_easeType)
	{
		callRotationAnim(null, null, in_angle, in_use, in_speed, in_delay, in_loopType, in_easeType);
	}

	///
	///********************************************** 
	/// <summary>
	/// iTweenPath に沿って移動(1周ごとに通知)
	/// </summary>
	/// <param name="in_target">通知を受け取るオブジェクト</param>
	/// <param name="in_method">1周ごとに呼ぶメソッド名</param>
	/// <param name="in_param">メソッドに渡す値</param>
	/// <param name="in_pathName">iTweenPath の名前</param>
	///********************************************** 
	///
	public void callITweenPathMoveTo(GameObject in_target, string in_method, int in_param, string in_pathName, float in_speed, float in_delay, iTween.LoopType in_loopType, iTween.EaseType in_easeType)
	{
		// The path is looked up by name through iTweenPath.GetPath at call time, and in_param is
		// passed as the argument of the completion message.
		iTween.MoveTo(gameObject, iTween.Hash("path", iTweenPath.GetPath(in_pathName), "time", in_speed, "delay", in_delay,
			"looptype", in_loopType, "easetype", in_easeType,
			"oncomplete", in_method, "oncompletetarget", in_target, "oncompleteparams", in_param));
	}

	/// <summary>
	/// カラーアニメーション開始
	/// </summary>
	private void startColorAnimation(Color in_color, EUSE_COLOR in_use, float in_speed, float in_delay, GameObject in_target, string in_method)
	{
		// Completion keys are added only when a method name is given, so the overloads without a
		// target skip notification by passing null.
		System.Collections.Hashtable hash = iTween.Hash("time", in_speed, "delay", in_delay);
		if (in_method != null)
		{
			hash["oncomplete"] = in_method;
			hash["oncompletetarget"] = in_target;
		}
		// ALPHA ignores the RGB of in_color and fades to its alpha only; any other value tweens
		// the full color, alpha included.
		if (in_use == EUSE_COLOR.ALPHA)
		{
			hash["alpha"] = in_color.a;
			iTween.FadeTo(gameObject, hash);
		}
		else
		{
			hash["color"] = in_color;
			iTween.ColorTo(gameObject, hash);
		}
	}

	/// <summary>
	/// スケールアニメーション開始(現在のスケールから in_scale まで)
	/// </summary>
	private void startScaleAnimation(float in_scale, float in_speed, float in_delay, iTween.EaseType in_easeType, GameObject in_target, string in_updateMethod, string in_completeMethod)
	{
		// All scale tweens share these fields. A later call replaces them, so an earlier tween
		// that is still running forwards its values to the newer target and method.
		m_scaleUpdateTarget = in_target;
		m_scaleUpdateMethod = in_updateMethod;
		// The tween starts from the current localScale.x, so the y and z start values play no
		// part. For example, at scale (0.5, 0.8, 1) with in_scale 1, updateScale receives values
		// from 0.5 up to 1, and y follows x from the first update.
		System.Collections.Hashtable hash = iTween.Hash("from", transform.localScale.x, "to", in_scale, "time", in_speed, "delay", in_delay,
			"easetype", in_easeType, "onupdate", "updateScale", "onupdatetarget", gameObject);
		if (in_completeMethod != null)
		{
			hash["oncomplete"] = in_completeMethod;
			hash["oncompletetarget"] = in_target;
		}
		iTween.ValueTo(gameObject, hash);
	}

	/// <summary>
	/// スケールの更新(iTween から毎フレーム呼ばれる)
	/// </summary>
	void updateScale(float in_value)
	{
		// Keeps z and gives x and y the same value, so the object scales uniformly in its plane.
		transform.localScale = new Vector3(in_value, in_value, transform.localScale.z);
		if (m_scaleUpdateTarget != null && m_scaleUpdateMethod != null)
		{
			// DontRequireReceiver makes a target that lacks the method be skipped without an
			// error.
			m_scaleUpdateTarget.SendMessage(m_scaleUpdateMethod, in_value, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// 1軸の移動・回転用の iTween の引数
	/// </summary>
	private System.Collections.Hashtable makeHash(EUSE_POSITION in_use, float in_value, float in_speed, float in_delay, iTween.LoopType in_loopType, iTween.EaseType in_easeType, GameObject in_target, string in_method)
	{
		// Any EUSE_POSITION other than POS_X or POS_Y selects "z". For example, POS_Y with 90
		// gives {"y": 90, "islocal": true, ...}, which MoveTo reads as a local position and
		// RotateTo reads as a local Euler angle.
		string axis = (in_use == EUSE_POSITION.POS_X) ? "x" : (in_use == EUSE_POSITION.POS_Y) ? "y" : "z";
		System.Collections.Hashtable hash = iTween.Hash(axis, in_value, "islocal", true, "time", in_speed, "delay", in_delay,
			"looptype", in_loopType, "easetype", in_easeType);
		if (in_method != null)
		{
			hash["oncomplete"] = in_method;
			hash["oncompletetarget"] = in_target;
		}
		return hash;
	}
}
