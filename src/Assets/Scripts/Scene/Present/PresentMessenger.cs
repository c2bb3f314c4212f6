/*
 * Requests either the gift list or the trade footballer list and hands the returned gifts to the
 * caller. Both send methods store the callbacks in fields and clear the last result, so a second
 * send before a reply replaces the first caller's callbacks. callbackGetGifts treats both reply
 * types alike. On success it stores the gifts and calls the completed callback; on failure it
 * calls the failed callback if one was given.
 */
using System.Collections.Generic;

using DataBase;
using UnityEngine;
using Network;

public class PresentMessenger
{
    public delegate void OnMessageCompletedCallback(Dictionary<int, Network.MessageGetGifts.ItemGift> itemGifts);
    public delegate void OnMessageFailedCallback();
    private Dictionary<int, Network.MessageGetGifts.ItemGift> mItemGifts;
    private OnMessageCompletedCallback mMessageOnCompletedCallback;
    private OnMessageFailedCallback mMessageOnFailedCallback;


    /// <summary>
    /// The scene argument is not stored.
    /// </summary>
    public PresentMessenger(PresentScene presentScene = null)
    {
    }
    public Dictionary<int, Network.MessageGetGifts.ItemGift> getItemGifts()
    {
        return mItemGifts;
    }
    public void sendGetGifts(int toUserId, int count
            , OnMessageCompletedCallback callback, OnMessageFailedCallback callbackFaile = null)
    {
        mItemGifts = null;
        mMessageOnCompletedCallback = callback;
        mMessageOnFailedCallback = callbackFaile;

        new MessageGetGifts( callbackGetGifts,
            toUserId,
			count,
            0 // 0 :通常プレゼント
            ).Send();
    }
	
    /// <summary>
    /// count is not passed to this request.
    /// </summary>
    public void sendGetTrades(int toUserId, int count
            , OnMessageCompletedCallback callback, OnMessageFailedCallback callbackFaile = null)
    {
        mItemGifts = null;
        mMessageOnCompletedCallback = callback;
        mMessageOnFailedCallback = callbackFaile;

        new MessageGetTradeFootballers( callbackGetGifts,
            toUserId
            ).Send();
    }

    /// <summary>
    /// Returns true only for a successful reply; failures and other commands return false. The
    /// completed callback is called without a null check, so every send must supply one.
    /// </summary>
    private bool callbackGetGifts(Message message)
    {
        if (message.Command == Command.GetGifts) 
        {
            MessageGetGifts msg = (MessageGetGifts)message;
            if (message.IsSuccess) {
                mItemGifts = msg.ItemGifts;
                mMessageOnCompletedCallback(mItemGifts);
                return true;
            }

            //ERROR
            if (mMessageOnFailedCallback != null) {
                mMessageOnFailedCallback();
            }
        }
        else
        if (message.Command == Command.GetTradeFootballers) 
        {
            MessageGetTradeFootballers msg = (MessageGetTradeFootballers)message;
            if (message.IsSuccess) {
                mItemGifts = msg.ItemGifts;
                mMessageOnCompletedCallback(mItemGifts);
                return true;
            }

            //ERROR
            if (mMessageOnFailedCallback != null) 
            {
                mMessageOnFailedCallback();
            }
        }

        return false;
    }
}
