/*
 * Static helpers for string clean-up, SHA-256 and hex output, debug strings, and hierarchy work on
 * parent, layer and active state. They also cover file save and load, a UI camera lookup and the
 * stored push notification token. The save and load helpers hand an open stream to a callback and
 * turn its result, or any exception, into a bool; SaveDataManager uses them as its file layer.
 */
using System;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// 汎用処理
/// </summary>
public static class Utility
{
	/// <summary>
	/// 先頭のBOMを取り除く
	/// </summary>
	public static string EraseUtfBom(string text)
	{
		// Only one leading U+FEFF is removed; a BOM anywhere else stays.
		if (!string.IsNullOrEmpty(text) && text[0] == '\uFEFF')
		{
			return text.Substring(1);
		}
		return text;
	}

	/// <summary>
	/// キャッシュの保存先(末尾に区切り文字付き)
	/// </summary>
	public static string GetCachePath()
	{
		// The trailing slash lets a file name be appended directly.
		return Application.temporaryCachePath + "/";
	}

	/// <summary>
	/// ファイルへ書き込む. 書き込み処理が失敗した時はファイルを残さない
	/// </summary>
	public static bool EasySave(string dir, string name, bool isCreateDirectory, Func<Stream, bool> write)
	{
		var path = Path.Combine(dir, name);
		try
		{
			if (isCreateDirectory)
			{
				// Without this, a missing directory makes FileStream throw, which returns false.
				Directory.CreateDirectory(dir);
			}
			bool result;
			// FileMode.Create truncates an existing file, so its old contents are gone once
			// writing starts.
			using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				result = write(stream);
			}
			if (!result)
			{
				// The stream is already closed here, so the file can be deleted.
				File.Delete(path);
			}
			return result;
		}
		catch (Exception)
		{
			// The exception may come before the file exists.
			if (File.Exists(path))
			{
				File.Delete(path);
			}
			return false;
		}
	}

	/// <summary>
	/// ファイルから読み込む
	/// </summary>
	public static bool EasyLoad(string dir, string name, bool isCreateDirectory, Func<Stream, bool> read)
	{
		var path = Path.Combine(dir, name);
		try
		{
			if (!File.Exists(path))
			{
				return false;
			}
			using (var stream = new FileStream(path, FileMode.Open, FileAccess.Read))
			{
				// Returns the callback's own result; exceptions it throws also end as false.
				return read(stream);
			}
		}
		catch (Exception)
		{
			return false;
		}
	}

	/// <summary>
	/// デバッグ表示用の文字列(公開フィールドを全て並べる)
	/// </summary>
	public static string ToDefaultString(object obj)
	{
		if (obj == null)
		{
			return "null";
		}
		var type = obj.GetType();
		var buf = new StringBuilder();
		buf.Append(type.Name);
		buf.Append("{");
		bool isFirst = true;
		// Lists public instance fields only, no properties; for example, fields a=1 and b=null
		// give TypeName{a=1, b=null}.
		foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (!isFirst)
			{
				buf.Append(", ");
			}
			isFirst = false;
			buf.Append(field.Name);
			buf.Append("=");
			var value = field.GetValue(obj);
			buf.Append(value == null ? "null" : value.ToString());
		}
		buf.Append("}");
		return buf.ToString();
	}

	/// <summary>
	/// SHA-256ハッシュ値
	/// </summary>
	public static byte[] CalcSha256(byte[] data)
	{
		using (var sha256 = SHA256.Create())
		{
			return sha256.ComputeHash(data);
		}
	}

	/// <summary>
	/// バイト列を16進数(小文字)の文字列にする
	/// </summary>
	public static string BytesToHexString(byte[] bytes)
	{
		var buf = new StringBuilder(bytes.Length * 2);
		foreach (byte b in bytes)
		{
			// Writes two lowercase digits per byte, so 10 gives 0a and the length is twice the
			// byte count.
			buf.Append(b.ToString("x2"));
		}
		return buf.ToString();
	}

	/// <summary>
	/// 値の範囲の表示(最小と最大が同じ時は1つだけ)
	/// </summary>
	public static string MakeValueRangeLabel(int min, int max)
	{
		if (min == max)
		{
			return min.ToString();
		}
		// For example, 3 and 7 give 3～7; the order of min and max is not checked.
		return min + "～" + max;
	}

	/// <summary>
	/// バーコードチャレンジアワードの選手かどうか
	/// </summary>
	public static bool IsBarcodeAwards(long footballerId)
	{
		foreach (var data in BarcodeAwardsDataManager.AllData)
		{
			if (data.footballer_id == footballerId)
			{
				return true;
			}
		}
		return false;
	}

	// ------------------------------------------------
	// GameObject

	/// <summary>
	/// 親を設定する. ローカルの位置・回転・拡大率はそのまま残す
	/// </summary>
	public static void SetParent(GameObject parent, GameObject child)
	{
		Transform t = child.transform;
		Vector3 position = t.localPosition;
		Quaternion rotation = t.localRotation;
		Vector3 scale = t.localScale;
		// Setting parent keeps the world pose by changing local values, so the saved local values
		// are written back; a null parent moves the child to the root.
		t.parent = (parent != null) ? parent.transform : null;
		t.localPosition = position;
		t.localRotation = rotation;
		t.localScale = scale;
	}

	/// <summary>
	/// 子を含めてレイヤを設定する
	/// </summary>
	public static void SetLayerRecursively(GameObject target, int layer)
	{
		target.layer = layer;
		foreach (Transform child in target.transform)
		{
			SetLayerRecursively(child.gameObject, layer);
		}
	}

	/// <summary>
	/// 子を含めてアクティブにし、レイヤを基準のオブジェクトに合わせる
	/// </summary>
	public static void SetActiveAndLayerRecursively(GameObject target, GameObject layerBase)
	{
		// Activates the target and every descendant before the layer is copied.
		target.SetActiveRecursively(true);
		SetLayerRecursively(target, layerBase.layer);
	}

	/// <summary>
	/// 子(孫以下を含む)から名前でコンポーネントを探す
	/// </summary>
	public static T SearchComponentInChildren<T>(GameObject root, string name) where T : Component
	{
		// Inactive objects are searched too, and the root itself can match; the first match wins.
		foreach (T component in root.GetComponentsInChildren<T>(true))
		{
			if (component.gameObject.name == name)
			{
				return component;
			}
		}
		return null;
	}

	/// <summary>
	/// UIカメラ(正射影のカメラ)を探し、その表示範囲を求める
	/// </summary>
	public static Camera CalcUiCameraScreenSize(out float width, out float height)
	{
		width = 0.0f;
		height = 0.0f;
		Camera[] cameras = UnityEngine.Object.FindObjectsOfType(typeof(Camera)) as Camera[];
		if (cameras == null)
		{
			return null;
		}
		foreach (Camera camera in cameras)
		{
			if (!camera.orthographic)
			{
				continue;
			}
			// orthographicSize is half the view height; for example, size 5 on a 1920×1080 screen
			// gives height 10 and width about 17.78.
			height = camera.orthographicSize * 2.0f;
			width = height * ((float)Screen.width / Screen.height);
			return camera;
		}
		return null;
	}

	// ------------------------------------------------
	// プッシュ通知

	/// <summary>
	/// 端末から受け取ったプッシュ通知のデバイストークン
	/// </summary>
	private static string deviceToken = string.Empty;

	/// <summary>
	/// プッシュ通知を開始する. 通知の仕組みを持たない端末ではトークンは空のまま
	/// </summary>
	public static void StartPushNotification()
	{
		deviceToken = string.Empty;
	}

	/// <summary>
	/// アプリアイコンのバッジ(未読数)を消す. 通知の仕組みを持たない端末では何もしない
	/// </summary>
	public static void ResetPushBadge()
	{
	}

	/// <summary>
	/// プッシュ通知のデバイストークン(未取得なら空文字)
	/// </summary>
	public static string GetDeviceToken()
	{
		// Never returns null.
		return deviceToken ?? string.Empty;
	}
}
