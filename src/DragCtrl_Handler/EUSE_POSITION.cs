/// <summary>
/// アニメーションで使う座標軸
/// </summary>
public enum EUSE_POSITION
{
	/// <summary>
	/// X軸
	/// </summary>
	POS_X,

	/// <summary>
	/// Y軸
	/// </summary>
	POS_Y,

	/// <summary>
	/// Z軸
	/// </summary>
	POS_Z,
}
