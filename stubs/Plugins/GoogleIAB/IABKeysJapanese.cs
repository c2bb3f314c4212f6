// Stand-in for the Google Play licence keys of the Japanese edition (IABKeysJapanese): this build carries none, so both are empty.
public static class IABKeysJapanese
{
    public const string packageName = "jp.co.miladex.barcodefootballer";
    public static readonly string publicKeyForProductionEnvironment = "";
    public static readonly string publicKeyForTestingEnvironment = "";
}
