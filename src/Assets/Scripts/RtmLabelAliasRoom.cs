/// <summary>
/// Fills the labels of a realtime match room panel and shows or hides its room-key and auto-start
/// objects, while exposing an anchor and a prefab for other code to place a left-time display.
/// SetQuickMatchAwardCoin can overwrite the bet item value label that SetMatchCostAndBetItemCount
/// writes, so for quick matches it must run after it to keep the award text.
/// </summary>
public class RtmLabelAliasRoom : UnityEngine.MonoBehaviour
{
	public Label mLabelRoomKey;

	public Label mLabelRoomName;

	public Label mLabelRegulation;

	public Label mLabelMatchCostValue;

	public Label mLabelBetItemCap;

	public Label mLabelBetItemValue;

	public Label mLabelRoomHash;

	public UnityEngine.GameObject mRoomKeyObj;

	public UnityEngine.GameObject mAutoStartObj;

	public UnityEngine.GameObject mLeftTimeAnchor;

	public UnityEngine.GameObject mRtmLeftTimePrefab;

	public string RoomKey
	{
		set
		{
			this.mLabelRoomKey.Text = value;
		}
	}

	public void SetRoomAndRegulationName(string roomName, string regulationName)
	{
		this.mLabelRoomName.Text = roomName;
		this.mLabelRegulation.Text = regulationName;
	}

	public void SetMatchCostAndBetItemCount(int matchCost, int betItemCount)
	{
		// A cost of 30 shows as "- 30".
		this.mLabelMatchCostValue.Text = string.Format("- {0}", matchCost);
		this.mLabelBetItemValue.Text = betItemCount.ToString();
	}

	public void SetSwitchableObj(bool isQuickMatch, int isPrivate)
	{
		// Only a non-private, non-quick room hides both objects; otherwise quick matches show
		// auto-start and others show the room key, e.g. private non-quick shows only the key.
		if (isPrivate == 0 && !isQuickMatch)
		{
			this.mRoomKeyObj.SetActive(false);
			this.mAutoStartObj.SetActive(false);
			return;
		}
		this.mRoomKeyObj.SetActive(!isQuickMatch);
		this.mAutoStartObj.SetActive(isQuickMatch);
	}

	public UnityEngine.GameObject LeftTimeAnchor
	{
		get
		{
			return this.mLeftTimeAnchor;
		}
	}

	public UnityEngine.GameObject RtmLeftTimePrefab
	{
		get
		{
			return this.mRtmLeftTimePrefab;
		}
	}

	public void SetQuickMatchAwardCoin(bool isQuickMatch)
	{
		string key;
		if (!isQuickMatch)
		{
			key = "C_REALTIME_MATCH_ROOM_BET_ITEM_CAPTION";
		}
		else
		{
			key = "C_REALTIME_MATCH_ROOM_BET_ITEM_CAPTION_QM";
		}
		this.mLabelBetItemCap.Text = TextDataManager.Change(key);
		if (isQuickMatch)
		{
			// A null result leaves the value label as it was.
			RealtimeMatchBetItemsData betItemDataFromBetItemCnt = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetItemCnt(Miladex.Bfb.Network.RegulationType.QuickMatch, 0);
			if (betItemDataFromBetItemCnt != null)
			{
				int award_coin_participant = betItemDataFromBetItemCnt.award_coin_participant;
				int award_coin_champion = betItemDataFromBetItemCnt.award_coin_champion;
				// The second number is participant plus champion, e.g. 10 and 40 give 10 and 50.
				this.mLabelBetItemValue.Text = string.Format(TextDataManager.Change("C_REALTIME_MATCH_ROOM_BET_ITEM_VALUE_QM"), award_coin_participant, award_coin_participant + award_coin_champion);
			}
		}
	}
}
