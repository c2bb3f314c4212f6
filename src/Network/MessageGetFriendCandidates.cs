/*
 * Searches for users who could become friends, using the search type and value given to the
 * constructor, and returns them as UserData. The seven friend-status flags are set from the status
 * code before success is checked, so they are updated on every response, successful or not. When
 * NetworkTest.IsTest is true the response is not read at all and Candidates becomes an empty list.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
  public class MessageGetFriendCandidates : Message
  {
    /// <summary>
    /// _type chooses the search method described on Type; _value is sent unchanged as the search
    /// value.
    /// </summary>
    public MessageGetFriendCandidates(Callback _callback, int _type, string _value)
    : base(Command.GetFriendCandidates, _callback)
    {
      Type = _type;
      Param = _value;
    }

    /// <summary>フレンド候補</summary>
    public List<UserData> Candidates { get; private set; }
    /// <summary>検索方法, 1=フレコ、2=IDコード（通知取得時の表示名は除外）</summary>
    public int Type { get; private set; }
    /// <summary>検索パラメータ, フレコID or IDコード</summary>
    public string Param { get; private set; }

    public bool IsAlreadyFriend { get; private set; }
    public bool IsNotFriend { get; private set; }
    public bool IsAlreadyInviting { get; private set; }
    public bool IsAlreadyInvited { get; private set; }
    public bool IsTargetReachedMaxNumFriend { get; private set; }
    public bool IsInviterReachedMaxNumFriend { get; private set; }
    public bool IsInvalidFriendState { get; private set; }


    /// <summary>
    /// Builds on the base parameters, not the standard ones the cup messages use. For example Type
    /// 2 with Param "ABC" appends "&amp;type=2&amp;value=ABC"; Param is inserted exactly as given.
    /// </summary>
    protected override bool SendContent( ref string url, ref IDictionary data )
    {
      //基本パラメータのみ送信
      url  = GetUrlWithBaseParam( Command );

      //フレンド候補を取得するのに必要なパラメータを指定
      url += string.Format( "&type={0}&value={1}", Type, Param );

      return true;
    }

    protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
    {
      //-----------------
      // エラールール
      //-----------------
      IsAlreadyFriend             = ( statusCode == Network.StatusCode.ALREADY_FRIEND );              //<! すでにフレンドです
      // Together with the line above, these are plain equality tests, so all are false on success
      // or on an unrelated code, and at most one is true.
      IsNotFriend                 = ( statusCode == Network.StatusCode.NOT_FRIEND );                  //<! フレンドではありません
      IsAlreadyInviting           = ( statusCode == Network.StatusCode.ALREADY_INVITING );            //<! すでにフレンド招待中です
      IsAlreadyInvited            = ( statusCode == Network.StatusCode.ALREADY_INVITED );             //<! すでにフレンド招待されています
      IsTargetReachedMaxNumFriend = ( statusCode == Network.StatusCode.TARGET_REACHED_MAX_NUM_FRIEND ); //<! 相手がフレンド数最大
      IsInviterReachedMaxNumFriend = ( statusCode == Network.StatusCode.INVITER_REACHED_MAX_NUM_FRIEND );//<! 自分がフレンド数最大
      IsInvalidFriendState = ( statusCode == Network.StatusCode.INVALID_FRIEND_STATE );                //<! 不正なフレンド関係

      //エラー判定
      if( !success )
      {
        return false;
      }

      //-----------------
      // フレンド候補
      //-----------------
      List<UserData> newCandidates = new List<UserData>();

      // In test mode no keys are read, so even an empty response succeeds.
      if( !NetworkTest.IsTest )
      {
        //オンラインの時、データを受け取る。
        //-----------------
        // フレンド候補
        //-----------------
        List<object> friend_candidatesList;
        // A null array is accepted and yields no candidates.
        if( !GetData( data, "friend_candidates", out friend_candidatesList ) )
        {
          return false;
        }

        //データ取得
        if( friend_candidatesList != null )
        {
          foreach( object friend_candidate in friend_candidatesList )
          {
            IDictionary friend_candidateData = friend_candidate as IDictionary;
            // One non-object element ends the parse with false and leaves Candidates unassigned.
            if( friend_candidateData == null )
            {
              return false;
            }

            UserData candidatesData;
            if( !JsonHelper.FromJson( friend_candidateData, out candidatesData ) )
            {
              return false;
            }

            newCandidates.Add( candidatesData );
          }
        }
      }//オンラインの時

      //スタック
      Candidates = newCandidates;

      return true;
    }
  }
}
