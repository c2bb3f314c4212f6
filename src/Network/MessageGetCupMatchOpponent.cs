/*
 * Asks for the caller's cup match opponent in one schedule and phase. It reads back the opponent
 * together with the caller's league rank, total win, lose and draw counts, goal difference and
 * user data. The constructor stores the two IDs that SendContent appends to the URL. On a failed
 * response the status code sets four flags. For a bye (USER_PASSED_BY_DEFAULT) the user data that
 * comes with the error is kept so the current stage can still be shown. On success the fields are
 * read in order, and the callback returns false at the first one that fails.
 */
using System.Collections;

namespace Network
{
  public class MessageGetCupMatchOpponent : Message
  {
    /// <summary>
    /// Opponent starts null and is set only after a successful response yields an "opponent"
    /// object.
    /// </summary>
    public MessageGetCupMatchOpponent(int schedule_id, int schedule_phase_id, Callback callback)
    : base(Command.GetCupMatchOpponent, callback)
    {
      Opponent = null;
      ScheduleID = schedule_id;
      SchedulePhaseID = schedule_phase_id;
    }

    #region using member field
    /// <summary>開催コードID</summary>
    public int ScheduleID { get; private set; }
    /// <summary>開催期コードID</summary>
    public int SchedulePhaseID { get; private set; }
    /// <summary>対戦相手</summary>
    public OpponentData Opponent { get; private set; }
    /// <summary>カップリーグランキング</summary>
    public int Rank { get; private set; }
    /// <summary>戦績：総勝数</summary>
    public int WinCount { get; private set; }
    /// <summary>戦績：総敗数数</summary>
    public int LoseCount { get; private set; }
    /// <summary>戦績：総引き分け数</summary>
    public int DrawCount { get; private set; }
    /// <summary>総得失点差</summary>
    public int ScoreDiff { get; private set; }

    /// <summary>不戦勝で試合データが取得できなかったときに今の段階を表示するデータ</summary>
    public UserData UserData { get; private set; }

    /// <summary>エラールール：開催開始前</summary>
    public bool IsCupNotOpen { get; private set; }
    /// <summary>プレイヤーの不戦勝状態（他のプレイヤーが不戦勝になっている）</summary>
    public bool IsPassedByDefault { get; private set; }
    /// <summary>エラールール：カップ参加前</summary>
    public bool IsNotJoinedCup { get; private set; }
    /// <summary>エラールール：フェイズ参加前</summary>
    public bool IsNotReachedPhase { get; private set; }
    #endregion

    protected override bool SendContent( ref string url, ref IDictionary data )
    {
      url  = GetUrlWithStandardParam( Command );
      // For example schedule_id 12 and schedule_phase_id 3 add
      // "&cup_schedule_id=12&cup_schedule_phase_id=3" after the standard parameters.
      url += string.Format( "&cup_schedule_id={0}", ScheduleID );
      url += string.Format( "&cup_schedule_phase_id={0}", SchedulePhaseID );
      return true;
    }

    protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
    {
      //エラー判定
      if( !success )
      {
        // Each flag is its own equality test, so at most one is true, and all four are false for
        // any other error code.
        IsCupNotOpen      = ( statusCode == Network.StatusCode.CUP_NOT_OPEN);
        IsPassedByDefault = ( statusCode == Network.StatusCode.USER_PASSED_BY_DEFAULT);
        IsNotJoinedCup    = ( statusCode == Network.StatusCode.USER_NOT_JOINED_CUP);
        IsNotReachedPhase = ( statusCode == Network.StatusCode.USER_NOT_REACHED_PHASE);

        // UserData is replaced only when the code is a bye and the user data parses. Every other
        // failure leaves it as it was, and the method returns false in both cases.
        UserData user_data;

        // 不戦勝のステータスの時は、このデータがくる
        if( statusCode == Network.StatusCode.USER_PASSED_BY_DEFAULT 
              && MessageGetUser.GetUserData( data, out user_data ) )
        {
          UserData = user_data;
        }

        return false;
      }

      OpponentData opponent_data;
      if( !JsonHelper.FromJson( data, out opponent_data, "opponent" ) )
      {
        return false;
      }
      Opponent = opponent_data;

      // カップリーグランキング
      int? intValueOrNull = 0;
      if( !JsonUtility.GetData( data, "ranking", out intValueOrNull ) ) 
      {
        return false;
      }
      // A read that succeeds with a null value stores 0: a null ranking gives Rank 0, and 5 gives
      // Rank 5; the four counts below follow the same rule.
      Rank = intValueOrNull.HasValue ? intValueOrNull.Value : 0;

      // 総勝数
      intValueOrNull = 0;
      if( !JsonUtility.GetData( data, "win_count", out intValueOrNull ) )
      {
        return false;
      }
      WinCount = intValueOrNull.HasValue ? intValueOrNull.Value : 0;

      // 総敗数
      intValueOrNull = 0;
      if( !JsonUtility.GetData( data, "lose_count", out intValueOrNull ) )
      {
        return false;
      }
      LoseCount = intValueOrNull.HasValue ? intValueOrNull.Value : 0;

      // 総引き分け数
      intValueOrNull = 0;
      if( !JsonUtility.GetData( data, "draw_count", out intValueOrNull ) )
      {
        return false;
      }
      DrawCount = intValueOrNull.HasValue ? intValueOrNull.Value : 0;

      // 総得失点差
      intValueOrNull = 0;
      if( !JsonUtility.GetData( data, "goal_diff", out intValueOrNull ) )
      {
        return false;
      }
      ScoreDiff = intValueOrNull.HasValue ? intValueOrNull.Value : 0;

      UserData user;
      // On success this overwrites UserData, the same property that carries the bye-case data on
      // failure.
      if (!MessageGetUser.GetUserData(data, out user))
      {
        return false;
      }
      this.UserData = user;
      return true;
    }
  }
}
