/*
 * Requests a transaction id for a footballer's individual training. SendContent sends the
 * user_footballer_id as JSON, and CallbackNetworkContent extracts transaction_id through the
 * static GetTramsactionId. An already committed status is treated as success, and
 * TRANSACTION_NOT_FOUND sets IsInvalidTransaction.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

/// <summary>
/// トランザクションを要求するメッセージ
/// </summary>
public class MessageMiniGameTransactionState : Message
{
    #region SendParameter inner class

    /// <summary>
    /// 送信パラメータ格納用構造体
    /// </summary>
    [JsonSerializable]
    public struct SendParameter {
        public int user_footballer_id;
    }

    #endregion

    /// <summary>
    /// 送信パラメータ
    /// </summary>
    public SendParameter Parameter { get; private set; }

    /// <summary>
    /// トランザクションエラー
    /// </summary>
    public bool IsInvalidTransaction { get; private set; }

    /// <summary>
    /// トランザクションID
    /// </summary>
    public string TransactionId { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MessageMiniGameTransactionState(Callback callback, SendParameter parameter)
        :base(Command.BeginIndividualTraining, callback)
    {
        Parameter = parameter;
    }

    /// <summary>
    /// 送信
    /// </summary>
    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = GetUrlWithStandardParam(Command);
        data = JsonHelper.ToJson(Parameter);
        return true;
    }

    /// <summary>
    /// 受信
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        switch(statusCode) {
        // Even when an already committed transaction is treated as success, the body must still
        // contain transaction_id, or the call returns false.
        case StatusCode.TRANSACTION_ALREADY_COMMITTED:
            success = true;
            IsSuccess = success;
            break;
        }
        IsInvalidTransaction = statusCode == StatusCode.TRANSACTION_NOT_FOUND;
        if (!success)
        {
            return false;
        }

        string __transactionId;
        if (!GetTramsactionId(data, out __transactionId)) {
            return false;
        }
        TransactionId = __transactionId;
        return true;
    }

    /// <summary>
    ///  トランザクションIDの取得
    /// </summary>
    public static bool GetTramsactionId(IDictionary data, out string transactionId) {
        // Static, so any reply dictionary can be passed in. In test mode it returns true with
        // transactionId null; outside test mode a missing transaction_id returns false.
        transactionId = null;

        if (!NetworkTest.IsTest)
        {
            // transaction_id
            string __transactionId;   
            if (!GetData(data, "transaction_id", out __transactionId))
            {
                return false;
            }
            transactionId = __transactionId;
        } else {
            // nothing
        }

        return true;
    }
}
