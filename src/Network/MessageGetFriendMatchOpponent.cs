/*
 * Sends a user ID to Command.GetFriendMatchOpponents and keeps the response's "opponent" object as
 * OpponentData. Unlike the cup opponent message, it reads no record or user data and sets no error
 * flags.
 */
using System.Collections;

namespace Network
{
  public class MessageGetFriendMatchOpponent : Message
  {
    public MessageGetFriendMatchOpponent( int _user_id , Callback callback)
    : base(Command.GetFriendMatchOpponents, callback)
    {
      // Opponent stays null unless a successful response parses.
      Opponent = null;
      user_id = _user_id;
    }

    #region using member field
    /// <summary>ユーザーID</summary>
    public int user_id { get; private set; }
    /// <summary>対戦相手データリスト</summary>
    public OpponentData Opponent { get; private set; }
    #endregion

    protected override bool SendContent( ref string url, ref IDictionary data )
    {
      url  = GetUrlWithStandardParam( this.Command );
      url += string.Format( "&user_id={0}", user_id );
      return true;
    }

    protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
    {
      //エラー判定
      if( !success )
      {
        return false;
      }

      OpponentData opponent_data;
      if( !JsonHelper.FromJson( data, out opponent_data, "opponent" ) )
      {
        return false;
      }
      Opponent = opponent_data;

      return true;
    }
  }
}
