// Stand-in for the Google Play billing set-up (AndroidGooglePlayIapManager): there is no Play store, so set-up is done at once.
using System.Collections;

public static class AndroidGooglePlayIapManager
{
    public static bool IsInitialized { get; private set; }

    public static IEnumerator InitInAppBillingAndWaitForDone(string publicKey)
    {
        IsInitialized = true;
        yield break;
    }
}
