/*
 * Feeds an array of friends into the shared list machinery and binds each list row to an
 * FM_FriendPanel. SetFriendList stores the array and callback before rebuilding, because the base
 * class then queries GetListCount and SetListItem for row data. Row clicks come back through
 * CallbackFriendListGenerator, which passes the shortcut type through to the stored callback and
 * adds a null activity argument.
 */
using UnityEngine;

public class FM_FriendListGenerator : ListGenerator
{
    public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype);
    private Callback callback = null;

    private FriendData[] dataList = new FriendData[0];

    public FM_FriendListGenerator() : base(false) { }

    // フレンドリストの作成
    public void SetFriendList(FriendData[] _list, Callback _callback)
    {
        dataList = _list;
        callback = _callback;

        SetupList();
    }
    // データ数を返すようにしてください
    protected override int GetListCount()
    {
        // A null array counts as an empty list instead of failing.
        return dataList != null ? dataList.Length : 0;
    }
    // リストアイテムに情報を設定してください
    protected override void SetListItem(ref IUIListObject item)
    {
        if (dataList != null)
        {
            // item.Index selects the friend, so it must stay below the length that GetListCount
            // reported.
            UIListItem _item = (UIListItem)item;

            FM_FriendPanel script = _item.gameObject.GetComponent<FM_FriendPanel>();
            
            // Rows without an FM_FriendPanel component are left unfilled.
            if (script != null)
            {
                script.SetData(item.Index, dataList[item.Index], CallbackFriendListGenerator);
            }
        }
    }

    // フレンドリスト用コールバック
    private void CallbackFriendListGenerator(int _index, FriendData _data, FM_FriendView.SHORTCUT_TYPE _stype)
    {
        if(callback != null)
        {
            // Forwards the row's index, friend and shortcut type unchanged; no activity data
            // exists for friend rows.
            callback(_index, _data, null, _stype);
        }
    }
}
