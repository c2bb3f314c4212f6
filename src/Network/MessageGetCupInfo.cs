/*
 * Requests the caller's current cup state and turns the response into a CupInfo plus the caller's
 * UserData. SendContent adds nothing beyond the standard URL parameters. CallbackNetworkContent
 * reads the fields in a fixed order: schedule and phase numbers, then the current and previous
 * league results, then both rankings and both registration states. It returns false at the first
 * read that fails. League results arrive as ResCupResultInfo and are copied into the CupResultInfo
 * objects held by CupInfo through Convert. InfoData is assigned before the "user" object is read,
 * so the two result properties are not always set together.
 */
using System.Collections;

namespace Network
{
  /// <summary>
  /// Response form of one user's cup record, marked for JsonHelper.FromJson, which the messages
  /// here use to fill it. Phases 1 to 4 each repeat the same nine integers: level, group, point,
  /// ranking, passed, win, lose, draw and goal difference. Each phase also has a result-viewed
  /// flag. Every field is nullable, so a null in the response can be held without a default. The
  /// messages never hand it on directly and always pass it to CupResultInfo.Convert.
  /// </summary>
  [JsonSerializableAttribute]
  public class ResCupResultInfo
  {
    /// <summary>トーナメント番号(開催期)</summary>
    public readonly int? cup_number;
    /// <summary>ユーザーID</summary>
    public readonly int? user_id;
    /// <summary>地域ID</summary>
    public readonly int? region_id;
    /// <summary>ブロックID</summary>
    public readonly int? block_id;
    /// <summary>出身地域ID（エリアID）</summary>
    public readonly int? area_id;
    /// <summary>出身地ID</summary>
    public readonly int? hometown_id;
    /// <summary>開催期毎リーグランク</summary>
    public readonly int? phase_1_level;
    /// <summary>開催期毎リーグ番号(予備リーグ対応)</summary>
    public readonly int? phase_1_group;
    /// <summary>獲得ポイント</summary>
    public readonly int? phase_1_point;
    /// <summary>獲得順位</summary>
    public readonly int? phase_1_ranking;
    /// <summary>通過可否</summary>
    public readonly int? phase_1_passed;
    /// <summary>勝数</summary>
    public readonly int? phase_1_win;
    /// <summary>敗数</summary>
    public readonly int? phase_1_lose;
    /// <summary>引分数</summary>
    public readonly int? phase_1_draw;
    /// <summary>得失差</summary>
    public readonly int? phase_1_goal_diff;
    /// <summary>開催期毎リーグランク</summary>
    public readonly int? phase_2_level;
    /// <summary>開催期毎リーグ番号(予備リーグ対応)</summary>
    public readonly int? phase_2_group;
    /// <summary>獲得ポイント</summary>
    public readonly int? phase_2_point;
    /// <summary>獲得順位</summary>
    public readonly int? phase_2_ranking;
    /// <summary>通過可否</summary>
    public readonly int? phase_2_passed;
    /// <summary>勝数</summary>
    public readonly int? phase_2_win;
    /// <summary>敗数</summary>
    public readonly int? phase_2_lose;
    /// <summary>引分数</summary>
    public readonly int? phase_2_draw;
    /// <summary>得失差</summary>
    public readonly int? phase_2_goal_diff;
    /// <summary>開催期毎リーグランク</summary>
    public readonly int? phase_3_level;
    /// <summary>開催期毎リーグ番号(予備リーグ対応)</summary>
    public readonly int? phase_3_group;
    /// <summary>獲得ポイント</summary>
    public readonly int? phase_3_point;
    /// <summary>獲得順位</summary>
    public readonly int? phase_3_ranking;
    /// <summary>通過可否</summary>
    public readonly int? phase_3_passed;
    /// <summary>勝数</summary>
    public readonly int? phase_3_win;
    /// <summary>敗数</summary>
    public readonly int? phase_3_lose;
    /// <summary>引分数</summary>
    public readonly int? phase_3_draw;
    /// <summary>得失差</summary>
    public readonly int? phase_3_goal_diff;
    /// <summary>開催期毎リーグランク</summary>
    public readonly int? phase_4_level;
    /// <summary>開催期毎リーグ番号(予備リーグ対応)</summary>
    public readonly int? phase_4_group;
    /// <summary>獲得ポイント</summary>
    public readonly int? phase_4_point;
    /// <summary>獲得順位</summary>
    public readonly int? phase_4_ranking;
    /// <summary>通過可否</summary>
    public readonly int? phase_4_passed;
    /// <summary>勝数</summary>
    public readonly int? phase_4_win;
    /// <summary>敗数</summary>
    public readonly int? phase_4_lose;
    /// <summary>引分数</summary>
    public readonly int? phase_4_draw;
    /// <summary>得失差</summary>
    public readonly int? phase_4_goal_diff;
    /// <summary>開催期毎リーグ結果既読フラグ(レスポンスで取得)</summary>
    public readonly bool? phase_1_result_viewed;
    /// <summary>開催期毎リーグ結果既読フラグ(レスポンスで取得)</summary>
    public readonly bool? phase_2_result_viewed;
    /// <summary>開催期毎リーグ結果既読フラグ(レスポンスで取得)</summary>
    public readonly bool? phase_3_result_viewed;
    /// <summary>開催期毎リーグ結果既読フラグ(レスポンスで取得)</summary>
    public readonly bool? phase_4_result_viewed;
  }
  /// <summary>
  /// Message bound to Command.GetCupInfo; the optional error-dialog callback is passed unchanged to
  /// the base class.
  /// </summary>
  public class MessageGetCupInfo : Message
  {
    public MessageGetCupInfo(Callback callback, CallbackErrorDialog callbackErrorDialog = null)
    : base(Command.GetCupInfo, callback, callbackErrorDialog)
    {
    }

    #region used member field

    /// <summary>
    /// Filled only once the response has been read through the next-cup registration state; stays
    /// null when success is false.
    /// </summary>
    public CupInfo InfoData { get; private set;}
    /// <summary>
    /// The caller's own record, read from the top-level "user" object after all cup fields.
    /// </summary>
    public UserData MyData { get; private set;}

    #endregion

    /// <summary>
    /// The request selects no cup or phase, only the standard parameters built for this command;
    /// this method always returns true.
    /// </summary>
    protected override bool SendContent( ref string url, ref IDictionary data )
    {
      url = GetUrlWithStandardParam( Command );
      return true;
    }

    /// <summary>
    /// When success is false, nothing is read and both properties stay as they were.
    /// </summary>
    protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
    {
      //エラー判定
      if( !success )
      {
        return false;
      }

      CupInfo cupInfo = new CupInfo();

      //---------------------
      // 現在開催中の CUP 番号を確認
      //---------------------
      int data_int = 0;
      // data_int is reused for every integer field, and each value is stored only after its read
      // succeeds, so one failed read ends the whole parse.
      if( !GetData( data, "current_cup_schedule_id", out data_int ) )
      {
        return false;
      }
      cupInfo.current_cup_schedule_id = data_int;
      if (!GetData(data, "current_cup_phase_number", out data_int))
      {
        return false;
      }
      cupInfo.current_cup_phase_number = data_int;
      //---------------------
      // 現在開催中のリーグ成績
      //---------------------
      ResCupResultInfo _cup_result = null;

      // _cup_result is reused for the previous cup below, so the current result must be converted
      // first or it would be overwritten.
      if (!JsonHelper.FromJson(data, out _cup_result, "current_cup_result"))     //no used ugly argumetn of FromJson
      {
        return false;
      }
      // Convert writes into the instance CupInfo already holds, so this line relies on new
      // CupInfo() having created current_cup_result and previous_cup_result.
      cupInfo.current_cup_result.Convert(_cup_result);

      //---------------------
      // 前回開催のリーグ成績
      //---------------------
      if (!JsonHelper.FromJson(data, out _cup_result, "previous_cup_result"))     //no used ugly argumetn of FromJson
      {
        return false;
      }
      cupInfo.previous_cup_result.Convert(_cup_result);

      //---------------------
      // 次回開催の CUP 番号を確認
      //---------------------
      if( !GetData( data, "next_cup_schedule_id", out data_int ) )
      {
        return false;
      }
      cupInfo.next_cup_schedule_id = data_int;
      if (!GetData(data, "next_cup_phase_number", out data_int))
      {
        return false;
      }
      cupInfo.next_cup_phase_number = data_int;

      //--------------------------------
      // 出身地での現在開催中リーグでのランク
      //--------------------------------
      if( !GetData( data, "league_ranking_in_hometown", out data_int ) )
      {
        return false;
      }
      cupInfo.league_ranking_in_hometown = data_int;

      //--------------------------------
      // 現在開催中リーグでのランク
      //--------------------------------
      if( !GetData( data, "league_ranking", out data_int ) )
      {
        return false;
      }
      cupInfo.league_ranking = data_int;

      //--------------------------------
      // 現在開催中の大会の参加状態
      //--------------------------------
      if( !GetData( data, "current_cup_schedule_registration_state", out data_int ) )
      {
        return false;
      }
      cupInfo.current_cup_schedule_registration_state = data_int;

      //--------------------------------
      // 次回開催の大会の参加状態
      //--------------------------------
      if( !GetData( data, "next_cup_schedule_registration_state", out data_int ) )
      {
        return false;
      }
      cupInfo.next_cup_schedule_registration_state = data_int;

      //-------------------------------
      InfoData = cupInfo;

      // InfoData is already assigned at this point, so if "user" fails to parse the method returns
      // false with InfoData filled and MyData still null.
      UserData my_data;
      if (!JsonHelper.FromJson(data, out my_data, "user"))
      {
        return false;
      }
      MyData = my_data;
      return true;
    }
  }
}
