// Stand-in for the Google Play billing plug-in's GoogleIAB: there is no Play store; it only keeps the purchases owned and not consumed.
using System.Collections.Generic;

public static class GoogleIAB
{
    static readonly List<GooglePurchase> s_owned = new List<GooglePurchase>();

    public static IList<GooglePurchase> OwnedPurchases { get { return s_owned.AsReadOnly(); } }

    public static void init(string publicKey) { }
    public static void queryInventory(string[] skus) { }
    public static void consumeProduct(string sku) { s_owned.RemoveAll(p => p.productId == sku); }

    internal static void AddOwned(GooglePurchase purchase) { s_owned.Add(purchase); }
    internal static void Clear() { s_owned.Clear(); }
}
