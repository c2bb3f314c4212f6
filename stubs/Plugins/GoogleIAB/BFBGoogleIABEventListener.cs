// Stand-in for the Google Play billing plug-in's event listener (BFBGoogleIABEventListener): no store, and no purchase is paid by itself.
// purchaseProduct answers at once: unless a test approved it, the purchase fails ("cancelled"). queryInventory finds
// nothing to recover, so isRecovery() is always false.
// Test hook (tests only): TestApproveNextPurchase(productId) makes the next purchaseProduct for that product (any when
// null) succeed with a made-up GooglePurchase (PURCHASED), kept as owned until GoogleIAB.consumeProduct. TestReset() clears it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class BFBGoogleIABEventListener : MonoBehaviour
{
    static readonly List<string> s_approvals = new List<string>();
    static int s_orderCount;

    public static BFBGoogleIABEventListener Instance { get; set; }

    public static void queryInventory() { }
    public static bool isRecovery() { return false; }

    public static void purchaseProduct(string productId, string developerPayload, Action<GooglePurchase> succeeded, Action<string> failed)
    {
        int i = s_approvals.FindIndex(p => p == null || p == productId);
        if (string.IsNullOrEmpty(productId) || i < 0)
        {
            if (failed != null) failed("cancelled");
            return;
        }
        s_approvals.RemoveAt(i);
        string orderId = "order-" + (++s_orderCount).ToString("D6");
        GooglePurchase purchase = new GooglePurchase
        {
            packageName = IABKeysJapanese.packageName,
            orderId = orderId,
            productId = productId,
            developerPayload = developerPayload,
            purchaseTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
            purchaseState = GooglePurchase.GooglePurchaseState.PURCHASED,
            purchaseToken = "token-" + orderId,
            signature = "signature-" + orderId,
        };
        GoogleIAB.AddOwned(purchase);
        if (succeeded != null) succeeded(purchase);
    }

    // ---- Test hooks: only tests call these ----

    public static void TestApproveNextPurchase(string productId = null) { s_approvals.Add(productId); }
    public static void TestReset()
    {
        s_approvals.Clear();
        s_orderCount = 0;
        GoogleIAB.Clear();
    }
}
