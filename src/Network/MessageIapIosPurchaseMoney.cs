/*
 * Reports a completed App Store purchase to the server and turns the reply into a Result code plus
 * the user's money balance. SendContent posts the user, token, transaction id, receipt type,
 * receipt and UTC purchase time. CallbackNetworkContent maps failure status codes to Result
 * values, and parses the body both on success and on the already-purchased failure. ResultCode
 * starts as Non and becomes Success only after the body parses; the four Error properties just
 * compare against it.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// iOSアプリ内購入機能クエリー
/// </summary>
public class MessageIapIosPurchaseMoney : Message
{
    /// <summary>
    /// Receipt Type([transaction|app])
    /// </summary>
    public enum ReceiptType
    {
        /// <summary>
        /// The numbers themselves are sent as receipt_type, so renumbering these members changes
        /// the request.
        /// </summary>
        Transaction = 0, //transaction
        App = 1, //app
    }

    /// <summary>
    /// 販売成功可否
    /// </summary>
    public enum Result
    {
        Non = 0,
        Success = 1,
        ErrorNetwork = 2,
        ErrorServer = 3,
        ErrorVerification = 4, //apple側でcheckReceipt失敗
        ErrorAlreadyPurchased = 5, //アイテム購入済み（サーバ側でチェックしている既購入検証）
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MessageIapIosPurchaseMoney(Callback _callback, int _userId, string _applicationUsername, string _transactionID, ReceiptType _receiptType, string _receipt, DateTimeOffset _purchasedAt)
        : base(Command.IapIosPurchaseMoney, _callback)
    {
        ResultCode = Result.Non;
        UserID = _userId;
        ApplicationUsername = _applicationUsername;
        TransactionID = _transactionID;
        ReceiptTypeValue = _receiptType;
        Receipt = _receipt;
        PurchasedAt = _purchasedAt;
    }

    /// <summary>
    /// 結果コード
    /// </summary>
    public Result ResultCode { get; private set; }

    /// <summary>
    /// ユーザーID
    /// </summary>
    public int UserID { get; private set; }

    /// <summary>
    /// ユーザートークン
    /// </summary>
    public string ApplicationUsername { get; private set; }

    /// <summary>
    /// SKPaymentTransactionの識別子
    /// </summary>
    public string TransactionID { get; private set; }

    /// <summary>
    /// Receipt Type
    /// </summary>
    public ReceiptType ReceiptTypeValue { get; private set; }

    /// <summary>
    /// Receipt Data
    /// </summary>
    public string Receipt { get; private set; }

    /// <summary>
    /// トランザクション完了時刻
    /// </summary>
    public DateTimeOffset PurchasedAt { get; private set; }

    /// <summary>
    /// 購入済み金額
    /// </summary>
    public int Money { get; private set; }

    /// <summary>
    /// 通信エラー
    /// </summary>
    public bool ErrorNetwork { get { return ResultCode == Result.ErrorNetwork; } }

    /// <summary>
    /// サーバエラー
    /// </summary>
    public bool ErrorServer { get { return ResultCode == Result.ErrorServer; } }

    /// <summary>
    /// apple側でcheckReceipt失敗
    /// </summary>
    public bool ErrorVerification { get { return ResultCode == Result.ErrorVerification; } }

    /// <summary>
    /// アイテム購入済み通知
    /// </summary>
    public bool ErrorAlreadyPurchased { get { return ResultCode == Result.ErrorAlreadyPurchased; } }


    #region Network.Message

    /// <summary>
    /// 送信
    /// </summary>
    protected override bool SendContent(ref string _url, ref System.Collections.IDictionary _data)
    {
        _url = GetUrlWithBaseParam(Command);
        _data = new System.Collections.Generic.Dictionary<string, object>();
        _data.Add("user_id", UserID); //ユーザーID
        _data.Add("application_username", ApplicationUsername); //ユーザートークン
        // A null transaction id or receipt is sent as an empty string rather than left out.
        _data.Add("transaction_id", TransactionID != null ? TransactionID : string.Empty); //SKPaymentTransactionの識別子
        _data.Add("receipt_type", (int)ReceiptTypeValue); //Receipt Type
        _data.Add("receipt", Receipt != null ? Receipt : string.Empty); //Receipt Data
        // The offset is removed by converting to UTC first: a time of 18:30:00 at offset +09:00 is
        // sent as 09:30:00 of the same day.
        string purchased_at = PurchasedAt.UtcDateTime.ToString("yyyy-MM-dd HH:mm:ss"); //トランザクション完了時刻
        _data.Add("purchased_at", purchased_at);
        return true;
    }

    /// <summary>
    /// 受信コールバック
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary _data, StatusCode statusCode)
    {
        // body_analysis decides whether the response body is parsed. It starts as the success flag
        // and is forced to true only for ALREADY_PURCHASED.
        bool body_analysis = success;
        if (!success)
        {
            switch (statusCode)
            {
            // Non is taken to mean no server status at all, so it maps to a network error. Any
            // code not listed here falls through to ErrorServer.
            case StatusCode.Non:
                ResultCode = Result.ErrorNetwork;
                break;
            case StatusCode.APP_STORE_RECEIPT_VERIFICATOIN_ERROR:
                ResultCode = Result.ErrorVerification;
                break;
            case StatusCode.ALREADY_PURCHASED:
                ResultCode = Result.ErrorAlreadyPurchased;
                // Already-purchased replies are still parsed for user_id and money. If both keys
                // read, the method returns true while ResultCode stays ErrorAlreadyPurchased.
                body_analysis = true;
                break;
            default:
                ResultCode = Result.ErrorServer;
                break;
            }
        }

        if (body_analysis)
        {
            int __user_id = 0;
            // A missing user_id or money key returns false. If money is the missing one, UserID
            // has already been overwritten.
            if (!JsonUtility.GetData<int>(_data, "user_id", out __user_id))
            {
                return false;
            }
            UserID = __user_id;
            int __money = 0;
            if (!JsonUtility.GetData<int>(_data, "money", out __money))
            {
                return false;
            }
            Money = __money;

            // Success is set last, so a successful reply whose body fails to parse keeps
            // ResultCode at Non.
            if (success)
            {
                ResultCode = Result.Success;
            }
        }
        // Returns true both for success and for already-purchased with a complete body, and false
        // otherwise. Callers must check ResultCode to tell the two true cases apart.
        return body_analysis;
    }

    #endregion
}
} // namespace Network
