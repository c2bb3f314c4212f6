/// <summary>
/// 課金処理の種類(ログイン時にサーバーから受け取る)
/// </summary>
public enum PaymentTransactionType
{
	Invalid = 0,					// 無効
	Improper = 1,					// 旧方式
	Proper = 2,						// 新方式
	ProperDebug = 3,				// 新方式(失敗ログあり)
	ProperAppUserName = 4,			// 新方式(applicationUsernameあり)
	ProperAppUserNameDebug = 5,		// 新方式(applicationUsernameあり、失敗ログあり)
}
