using System;
using System.IO;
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
				Directory.CreateDirectory(dir);
			}
			bool result;
			using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
			{
				result = write(stream);
			}
			if (!result)
			{
				File.Delete(path);
			}
			return result;
		}
		catch (Exception)
		{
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
				return read(stream);
			}
		}
		catch (Exception)
		{
			return false;
		}
	}
}
