/*
 * Binds an array of search results to FM_SearchPanel rows through the shared list machinery.
 * SetSearchList stores the array and callback before rebuilding, so the base class can read the
 * count and row data. Search panels report only an index and a friend, so
 * CallbackSearchListGenerator forwards each press as an INVITING shortcut with null activity data.
 */
using UnityEngine;

public class FM_SearchListGenerator : ListGenerator
{
    public delegate void Callback(int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype);
    private Callback callback = null;

    private FriendData[] dataList = new FriendData[0];

    public FM_SearchListGenerator() : base(false) { }

    // フレンドリストの作成
    public void SetSearchList(FriendData[] _list, Callback _callback)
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
            UIListItem _item = (UIListItem)item;

            // Rows without an FM_SearchPanel component are left unfilled; item.Index must stay
            // below the reported count.
            FM_SearchPanel script = _item.gameObject.GetComponent<FM_SearchPanel>();
            if (script != null)
            {
                script.SetData(item.Index, dataList[item.Index], CallbackSearchListGenerator);
            }
        }
    }

    // リザルト用コールバック
    private void CallbackSearchListGenerator(int _index, FriendData _data)
    {
        if (callback != null)
        {
            // Every search-row press is reported with the INVITING shortcut type.
            callback(_index, _data, null, FM_FriendView.SHORTCUT_TYPE.INVITING);
        }
    }
}
