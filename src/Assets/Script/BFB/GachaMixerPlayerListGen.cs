/*
 * Generator for the mixer's list of pickable footballers. Setup copies the footballers but keeps
 * the caller's checked list by reference. Each row is marked checked when an entry in that list
 * has the same id and user_id. DisableUncheckedItems masks or unmasks the rows already built.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class GachaMixerPlayerListGen : ListGenerator
{
#region Private Fields

    private List<OwnedFootballerData> mListItems = new List<OwnedFootballerData> ();

    private List<OwnedFootballerData> mCheckedIds;
    private Action<GachaMixerPlayerItem, OwnedFootballerData> mDetailCallback;
	private Action<OwnedFootballerData, bool> mCheckCallback;
    private bool mIsCheckTrade;

#endregion

#region Constructor

    public GachaMixerPlayerListGen () : base (false)
    {
    }

#endregion

#region Public Methods

    public void Setup (
        bool isCheckTrade, OwnedFootballerData[] items,
        List<OwnedFootballerData> checkedIds,
        Action<GachaMixerPlayerItem, OwnedFootballerData> detailCallback,
		Action<OwnedFootballerData, bool> checkCallback)
    {
        mIsCheckTrade = isCheckTrade;
        mListItems.Clear ();
        mListItems.AddRange (items);
        // This is the caller's own list object, so checks the caller records there show up in rows
        // filled later.
        mCheckedIds = checkedIds;
        mDetailCallback = detailCallback;
		mCheckCallback = checkCallback;
        SetupList ();
    }

    public void Remove()
	{
        list.ClearList (true);
        mListItems.Clear ();
    }

    public void DisableUncheckedItems(bool isDisabled = true)
    {
        // Walks the built rows, not mListItems, and never touches checked rows; e.g. passing false
        // after true unmasks only the unchecked ones.
        for (int i = 0; i < list.Count; i++) {
            var itemScript = list.GetItem (i).gameObject.GetComponent<GachaMixerPlayerItem>();
            if (itemScript != null && !itemScript.IsChecked) {
                itemScript.IsMasked = isDisabled;
            }
        }
    }

    public int ListItemCount {
        get { return mListItems.Count; }
    }

#endregion

#region ListGenerator

    protected override int GetListCount ()
    {
        return mListItems.Count;
    }

    protected override void SetListItem (ref IUIListObject item)
    {
        // ここで、座標の設定を呼んでしまうと、Loadingシーンから御膳シーンに戻すのに数秒かかるので
        // SetActiveのタイミングで反映するようにしている
        var itemScript = item.gameObject.GetComponent <GachaMixerPlayerItem> ();
        if (itemScript != null)
        {
            var data = mListItems [item.Index];
            // A row counts as checked only when both id and user_id equal the row's.
            var checkdData = mCheckedIds.FirstOrDefault (dto => 
                (dto.id == data.id && dto.user_id == data.user_id)
            );
            itemScript.SetItem (data, checkdData != null, mIsCheckTrade, mDetailCallback, mCheckCallback);
        }
    }

#endregion
}
