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

	public override void OnInput(ref POINTER_INFO ptr)
	{
		if (!Enable)
		{
			return;
		}
		base.OnInput(ref ptr);
	}
}
