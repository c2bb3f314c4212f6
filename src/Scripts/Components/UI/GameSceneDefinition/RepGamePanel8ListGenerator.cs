/*
 * Holds an array of friend cup records and feeds it to a generated list, with one
 * RepGamePanel8ListItem per element. SetItemList replaces the array and calls the base SetupList.
 * The overrides report the array length and fill each row from the element at that row's index.
 */
using UnityEngine;
using System;

// ====================================================================================================
/// <summary>
/// REPGAMEモーダル用リストジェネレーター
/// </summary>
// ====================================================================================================

public class RepGamePanel8ListGenerator : ListGenerator
{
    /// <summary>
    /// リストデータ：オブジェクト
    /// </summary>
    FriendCupInfo[] dataListArray = new FriendCupInfo[0];

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public RepGamePanel8ListGenerator() : base(false) { }

    /// <summary>
    /// 描画するリストの数を取得する. 
    /// </summary>
    /// <returns>リストの数</returns>
    override protected int GetListCount()
    {
        if (this.dataListArray != null)
        {
            return this.dataListArray.Length;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// 初期化処理でオーバーライドする
    /// </summary>
    /// <param name="item">要素番号</param>
    override protected void SetListItem(ref IUIListObject item)
    {
        if (this.dataListArray != null)
        {
            // The cast throws if a row is not a UIListItem, and rows without a
            // RepGamePanel8ListItem component are left unfilled.
            UIListItem listItem = (UIListItem)item;
            RepGamePanel8ListItem listItemObject = listItem.gameObject.GetComponent<RepGamePanel8ListItem>();

            if (listItemObject != null)
            {
                listItemObject.SetData(item.Index, this.dataListArray[item.Index]);
            }
        }
    }


    /// <summary>
    /// 画面のリストデータを上書きする
    /// </summary>
    /// <param name="dataListArray">リストデータ</param>
    public void SetItemList(FriendCupInfo[] dataListArray)
    {
        // The array is kept by reference; RepGamePanel8 passes a fresh copy made with ToArray.
        this.dataListArray = dataListArray;
        SetupList();
    }

}
