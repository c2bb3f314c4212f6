using UnityEngine;

/// <summary>
/// 攻略ガイドアプリ(KRkGuide)との連携
/// インストールされていれば起動し、無ければストアを開く
/// </summary>
public class LinkKrkGuide
{
	// 攻略ガイドアプリのパッケージ名とストアページ
	const string PACKAGE_NAME = "com.example.krkguide";
	const string STORE_URL = "market://details?id=" + PACKAGE_NAME;

	/// <summary>
	/// 攻略ガイドアプリがインストールされているか
	/// (この端末では確認できないので無し)
	/// </summary>
	public bool isInstalledPackage()
	{
		return false;
	}

	/// <summary>
	/// 攻略ガイドアプリを起動する
	/// </summary>
	public void execApplication()
	{
		if (!isInstalledPackage())
		{
			Debug.LogWarning("LinkKrkGuide#execApplication not installed.");
			return;
		}
	}

	/// <summary>
	/// 攻略ガイドアプリのストアページを開く
	/// </summary>
	public void openStore()
	{
		Debug.Log("[link] KRkGuide store page");
		Application.OpenURL(STORE_URL);
	}
}
