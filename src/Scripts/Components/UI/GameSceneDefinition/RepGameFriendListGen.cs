/*
 * Feeds an array of cup helper candidates into a generated list and marks each row with whether
 * the candidate's footballer passes the current cup's nationality rule. SetFriendList stores the
 * items and a row callback, then calls the base SetupList. The GetListCount and SetListItem
 * overrides read the stored items by row index. For each row, SetListItem looks up the current or
 * next cup schedule, its regulation and that regulation's nationality groups. It then hands the
 * row a one-entry map from user id to the pass result.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;




// ====================================================================================================
/// <summary>
/// フレンドリストのオブジェクトが生成される
/// </summary>
// ====================================================================================================
public class RepGameFriendListGen : ListGenerator
{
    public RepGameFriendListGen() : base(false)
    {
    }

    /// <summary>
    /// オブジェクトにセットする
    /// </summary>
    /// <param name="items">セットするアイテム</param>
    public void SetFriendList(Network.MessageGetCupHelperCandidates.CupHelperCandidateData[] items, System.Action<int, Network.MessageGetCupHelperCandidates.CupHelperCandidateData, int> callback)
    {
        // The old items are cleared before the new ones are added, so each call replaces the list
        // instead of appending to it.
        this.mListItems.Clear();
        this.mListItems.AddRange(items);

        // The stored callback is read only when a row fires, so a later SetFriendList call also
        // redirects rows that were set up earlier.
        this.mCallback = callback;

        SetupList();
    }

    /// <summary>
    /// チェックされていないアイテムを非活性にします
    /// </summary>
    public void DisableUncheckedItems(bool isDisabled = true)
    {
        // Only rows whose IsChecked is false are touched, and passing false clears the mask on
        // those rows again.
        for (int i = 0; i < list.Count; i++)
        {
            RepGameFriendListItem go = list.GetItem(i).gameObject.GetComponent<RepGameFriendListItem>();
            if (go != null && go.IsChecked == false)
            {
                go.IsMasked = isDisabled;
            }
        }
    }

    /// <summary>
    /// 　リストのアイテムを操作した場合にボタンの表示状態を更新する
    /// </summary>
    public void UpdateListItems()
    {
        for (int i = 0; i < list.Count; i++)
        {
            RepGameFriendListItem go = list.GetItem(i).gameObject.GetComponent<RepGameFriendListItem>();
            go.UpdateButtons();
        }
    }

    private List<Network.MessageGetCupHelperCandidates.CupHelperCandidateData> mListItems =
        new List<Network.MessageGetCupHelperCandidates.CupHelperCandidateData>();

    private System.Action<int, Network.MessageGetCupHelperCandidates.CupHelperCandidateData, int> mCallback = null;

    private int currentScheduleID;

    /// <summary>
    /// Overwritten by every GetNationalityIds call, which runs once per row set up, so these hold
    /// the schedule and regulation of the last lookup.
    /// </summary>
    private CupScheduleData nowSchedule;
    private CupRegulationData nowRegulation;

    /// <summary>
    /// 描画するリストの数を取得する. 
    /// </summary>
    /// <returns>リストの数</returns>
    override protected int GetListCount()
    {
        if (this.mListItems != null)
        {
            return this.mListItems.Count;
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
        if (this.mListItems != null)
        {
            RepGameFriendListItem listItemObject = item.gameObject.GetComponent<RepGameFriendListItem>();

            if (listItemObject != null)
            {
                // The regulation lookup is repeated for each row, and an empty result means no
                // nationality restriction applies.
                NationalityGroupsData[] ngData = GetNationalityIds();

                Dictionary<int, bool> dic = new Dictionary<int, bool>();

                Network.MessageGetCupHelperCandidates.CupHelperCandidateData dat = this.mListItems[item.Index];

                // Candidates that are neither Pc with a user_footballer nor Barcode keep 0 here,
                // so they pass only when the group list is empty or contains id 0.
                int nationalityID = 0;

                if (dat.footballer_type == OwnedFootballerType.Pc && dat.user_footballer != null)
                {
                    nationalityID = dat.user_footballer.pcData.nationality_id;
                }
                else if (dat.footballer_type == OwnedFootballerType.Barcode)
                {
                    nationalityID = dat.footballer.nationality_id;
                }

                // Example: groups with ids 3 and 5 and a footballer of nationality 5 give {user
                // id: true}, while nationality 7 finds no match and gets false.
                if (ngData.Count() > 0)
                {
                    foreach (NationalityGroupsData dt in ngData)
                    {
                        if (nationalityID == dt.nationality_id)
                        {
                            dic.Add(dat.user.id, true);
                            break;
                        }
                    }

                    // A match has already added the key and broken out of the loop, so false is
                    // added only when no group matched.
                    if (!dic.ContainsKey(dat.user.id))
                    {
                        dic.Add(dat.user.id, false);
                    }
                }
                else
                {
                    dic.Add(dat.user.id, true);
                }



                // The wrapper forwards a row event to mCallback unchanged and does nothing while
                // no callback has been set.
                listItemObject.SetData(item.Index, this.mListItems[item.Index], dic,
                    (index, helperData, kind) =>
                    {

                        if (this.mCallback != null)
                        {
                            this.mCallback(index, helperData, kind);
                        }

                    });
            }
        }
    }


    /// <summary>
    /// 国籍の制限情報の取得
    /// </summary>
    /// <returns>国籍グループ情報</returns>
    private NationalityGroupsData[] GetNationalityIds()
    {
        NationalityGroupsData[] ret = new NationalityGroupsData[0];

        // Example: current_cup_schedule_id 0 and next_cup_schedule_id 12 look up schedule 12. If
        // both are 0, the empty array is returned and every row passes.
        int scheduleID = GameStateManager.CupInfo.Value.current_cup_schedule_id;

        if (scheduleID == 0)
        {
            scheduleID = GameStateManager.CupInfo.Value.next_cup_schedule_id;
        }

        if (scheduleID > 0)
        {
            nowSchedule = DataBase.ManagerBase<CupScheduleDataManager, CupScheduleData>.Get(scheduleID);

            // An unknown schedule id also leaves the empty array, so rows are then treated as
            // unrestricted.
            if (nowSchedule != null)
            {
                nowRegulation = DataBase.ManagerBase<CupRegulationDataManager, CupRegulationData>.Get(nowSchedule.cup_regulation_id);

                ret = NationalityGroupsDataManager.getNationalityGroupIds(nowRegulation.nationality_group_id);
            }

        }

        return ret;
    }

}
