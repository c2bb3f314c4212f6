/*
 * Generator for the gacha history rows. SetList copies the records and stores a callback. Each
 * GachaPlayerListPanel row reports through CallbackGenerator, which forwards to whichever callback
 * is current. RemoveItem and ClearALL remove rows from both the UI list and the data.
 */
using UnityEngine;
using System.Collections.Generic;
using Network;


public class GachaPlayerListGenerator : ListGenerator 
{
    private List<GatyaHistoryData> dataList = new List<GatyaHistoryData>();

    public delegate void Callback(int _index, GatyaHistoryData _data, int _result);
    private Callback callback;

    public GachaPlayerListGenerator () : base(false)
	{
	}

    public void SetList(GatyaHistoryData[] _list, Callback _callback)
    {
        this.dataList.Clear();
        this.dataList.AddRange(_list);
        this.callback = _callback;
        SetupList();
    }

	protected override int GetListCount ()
	{
		if(this.dataList != null)
        {
            return this.dataList.Count;
        }

        return 0;
	}

	protected override void SetListItem (ref IUIListObject item)
	{
		if(this.dataList != null)
		{
			// The list item must be a UIListItem, or this cast throws.
			UIListItem item2 = (UIListItem)item;
			GachaPlayerListPanel el = (GachaPlayerListPanel)item2.gameObject.GetComponent(typeof(GachaPlayerListPanel));
			if(el != null)
			{
                el.SetData(item.Index, this.dataList[item.Index], CallbackGenerator);
			}
		}
	}

    private void CallbackGenerator(int _index, GatyaHistoryData _data, int _result)
    {
        if (this.callback != null)
        {
            this.callback(_index, _data, _result);
        }
    }

    public void RemoveItem(GatyaHistoryData _data)
    {
        // Repositioning is skipped only when the removed record is the last one; e.g. with 4
        // records, removing index 3 passes false and removing index 1 passes true.
        bool repositionNow = this.dataList.IndexOf(_data) != this.dataList.Count - 1;
        int _ind = this.dataList.IndexOf(_data);
        this.list.RemoveItem(_ind, true, repositionNow);
        this.dataList.Remove(_data);
    }

    public bool ClearALL()
    {
        // Returns false when there was nothing to clear.
        if (this.dataList.Count > 0)
        {
            this.dataList.Clear();
            if (this.list != null)
            {
                this.list.ClearList(true);
            }

            return true;
        }

        return false;
    }
}
