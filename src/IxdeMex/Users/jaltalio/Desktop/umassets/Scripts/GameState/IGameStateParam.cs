using System;

/// <summary>
/// サーバーから取得するゲーム状態の項目
/// </summary>
public interface IGameStateParam
{
	/// <summary>
	/// 取得に使うメッセージの型
	/// </summary>
	Type TypeGetMessage { get; }

	/// <summary>
	/// 取得中かどうか
	/// </summary>
	bool IsExecute { get; set; }

	/// <summary>
	/// 受信したメッセージから値を設定する
	/// </summary>
	void SetupData(Network.Message message);
}
