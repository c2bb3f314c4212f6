public static class DomainDefine
{
	/// <summary>
	/// リビジョンファイル、アップデートファイル等
	/// </summary>
	public static readonly string HTTP_cf_bfb_gl_com = System.Environment.GetEnvironmentVariable("BFB_CDN_URL") ?? Network.NetworkDefine.SERVER_ENVS[0].urlServer.TrimEnd('/') + "/";
	

	/// <summary>
	/// お知らせファイル(FB_bfb-pro0001,FB_bfb-pro0002(webgl),FB_bfb-pro0003(おまけ),FB_bfb-pro0004(学校),FB_bfb-pro0005(複数),FB_bfb-pro0006(取得物))
	/// </summary>
	public static readonly string HTTP_news_barcodefootballer_com = "http://news.game.example/";
	

	/// <summary>
	/// お知らせファイル(SNS_pro-0001,SNS_bfb-pro0002,SNS_bfb-pro0003,SNS_bfb-pro0004,SNS_bfb-pro0005)
	/// </summary>
	public static readonly string HTTP_t_news_am_barcodefootballer_com = "http://t.news.am.game.example/";
	

	/// <summary>
	/// 画像、FTPアクセスURL
	/// </summary>
	public static readonly string HTTP_s3_ap_northeast_1_amazonaws_com = "http://s3-ap-northeast-1.amazonaws.com/";


	/// <summary>
	/// 画像、FTPアクセスURL
	/// </summary>
	public static readonly string HTTPS_s3_ap_northeast_1_amazonaws_com = "https://s3-ap-northeast-1.amazonaws.com/";
	

	/// <summary>
	/// お知らせのファイル(SP_pro0001、SP_bfbpro0002_he、SP_bfbpro0003_sn、SP_bfbpro0004、SP_bfbpro0005)
	/// </summary>
	public static readonly string HTTPS_my_miladex_ne_jp = "https://my.portal.example/";


	/// <summary>
	/// お知らせのファイル(他、開発環境系)
	/// </summary>
	public static readonly string HTTPS_myt_miladex_ne_jp = "https://myt.portal.example/";


	/// <summary>
	/// サポート案内ページ
	/// </summary>
	public static readonly string HTTPS_support_example_com = "https://support.example.com/";

	/// <summary>
	/// Test counterpart of the support page above, in the same trailing-slash form.
	/// </summary>
	public static readonly string HTTPS_support_test_example_com = "https://support.test.example.com/";

	public static readonly string HTTP_ninja_barcodefootballer_com = "http://ninja.game.example/";


	/// <summary>
	/// アンケートのＵＲＬ
	/// </summary>
	public static readonly string HTTP_questionnaire_example_com = "http://questionnaire.example.com/";

	/// <summary>
	/// Test counterpart of the questionnaire URL above.
	/// </summary>
	public static readonly string HTTP_questionnaire_test_example_com = "http://questionnaire.test.example.com/";


	/// <summary>
	/// メルマガ
	/// </summary>
	public static readonly string HTTP_mail_magazine_example_com = "http://mail-magazine.example.com/";


	/// <summary>
	/// URL Scheme用
	/// </summary>
	public static readonly string HTTP_www_barcodefootballer_com = "http://www.game.example/";


	/// <summary>
	/// Android 本番環境
	/// </summary>
	public static readonly string HTTPS_pro_am_barcodefootballer_com = "https://pro-android.am.game.example/";
	/// <summary>
	/// Android 本番(ミラー)環境
	/// </summary>
	public static readonly string HTTP_pro_mirror_am_barcodefootballer_com = "http://pro-mirror-android.am.game.example/";
	/// <summary>
	/// Android 本番環境確認用
	/// </summary>
	public static readonly string HTTPS_pre_pro_am_barcodefootballer_com = "https://pre-pro-android.am.game.example/";
	/// <summary>
	/// Android ステージング
	/// </summary>
	public static readonly string HTTPS_sta_am_barcodefootballer_com = "https://sta-android.am.game.example/";
	/// <summary>
	/// Android チェック環境
	/// </summary>
	public static readonly string HTTP_cs_am_barcodefootballer_com = "http://cs-android.am.game.example/";
	/// <summary>
	/// Android 開発1環境
	/// </summary>
	public static readonly string HTTP_dev1_am_barcodefootballer_com = "http://dev1-android.am.game.example/";
	/// <summary>
	/// Android 開発2環境
	/// </summary>
	public static readonly string HTTP_dev2_am_barcodefootballer_com = "http://dev2-android.am.game.example/";
	/// <summary>
	/// Android 開発3環境
	/// </summary>
	public static readonly string HTTP_dev3_am_barcodefootballer_com = "http://dev3-android.am.game.example/";
	/// <summary>
	/// Android 開発4環境
	/// </summary>
	public static readonly string HTTP_dev4_am_barcodefootballer_com = "http://dev4-android.am.game.example/";
	/// <summary>
	/// Android 開発5環境
	/// </summary>
	public static readonly string HTTP_dev5_am_barcodefootballer_com = "http://dev5-android.am.game.example/";
	/// <summary>
	/// Android 開発トランク環境
	/// </summary>
	public static readonly string HTTP_dev_trunk_am_barcodefootballer_com = "http://dev-trunk-android.am.game.example/";
	/// <summary>
	/// Android 録画リハ環境
	/// </summary>
	public static readonly string HTTP_pv_record_am_barcodefootballer_com = "http://pv-record-android.am.game.example/";
	/// <summary>
	/// Android 外部環境デバッグ1
	/// </summary>
	public static readonly string HTTPS_ex_dbg_am_barcodefootballer_com = "https://ex-dbg-android.am.game.example/";
	/// <summary>
	/// Android 外部環境デバッグ2
	/// </summary>
	public static readonly string HTTPS_ex_dbg2_am_barcodefootballer_com = "https://ex-dbg2-android.am.game.example/";
	/// <summary>
	/// Android データチェック用
	/// </summary>
	public static readonly string HTTP_data_check_am_barcodefootballer_com = "http://data-check-android.am.game.example/";



	/// <summary>
	/// IOS LOCALHOST
	/// </summary>
	public static readonly string HTTP_bfb_ios_localhost = "http://bfb-android.localhost/";

	public static readonly string HTTPS_pre_pro_au_am_barcodefootballer_com = "https://pre-pro-au.am.game.example/";
}
