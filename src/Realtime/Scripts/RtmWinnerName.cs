/*
 * Fills a label once, on Awake, with the winning team name or the winning room name from
 * RealtimeMatchScene, chosen by mNameType.
 */
using UnityEngine;

public class RtmWinnerName : MonoBehaviour
{
	public enum NameType
	{
		Team,
		Tornament
	}

	public Label mLabelName;

	public RtmWinnerName.NameType mNameType;

	private void Awake()
	{
		string text = null;
		if (this.mNameType == RtmWinnerName.NameType.Team)
		{
			text = RealtimeMatchScene.WinTeamName;
		}
		else if (this.mNameType == RtmWinnerName.NameType.Tornament)
		{
			text = RealtimeMatchScene.WinRoomName;
		}
		this.mLabelName.Text = text;
	}
}
