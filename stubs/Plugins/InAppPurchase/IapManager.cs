// Stand-in for the in-app purchase SDK (Miladex.Bfb.InAppPurchase.IapManager): there is no store, and no purchase is ever paid by itself.
// A payment request is answered one frame later: unless a test approved it, the store declines (PurchaseFailed,
// error "cancelled"). A paid transaction stays unfinished until FinishTransaction; with transaction events disabled,
// answers wait, and WaitForProducts delivers the waiting ones and the unfinished paid ones again.
// Test hook (tests only): IapManager.TestApproveNextPayment(productId) makes the next request for that product (any
// product when null) paid: Purchased is raised with a made-up transaction, receipt and date. TestReset() clears it all;
// TestRequests lists the product ids asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Miladex.Bfb.InAppPurchase
{
    public class IapManager
    {
        public enum IapError { Success, Failure, Cancelled, Deferred, Cheat, BadArguments, BadConversion }

        public delegate void IapErrorCallback(IapError error);
        public delegate void TransactionFinishedCallback(string transactionID, IapError error);
        public delegate void ReceiptRefreshedCallback(string transactionID, bool shouldUseAppReceipt, byte[] appReceipt, IapError error);

        public static readonly IapErrorCallback DoNothing = error => { };

        public class PurchasedEventArgs : EventArgs
        {
            public string TransactionID { get; set; }
            public string ProductID { get; set; }
            public int Quantity { get; set; }
            public string ApplicationUsername { get; set; }
            public string BundleID { get; set; }
            public string PurchaseToken { get; set; }
            public DateTime PurchasedDate { get; set; }
            public byte[] TransactionReceipt { get; set; }
            public byte[] RequestData { get; set; }
            public IapErrorCallback FinalErrorCallback { get; set; }
        }

        public class PurchaseFailedEventArgs : EventArgs
        {
            public string TransactionID { get; set; }
            public string ProductID { get; set; }
            public int Quantity { get; set; }
            public string ApplicationUsername { get; set; }
            public string Error { get; set; }
            public IapErrorCallback FinalErrorCallback { get; set; }
        }

        public class PurchaseDeferredEventArgs : EventArgs
        {
            public string TransactionID { get; set; }
            public string ProductID { get; set; }
            public int Quantity { get; set; }
            public string ApplicationUsername { get; set; }
            public IapErrorCallback FinalErrorCallback { get; set; }
        }

        public const string BUNDLE_ID = "jp.co.miladex.barcodefootballer";

        static IapManager s_instance;
        static readonly List<string> s_approvals = new List<string>();
        static readonly List<string> s_requests = new List<string>();
        static int s_transactionCount;

        readonly HashSet<string> products = new HashSet<string>();
        readonly List<EventArgs> waiting = new List<EventArgs>();
        readonly Dictionary<string, PurchasedEventArgs> unfinished = new Dictionary<string, PurchasedEventArgs>();
        bool transactionEvents;

        public static IapManager Instance { get { return s_instance ?? (s_instance = new IapManager()); } }

        public event EventHandler<PurchasedEventArgs> Purchased;
        public event EventHandler<PurchaseFailedEventArgs> PurchaseFailed;
        public event EventHandler<PurchaseDeferredEventArgs> PurchaseDeferred;

        public string ProductPrefix { get { return BUNDLE_ID + "."; } }
        public bool EnabledProductEvents { get; private set; }
        public bool EnabledTransactionEvents { get { return transactionEvents; } }
        public bool CanMakePayments() { return true; }

        public void EnableProductEvents() { EnabledProductEvents = true; }
        public void DisableProductEvents() { EnabledProductEvents = false; }

        public void EnableTransactionEvents() { transactionEvents = true; }
        public void DisableTransactionEvents() { transactionEvents = false; }

        public void PrepareProducts(IEnumerable<string> productIds)
        {
            if (productIds == null) return;
            foreach (string id in productIds) if (!string.IsNullOrEmpty(id)) products.Add(id);
        }

        // The products are known as soon as they are prepared. With transaction events enabled, the transactions that
        // waited and the paid ones not yet finished are delivered here, carrying errorCallback (DoNothing when null).
        public IEnumerator WaitForProducts(IapErrorCallback errorCallback = null)
        {
            if (!transactionEvents) yield break;
            IapErrorCallback final = errorCallback ?? DoNothing;
            List<EventArgs> pending = new List<EventArgs>(waiting);
            waiting.Clear();
            foreach (PurchasedEventArgs e in unfinished.Values) if (!pending.Contains(e)) pending.Add(e);
            foreach (EventArgs e in pending)
            {
                PurchasedEventArgs paid = e as PurchasedEventArgs;
                PurchaseFailedEventArgs failed = e as PurchaseFailedEventArgs;
                if (paid != null) paid.FinalErrorCallback = final;
                if (failed != null) failed.FinalErrorCallback = final;
                Raise(e);
            }
        }

        public IEnumerator WaitForProductsAndRequestPayment(string appUserName, int purchaseTimes, string systemUserName, byte[] extra, IapErrorCallback errorCallback)
        {
            IapErrorCallback onError = errorCallback ?? DoNothing;
            if (string.IsNullOrEmpty(appUserName) || purchaseTimes <= 0)
            {
                onError(IapError.BadArguments);
                yield break;
            }
            if (!products.Contains(appUserName))
            {
                onError(IapError.BadArguments);
                yield break;
            }
            s_requests.Add(appUserName);
            yield return null;
            string transactionID = "txn-" + (++s_transactionCount).ToString("D6");
            if (TakeApproval(appUserName))
            {
                PurchasedEventArgs paid = new PurchasedEventArgs
                {
                    TransactionID = transactionID,
                    ProductID = appUserName,
                    Quantity = purchaseTimes,
                    ApplicationUsername = systemUserName,
                    BundleID = BUNDLE_ID,
                    PurchaseToken = "token-" + transactionID,
                    PurchasedDate = DateTime.UtcNow,
                    TransactionReceipt = BytesFromString("receipt-" + transactionID),
                    RequestData = extra,
                    FinalErrorCallback = DoNothing,
                };
                unfinished[transactionID] = paid;
                Deliver(paid);
            }
            else
            {
                Deliver(new PurchaseFailedEventArgs
                {
                    TransactionID = transactionID,
                    ProductID = appUserName,
                    Quantity = purchaseTimes,
                    ApplicationUsername = systemUserName,
                    Error = "cancelled",
                    FinalErrorCallback = DoNothing,
                });
            }
        }

        public IapError FinishTransaction(string transactionID, TransactionFinishedCallback callback)
        {
            if (string.IsNullOrEmpty(transactionID) || !unfinished.Remove(transactionID)) return IapError.BadArguments;
            if (callback != null) callback(transactionID, IapError.Success);
            return IapError.Success;
        }

        public void RequestReceipt(string transactionID, ReceiptRefreshedCallback callback)
        {
            if (callback == null) return;
            PurchasedEventArgs e;
            bool known = transactionID != null && unfinished.TryGetValue(transactionID, out e);
            callback(transactionID, false, null, known ? IapError.Success : IapError.BadArguments);
        }

        public static byte[] BytesFromString(string text) { return text == null ? null : Encoding.UTF8.GetBytes(text); }
        public static string StringFromBytes(byte[] bytes) { return bytes == null ? null : Encoding.UTF8.GetString(bytes); }

        void Deliver(EventArgs e)
        {
            if (transactionEvents) Raise(e);
            else if (!(e is PurchasedEventArgs)) waiting.Add(e);
            // A paid transaction stays in unfinished, so it is delivered later in any case.
        }

        void Raise(EventArgs e)
        {
            PurchasedEventArgs paid = e as PurchasedEventArgs;
            if (paid != null)
            {
                if (Purchased != null) Purchased(this, paid);
                return;
            }
            PurchaseFailedEventArgs failed = e as PurchaseFailedEventArgs;
            if (failed != null)
            {
                if (PurchaseFailed != null) PurchaseFailed(this, failed);
                return;
            }
            PurchaseDeferredEventArgs deferred = e as PurchaseDeferredEventArgs;
            if (deferred != null && PurchaseDeferred != null) PurchaseDeferred(this, deferred);
        }

        static bool TakeApproval(string productId)
        {
            int i = s_approvals.FindIndex(p => p == null || p == productId);
            if (i < 0) return false;
            s_approvals.RemoveAt(i);
            return true;
        }

        // ---- Test hooks: only tests call these ----

        public static void TestApproveNextPayment(string productId = null) { s_approvals.Add(productId); }
        public static IList<string> TestRequests { get { return s_requests.AsReadOnly(); } }
        public static void TestReset()
        {
            s_approvals.Clear();
            s_requests.Clear();
            s_transactionCount = 0;
            s_instance = null;
        }
    }
}
