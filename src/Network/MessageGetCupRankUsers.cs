/*
 * Fetches the cup ranking for one schedule and phase number and turns each entry into a
 * CupRankingInfo. Each element of "ranking" must be an object holding a "user" object, a
 * "cup_result" object, integer "phase_ranking" and "league_ranking" values and a nullable
 * "friend_status". If any element fails one of these reads, the callback returns false and
 * RankingList is left unassigned. A null "ranking" array gives an empty list, not a failure.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
  public class MessageGetCupRankUsers : Message
  {
    public MessageGetCupRankUsers(int schedule_id, int phase_number, Callback callback, CallbackErrorDialog callbackErrorDialog = null)
    : base(Command.GetCupRankUsers, callback, callbackErrorDialog)
    {
      ScheduleID = schedule_id;
      SchedulePhaseNumber = phase_number;
    }

    #region using member fieled
    /// <summary>開催コードID</summary>
    public int ScheduleID { get; private set; }
    /// <summary>フェイズ番号</summary>
    public int SchedulePhaseNumber { get; private set; }

    /// <summary>ランキング情報</summary>
    public List<CupRankingInfo> RankingList { get; private set; }
    #endregion

    protected override bool SendContent( ref string url, ref IDictionary data )
    {
      url = GetUrlWithStandardParam( Command );

      //ランキング取得に必要なパラメータを指定
      url += string.Format( "&cup_schedule_id={0}", ScheduleID );
      // Sends a phase number, whereas the opponent and helper messages send a phase ID.
      url += string.Format( "&cup_schedule_phase_number={0}", SchedulePhaseNumber );

      return true;
    }

    protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
    {
      //エラー判定
      if( !success )
      {
        return false;
      }

      //-------------------
      // ランキング情報取得
      //-------------------
      List<object> rank_list;
      // If this succeeds with a null array, the loop below is skipped and RankingList becomes an
      // empty list.
      if( !GetData( data, "ranking", out rank_list ) )
      {
        return false;
      }

      //ランキング情報用配列の準備
      List<CupRankingInfo> data_list = new List<CupRankingInfo>();

      //ランキングデータ配列が存在するなら
      if( rank_list != null )
      {
        int  data_int;

        //ランキング
        foreach( object rank_data in rank_list )
        {
          IDictionary rankData = rank_data as IDictionary;

          if( rankData == null )
          {
            return false;
          }

          //ランキングユーザデータを取得
          IDictionary user_data;
          if( !GetData( rankData, "user", out user_data ) )
          {
            return false;
          }
          UserData _user_data = null;
          if( !JsonHelper.FromJson( user_data, out _user_data ) )     //no used ugly argumetn of FromJson
          {
            return false;
          }

          // The user_data variable is reused here to hold the cup_result object.
          if (!GetData(rankData, "cup_result", out user_data))
          {
            return false;
          }

          ResCupResultInfo _cupResult;
          // A new CupResultInfo is made for each entry, so no two ranking entries share one result
          // object.
          CupResultInfo cupResultInfo = new CupResultInfo();

          if (!JsonHelper.FromJson(user_data, out _cupResult))     //no used ugly argumetn of FromJson
          {
            return false;
          }

          cupResultInfo.Convert(_cupResult);


          if( !GetData(rankData, "phase_ranking", out data_int ) )
          {
            return false;
          }
          int _phase_ranking = data_int;

          if (!GetData(rankData, "league_ranking", out data_int))
          {
            return false;
          }
          int _league_ranking = data_int;

          //ランキングユーザデータを取得
          int? intValueOrNull = 0;
          if( !JsonUtility.GetData( rankData, "friend_status", out intValueOrNull ) )
          {
            return false;
          }

          // A null friend_status is stored as 0.
          int _friend_status = intValueOrNull.HasValue ? intValueOrNull.Value : 0;

          // Entries are kept in the order the server sent them.
          data_list.Add(new CupRankingInfo(_user_data , cupResultInfo , _phase_ranking , _league_ranking , _friend_status ));
        }
      }

      //スタック
      RankingList = data_list;
      return true;
    }
  }
}
