/*
 * Saves the result of an individual training mini-game. The caller fills SendParameter with the
 * transaction id, the footballer, the experience and the coefficient points. SendContent sends it
 * as JSON, and CallbackNetworkContent reads back the updated owned footballer and user data. A
 * reply saying the transaction was already committed is treated as success, so resending the same
 * save parses the body just like a first success.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

/// <summary>
/// ミニゲーム送信クエリー
/// </summary>
public class MessageMiniGameSaveState : Message
{
    #region SendParameter inner class

    /// <summary>
    /// 送信パラメータ格納用構造体
    /// </summary>
    [JsonSerializable]
    public struct SendParameter {
        public string transaction_id;
        public int user_footballer_id;
        public int experience;
        public int coefficient_point;
    }

    #endregion

    /// <summary>
    /// 送信用パラメータ
    /// </summary>
    public SendParameter Parameter { get; private set; }

    /// <summary>
    /// トランザクションエラー
    /// </summary>
    public bool IsInvalidTransaction { get; private set; }

    /// <summary>
    /// 係数ポイント更新不可（３時間以内にすでに更新済）
    /// </summary>
    public bool IsConficientUpOutOfPeriod { get; private set; }
    
    /// <summary>
    /// 自分のチームのデータ
    /// </summary>
    public OwnedFootballerData OwnedFootballer { get; private set; }

    /// <summary>
    /// マイデータ
    /// </summary>
    public UserData MyData { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MessageMiniGameSaveState(SendParameter parameter, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
        :base(Command.SaveIndividualTraining, callback, callbackErrorDialog)
    {
        Parameter = parameter;
    }

    /// <summary>
    /// 送信
    /// </summary>
    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = GetUrlWithStandardParam(Command);
        // The request body is whatever JsonHelper.ToJson builds from the struct, so adding or
        // renaming a field in SendParameter changes the request.
        data = JsonHelper.ToJson(Parameter);
        return true;
    }

    /// <summary>
    /// 受信
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        switch(statusCode) {
        // Overriding both the local success and the base IsSuccess makes an already committed save
        // look successful, both to the rest of this method and to the caller.
        case StatusCode.TRANSACTION_ALREADY_COMMITTED:  //トランザクションがすでに完了している場合のコード
            success = true;
            IsSuccess = success;
            break;
        }
        // These flags come from the raw status, so they can be set on a call that returns false.
        IsInvalidTransaction = statusCode == StatusCode.TRANSACTION_NOT_FOUND;
        IsConficientUpOutOfPeriod = statusCode == StatusCode.CAMPAIGN_CONFICIENT_UP_OUT_OF_PERIOD;
        if (!success)
        {
            return false;
        }

        OwnedFootballerData __footballer;
        if (!GetOwnedFootballerData(data, out __footballer))
        {
            return false;
        }
        OwnedFootballer = __footballer;
        UserData __myuser;
        if (!JsonHelper.FromJson<UserData>(data, out __myuser, "user"))
        {
            return false;
        }
        MyData = __myuser;
        return true;
    }

    /// <summary>
    /// 選手のデータ取得
    /// </summary>
    public bool GetOwnedFootballerData(IDictionary data, out OwnedFootballerData footballer) {
        footballer = null;
        // In test mode this returns true with footballer left null.
        if (!NetworkTest.IsTest)
        {
            // user_footballer
            // user_footballer.user_footballer_skills
            IDictionary __upog;
            if (!GetData(data, "user_footballer", out __upog))
            {
                return false;
            }
            // A user_footballer key that is present but null counts as failure.
            if (null == __upog)
            {
                return false;
            }
            if (!JsonHelper.FromJson<OwnedFootballerData>(__upog, out footballer))
            {
                return false;
            }
        }
        return true;
    }
}
