using UnityEngine;

/// <summary>
/// 簡易ボタン
/// 押されると scriptWithMethodToInvoke の methodToInvoke を呼ぶ
/// Enable が false の間はどのボタンも押せない
/// </summary>
public class SimpleButton : UIButton
{
	/// <summary>
	/// 全ての簡易ボタンを押せるか
	/// </summary>
	public static bool Enable = true;

	public object methodParam = null;	// methodToInvoke に渡す引数(null なら引数なしで呼ぶ)
	public Camera m_Camera = null;		// ボタンを映すカメラ
	public float PushOfs = 0f;			// 押している間ボタンを沈める量

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (!Enable)
		{
			return;
		}
		if (methodParam == null)
		{
			base.OnInput(ref ptr);
			return;
		}
		// 引数付きで呼ぶ
		string method = methodToInvoke;
		methodToInvoke = "";
		base.OnInput(ref ptr);
		methodToInvoke = method;
		if (controlIsEnabled && ptr.evt == whenToInvoke && scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(method))
		{
			scriptWithMethodToInvoke.SendMessage(method, methodParam, SendMessageOptions.DontRequireReceiver);
		}
	}
}
