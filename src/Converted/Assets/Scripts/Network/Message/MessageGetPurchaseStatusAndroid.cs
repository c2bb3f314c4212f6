/*
 * Asks the server for the status of a set of Google purchases and keeps the per-product results.
 * The constructor copies the caller's purchase list and installs an error-dialog handler.
 * SendContent turns each purchase into one form entry, keyed by the last dot-separated part of its
 * product id, with its developer payload as the value. CallbackNetworkContent then reads the
 * "status_list" array into PurchaseStatus objects in m_pPurchaseStatusList.
 */
using System;
using System.Collections.Generic;
using Network;
using Purchase;

[JsonSerializable]
public class JsonPurchaseStatus
{
    public string                   product_id;
    public int                      status;
}

// 購入ステータス取得
public class MessageGetPurchaseStatusAndroid : Network.Message
{
    public List<GooglePurchase> m_pGooglePurchaseList;
    public List<PurchaseStatus> m_pPurchaseStatusList;

    public MessageGetPurchaseStatusAndroid(Network.Message.Callback callback, List<GooglePurchase> pGooglePurchaseList) : base(Network.Command.GetPurchaseStatusAndroid, callback)
    {
        // The handler ignores the error type and status code and returns true in every case.
        this.OnErrorDialog = new Message.CallbackErrorDialog(this.OnCallbackErrorDialog);

        // Copies into a new list, so adding or removing items in the caller's list afterwards does
        // not change what SendContent sends; a null argument throws at Count.
        m_pGooglePurchaseList = new List<GooglePurchase>();
        for( int i=0; i<pGooglePurchaseList.Count; i++ )
        {
            m_pGooglePurchaseList.Add(pGooglePurchaseList[i]);
        }
    }

    /// <summary>
    /// Returns the text after the last '.', e.g. "a.b.coins" gives "coins"; a string with no dot
    /// comes back whole.
    /// </summary>
    string getProductIDParts(string strProductID)
    {
        string[] parts = strProductID.Split('.');
        var value = parts[parts.Length - 1];
        return value;
    }

    /// <summary>
    /// サーバーに送るデータを作る
    /// </summary>
    protected override bool SendContent(ref string url, ref System.Collections.IDictionary _data)
    {
        url = GetUrlWithStandardParam(this.Command);
        _data = new Dictionary<string, object>();
        for( int i=0; i<m_pGooglePurchaseList.Count; i++ )
        {
            // Dictionary.Add throws ArgumentException if two purchases end in the same last
            // segment.
            _data.Add(getProductIDParts(m_pGooglePurchaseList[i].productId), m_pGooglePurchaseList[i].developerPayload);
        }

        return true;
    }

    /// <summary>
    /// 通信したあとに呼ばれるコールバック
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode )
    {
        // Reset before parsing, so a missing "status_list" leaves an empty list rather than
        // earlier results; success is not checked before parsing.
        m_pPurchaseStatusList = new List<PurchaseStatus>();
        List<object> status_list;
        if (!GetData(data, "status_list", out status_list))
        {
            return false;
        }

        foreach (var status_obj in status_list)
        {
            var jsondic = status_obj as System.Collections.IDictionary;
            JsonPurchaseStatus status;

            // Entries that are not dictionaries or that fail to parse are skipped rather than
            // failing the whole response.
            if (jsondic == null || !JsonHelper.FromJson<JsonPurchaseStatus>(jsondic, out status)) continue;

            m_pPurchaseStatusList.Add( new MessageGetPurchaseStatusAndroid.PurchaseStatus(status.product_id, status.status));
        }

        return true;
    }

    private bool OnCallbackErrorDialog(Message message, ErrorType error, StatusCode status)
    {
        return true;
    }

    /// <summary>
    /// 購入ステータス
    /// </summary>
    public class PurchaseStatus
    {
        public string m_strProductID;
        public int m_nStatus;

        public PurchaseStatus(string strProductID, int nStatus)
        {
            m_strProductID = strProductID;
            m_nStatus = nStatus;
        }
    }
}
