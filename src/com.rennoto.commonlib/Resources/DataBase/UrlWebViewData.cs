using System;
using System.Runtime.Serialization;

/// <summary>
/// ウェブビューで開くURLのマスターデータ
/// </summary>
[Serializable]
public class UrlWebViewData:
	DataBase.DataBasis
{
	private UrlWebViewData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected UrlWebViewData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}

	/// <summary>
	/// キー(UrlWebViewDataManager.KEY_*)
	/// </summary>
	public readonly string key;
	/// <summary>
	/// 本番サーバー用のURL
	/// </summary>
	public readonly string url;
	/// <summary>
	/// テストサーバー用のURL
	/// </summary>
	public readonly string test_url;
}
