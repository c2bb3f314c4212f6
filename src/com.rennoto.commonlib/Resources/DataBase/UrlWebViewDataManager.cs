/*
 * Looks up UrlWebViewData records by string key and returns either the production URL or the test
 * URL. A missing record or a null URL gives an empty string. Each KEY_ constant has a one-line
 * getter that forwards to GetUrl. GetGachaAwardDescription also fills {0} in the URL it finds with
 * an award ID.
 */
using DataBase;

/// <summary>
/// ウェブビューで開くURL(UrlWebViewData)のマネージャクラス
/// </summary>
public class UrlWebViewDataManager : ManagerBase<UrlWebViewDataManager, UrlWebViewData>
{
    public const string KEY_LOGIN_BEFORE = "login_before";                          // ログイン前のお知らせ
    public const string KEY_LOGIN_AFTER = "login_after";                            // ログイン後のお知らせ
    public const string KEY_LOGIN_BONUS = "login_bonus";                            // ログインボーナス
    public const string KEY_TOP_NEWS = "top_news";                                  // トップのお知らせ
    public const string KEY_STRATEGY = "strategy";                                  // 攻略ガイド
    public const string KEY_MIXER_GACHA = "mixer_gacha";                            // ミキサーガチャの説明
    public const string KEY_GACHA_AWARD_BANNER = "gacha_award_banner";              // ガチャボーナスのバナー
    public const string KEY_GACHA_AWARD_DESCRIPTION = "gacha_award_description";    // ガチャボーナスの説明({0}はボーナスID)
    public const string KEY_LEGEND_HELP = "legend_help";                            // レジェンドミッションのヘルプ
    public const string KEY_TRADE = "trade";                                        // トレードの説明
    public const string KEY_CUP_RULE = "cup_rule";                                  // 代表戦のルール
    public const string KEY_CUP_HOW_TO = "cup_how_to";                              // 代表戦の遊び方

    /// <summary>
    /// GetUrl passes the KEY_ strings to ContainsId and Get, so records are found by string and not
    /// by number.
    /// </summary>
    public UrlWebViewDataManager() : base("url_web_views", "key")
    {
    }

    /// <summary>
    /// URLを取得する(無ければ空文字)
    /// </summary>
    /// <param name="key">キー</param>
    /// <param name="isTest">テストサーバー用のURLか</param>
    public static string GetUrl(string key, bool isTest)
    {
        // Checking first keeps Get from being called for a key with no record. A missing key and a
        // null URL both give the empty string.
        if (!ContainsId(key))
        {
            return string.Empty;
        }
        UrlWebViewData data = Get(key);
        // Only the chosen field is read. A test request for a record whose test_url is null
        // returns empty even when url is set.
        string url = isTest ? data.test_url : data.url;
        return url ?? string.Empty;
    }

    public static string GetLoginBefore(bool isTest) { return GetUrl(KEY_LOGIN_BEFORE, isTest); }
    public static string GetLoginAfter(bool isTest) { return GetUrl(KEY_LOGIN_AFTER, isTest); }
    public static string GetLoginBonus(bool isTest) { return GetUrl(KEY_LOGIN_BONUS, isTest); }
    public static string GetTopNews(bool isTest) { return GetUrl(KEY_TOP_NEWS, isTest); }
    public static string GetStrategy(bool isTest) { return GetUrl(KEY_STRATEGY, isTest); }
    public static string GetMixerGacha(bool isTest) { return GetUrl(KEY_MIXER_GACHA, isTest); }
    public static string GetGachaAwardBanner(bool isTest) { return GetUrl(KEY_GACHA_AWARD_BANNER, isTest); }
    public static string GetLegendHelp(bool isTest) { return GetUrl(KEY_LEGEND_HELP, isTest); }
    /// <summary>
    /// Only this getter defaults isTest to false, so calling it with no arguments gives the
    /// production URL.
    /// </summary>
    public static string GetTrade(bool isTest = false) { return GetUrl(KEY_TRADE, isTest); }
    public static string GetCupRule(bool isTest) { return GetUrl(KEY_CUP_RULE, isTest); }
    public static string GetCupHowTo(bool isTest) { return GetUrl(KEY_CUP_HOW_TO, isTest); }

    public static string GetGachaAwardDescription(bool isTest, int awardId)
    {
        string url = GetUrl(KEY_GACHA_AWARD_DESCRIPTION, isTest);
        // An empty result skips string.Format, so a missing URL stays empty.
        if (string.IsNullOrEmpty(url))
        {
            return url;
        }
        // Example: a URL ending in id={0} with awardId 12 gives id=12. A URL with braces that are
        // not valid placeholders makes string.Format throw FormatException.
        return string.Format(url, awardId);
    }
}
