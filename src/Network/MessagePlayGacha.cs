/*
 * Plays one gacha draw. SendContent posts the gacha group, ticket flag, cost and award id.
 * CallbackNetworkContent either records why the draw was refused, or fills in the drawn footballer
 * and its outcome, the team, the changed footballer, updated user data, three history tables and
 * the award item group id. StatusCode is kept from every response. Outside test mode each part of
 * the reply is required in order, and the first missing one returns false with earlier properties
 * left set. In test mode fixed values are used and the other results stay unset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// ガチャを引くメッセージ.
/// </summary>
public class MessagePlayGacha : Message
{
    /// <summary>
    /// ガチャの引かれた後の選手のステータス
    /// </summary>
	public enum Status
	{
        /// <summary>
        /// gacha_result from the server is cast straight to this enum, so these numbers must keep
        /// matching the reply.
        /// </summary>
        NONE = 0,
	    JOINED_TEAM = 1,		// チームに入った
	    EXCHANGED_MONEY = 2,    // 変換された
        SEND_TO_BOX_TOO_MANY_USER_FOOTBALLERS = 3,  // ボックスに送られた(ボックスの選手数オーバー)
        LEVEL_UP = 4,   // 既に持っていて、レベルアップ
        SEND_TO_BOX_HAS_SAME_FOOTBALLER = 5,    // ボックスに送られた(チーム、ボックスに同じ選手がいる)
	}
    
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="gachaGroupId">　ガチャのＩＤ</param>
    /// <param name="myticket">　だめチケットかどうか</param>
    /// <param name="cost">　ガチャを引くお金</param>
    /// <param name="award_id">　当選したValue</param>
	public MessagePlayGacha(Callback callback, int gachaGroupId, int myticket, int cost, int award_id)
    : base(Command.PlayGacha, callback)
    {
        GachaGroupId = gachaGroupId;
        GachaPcFootballerStatus = Status.NONE;
        MyTicket = myticket;
        Cost = cost;
		AwardID = award_id;
    }

    /// <summary>
    /// ガチャのＩＤ
    /// </summary>
    public int GachaGroupId { get; private set; }
 
    /// <summary>
    /// だめチケットかどうか
    /// </summary>
    public int MyTicket { get; private set; }
	
    /// <summary>
    /// ガチャを引くお金
    /// </summary>
    public int Cost { get; private set; }
    
    /// <summary>
    /// 当選したValue
    /// </summary>
	public int AwardID { get; private set; }

    /// <summary>
    /// 当選した選手
    /// </summary>
    public int GachaPcFootballerId { get; private set; }

    /// <summary>
    /// 当選した選手の結果
    /// </summary>
    public Status GachaPcFootballerStatus { get; private set; }

    /// <summary>
    /// 選手一覧
    /// </summary>
    public TeamData TeamData { get; private set; }

    /// <summary>
    /// ガチャにより変更されたfootballerのデータ
    /// </summary>
    public OwnedFootballerData OwnedFootballer { get; private set; }

    /// <summary>
    /// ガチャにより変更されたUserのデータ
    /// </summary>
    public UserData MyData { get; private set; }

    /// <summary>
    /// お金が足りないエラー.
    /// </summary>
    public bool IsNotEnoughMoney { get; private set; }

    /// <summary>
    /// ゲームポイントがない.
    /// </summary>
    public bool IsNotEnoughGamePoint { get; private set; }

    /// <summary>
    /// ガチャの支払い方法が不正.
    /// </summary>
    public bool IsInvalidPaymentMethod { get; private set; }

    /// <summary>
    /// お金、ゲーム、友情ポイントの不正
    /// </summary>
    public bool IsNgDiffPoint { get; private set; }

    /// <summary>
    /// ステータスコート.
    /// </summary>
    public StatusCode StatusCode { get; private set; }

    /// <summary>
    /// 商品エラー
    /// </summary>
    public bool IsAwardError { get; private set; }
	 
	/// <summary>
	/// プレイヤーガチャ情報.
	/// </summary>
    public Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> GachaHistories { get; private set; }
    
    /// <summary>
    /// プレイヤーガチャ情報.
    /// </summary>
    public Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> GachaCampaignHistories { get; private set; }

    /// <summary>
    /// プレイヤーガチャ情報.
    /// </summary>
    public Dictionary<int, MessageGetGachaPlayHistories.GachaAwardsHistory> GachaAwardsHistories { get; private set; }

    /// <summary>
    /// アイテムガチャのグループID.
    /// </summary>
    public int GetAwardItemGroupID { get; private set; }

    #region Network.Message

    /// <summary>
    /// メッセージの送信.
    /// </summary>
    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = GetUrlWithStandardParam(Command);

        data = new Dictionary<string, object>();
        data.Add("gacha_group_id", GachaGroupId); // ガチャグループID
        data.Add("is_my_ticket", MyTicket);
        data.Add("cost", Cost); // 消費金額
        data.Add("gacha_award_id", AwardID); // 当選したValue
        int index = 0;
        while (data["gacha_group_id"] == null)
        {
            data.Add("gacha_group_id", GachaGroupId); // ガチャグループID
		    index++;
		    if (10 < index)
		    {
		        break;
		    }
        }

		{
			// TeamData and OwnedFootballer are cleared on every send. If this instance is sent
			// again, they do not hold the previous draw's data until a new reply fills them.
			TeamData = null;
			OwnedFootballer = null;
		}

        return true;
    }

    /// <summary>
    /// メッセージコールバック.
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        // StatusCode is stored before anything else, so callers can inspect the raw status whether
        // or not the draw succeeded.
        StatusCode = statusCode;

        // 失敗のハンドリング
        if (!success)
        {
            // These three flags are recomputed from the status on each failed response.
            // IsNgDiffPoint and IsAwardError below are only ever set to true and never cleared.
            IsInvalidPaymentMethod = statusCode == StatusCode.INVALID_PAYMENT_METHOD;     // 支払い方法が不正です。
            IsNotEnoughMoney = statusCode == StatusCode.NOT_ENOUGH_MONEY;   // お金が足りない
            IsNotEnoughGamePoint = statusCode == StatusCode.NOT_ENOUGH_GAME_POINT;      // ゲームポイントが足りない

            // Any of the three point-mismatch codes sets the same flag, so callers need StatusCode
            // to tell which balance disagreed.
            if (statusCode == StatusCode.GACHA_NG_DIFF_BFB_POINT ||
                statusCode == StatusCode.GACHA_NG_DIFF_CLUB_MOMEY ||
                statusCode == StatusCode.GACHA_NG_DIFF_FRIEND_POINT)    // 選択した支払い方法が不正
            {
                IsNgDiffPoint = true;
            }

            // A missing award and an award outside its period are both reported through
            // IsAwardError.
            if (statusCode == StatusCode.GACHA_AWARD_NOT_FOUND ||
                statusCode == StatusCode.GACHA_AWARD_OUT_OF_PERIOD)     // 商品エラー
            {
                IsAwardError = true;
            }

            return false;
        }

        if (!NetworkTest.IsTest)
        {
            // ガチャで引いた選手のステータス結果
            {
                var value = 0;

                // value is reused for both integers and reset to 0 in between. A missing key
                // returns false before the matching property is assigned.
                if (!GetData(data, "pc_footballer_id", out value))
                {
                    return false;
                }
                GachaPcFootballerId = value;


                value = 0;
                if (!GetData(data, "gacha_result", out value))
                {
                    return false;
                }
                // An unknown gacha_result still casts, becoming a Status value that matches no
                // named member.
                GachaPcFootballerStatus = (Status)value;
            }

            // チームデータ
			TeamData team;
            // Team parsing is delegated to the static GetTeamData on MessageGetUserTeam, so the
            // team must appear in the reply in the shape that helper reads.
            if (!MessageGetUserTeam.GetTeamData(data, out team))
            {
                return false;
            }
			TeamData = team;

			// 当選したFootballer
			OwnedFootballerData footballer;
            if (!JsonHelper.FromJson<OwnedFootballerData>(data, out footballer, "user_footballer"))
            {
                return false;
            }
			OwnedFootballer = footballer;

            // 更新用UserData
			UserData myuser;
            if (!JsonHelper.FromJson<UserData>(data, out myuser, "user"))
            {
                return false;
            }
			MyData = myuser;

			Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> __GachaHistories;
            // The three history tables are parsed by static helpers on
            // MessageGetGachaPlayHistories. The campaign table's value type is the one nested in
            // MessageGetCampaignGachaPlayHistories.
            if (!MessageGetGachaPlayHistories.getGachaPlayHistories(data, out __GachaHistories))
            {
                return false;
            }
            GachaHistories = __GachaHistories;

            Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> __GachaCampaignHistories;
            if (!MessageGetGachaPlayHistories.getGachaCampaignPlayHistories(data, out __GachaCampaignHistories))
            {
                return false;
            }
            GachaCampaignHistories = __GachaCampaignHistories;
            
            Dictionary<int, MessageGetGachaPlayHistories.GachaAwardsHistory> __GachaAwardHistories;
            if (!MessageGetGachaPlayHistories.getGachaAwardsHistories(data, out __GachaAwardHistories))
            {
                return false;
            }
            GachaAwardsHistories = __GachaAwardHistories;

            int __gets_group_id = 0;
            if (!GetData(data, "gacha_award_group_id", out __gets_group_id))
            {
                return false;
            }
            GetAwardItemGroupID = __gets_group_id;
        }
        else {
            // Test mode skips the body entirely and reports a fixed footballer id joining the
            // team. TeamData, OwnedFootballer, MyData and the histories stay null.
            GachaPcFootballerId = 1001;
            GachaPcFootballerStatus = Status.JOINED_TEAM;
        }
        
        return true;
    }

    #endregion
}
} // namespace Network
