/*
 * Maps a position number from 1 to 4 to a texture resource path, taken from one of two parallel
 * four-entry tables chosen by a flag. SetIcon stores the number and loads the team-table texture
 * onto this object's renderer.
 */
using UnityEngine;

/// <summary>
/// ポジションアイコン(1:FW 2:MF 3:DF 4:GK)
/// </summary>
public class PlayerPositionIcon : MonoBehaviour
{
	// ポジションアイコンパス
	static readonly string[] POSITION_ICON_PATH =
	{
		"GUI/Position/uiTeamForward",
		"GUI/Position/uiTeamFieldMidfielder",
		"GUI/Position/uiTeamPositionDefense",
		"GUI/Position/GKButton",
	};

	// 一覧用ポジションアイコンパス
	static readonly string[] POSITION_ICON_PATH2 =
	{
		"Inbox/fw_icon",
		"Inbox/mf_icon",
		"Inbox/df_icon",
		"Inbox/gk_icon",
	};

	private int position = 0;

	public int Position { get { return position; } }

	/// <summary>
	/// ポジションアイコンのリソースパス
	/// </summary>
	/// <param name="_position">ポジション(1:FW 2:MF 3:DF 4:GK)</param>
	/// <param name="_isTeam">チーム画面のアイコン</param>
	public static string GetIconPath(int _position, bool _isTeam)
	{
		string[] paths = _isTeam ? POSITION_ICON_PATH : POSITION_ICON_PATH2;
		// Positions are 1-based: 1 reads index 0 and 4 reads index 3, while 0 or 5 returns an
		// empty string instead of reading outside the array.
		if (_position < 1 || _position > paths.Length)
		{
			return string.Empty;
		}
		return paths[_position - 1];
	}

	/// <summary>
	/// 一覧用ポジションアイコンのリソースパス
	/// </summary>
	public static string GetIconPath2(int _position)
	{
		return GetIconPath(_position, false);
	}

	/// <summary>
	/// ポジションのアイコンを表示する
	/// </summary>
	public void SetIcon(int _position)
	{
		position = _position;
		// The number is stored before the load, so Position reports the requested value even when
		// the path came back empty.
		renderer.material.mainTexture = Resources.Load(GetIconPath(_position, true), typeof(Texture2D)) as Texture2D;
	}
}
