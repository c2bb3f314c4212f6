/*
 * Sends the greeting request with the target user id and comment id, and reads back the sender's
 * updated user data. The base Message calls SendContent to build the form data, then calls
 * CallbackNetworkContent with the outcome. On success callers read MyData; on failure they read
 * IsAlreadySend.
 */
namespace Network
{
/// <summary>
/// 挨拶ボタン情報取得用のメッセージ
/// </summary>
public class MessageGreeting : Message
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MessageGreeting(Callback _callback, int _userid, int _commentid)
        : base(Command.Greeting, _callback)
    {
        UserId = _userid;
        CommentId = _commentid;
    }

    /// <summary>
    /// ユーザー
    /// </summary>
    public int UserId { get; private set; }

    /// <summary>
    /// コメントID
    /// </summary>
    public int CommentId { get; private set; }

    /// <summary>
    /// 既にGreetingMessageを送っているかどうか
    /// </summary>
    public bool IsAlreadySend { get; private set; }

    /// <summary>
    /// 更新後のユーザーデータ
    /// </summary>
    public UserData MyData { get; private set; }

    /// <summary>
    /// 送信コンテンツ
    /// </summary>
    protected override bool SendContent(ref string _url, ref System.Collections.IDictionary _data)
    {
        _url = GetUrlWithBaseParam(Command);
        _data = new System.Collections.Generic.Dictionary<string, object>();
        _data.Add("user_id", UserId); //User ID
        _data.Add("comment_id", CommentId); //サーバーに登録されているコメントID
        return true;
    }

    /// <summary>
    /// 受信コンテンツ
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
    {
        // On success outside test mode, the "user" object must parse into UserData, or the whole
        // response is reported as failed. In test mode MyData stays null and the method returns
        // true.
        if (success)
        {
            if (!NetworkTest.IsTest)
            {
                UserData myuser;
                if (!JsonHelper.FromJson<UserData>(data, out myuser, "user"))
                {
                    return false;
                }
                MyData = myuser;
            }
            return true;
        }
        // Only this status code sets IsAlreadySend. Every other failure leaves it false, and the
        // method returns false either way.
        if (statusCode == StatusCode.ALREADY_SENT_GREETING_MESSAGE)
        {
            IsAlreadySend = true;
        }
        return false;
    }
}

} // namespace Network
