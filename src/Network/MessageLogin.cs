/*
 * Logs the device in. SendContent posts the device's identifiers, token and model, and
 * CallbackNetworkContent turns the reply into session ids, the user id, a login bonus, the
 * blacklist type and the payment transaction type. Three status flags are set from every response
 * before success is checked. The reply is then parsed in a fixed order. The first missing or
 * malformed key makes the whole login return false, leaving any properties read before it already
 * set.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
/// <summary>
/// メッセージ：ログイン
/// </summary>
public class MessageLogin : Message
{
    #region Public Methods

    /// <summary>
    /// コンストラクター
    /// </summary>
    /// <param name="callback">通信完了コールバック</param>
    public MessageLogin(Callback callback)
        : base(Command.Login,
                 callback)
    {
    }

    #endregion    // Public Methods

    #region Public Properties

    /// <summary>ユーザーデータ取得に失敗した</summary>
    public bool IsUserNotFound { get; private set; }
    /// <summary>通信を許可できなかった</summary>
    public bool IsOwnerNotFound { get; private set; }
    /// <summary>ブラックリストに登録された</summary>
    public bool IsUserLoginNg { get; private set; }
    

    /// <summary>発行したセッションID（文字列）</summary>
    public string SessionId { get; private set; }

    /// <summary>ユーザID</summary>
    public int UserId { get; private set; }

    /// <summary>ドメインID  1:WAKFU用  2:UCL用</summary>
    public int DomainId { get; private set; }

    /// <summary>ログインボーナス</summary>
    public LoginBonus BonusData { get; private set; }

    /// <summary>ブラックリスト区分</summary>
    public int BlackListType { get; private set; }

    /// <summary>トランザクションによるプレミアムステータスの変更フラグ</summary>
    public PaymentTransactionType PaymentTransactionType { get; private set; }

    /// <summary>ログイン時のセッションID RoomApi用</summary>
    public string RoomSessionID { get; private set; }

    #endregion    // Public Properties

    #region Network.Message

    /// <summary>送信用コンテンツの作成</summary>
    /// <remarks>Network.Messageクラス内から呼ばれます。</remarks>
    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = GetUrlWithBaseParam(Command);

        data = new Dictionary<string, object>();
        // Uiid and CyUuid are read from the manager held by the base Message at the moment the
        // request is built.
        data.Add("uuid", this.manager.Uiid); // UUID
        data.Add("cy_uuid", this.manager.CyUuid); // 他企画のUUID
        data.Add("device_token", Utility.GetDeviceToken()); // Device Token
        data.Add("device_model", GameStateManager.GetDeviceModel()); // デバイスの機種名
        // client_edition is a fixed value here and is not taken from any parameter.
        data.Add("client_edition", 2); // クライアントエディション
        return true;
    }

    /// <summary>受け取ったデータを返して、受信データからユーザデータを反映させる</summary>
    /// <remarks>Network.Messageクラス内から呼ばれます。</remarks>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        // These three flags are evaluated even when the call fails, so callers can tell why the
        // login was refused.
        IsUserNotFound = statusCode == StatusCode.USER_NOT_FOUND;
        IsUserLoginNg = statusCode == StatusCode.LOGIN_BLACKLIST;
        IsOwnerNotFound = statusCode == StatusCode.OWNER_NOT_FOUND;

        // 通信失敗
        if (!success) 
        {
            return false;
        }

        // ログインデータ
        LoginData loginData;
        // LoginData is parsed with no sub-key, unlike the "user" key used for UserData elsewhere.
        // SessionId, UserId and DomainId are stored before any bonus data is checked.
        if (!JsonHelper.FromJson<LoginData>(data, out loginData, null))
        {
            return false;
        }
        SessionId = loginData.session_id;
        UserId = loginData.user_id;
        DomainId = loginData.domain_id;

        // ログイン成功
        {
            // ログインボーナス
            LoginBonus bonus = new LoginBonus();
            // login_bonus arrives as an integer, and any non-zero value means a bonus was granted.
            // For example, 1 gives isBonus true and 0 gives false.
            int __isBonus = 0;
            if (!Message.GetData(data, "login_bonus", out __isBonus))
            {
                return false;
            }
            bonus.isBonus = __isBonus != 0;
            int __friendPoint = 0;
            if (!Message.GetData(data, "login_bonus_friend_point", out __friendPoint))
            {
                return false;
            }
            bonus.friendPoint = __friendPoint;
            // A missing login_bonus_items key fails the login. A null list is accepted and simply
            // adds nothing.
            var __bonusItems = default(List<object>);
            if (!Message.GetData(data, "login_bonus_items", out __bonusItems))
            {
                return false;
            }
            if (null != __bonusItems)
            {
                foreach (var item in __bonusItems)
                {
                    // Every entry must be a dictionary with item_id, footballer_id and cnt; one
                    // bad entry fails the whole login.
                    var map = item as IDictionary;
                    if (null == map)
                    {
                        return false;
                    }
                    int __item__item_id = 0;
                    if (!Message.GetData(map, "item_id", out __item__item_id))
                    {
                        return false;
                    }
                    int __item__footballer_id = 0;
                    if (!Message.GetData(map, "footballer_id", out __item__footballer_id))
                    {
                        return false;
                    }
                    int __item__cnt = 0;
                    if (!Message.GetData(map, "cnt", out __item__cnt))
                    {
                        return false;
                    }

                    LoginBonusItem loginBonusItem = new LoginBonusItem();
                    loginBonusItem.item_id = __item__item_id;
	                loginBonusItem.footballer_id = __item__footballer_id;
	                loginBonusItem.cnt = __item__cnt;
                    bonus.data.Add(loginBonusItem);
                }
            }
            // Footballer bonuses have the same entry shape and are appended to the same bonus.data
            // list as the item bonuses, so the list does not keep the two kinds apart.
            var __bonusFoo = default(List<object>);
            if (!Message.GetData(data, "login_bonus_footballers", out __bonusFoo))
            {
                return false;
            }
            if (null != __bonusFoo)
            {
                foreach (var item in __bonusFoo)
                {
                    var map = item as IDictionary;
                    if (null == map)
                    {
                        return false;
                    }
                    int __item__item_id = 0;
                    if (!Message.GetData(map, "item_id", out __item__item_id))
                    {
                        return false;
                    }
                    int __item__footballer_id = 0;
                    if (!Message.GetData(map, "footballer_id", out __item__footballer_id))
                    {
                        return false;
                    }
                    int __item__cnt = 0;
                    if (!Message.GetData(map, "cnt", out __item__cnt))
                    {
                        return false;
                    }

                    LoginBonusItem loginBonusItem = new LoginBonusItem();
                    loginBonusItem.item_id = __item__item_id;
                    loginBonusItem.footballer_id = __item__footballer_id;
                    loginBonusItem.cnt = __item__cnt;
                    bonus.data.Add(loginBonusItem);
                }
            }

            // BonusData is set only after both lists parse, so a failure above leaves it unset.
            this.BonusData = bonus;

            int __user_ng = 0;
            if (!Message.GetData(data, "blacklist_type", out __user_ng))
            {
                return false;
            }
            BlackListType = __user_ng;

            int __payment_trans = 0;
            if (!Message.GetData(data, "payment_transaction_type", out __payment_trans))
            {
                return false;
            }
            // The raw integer is cast straight to the enum. C# allows values that match none of
            // its named members.
            PaymentTransactionType = (PaymentTransactionType)__payment_trans;
            
            string __room_session_id = string.Empty;
            // room_session_id is read last. If it is missing, the login still fails even though
            // the session and bonus data are already stored.
            if (!GetData(data, "room_session_id", out __room_session_id))
            {
                return false;
            }
            RoomSessionID = __room_session_id;
        }
        return true;
    }

    #endregion    // Network.Message
}
} // Network namespace
