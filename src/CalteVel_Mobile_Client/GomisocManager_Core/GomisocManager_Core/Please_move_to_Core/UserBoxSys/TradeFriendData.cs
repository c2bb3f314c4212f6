/*
 * Holds one trade-partner entry: the partner's user data, the server trade status record and a
 * last-login string, plus a friend state that is set only through its property.
 */
using UnityEngine;
using Network;

/// <summary>
/// トレード入場者のデータ.
/// </summary>
public class TradeFriendData
{
	public enum STATE
	{
		NOT_TRADE = 0,
		NOW_TRADE,
		LOGIN_LIMIT__NOT_TRADE

	}

	[JsonSerializable]
	public class TradeStatus
	{
		public int		alive;
		public string	created_at;
	}


	private UserData	userData;
	private STATE		friendState;
	private string		lastLogin;
	private TradeStatus _tradeStatus;

	
	public			int			alive;
	
	public TradeFriendData(UserData _user, TradeStatus _state, string _login)
	{
		userData = _user;
		_tradeStatus = _state;
		lastLogin = _login;
		// alive is copied once from the status here, so replacing tradeStatus later leaves it
		// unchanged; the status passed in must not be null.
		alive = _tradeStatus.alive;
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
		get { return lastLogin;}
		set { lastLogin = value; }
	}
	public TradeStatus tradeStatus
	{
		get { return _tradeStatus; }
		set { _tradeStatus = value; }
	}
}
