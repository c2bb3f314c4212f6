/*
 * Static switches for master-data loading, plus two format patterns that each take one {0}
 * placeholder.
 */
namespace DataBase
{
    /// <summary>
    /// マスターデータの設定
    /// </summary>
    public static class DataDefine
    {
        // 端末内(Resources)のマスターデータを読む
        public static bool IsUseLocal = false;
        // セットアップ後にログを出す
        public static bool IsDumpAfterSetup = false;
        // 存在しないテキストIDはそのまま返す
        public static bool IsNoTextError = true;

        public const string SAVE_NAME = "master_{0}.dat";
        public const string RESOURCE_NAME = "master/{0}";
    }
}
