/*
 * Shows the player's titles (nicknames) in a scroll list and tracks which entry is chosen.
 * setupView must run first. It stores the array and has the list generator build one row per
 * entry. It then finds the row whose id matches the user's current nickname id and marks that
 * row's check box as done. clickCheckBox later moves the mark to the clicked row and sets every
 * other row back to the unchecked state. getCNickName reads the array at the remembered index, so
 * both methods depend on the array stored by setupView.
 */
using Network;
using UnityEngine;
using System;

/**
* 称号ページの履歴
*/
public class CLegendTitleHistory : MonoBehaviour
{
    /// <summary>
    /// 称号テーブルのアドレス
    /// </summary>
    Network.CNickNameData[] cNickNameList;

    /// <summary>
    /// 称号履歴の一覧項目
    /// </summary>
    public ScrollList historyList;
    /// <summary>
    /// 称号履歴一覧の位置を最後に表示した位置で記憶
    /// </summary>
    private float historyScrollPos = 0f;
    /// <summary>
    /// 称号の選択・変更が有るかどうかのフラグ
    /// </summary>
    public bool randomSelect;

    /// <summary>
    /// 称号のIDを格納するアドレス
    /// </summary> 
    IUIListObject m_item;

    /// <summary>
    /// 選択した称号
    /// </summary>
    public int m_selectNickNameListId;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Treats a missing id as 0, so null gives 0 and 5 gives 5.
    /// </summary>
    private int ConvertInt(int? _data)
    {
        if (_data != null)
        {
            return (int)_data;
        }
        return 0;
    }

    /// <summary> 初期化する </summary> 
    /// <param name="in_data">称号情報</param>
    public void setupView(Network.CNickNameData[] in_data)
    {
        this.cNickNameList = in_data;

        this.updateList(this.cNickNameList);
        int nickname_id = 0;
        nickname_id = ConvertInt(GameStateManager.UserData.Value.user_nickname_id);

        // If no entry matches, the index keeps its earlier value (0 on first use), so the first
        // row ends up selected.
        for (int i = 0; i < cNickNameList.Length; i++)
        {
            if (nickname_id == cNickNameList[i].id)
            {
                this.m_selectNickNameListId = i;
                break;
            }
        }
        this.historyList.SetSelectedItem(this.m_selectNickNameListId);    // 現在選択している称号を選択しておく
        this.m_item = this.historyList.SelectedItem;
        // An empty list has no selected item, so the check box step is skipped.
        if (this.m_item == null)
        {
            return;
        }
        this.m_item.gameObject.transform.FindChild("CheckBox").GetComponent<CheckBoxController>().ECheckState = ECheckBoxState.DONE;    // 現在選択している称号を選択しておく

    }

    /// <summary> リストに表示される称号テーブルを更新する </summary>
    private void updateList(Network.CNickNameData[] _D_data)
    {
        //一覧表示
        LegendTitleLIstGenerator listGenerator = this.historyList.GetComponent<LegendTitleLIstGenerator>();

        if (listGenerator != null)
        {
            listGenerator.SetList(_D_data);

            // Holds the remembered position within 0 to 1, which is the range of a scroll
            // position.
            if (this.historyScrollPos < 0)
            {
                this.historyScrollPos = 0;
            }

            if (this.historyScrollPos > 1)
            {
                this.historyScrollPos = 1;
            }

            this.historyList.ScrollListTo(0f);
        }
    }

    /// <summary>
    /// 称号リスト表示位置リセット処理
    /// </summary>
    public void resetListPos()
    {
        LegendTitleLIstGenerator listGenerator = this.historyList.GetComponent<LegendTitleLIstGenerator>();
        if (listGenerator != null)
        {
            this.historyList.ScrollListTo(0f);
        }
    }

    /// <summary> デッキリスト項目のチェックはが選択された時のイベントメソッド </summary> 
    public void clickCheckBox()
    {
        this.m_item = this.historyList.SelectedItem;
        if (this.m_item == null)
        {
            return;
        }
        // The row's index is also the index into cNickNameList, because the generator builds row i
        // from entry i.
        this.m_selectNickNameListId = this.m_item.Index;
        this.historyScrollPos = this.historyList.ScrollPosition;                    // 称号リスト一覧の最後に表示していた位置
        // デッキにチェックしたものの表示をチェックしたものとして変更　それ以外はチェックなしで表示
        this.m_item.transform.FindChild("CheckBox").GetComponent<CheckBoxController>().ECheckState = ECheckBoxState.DONE;
        // Each row is reached by making it the selected item. After the loop the list's selected
        // item is therefore the last row, while m_selectNickNameListId still holds the clicked
        // index.
        for (short i = 0; i < this.cNickNameList.Length; i++)
        {
            this.historyList.SetSelectedItem(i);
            // デッキリスト請求を選択してなければ選択した項目のみ取得
            IUIListObject item1 = this.historyList.SelectedItem;
            // デッキリストを選択していればチェックなしを表示
            if (this.m_item.Index == i)
            {
                continue;
            }
            item1.gameObject.transform.FindChild("CheckBox").GetComponent<CheckBoxController>().ECheckState = ECheckBoxState.CHECK;
        }


    }

    /// <summary> 選択している称号を取得する </summary>
    /// <returns>選択した称号情報</returns>
    public Network.CNickNameData getCNickName()
    {
// Requires setupView to have run; before that the array is null.
return this.cNickNameList[this.m_selectNickNameListId];
    }

}
