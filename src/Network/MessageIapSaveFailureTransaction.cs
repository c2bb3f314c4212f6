/*
 * Records a failed in-app purchase on the server. The constructor captures the platform, the
 * transaction id or token, the product, quantity, user token and error text, and SendContent posts
 * them as they are. CallbackNetworkContent never reads the reply body. It only sets ResultCode to
 * Success, ErrorNetwork or ErrorServer and returns whether the request succeeded.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// アイテム処理失敗を保存するクエリー
/// </summary>
public class MessageIapSaveFailureTransaction : Message
{
    /// <summary>
    /// 販売成功可否
    /// </summary>
    public enum Result
    {
        Non = 0,
        Success = 1,
        ErrorNetwork = 2,
        ErrorServer = 3,
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MessageIapSaveFailureTransaction(Callback callback, CLIENT_EDITION paymentPlatform, string transactionID, string productID, int quantity, string applicationUsername, string error)
        : base(Command.IapSaveFailureTransaction, callback)
    {
        // ResultCode stays Non until a response arrives.
        ResultCode = Result.Non;
        // The platform enum is stored, and later sent, as its integer value.
        PaymentPlatform = (int)paymentPlatform;
        // A null transaction id, product id or error becomes an empty string. ApplicationUsername
        // is kept exactly as given, so a null there is sent as null.
        TransactionID = transactionID != null ? transactionID : string.Empty;
        ProductID = productID != null ? productID : string.Empty;
        Quantity = quantity;
        ApplicationUsername = applicationUsername;
        Error = error != null ? error : string.Empty;
    }

    /// <summary>
    /// 結果コード
    /// </summary>
    public Result ResultCode { get; private set; }

    /// <summary>
    /// 決済代行（Apple:Google）
    /// </summary>
    public int PaymentPlatform { get; private set; }
    

    /// <summary>
    /// AndroidはPurchase Token、iOSはトランザクションID
    /// </summary>
    public string TransactionID { get; private set; }
    

    /// <summary>
    /// アイテムのID
    /// </summary>
    public string ProductID { get; private set; }
    

    /// <summary>
    /// 購入個数
    /// </summary>
    public int Quantity { get; private set; }
    

    /// <summary>
    /// ユーザーのトークン
    /// </summary>
    public string ApplicationUsername { get; private set; }
    

    /// <summary>
    /// エラーコード
    /// </summary>
    public string Error { get; private set; }
    

    /// <summary>
    /// 通信エラー
    /// </summary>
    public bool ErrorNetwork { get { return ResultCode == Result.ErrorNetwork; } }
    

    /// <summary>
    /// サーバーエラー（通信エラー以外の全て）
    /// </summary>
    public bool ErrorServer { get { return ResultCode == Result.ErrorServer; } }

    #region Network.Message

    /// <summary>
    /// 送信
    /// </summary>
    protected override bool SendContent(ref string _url, ref System.Collections.IDictionary _data)
    {
        _url = GetUrlWithBaseParam(Command);
        _data = new System.Collections.Generic.Dictionary<string, object>();
        _data.Add("payment_platform", PaymentPlatform); //決済代行（Apple:Google）
        _data.Add("transaction_id", TransactionID); //AndroidはPurchase Token、iOSはトランザクションID
        _data.Add("product_id", ProductID); //アイテムのID
        _data.Add("quantity", Quantity); //購入個数
        _data.Add("application_username", ApplicationUsername); //ユーザーのトークン
        _data.Add("error", Error); //エラーコード
        return true;
    }

    /// <summary>
    /// 受信コールバック
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary _data, StatusCode statusCode)
    {
        if (!success)
        {
            switch (statusCode)
            {
            // Non means no server status and is counted as a network error. Every other failure
            // status counts as a server error.
            case StatusCode.Non:
                ResultCode = Result.ErrorNetwork;
                break;
            default:
                ResultCode = Result.ErrorServer;
                break;
            }
            return false;
        }
        // On success the body is ignored; callers only need the result flag.
        ResultCode = Result.Success;

        return true;
    }

    #endregion
}
} // namespace Network
