/*
 * Base for one detail page of an item tab. activate records the parent panel, item and count, and
 * does nothing until initialize has set the panel manager. The ItemData and CommonFootballerData
 * overloads narrow to the DataBasis version. A static field lets any page queue a button to be
 * relabelled on the next Update. The club-money helpers add to the user's game points, capped by a
 * game constant.
 */
using System;
using UnityEngine;
using DataBase;

public abstract class ItemTabPanelChild : MonoBehaviour
{
	/// <summary>
	/// Empty marker; activators implement it so they can be passed to initialize as the click
	/// listener.
	/// </summary>
	public interface OnClickListenerBase {}
	
	protected UIPanelManager mPanelManager;
	protected ItemTabPanel mParent;
	protected DataBasis mCurrentItemData;
	protected int mCurrentCount;

	protected OnClickListenerBase mOnClickListener;

	/// <summary>
	/// Static, so it is shared by all pages; changeButtonLabel sets it and the next Update of any
	/// active page consumes it.
	/// </summary>
	static GameObject _buttonObj = null;

    public virtual void initialize(UIPanelManager panelManager, OnClickListenerBase onClickListener)
    {
        mPanelManager = panelManager;
        mOnClickListener = onClickListener;
    }

    public virtual void activate(
		ItemTabPanel parent,
		DataBasis itemData,
		int count,
		bool skip = false,
		PresentInboxPlayerData inboxData = null)
    {
		if (mPanelManager == null) {
			return;
		}

		mParent = parent;
		mCurrentItemData = itemData;
		mCurrentCount = count;
	}

	public virtual void activate(
		ItemTabPanel parent,
		ItemData itemData,
		int count,
		bool skip = false)
	{
		// The skip argument is not forwarded; false is always passed on.
		this.activate(parent, (DataBasis)itemData, count, false, null);
	}

	public virtual void activate(
		ItemTabPanel parent,
		CommonFootballerData itemData,
		int count,
		bool skip = false,
		PresentInboxPlayerData inboxData = null)
	{
		this.activate(parent, (DataBasis)itemData, count, false, inboxData);
	}

    void Update()
    {
        if(_buttonObj != null) {
            // Retitles the first button whose text id matches ITEM_BUTTON_NEG_OTHER with the back
            // text. The pending object is cleared after one pass, whether or not a match was
            // found.
            LabelButton[] buttonLabels = _buttonObj.GetComponentsInChildren<LabelButton>();
            if(buttonLabels != null) {
                foreach (LabelButton button in buttonLabels) {
                    if(button.textId.Equals(ItemConstants.ITEM_BUTTON_NEG_OTHER)) {
                        button.Text = TextDataManager.Change(ItemConstants.ITEM_BUTTON_BACK);
                        break;
                    }
                }
                _buttonObj = null;
            }
        }
    }

    public static void changeButtonLabel(GameObject buttonObj)
    {
        _buttonObj = buttonObj;
    }

	/// <summary>
	/// Returns game_point plus addValue, capped at MAX_GAME_POINT; a missing user counts as 0
	/// points. Example: 900 points plus 200 with a cap of 1000 gives 1000. There is no lower bound.
	/// </summary>
	public long getClubMoney(int addValue)
	{
		UserData userData = GameStateManager.UserData.Value;
		long maxValue = ManagerBase<GameConstantDataManager, GameConstantData>.Get("MAX_GAME_POINT").longValue;
		long after = userData != null ? userData.game_point : 0;

		after += addValue;

		if (after > maxValue) {
			after = maxValue;
		}

		return after;
	}

	public void setClubMoney(int addValue)
	{
		UserData userData = GameStateManager.UserData.Value;
		// Writes back only when user data exists.
		if (userData != null) {
			userData.game_point = this.getClubMoney(addValue);
		}
	}
}
