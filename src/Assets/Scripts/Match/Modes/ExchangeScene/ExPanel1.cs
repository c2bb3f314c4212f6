/*
 * Shows how many of the required exchange item the player holds and lists the exchange states for
 * that item; Setup does nothing until Initialize has handed it the scene, and it then fills the
 * count label and passes the states for requireItemId to the scroll list's generator.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataBase;
using Miladex.Bfb.Network;

public class ExPanel1 : MonoBehaviour
{
    public MeshRenderer imageItemIcon;
    public Label        labelPossessionItemCount;
    public ScrollList   scrollList;

    private ExchangeScene   exchangeScene;

    protected ExPanel1ListGenerator listGenerator;

    /// <summary>
    /// Set at runtime by the scene rather than by the Unity serializer.
    /// </summary>
    [NonSerialized]
    public int requireItemId;
    [NonSerialized]
    public int userExchangeItemCount;

    public virtual void Initialize(ExchangeScene exchangeScene)
    {
        this.exchangeScene = exchangeScene;
        exchangeScene.SetItemImage(imageItemIcon, requireItemId);
    }

    public void Setup()
    {
        if (this.exchangeScene == null)
        {
            return;
        }

        labelPossessionItemCount.Text = userExchangeItemCount.ToString();


        List<ExchangeState> states = this.exchangeScene.GetItemExchangeStatus(requireItemId, true);
        ExPanel1ListGenerator generator = this.scrollList.GetComponent<ExPanel1ListGenerator>();
        generator.SetItemList(exchangeScene, states.ToArray());
    }
}
