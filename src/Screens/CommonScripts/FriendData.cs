/*
 * Holds one friend-list entry: a user's data, its relationship state, a last-login string and a
 * greeting flag, with properties over the private fields. The NPC constructor builds a fresh
 * UserData holding only the club's name, emblem and level.
 */
using System.Collections.Generic;
using Miladex.Bfb.Network;

public class FriendData
{
	public enum STATE
	{
		NONE				= 0,
		/// <summary>
		/// STATUS_NONE is an alias of NONE, so both equal 0 and the members after it count up from
		/// 1.
		/// </summary>
		STATUS_NONE			= NONE,
		STATUS_INITIAL,
		STATUS_INVITING,
		STATUS_INVITED,
		STATUS_FRIEND,
		STATUS_NPC,
		STATUS_CUP,
	}

	// コンストラクタ
	public FriendData(UserData _user, STATE _state, string _login = null, bool _isGreeting = false)
	{
		userData = _user;
		this.friendState = _state;
		lastLogin = _login;
		this.isGreeting = _isGreeting;
	}

	// コンストラクタ
	public FriendData(NpcClubData _npc, STATE _state, string _login = null, bool _isGreeting = false)
	{
		userData = new UserData();
		userData.club_name	= _npc.name;
		userData.emblem_id	= _npc.emblem_id;
		userData.level		= _npc.level;
		this.friendState	= _state;
		lastLogin			= _login;
		isGreeting			= _isGreeting;
	}
	
	private UserData userData;			// ユーザーデータ
	private STATE friendState;			// ユーザーステータス
	private string lastLogin;			// 最終ログイン
	public bool isGreeting;

	public Dictionary<int, LeagueMatchState> MacthState
	{
		get;
		set;  //プロパティ
	}

	public UserData UserData
	{
		get { return userData; }
		set { userData = value; }
	}

	public STATE FriendState
	{
		get { return friendState; }
		set { friendState = value; }
	}
	
	public string LastLogin
	{
		get { return lastLogin; }
		set { lastLogin = value; }
	}
}
