/*
 * Keeps a private copy of gacha prize contents and feeds it to the base list generator, which asks
 * for the count and then fills each row's GachaItemListItem by row index. Setup replaces the copy
 * and rebuilds the list; Remove clears both the rows and the data.
 */
using UnityEngine;
using System.Collections.Generic;

public class GachaItemListGen : ListGenerator
{
    List <GachaItemListItem.Content> mListItems = new List<GachaItemListItem.Content> ();

    public GachaItemListGen () : base (false)
    {
    }

    void Awake ()
    {
    }

    void OnDestroy ()
    {
    }

    public List <GachaItemListItem.Content> Setup (List<GachaItemListItem.Content> contents)
    {
        mListItems.Clear ();
        mListItems.AddRange (contents);

        SetupList ();

        // The returned list is this generator's own list, so a caller holding it sees it emptied
        // by Remove and replaced by the next Setup.
        return mListItems;
    }

    public void Remove ()
    {
        list.ClearList (true);
        mListItems.Clear ();
    }

    public void HideArrow ()
    {
        if (list.objectDec != null)
        {
            list.objectDec.SetActive (false);
        }
        if (list.objectInc != null)
        {
            list.objectInc.SetActive (false);
        }
    }

    protected override int GetListCount ()
    {
        return mListItems.Count;
    }

    protected override void SetListItem (ref IUIListObject item)
    {
        GachaItemListItem itemScript = item.gameObject.GetComponent <GachaItemListItem> ();
        if (itemScript != null)
        {
            var content = mListItems [item.Index];
            itemScript.SetItem (content);
        }
    }
}
