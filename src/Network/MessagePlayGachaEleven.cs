/*
 * Plays an eleven-draw gacha. SendContent posts the gacha group, cost and award id.
 * CallbackNetworkContent records refusal flags or, on success, collects one ElevenData per drawn
 * footballer plus the team, updated user data, three history tables and the award item group id.
 * GetGachaPlayer parses the footballers into a list that is published only when every entry reads.
 * Unlike the single draw there is no ticket flag, and test mode returns true with nothing filled
 * in. Outside test mode any missing part returns false, leaving the properties parsed before it
 * set.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// ガチャを引くメッセージ.十一連用.
/// </summary>
public class MessagePlayGachaEleven : Message
{
    /// <summary>
    /// One drawn footballer. gacha_result and pc_footballer_id are kept as raw integers from the
    /// reply, and user_footballer is the owned footballer record sent with that draw.
    /// </summary>
    [JsonSerializable]
    public class ElevenData
    {
        public int gacha_result;
        public int pc_footballer_id;
        public OwnedFootballerData user_footballer;
    };

    /// <summary>
    /// ガチャの引かれた後の選手のステータス
    /// </summary>
	public List<ElevenData> ElevenDataList;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="callback">コールバック</param>
    /// <param name="gachaGroupId">　ガチャのＩＤ</param>
    /// <param name="cost">　ガチャを引くお金</param>
    /// <param name="award_id">　当選したValue</param>
    public MessagePlayGachaEleven(Callback callback, int gachaGroupId, int cost, int award_id)
    : base(Command.PlayGachaEleven, callback)
    {
        GachaGroupId = gachaGroupId;
        Cost = cost;
		AwardID = award_id;
    }

    /// <summary>
    /// ガチャのＩＤ
    /// </summary>
    public int GachaGroupId { get; private set; }
	
    /// <summary>
    /// ガチャを引くお金
    /// </summary>
    public int Cost { get; private set; }
    
    /// <summary>
    /// 当選したValue
    /// </summary>
	public int AwardID { get; private set; }
       
    /// <summary>
    /// 選手一覧
    /// </summary>
    public TeamData TeamData { get; private set; }

    /// <summary>
    /// 更新用UserData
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

        return true;
    }

    /// <summary>
    /// メッセージコールバック.
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        // StatusCode is kept from every reply, so callers can read the exact code behind any
        // refusal flag.
        StatusCode = statusCode;

        // 失敗のハンドリング
        if (!success)
        {
            // The failure mapping is the same as for the single draw: three flags are recomputed
            // on each failed reply, and two are only ever set to true.
            IsInvalidPaymentMethod = statusCode == StatusCode.INVALID_PAYMENT_METHOD;     // 支払い方法が不正です。
            IsNotEnoughMoney = statusCode == StatusCode.NOT_ENOUGH_MONEY;   // お金が足りない
            IsNotEnoughGamePoint = statusCode == StatusCode.NOT_ENOUGH_GAME_POINT;      // ゲームポイントが足りない

            if (statusCode == StatusCode.GACHA_NG_DIFF_BFB_POINT ||
                statusCode == StatusCode.GACHA_NG_DIFF_CLUB_MOMEY ||
                statusCode == StatusCode.GACHA_NG_DIFF_FRIEND_POINT)    // 選択した支払い方法が不正
            {
                IsNgDiffPoint = true;
            }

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

            List<ElevenData> elevenList = new List<ElevenData>();
            // A fresh list is filled and assigned only if every entry parses, so a bad entry
            // leaves ElevenDataList unchanged.
            if (!GetGachaPlayer(data, elevenList))
            {
                return false;
            }

            ElevenDataList = elevenList;

			// チームデータ
			TeamData team;
            // Team and user data come from the same keys and helpers as in the single draw.
            if (!MessageGetUserTeam.GetTeamData(data, out team))
            {
                return false;
            }
			TeamData = team;

            // 更新用UserData
			UserData myuser;
            if (!JsonHelper.FromJson<UserData>(data, out myuser, "user"))
            {
                return false;
            }
			MyData = myuser;

			// The three history tables are read in a fixed order, and the first one missing
			// returns false.
			Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> __GachaHistories;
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
            // gacha_award_group_id is read last, so every other part of the reply is already
            // stored when it is checked.
            if (!GetData(data, "gacha_award_group_id", out __gets_group_id))
            {
                return false;
            }
            GetAwardItemGroupID = __gets_group_id;
        }
        else {
        }
        
        // In test mode this returns true with ElevenDataList, TeamData, MyData and the histories
        // left at their defaults.
        return true;
    }

    /// <summary>
    /// 取得できた選手の一覧
    /// </summary>
    protected bool GetGachaPlayer(System.Collections.IDictionary _data, List<ElevenData> _list)
    {
        // Reads the user_footballers array and appends one ElevenData per entry to the caller's
        // list. A null array is accepted and adds nothing.
        var __footer_data = default(System.Collections.Generic.List<object>);
        if (!GetData(_data, "user_footballers", out __footer_data))
        {
            return false;
        }
        if (null != __footer_data)
        {
            foreach (var item in __footer_data)
            {
                var map = item as System.Collections.IDictionary;
                // Each entry must be a dictionary. Any other type stops parsing with false, and
                // entries already appended stay in the caller's list.
                if (null == map)
                {
                    return false;
                }

                System.Collections.IDictionary __footer = null;
                int? __pc_id = 0;
                int? __result = 0;
                // The nested user_footballer dictionary is converted to OwnedFootballerData before
                // the two ids are read.
                if (!GetData(map, "user_footballer", out __footer))
                {
                    return false;
                }
                OwnedFootballerData __upog = null;
                if (!JsonHelper.FromJson<OwnedFootballerData>(__footer, out __upog))
                {
                    return false;
                }
                __pc_id = 0;
                // The ids are read as nullable ints, so a null in the reply is accepted and
                // becomes 0. For example, pc_footballer_id null with gacha_result 2 gives the
                // values 0 and 2.
                if (!JsonUtility.GetData<int?>(map, "pc_footballer_id", out __pc_id))
                {
                    return false;
                }
                int __pcid = __pc_id.HasValue ? __pc_id.Value : 0;
                __result = 0;
                if (!JsonUtility.GetData<int?>(map, "gacha_result", out __result))
                {
                    return false;
                }
                int __res = __result.HasValue ? __result.Value : 0;

                // gacha_result is stored as read; it is not cast to MessagePlayGacha.Status here.
                ElevenData data = new ElevenData();
                data.pc_footballer_id = __pcid;
                data.gacha_result = __res;
                data.user_footballer = __upog;
                _list.Add(data);
            }
        }
        return true;
    }

    #endregion
}
} // namespace Network
