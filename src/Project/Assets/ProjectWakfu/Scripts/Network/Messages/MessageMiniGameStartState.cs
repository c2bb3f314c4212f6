/*
 * Starts an individual training session. SendContent sends the transaction id and the game and
 * training points as JSON. CallbackNetworkContent reads the user's point balances and the recovery
 * timer from the reply. TRANSACTION_ALREADY_COMMITTED is treated as success, and
 * TRANSACTION_NOT_FOUND sets IsInvalidTransaction.
 */
using System.Collections;
using System.Collections.Generic;
using Network;

/// <summary>
/// ミニゲーム開始時に送信するクエリー
/// </summary>
public class MessageMiniGameStartState : Message
{
    #region SendParameter inner class

    /// <summary>
    /// 送信パラメータ格納用構造体
    /// </summary>
    [JsonSerializable]
    public struct SendParameter {
        public string transaction_id;
        public int game_point;
        public int training_point;
    }

    #endregion

    /// <summary>
    /// 送信パラメータ
    /// </summary>
    public SendParameter Parameter { get; private set; }

    /// <summary>
    /// トランザクションエラー
    /// </summary>
    public bool IsInvalidTransaction { get; private set; }

    /// <summary>
    /// ユーザーのゲームポイント
    /// </summary>
    public int GamePoint { get; private set; }

    /// <summary>
    /// ユーザーのトレーニングポイント
    /// </summary>
    public int TrainingPoint { get; private set; }

    /// <summary>
    /// ユーザーの最大トレーニングポイント
    /// </summary>
    public int MaxTrainingPoint { get; private set; }

    /// <summary>
    /// トレーニングポイント回復までの秒数
    /// </summary>
    public int SecondsToRecoverTrainingPoint { get; private set; }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public MessageMiniGameStartState(Callback callback, SendParameter parameter)
        :base(Command.StartIndividualTraining, callback)
    {
        Parameter = parameter;
    }

    /// <summary>
    /// 送信
    /// </summary>
    protected override bool SendContent(ref string url, ref IDictionary data)
    {
        url = GetUrlWithStandardParam(Command);
        data = JsonHelper.ToJson(Parameter);
        return true;
    }

    /// <summary>
    /// 受信
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
        switch(statusCode) {
        // Forcing success here means a repeated start with an already committed transaction still
        // reads the balances from the body.
        case StatusCode.TRANSACTION_ALREADY_COMMITTED:
            success = true;
            IsSuccess = success;
            break;
        }
        IsInvalidTransaction = statusCode == StatusCode.TRANSACTION_NOT_FOUND;
        if (!success)
        {
            return false;
        }

        if (!NetworkTest.IsTest)
        {
            // All four values are read into locals before any property is assigned. A missing key
            // therefore returns false and leaves every property unchanged.
            var value = 0;
            var value1 = 0;
            var value2 = 0;
            var value3 = 0;

            if (!GetData(data, "game_point", out value))
            {
                return false;
            }
            if (!GetData(data, "training_point", out value1))
            {
                return false;
            }
            if (!GetData(data, "max_training_point", out value2))
            {
                return false;
            }
            if (!GetData(data, "seconds_to_recover_training_point", out value3))
            {
                return false;
            }

            GamePoint = value;
            TrainingPoint = value1;
            MaxTrainingPoint = value2;
            SecondsToRecoverTrainingPoint = value3;
        } else {
            // nothing
        }

        // In test mode the method returns true with all four properties still at 0.
        return true;
    }
}
