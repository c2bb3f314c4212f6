//=========================================
//	選手選択パネルで押されたボタン
//=========================================
public enum SelectPlayerState
{
	StateSelect,						// 選択ボタン
	StateInfo,							// 情報ボタン
	/// <summary>
	/// Shares StateInfo's value, so one switch cannot list both as cases.
	/// </summary>
	StateInformation = StateInfo,		// 情報ボタン(選手選択ウインドウ側の呼び名)
}
