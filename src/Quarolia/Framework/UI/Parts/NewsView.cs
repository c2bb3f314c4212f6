using UnityEngine;

/// <summary>
/// お知らせ等のWebページ表示
/// 開いている間は IsOpen() が true、閉じるボタン(OnButtonClickClose)で閉じる
/// </summary>
public class NewsView : MonoBehaviour
{
	private bool	isOpen	= false;
	private string	url		= string.Empty;

	/// <summary>
	/// 表示中のURL
	/// </summary>
	public string Url { get { return url; } }

	/// <summary>
	/// ページを開く
	/// </summary>
	public void Open(string _url)
	{
		if (string.IsNullOrEmpty(_url))
		{
			Debug.LogWarning("NewsView#Open url is empty.");
			return;
		}
		url = _url;
		isOpen = true;
		Debug.Log("[news] " + url);
	}

	/// <summary>
	/// 開いているか
	/// </summary>
	public bool IsOpen()
	{
		return isOpen;
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public void Close()
	{
		isOpen = false;
		url = string.Empty;
	}

	/// <summary>
	/// 閉じるボタンが押された
	/// </summary>
	public void OnButtonClickClose()
	{
		Close();
	}
}
