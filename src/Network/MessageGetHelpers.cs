/*
 * Fetches the helper players for one cup schedule and phase. Each helper comes with user data, a
 * cup record, a league rank, an owned footballer, a footballer type and ID, and barcode footballer
 * data. The constructor's IDs and limit become URL parameters in SendContent. On failure the
 * status code sets four cup-state flags. On success each "helpers" element is read field by field
 * into a CupHelper, which Setup finishes before it is added to the list. If any element fails a
 * read, the callback returns false and CupHelperList is left unassigned.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
  public class MessageGetHelpers : Message
  {
    /// <summary>
    /// A negative limit leaves the limit parameter out of the request.
    /// </summary>
    public MessageGetHelpers(int schedule_id, int schedule_phase_id, int limit, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
    : base(Command.GetCupHelpers, callback, callbackErrorDialog)
    {
      ScheduleID = schedule_id;
      SchedulePhaseID = schedule_phase_id;
      this.limit = limit;
    }

    #region using member fieled
    /// <summary>開催コードID</summary>
    public int ScheduleID { get; private set; }
    /// <summary>開催期コードID</summary>
    public int SchedulePhaseID { get; private set; }
    /// <summary>リーグプレイヤー取得数</summary>
    public int limit { get; private set; }

    /// <summary>
    /// 自分とフレンドの取得リスト
    /// </summary>
    public List<CupHelper> CupHelperList { get; private set; }

    /// <summary>エラールール：開催開始前</summary>
    public bool IsCupNotOpen { get; private set; }
    /// <summary>エラールール：不戦勝状態</summary>
    public bool IsPassedByDefault { get; private set; }
    /// <summary>エラールール：カップ参加前</summary>
    public bool IsNotJoinedCup { get; private set; }
    /// <summary>エラールール：フェイズ参加前</summary>
    public bool IsNotReachedPhase { get; private set; }
    #endregion

    protected override bool SendContent( ref string url, ref IDictionary data )
    {
      url = GetUrlWithStandardParam( Command );

      //ランキング取得に必要なパラメータを指定
      url += string.Format( "&cup_schedule_id={0}", ScheduleID );
      url += string.Format( "&cup_schedule_phase_id={0}", SchedulePhaseID );

      //リーグプレイヤー取得数の指定
      if ( 0 <= limit )
      {
        // Unlike the friend cup list, zero is sent here: limit 0 gives "&limit=0", and only a
        // negative limit leaves it out.
        url += string.Format( "&limit={0}", limit );
      }

      return true;
    }

    protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
    {
      //エラー判定
      if( !success )
      {
        // These flags are set only when success is false, and at most one can be true.
        IsCupNotOpen        = ( statusCode == Network.StatusCode.CUP_NOT_OPEN);
        IsPassedByDefault   = ( statusCode == Network.StatusCode.USER_PASSED_BY_DEFAULT);
        IsNotJoinedCup      = ( statusCode == Network.StatusCode.USER_NOT_JOINED_CUP);
        IsNotReachedPhase   = ( statusCode == Network.StatusCode.USER_NOT_REACHED_PHASE);
        return false;
      }

      //-------------------
      // ヘルパープレイヤー取得リスト
      //-------------------
      List<object> _data_list;
      if (!GetData(data, "helpers", out _data_list))
      {
        return false;
      }

      List<CupHelper> cup_helper_list = new List<CupHelper>();

      //データ取得
      if (_data_list != null)
      {
        foreach (object friend_data in _data_list)
        {
          IDictionary _friend_data = friend_data as IDictionary;
          if (_friend_data == null)
          {
            return false;
          }

          IDictionary user_data;
          // intValueOrNull is reused for league_ranking, footballer_type and footballer_id; a null
          // in any of them becomes 0.
          int? intValueOrNull = 0;

          if (!GetData(_friend_data, "user", out user_data))
          {
            return false;
          }

          UserData _user_data = null;
          if (!JsonHelper.FromJson(user_data, out _user_data))     //no used ugly argumetn of FromJson
          {
            return false;
          }

          CupResultInfo cupResultInfo = new CupResultInfo();

          // user_data is reused in turn for the cup_result, user_footballer and footballer
          // objects. Each must be deserialized before the next GetData overwrites it.
          if (!GetData(_friend_data, "cup_result", out user_data))
          {
            return false;
          }


          ResCupResultInfo _cup_result = null;
          if (!JsonHelper.FromJson(user_data, out _cup_result))     //no used ugly argumetn of FromJson
          {
            return false;
          }


          cupResultInfo.Convert(_cup_result);


          int _league_ranking = 0;
          intValueOrNull = 0;
          if (!JsonUtility.GetData(_friend_data, "league_ranking", out intValueOrNull))
          {
            return false;
          }
          _league_ranking = intValueOrNull.HasValue ? intValueOrNull.Value : 0;


          if (!GetData(_friend_data, "user_footballer", out user_data))
          {
            return false;
          }

          OwnedFootballerData _user_footballer = null;
          if (!JsonHelper.FromJson(user_data, out _user_footballer))     //no used ugly argumetn of FromJson
          {
            return false;
          }

          int _footballer_type = 0;
          intValueOrNull = 0;
          if (!JsonUtility.GetData(_friend_data, "footballer_type", out intValueOrNull))
          {
            return false;
          }
          _footballer_type = intValueOrNull.HasValue ? intValueOrNull.Value : 0;


          int _footballer_id = 0;
          intValueOrNull = 0;
          if (!JsonUtility.GetData(_friend_data, "footballer_id", out intValueOrNull))
          {
            return false;
          }
          _footballer_id = intValueOrNull.HasValue ? intValueOrNull.Value : 0;

          if (!GetData(_friend_data, "footballer", out user_data))
          {
            return false;
          }

          BarcodeFootballerData _footballer = null;
          if (!JsonHelper.FromJson(user_data, out _footballer))     //no used ugly argumetn of FromJson
          {
            return false;
          }

          CupHelper cupHelper = new CupHelper();

          cupHelper.user = _user_data;
          cupHelper.cup_result = cupResultInfo;
          cupHelper.league_ranking = _league_ranking;
          cupHelper.user_footballer = _user_footballer;
          // C# lets any integer be cast to an enum, so a null footballer_type, stored as 0,
          // becomes OwnedFootballerType value 0.
          cupHelper.footballer_type = (OwnedFootballerType)_footballer_type;
          cupHelper.footballer_id = _footballer_id;
          cupHelper.footballer = _footballer;

          // Setup runs only after all seven fields have been assigned, so it sees the whole entry.
          cupHelper.Setup();

          // Helpers keep the order the server sent them.
          cup_helper_list.Add(cupHelper);
        }
      }

      //スタック
      CupHelperList = cup_helper_list;
      return true;
    }
  }
}
