/*
 * List generator for the mixer's cost slots. Setup copies the footballers and the trade-check
 * flag, and rows are filled by index through GachaMixerCostPlayerItem. A click reports the clicked
 * row's footballer, which can be null for an empty slot, to the selection callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GachaMixerCostPlayerListGen : ListGenerator
{
#region Private Fields

    private List<OwnedFootballerData> mListItems = new List<OwnedFootballerData> ();
    private Action<OwnedFootballerData> mOnSelectedCallback;
    private bool mIsCheckTrade;

#endregion

#region Constructor

    public GachaMixerCostPlayerListGen () : base (false)
    {
    }

#endregion

#region Public Methods

    public void Setup (bool isCheckTrade, OwnedFootballerData[] items, Action<OwnedFootballerData> selectedCallback)
    {
        mIsCheckTrade = isCheckTrade;

        mListItems.Clear ();
        mListItems.AddRange (items);

        mOnSelectedCallback = selectedCallback;
        SetupList ();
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
        var itemScript = item.gameObject.GetComponent <GachaMixerCostPlayerItem> ();
        if (itemScript != null)
        {
            var data = mListItems [item.Index];
            itemScript.SetItem (data, mIsCheckTrade);
        }
    }

    public override void OnListSelect()
    {
        if (mOnSelectedCallback != null) {
            // The clicked control must be a direct child of the row, because the item component is
            // read from its parent.
            var itemScript = list.LastClickedControl.transform.parent.GetComponent <GachaMixerCostPlayerItem> ();
            mOnSelectedCallback (itemScript.PlayerData);
        }
    }

#endregion
}
