/// <summary>
/// カラーアニメーションで変化させる要素
/// </summary>
public enum EUSE_COLOR
{
	/// <summary>
	/// 色(RGBA)すべて
	/// </summary>
	COLOR,

	/// <summary>
	/// アルファのみ
	/// </summary>
	ALPHA,
}
