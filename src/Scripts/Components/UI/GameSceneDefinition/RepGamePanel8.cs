/*
 * Pages through friends' cup results thirty records at a time and shows the current page in a
 * scroll list. Initialize or a page button sets currentPage and calls MsgGetFriendCupInfo, which
 * sends a request with a limit of 30 and that page's offset. On success the response handler
 * stores the total count and the page's records, then calls the given callback in either case.
 * callbackMsgGetFriendCupInfo sorts the page, works out the page count and calls Setup, which
 * pushes the records to RepGamePanel8ListGenerator and refreshes both labels.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
// ====================================================================================================
/// <summary>
/// REP CUP　本戦　「トーナメントランキング」
/// </summary>
// ====================================================================================================
public class RepGamePanel8 : MonoBehaviour
{
    /// <summary>
    /// Serves both as the page size sent with each request and as the divisor for the page count.
    /// </summary>
    private const int REQUEST_LIMIT = 30;

    // ==================================================
    // Properties

    private List<FriendCupInfo> listData = new List<FriendCupInfo>();

    private int currentPage = 1;	// 表示ページ
    private int totalCount = 0;		// 総件数
    private int maxPage = 0;		// 最大ページ
    private int currentPageRecords = 0;	// 現在ページの件数
    /// <summary>
    /// Set by the page buttons and cleared by every early return in ListPaging and at the end of
    /// the response callback, so a click starts at most one request at a time.
    /// </summary>
    private bool isPushButton = false;

    // ==================================================

    [SerializeField]
    public ScrollList scrollList;

    [SerializeField]
    public Label labelNumberOfRecords;

    [SerializeField]
    public Label labelNumberOfPages;

    protected RepGamePanel8ListGenerator listGenerator;


    // ==================================================

    /// <summary>
    /// 初期化
    /// </summary>
    public void Initialize()
    {
        currentPage = 1;
        MsgGetFriendCupInfo(callbackMsgGetFriendCupInfo);
    }

    /// <summary>
    /// モーダルを表示する
    /// </summary>
    public void Setup()
    {
        RepGamePanel8ListGenerator list = scrollList.GetComponent<RepGamePanel8ListGenerator>();
        list.SetItemList(this.listData.ToArray());
        LabelUpdate();
    }

    /// <summary>
    /// Example: page 3 gives offset 60, and page 0 or below is treated as page 1 and gives offset
    /// 0.
    /// </summary>
    private int pageToOffset(int page)
    {
        if (page < 1) page = 1;
        return (page - 1) * REQUEST_LIMIT;
    }

    /// <summary>
    /// ラベルを更新
    /// </summary>
    public void LabelUpdate()
    {
        try
        {
            // A missing label or a template that does not match its arguments throws, and the
            // labels after that point are then not updated.
            labelNumberOfRecords.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_CAPTION_2"), currentPageRecords);
            labelNumberOfPages.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_CAPTION_3"), currentPage, maxPage);
        }
        catch (System.Exception) {/* 入力例外は無視する */ }
    }


    /// <summary>
    /// クラブ/トーナメント状況取得 - 応答コールバック
    /// </summary>
    private void callbackMsgGetFriendCupInfo(Network.Message message, bool isSuccess)
    {
        if (isSuccess)
        {
            Network.MessageGetFriendCupInfo msg = (Network.MessageGetFriendCupInfo)message;

           // Sorting covers only the records of the current page, by phase and then updated_at,
           // both descending.
           var work = this.listData.OrderByDescending(a => a.phase).ThenByDescending(a => a.updated_at);


           this.listData = work.ToList();

            // With no records at all, the labels then read page 0 of 0.
            if (totalCount<= 0)
            {
                currentPage = 0;
            }
            // Rounds up: 61 records give 2 + 1 = 3 pages, 60 give exactly 2, and 0 give 0.
            maxPage = (totalCount / REQUEST_LIMIT) + ((0 < (totalCount % REQUEST_LIMIT)) ? 1 : 0);

            currentPageRecords = this.listData.Count;

            Setup();
        }
        else
        {
            // 失敗した
        }

        // Reset on success and failure alike, so the buttons work again after any response.
        isPushButton = false;
    }

    /// <summary>
    /// ページング
    /// </summary>
    /// <param name="add">増減指示</param>
    private void ListPaging(int add)
    {
        // With one page or none there is nothing to move to, and the click is dropped.
        if (maxPage <= 1)
        {
            isPushButton = false;
            return;
        }

        // currentPage is changed before the request is sent, because MsgGetFriendCupInfo computes
        // the offset from it.
        int nextPage = currentPage + add;

        if (add < 0)
        {
            // 前へ
            if (currentPage <= 1)
            {
                isPushButton = false;
                return;
            }

            currentPage = (nextPage < 1 ? 1 : nextPage);
        }

        else
        {
            // 次へ
            if (maxPage <= currentPage)
            {
                isPushButton = false;
                return;
            }

            currentPage = (maxPage < nextPage ? maxPage : nextPage);
        }

        // クラブ/トーナメント状況取得
        MsgGetFriendCupInfo(callbackMsgGetFriendCupInfo);
    }

    /// <summary>
    /// クラブ/トーナメント状況取得
    /// </summary>
    public void MsgGetFriendCupInfo(System.Action<Network.Message, bool> callback)
    {
        (new Network.MessageGetFriendCupInfo(
            delegate (Network.Message message)
            {
                Network.MessageGetFriendCupInfo msg = (Network.MessageGetFriendCupInfo)message;

                // On failure, totalCount and listData keep the previous page's values, and the
                // callback still runs with isSuccess false.
                bool isSuccess = msg.IsSuccess;

                if (message.IsSuccess)
                {
                    this.totalCount = msg.totalCount;
                    this.listData = msg.friendCupInfoList;
                }
                else
                {
                    // イベントの取得に失敗
                }

                // 応答コールバックの実行
                callback(message, isSuccess);

                // 応答コールバックの戻り値
                return isSuccess;

            }, REQUEST_LIMIT, pageToOffset(currentPage)
        )).Send();

    }







    /// <summary>
    /// クリックコールバック
    /// </summary>
    public void OnClickPanel8PageUpButton()
    {
        // A second click before the first response returns here without paging.
        if (this.isPushButton)
        {
            return;
        }
        isPushButton = true;

        ListPaging(1);
    }

    /// <summary>
    /// クリックコールバック
    /// </summary>
    public void OnClickPanel8PageDownButton()
    {
        if (this.isPushButton)
        {
            return;
        }
        isPushButton = true;

        ListPaging(-1);
    }

}
