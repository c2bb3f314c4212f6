/// <summary>
/// 通信で受け取る0/1のフラグ値
/// </summary>
public enum IsFlag
{
	No = 0,		// いいえ
	Yes = 1,	// はい
}
