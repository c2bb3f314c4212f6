/*
 * Runs the slot-machine draw for a gacha group. setup builds reel entries from the prize list of
 * ItemListPanel, so that panel must be set up first. It then starts the machine with a stop
 * callback that ends the draw and a spin callback that schedules the server request. MsgPlaySlot
 * pauses the reel, sends the play request and, on success, stops the reel on the prize whose slot
 * id the server returned. shutdown reports the landed prize's name and count to the exit callback.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GachaItemSlotPanel : MonoBehaviour
{
    /// <summary>
    /// Seconds added to the machine's white-out delay before the play request is sent.
    /// </summary>
    static readonly float PLAY_SLOT_MSG_DELAY = 1.3f;

#region Public Properties

    public SlotMachine ItemSlotMachine;
    public GachaItemListPanel ItemListPanel;
    public LabelButton BackButton;

#endregion

#region Private Fields

    private GachaScene mGachaScene;

    private GachaGroupData mGachaGroupData;

    private Action <string, int> mExitCallback;

#endregion

#region Public Methods

    public void initialize (GachaScene gachaScene)
    {
        mGachaScene = gachaScene;
    }

    public void setup (GachaGroupData groupData, Action <string, int> exitCallback)
    {
        if (mGachaScene == null) {
            return;
        }

        mGachaGroupData = groupData;

        // 景品リスト設定
        if (ItemListPanel.ItemContents != null) 
        {
            List <SlotItem.Content> itemContents = new List <SlotItem.Content> ();

            foreach (var item in ItemListPanel.ItemContents) 
            {
                var c = new SlotItem.Content ();
                c.Name = string.Format (TextDataManager.Change ("C_GACHA_ITEM_SLOT_CONTENT"), item.Name, item.Count);
                c.Icon = GachaItemListItem.LoadIcon (item);
                // Only icons that come from item data are flagged for unloading; footballer
                // position icons are not.
                c.IsUnloadIcon = item.ItemData != null ? true : false;
                itemContents.Add (c);
            }

            // スロットを設定して、アニメーション開始
            ItemSlotMachine.Setup (
                itemContents,
                0,
                1,
                () => {
                    shutdown();
                },
                () => {
                    // ルーレットを回し終わったら、ガチャのPlayを呼ぶ
                    BackButton.gameObject.SetActive(false);
                    // Invoke finds the method by its name string, so renaming MsgPlaySlot breaks
                    // this call.
                    Invoke("MsgPlaySlot", ItemSlotMachine.WhiteOutDelay + PLAY_SLOT_MSG_DELAY);
                }
            );
        }

        mExitCallback = exitCallback;
    }

    public void shutdown (bool isDone = true)
    {
        string strName = string.Empty;
        int countItem = 0;
        // When isDone is false or there is no prize list, the callback receives an empty name and
        // a count of 0; otherwise it reads the entry at the machine's target index.
        if (ItemListPanel.ItemContents != null && isDone) {
            strName = ItemListPanel.ItemContents[ItemSlotMachine.TargetItemIndex].Name;
            countItem = ItemListPanel.ItemContents [ItemSlotMachine.TargetItemIndex].Count;
        }
        ItemSlotMachine.Clean(false);

        if (mExitCallback != null)
        {
            mExitCallback (strName, countItem);
        }
    }
#endregion

#region Gacha Functions

    private void MsgPlaySlot ()
    {
        // ルーレット停止
        ItemSlotMachine.Pause (true);

        new Miladex.Bfb.Network.MessagePlaySlotGacha (
            (message) =>
            {
                var msgPlaySlot = (Miladex.Bfb.Network.MessagePlaySlotGacha) message;

                // ルーレットを再開
                ItemSlotMachine.Pause (false);

                if (msgPlaySlot.IsSuccess) 
                {
                    // 結果をルーレットに反映して停止させる
                    for (int i = 0; i < ItemListPanel.ItemContents.Count; i++) 
                    {
                        // The server's slot_id is matched against SlotItemDataId to get a reel
                        // index. With no match or a failed response, the reel is cleaned and the
                        // back button is shown again.
                        if (ItemListPanel.ItemContents [i].SlotItemDataId == msgPlaySlot.Response.slot_id) 
                        {
                            ItemSlotMachine.ChangeTargetItem (i);
                            ItemSlotMachine.ManualStop();
                            return true;
                        }
                    }
                }

                ItemSlotMachine.Clean (true);
                BackButton.gameObject.SetActive (true);
                return false;
            },
            mGachaGroupData.id
        ).Send ();
    }

#endregion

}
