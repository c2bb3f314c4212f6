/*
 * Loads the caller's friend data: current friends, the inviting and invited lists, and, when
 * filtering, the "initial" list, plus the caller's own record. The filter settings from the
 * constructor decide whether SendContent adds filter parameters and whether CallbackNetworkContent
 * requires "initial". Four protected helpers share one pattern. Each reads an array, requires
 * every element to be an object with a "user" object and an integer "is_greeting", and appends a
 * FriendData with a fixed state to the list passed in. The callback assigns the list properties
 * only after every read has succeeded.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
  public class MessageGetFriendships : Message
  {
    /// <summary>
    /// Unfiltered form: filter_type 0 sends no filter parameters and does not read "initial".
    /// </summary>
    public MessageGetFriendships(Callback _callback)
    : base(Command.GetFriendships, _callback)
    {
      filter_type = 0;
      filter_value = string.Empty;
    }

    /// <summary>
    /// Only _filter_type 1 turns filtering on; any other value is stored but behaves like the
    /// unfiltered constructor.
    /// </summary>
    public MessageGetFriendships( Callback _callback, int _filter_type, string _filter_value)
    : base( Command.GetFriendships, _callback )
    {
      filter_type = _filter_type;
      filter_value = _filter_value;
    }

    #region using member fieled
    /// <summary>フレンドリスト</summary>
    public List<FriendData> Friends { get; private set; }
    /// <summary>申請中フレンドリスト</summary>
    public List<FriendData> Inviting { get; private set; }
    /// <summary>申請されているフレンドリスト</summary>
    public List<FriendData> Invited { get; private set; }
    /// <summary>全ユーザーリスト</summary>
    public List<FriendData> Initial { get; private set; }


    /// <summary>エラールール：すでにフレンドです</summary>
    public bool IsAlreadyFriend { get; private set; }
    /// <summary>エラールール：フレンドではありません</summary>
    public bool IsNotFriend { get; private set; }
    /// <summary>エラールール：すでにフレンド招待中です</summary>
    public bool IsAlreadyInviting { get; private set; }
    /// <summary>エラールール：すでにフレンド招待されています</summary>
    public bool IsAlreadyInvited { get; private set; }
    /// <summary>エラールール：相手がフレンド数最大</summary>
    public bool IsTargetReachedMaxNumFriend { get; private set; }
    /// <summary>エラールール：自分がフレンド数最大</summary>
    public bool IsInviterReachedMaxNumFriend { get; private set; }
    /// <summary>エラールール：不正なフレンド関係</summary>
    public bool IsInvalidFriendState { get; private set; }

    /// <summary>ユーザー自身のデータ</summary>
    public UserData MyData { get; private set; }

    /// <summary>絞込み条件: 1=絞込み検索を行う</summary>
    public int filter_type { get; private set; }
    /// <summary>絞込み条件の文字列, filter_type==1の時のみ使用</summary>
    public string filter_value { get; private set; }

    #endregion


    protected override bool SendContent(ref string url, ref IDictionary data)
    {
      url  = GetUrlWithBaseParam(this.Command);

      // For example filter_type 1 with filter_value "tan" appends
      // "&filter_type=1&filter_value=tan"; the value is inserted as given.
      if (filter_type == 1) 
      {
        url += string.Format("&filter_type={0}", filter_type);
        url += string.Format("&filter_value={0}", filter_value);
      }

      return true;
    }

    /// <summary>
    /// The seven flags are recomputed on every call, before success is checked, so an error
    /// response still sets its matching flag.
    /// </summary>
    protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
    {
      //-----------------
      // エラールール
      //-----------------
      IsAlreadyFriend             = ( statusCode == Network.StatusCode.ALREADY_FRIEND );              //<! すでにフレンドです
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


      
      // The helpers fill these new lists, and the lists are published only at the end. A failure
      // partway leaves Friends, Inviting, Invited and Initial unassigned.
      List<FriendData>  newFriends  = new List<FriendData>();
      List<FriendData>  newInviting = new List<FriendData>();
      List<FriendData>  newInvited  = new List<FriendData>();
      List<FriendData>  newInitial = new List<FriendData>();

      // In test mode all four lists are published empty and MyData is not touched.
      if ( !NetworkTest.IsTest )//オンラインの時
      {
        if( !GetFriends( data, newFriends ) )
        {
          return false;
        }

        if (!GetInviting(data, newInviting))
        {
          return false;
        }

        if (!GetInvited(data, newInvited))
        {
          return false;
        }

        // Because of short-circuit evaluation, "initial" is read, and its absence can fail the
        // parse, only when filtering was requested.
        if (filter_type == 1 && !GetInitial(data, newInitial))
        {
          return false;
        }

        //-------------
        // ユーザー自身
        //-------------
        UserData my_data;
        // The caller's own record comes from the top-level "user" object, not from any list entry.
        if (!JsonHelper.FromJson(data, out my_data, "user"))     //no used ugly argumetn of FromJson
        {
          return false;
        }
        MyData = my_data;

      }//オンラインの時


      //スタック
      Friends   = newFriends;
      Inviting  = newInviting;
      Invited   = newInvited;
      Initial  = newInitial;

      return true;
    }



    #region use member funcitons
    /// <summary>フレンド情報取得</summary>
    protected bool GetFriends( IDictionary _data , List<FriendData> _list )
    {
      //フレンド一覧取得
      List<object> _datalist;
      // Entries are appended to the list the caller passes in. If a later element fails, the
      // entries already added stay in _list, and the callback returns false without publishing it.
      // A null array adds nothing and returns true.
      if( !GetData( _data, "friends", out _datalist ) )
      {
        return false;
      }


      //データ取得
      if( _datalist != null)
      {
        foreach( object friend_data in _datalist )
        {
          IDictionary _friendData = friend_data as IDictionary;
          if( _friendData == null )
          {
            return false;
          }

          IDictionary user_data;
          UserData _user_data = null;
          string created_at   = null;

          if( !GetData( _friendData, "user", out user_data ) )
          {
            return false;
          }

          if( !JsonHelper.FromJson( user_data, out _user_data ) )     //no used ugly argumetn of FromJson
          {
            return false;
          }

          // The "time" string is passed to FriendData as its creation-time argument.
          if (!GetData(_friendData, "time", out created_at))
          {
            return false;
          }

          int is_greeting = 0;

          if (!GetData(_friendData, "is_greeting", out is_greeting))
          {
            return false;
          }
          // is_greeting becomes a bool by comparison with zero: 0 gives false, and 1 or 2 give
          // true.
          FriendData _friend_data = new FriendData(_user_data, FriendData.STATE.STATUS_FRIEND, created_at, is_greeting != 0);
          _list.Add(_friend_data );
        }
      }

      return true;
    }


    /// <summary>申請中フレンド情報取得</summary>
    /// <param name="_data"></param>
    /// <param name="_list"></param>
    /// <returns></returns>
    protected bool GetInviting(IDictionary _data, List<FriendData> _list)
    {
      //申請中一覧取得
      List<object> _datalist;
      // Same steps as GetFriends, reading "inviting" and tagging each entry STATUS_INVITING.
      if (!GetData(_data, "inviting", out _datalist))
      {
        return false;
      }


      //データ取得
      if (_datalist != null)
      {
        foreach (object friend_data in _datalist)
        {
          IDictionary _friendData = friend_data as IDictionary;
          if (_friendData == null)
          {
            return false;
          }

          IDictionary user_data;
          UserData _user_data = null;
          string created_at   = null;

          if (!GetData(_friendData, "user", out user_data))
          {
            return false;
          }

          if (!JsonHelper.FromJson(user_data, out _user_data))     //no used ugly argumetn of FromJson
          {
            return false;
          }

          if (!GetData(_friendData, "time", out created_at))
          {
            return false;
          }

          int is_greeting = 0;

          if (!GetData(_friendData, "is_greeting", out is_greeting))
          {
            return false;
          }

          FriendData _friend_data = new FriendData(_user_data, FriendData.STATE.STATUS_INVITING, created_at, is_greeting != 0);
          _list.Add(_friend_data);
        }
      }

      return true;
    }


    /// <summary>申請されているフレンド情報取得</summary>
    protected bool GetInvited(IDictionary _data, List<FriendData> _list)
    {
      //被申請一覧取得
      List<object> _datalist;
      // Same steps again, reading "invited" and tagging each entry STATUS_INVITED.
      if (!GetData(_data, "invited", out _datalist))
      {
        return false;
      }


      //データ取得
      if (_datalist != null)
      {
        foreach (object friend_data in _datalist)
        {
          IDictionary _friendData = friend_data as IDictionary;
          if (_friendData == null)
          {
            return false;
          }

          IDictionary user_data;
          UserData _user_data = null;
          string created_at   = null;

          if (!GetData(_friendData, "user", out user_data))
          {
            return false;
          }

          if (!JsonHelper.FromJson(user_data, out _user_data))     //no used ugly argumetn of FromJson
          {
            return false;
          }

          if (!GetData(_friendData, "time", out created_at))
          {
            return false;
          }

          int is_greeting = 0;

          if (!GetData(_friendData, "is_greeting", out is_greeting))
          {
            return false;
          }

          FriendData _friend_data = new FriendData(_user_data, FriendData.STATE.STATUS_INVITED, created_at, is_greeting != 0);
          _list.Add(_friend_data);
        }
      }

      return true;
    }

    /// <summary>全フレンド候補ユーザー情報取得</summary>
    protected bool GetInitial(IDictionary _data, List<FriendData> _list )
    {
      //キー存在確認
      if (!IsKeyData(_data, "initial"))
      {
        return false;
      }

      //候補一覧取得
      List<object> _datalist;
      // The presence check above means a response without "initial" fails the filtered request
      // before this read is attempted.
      if (!GetData(_data, "initial", out _datalist))
      {
        return false;
      }


      //データ取得
      if (_datalist != null)
      {
        foreach (object friend_data in _datalist)
        {
          IDictionary _friendData = friend_data as IDictionary;
          if (_friendData == null)
          {
            return false;
          }

          IDictionary user_data;
          UserData _user_data = null;
          string created_at = null;

          if (!GetData(_friendData, "user", out user_data))
          {
            return false;
          }

          if (!JsonHelper.FromJson(user_data, out _user_data))     //no used ugly argumetn of FromJson
          {
            return false;
          }

          // Entries in "initial" have no "time" read, so created_at is set to an empty string.
          created_at = string.Empty;
          int is_greeting = 0;
          if (!GetData(_friendData, "is_greeting", out is_greeting))
          {
            return false;
          }
          // Tagged STATUS_INITIAL so these entries can be told apart from real friendship states.
          FriendData _friend_data = new FriendData(_user_data, FriendData.STATE.STATUS_INITIAL, created_at, is_greeting != 0);
          _list.Add(_friend_data);
        }
      }

      return true;
    }

    #endregion
  }
}
