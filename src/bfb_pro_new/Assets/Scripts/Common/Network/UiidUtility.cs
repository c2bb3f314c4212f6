/*
 * Keeps generated GUID strings in PlayerPrefs so that each key gives the same value on later
 * launches. GetUiid and GetCyUuid both go through GetOrCreate under separate keys, and Reset
 * clears only the uiid key.
 */
using System;
using UnityEngine;

/// <summary>
/// 端末のUUIDを端末に保存して使い回す
/// 次の起動でも同じUUIDでログインできる
/// </summary>
public static class UiidUtility
{
	const string KEY_UIID = "uiid";
	const string KEY_CY_UUID = "cy_uuid";

	/// <summary>
	/// 端末のUUID、無ければ作って保存する
	/// </summary>
	public static string GetUiid()
	{
		return GetOrCreate(KEY_UIID);
	}

	/// <summary>
	/// 他企画と共通のUUID、無ければ作って保存する
	/// </summary>
	public static string GetCyUuid()
	{
		return GetOrCreate(KEY_CY_UUID);
	}

	/// <summary>
	/// 端末のUUIDを消す、次のGetUiidで新しいものになる
	/// </summary>
	public static void Reset()
	{
		PlayerPrefs.DeleteKey(KEY_UIID);
		PlayerPrefs.Save();
	}

	static string GetOrCreate(string key)
	{
		string value = PlayerPrefs.GetString(key, string.Empty);
		// An empty stored string counts as missing and is replaced.
		if (string.IsNullOrEmpty(value))
		{
			value = Guid.NewGuid().ToString();
			PlayerPrefs.SetString(key, value);
			PlayerPrefs.Save();
		}
		return value;
	}
}
