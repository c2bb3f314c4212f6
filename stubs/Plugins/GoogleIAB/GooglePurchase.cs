// Stand-in for the Google Play billing plug-in's GooglePurchase record.
public class GooglePurchase
{
    public enum GooglePurchaseState { PURCHASED = 0, CANCELED = 1, REFUNDED = 2 }

    public string packageName;
    public string orderId;
    public string productId;
    public string developerPayload;
    public string type = "inapp";
    public long purchaseTime;
    public GooglePurchaseState purchaseState;
    public string purchaseToken;
    public string signature;
    public string originalJson;

    public override string ToString() { return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, state: {2}", productId, orderId, purchaseState); }
}
