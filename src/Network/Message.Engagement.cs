/*
 * Defines request classes for engagement features: match transactions, friendship changes, trade
 * cancel, barcode checks and barcode footballers, payload, activity notices and application
 * status. Each derives from Message and follows the same two-step contract. SendContent fills the
 * URL from GetUrlWithStandardParam or GetUrlWithBaseParam, plus any query parameters, and may
 * build a body dictionary. CallbackNetworkContent reads the reply, copies fields into private-set
 * properties, and returns false when the call failed or a required key is missing. Status-code
 * flags are usually set before the success check so they stay readable after a failure, and
 * several handlers skip parsing when NetworkTest.IsTest is set.
 */
using System.Collections;
using System.Collections.Generic;
using Object = System.Object;
using Miladex.Bfb.Network;

namespace Network
{
	//------------------------------------------------------------------------------------------
	// トレード開始
	//------------------------------------------------------------------------------------------
	public class MessageBeginFriendMatchTransaction : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageBeginFriendMatchTransaction(Message.Callback callback)
			: base(Command.BeginFriendMatchTransaction, callback)
		{
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public string TransactionId { get; private set; }


		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// URLをセット
			url = GetUrlWithStandardParam(Command);

			// No body is assigned, so data keeps whatever the caller passed in; the request
			// carries only the standard URL parameters.
			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// A failed call returns before any parsing, leaving TransactionId at its previous
			// value, which is null for a fresh instance.
			if (!success)
			{
				return false;
			}

			string inTransactionId;
			// The reply must contain transaction_id; if it is absent the handler reports failure
			// and TransactionId is not touched.
			if(!GetData(data, "transaction_id", out inTransactionId)) {return false;}

			TransactionId = inTransactionId;

			return true;
		}
	}



	//------------------------------------------------------------------------------------------
	// リーグマッチ開始サーバートランザクション取得
	//------------------------------------------------------------------------------------------
	public class MessageBeginLeagueMatchTransaction : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageBeginLeagueMatchTransaction( Message.Callback callback ) : base( Command.BeginLeagueMatchTransaction, callback )
		{
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public string TransactionId { get; private set; }		// 取得したトランザクションID

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );

			// Same request shape as the friend-match transaction: standard URL parameters and no
			// body.
			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// On failure nothing is parsed and TransactionId keeps its previous value.
			if( !success )
			{
				return false;
			}

			string inTransactionId;
			// transaction_id is required; a reply without it counts as a failure even when success
			// was true.
			if( !GetData( data, "transaction_id", out inTransactionId ) ) { return false; }

			TransactionId = inTransactionId;

			return true;
		}

	}
	
	//------------------------------------------------------------------------------------------
	// レジェンドマッチ開始サーバートランザクション取得
	//------------------------------------------------------------------------------------------
	public class MessageBeginLegendMatchTransaction : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageBeginLegendMatchTransaction( Message.Callback callback ) : base( Command.BeginLegendMatchTransaction, callback )
		{
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public string TransactionId { get; private set; }		// 取得したトランザクションID

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );

			// Only the standard URL parameters are sent; data is left as passed in.
			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// The same parse rule as the other transaction requests: success first, then a
			// required transaction_id.
			if( !success )
			{
				return false;
			}

			string inTransactionId;
			if( !GetData( data, "transaction_id", out inTransactionId ) ) { return false; }

			TransactionId = inTransactionId;

			return true;
		}

	}

	//------------------------------------------------------------------------------------------
	// ナイトカップ開始サーバートランザクション取得
	//------------------------------------------------------------------------------------------
	public class MessageBeginNightCupMatchTransaction : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageBeginNightCupMatchTransaction( Message.Callback callback ) : base( Command.BeginNightCupMatchTransaction, callback )
		{
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public string TransactionId { get; private set; }		// 取得したトランザクションID

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );

			// The request has no body and no extra query parameters.
			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// TransactionId changes only when the call succeeded and transaction_id was found.
			if( !success )
			{
				return false;
			}

			string inTransactionId;
			if( !GetData( data, "transaction_id", out inTransactionId ) ) { return false; }

			TransactionId = inTransactionId;

			return true;
		}

	}

	//------------------------------------------------------------------------------------------
	// トレーニングマッチ開始サーバートランザクション取得
	//------------------------------------------------------------------------------------------
	public class MessageBeginTrainingMatchTransaction : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageBeginTrainingMatchTransaction( Message.Callback callback )
			: base( Command.BeginTrainingMatchTransaction, callback )
		{
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public string TransactionId { get; private set; }		// 取得したトランザクションID

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );

			// The training-match transaction request is built the same way, from the command's
			// standard URL alone.
			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// A failure or a missing transaction_id returns false before TransactionId is
			// assigned.
			if( !success )
			{
				return false;
			}

			string inTransactionId;
			if( !GetData( data, "transaction_id", out inTransactionId ) ) { return false; }

			TransactionId = inTransactionId;

			return true;
		}

	}

	//------------------------------------------------------------------------------------------
	// フレンド関係キャンセル
	//------------------------------------------------------------------------------------------
	public class MessageCancelFriendships : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageCancelFriendships( Message.Callback _callback, int _userid ) : base( Command.CancelFriendships, _callback )
		{
			// The target user id is fixed at construction and sent later as user_id in the body.
			UserId = _userid;
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public int UserId { get; private set; }					// 選ばれたID

		/// <summary>
		/// Each flag is true only when the reply's status code equals its matching StatusCode
		/// value, so at most one of them is true after a reply.
		/// </summary>
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend { get; private set; }
		public bool IsAlreadyInviting { get; private set; }
		public bool IsAlreadyInvited { get; private set; }
		public bool IsInconsistent { get; private set; }
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		public bool IsInvalidFriendState { get; private set; }

		public UserData MyData { get; private set; }			// 自分のユーザデータが返ってくるので格納しておく

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string _url, ref IDictionary _data )
		{
			// URLをセット
			_url = GetUrlWithBaseParam( Command );

			// データをセット
			_data = new Dictionary< string, Object >();
			// This call uses GetUrlWithBaseParam and replaces any incoming data with a new body
			// holding only user_id.
			_data.Add( "user_id", UserId );

			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// The flags are recomputed on every reply and set before the success check, so a
			// caller can tell why a failed cancellation was rejected.
			IsAlreadyFriend = ( statusCode == StatusCode.ALREADY_FRIEND );
			IsNotFriend = ( statusCode == StatusCode.NOT_FRIEND );
			IsAlreadyInviting = ( statusCode == StatusCode.ALREADY_INVITING );
			IsAlreadyInvited = ( statusCode == StatusCode.ALREADY_INVITED );
			IsInconsistent = ( statusCode == StatusCode.INCONSISTENT );
			IsTargetReachedMaxNumFriend = ( statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND );
			IsInviterReachedMaxNumFriend = ( statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND );
			IsInvalidFriendState = ( statusCode == StatusCode.INVALID_FRIEND_STATE );

			if( !success )
			{
				return false;
			}

			// In test mode no user data is read and MyData stays null. Otherwise the user object
			// is required, and if it is missing the whole reply fails.
			if( !NetworkTest.IsTest )
			{
				// 自分のデータを取得
				UserData tmpMyData;

				if( !JsonHelper.FromJson< UserData >( data, out tmpMyData, "user" ) )
				{
					return false;
				}

				MyData = tmpMyData;
			}

			return true;
		}

	}

	//==========================================================================================
	// メッセージクラス: トレード交換キャンセル
	//==========================================================================================
	public class MessageCancelTrade : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageCancelTrade( Message.Callback callback, int _trade_id )
			: base( Network.Command.CancelTrade, callback )
		{
			// trade_id is stored here and appended to the query string later; for example, 42
			// becomes &trade_id=42.
			trade_id = _trade_id;
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public StatusCode status_Code { get; private set; }
		public int trade_id { get; private set; }

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------
		#region メッセージ関連

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );
			url += string.Format( "&trade_id={0}", trade_id );

			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// The status code is kept whether or not the call succeeded, so the caller can inspect
			// it after a failure.
			status_Code = (StatusCode)statusCode;
			if( !success )
			{
				return false;
			}

			// A successful cancel has no fields to parse.
			return true;
		}

		#endregion

	}
	//==========================================================================================
	// メッセージクラス: BarcodeId検出
	//==========================================================================================
	public class MessageCheckBarcodeId : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageCheckBarcodeId( Message.Callback callback, string code, int nCheckDigit ) : base( Command.CheckBarcodeId, callback )
		{
			// Code and CheckDigit are only stored here; SendContent puts both into the query
			// string.
			Code = code;
			CheckDigit = nCheckDigit;
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public string Code { get; private set; }
		public int CheckDigit { get; private set; }

		/// <summary>
		/// IsExist, IsAward and Award_footballer_id are assigned together, and only after all three
		/// keys are read. A reply missing any one of them leaves all three at their previous
		/// values.
		/// </summary>
		public bool IsExist { get; private set; }
		public bool IsAward { get; private set; }
		public int Award_footballer_id { get; private set; }
		public bool IsInvalidBarcode { get; private set; }

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------
		#region メッセージ関連

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );

			url += string.Format( "&code={0}", Code );
			// For example, code 123 with CheckDigit 1 gives &code=123&is_check_digit=1, with the
			// digit sent as an integer.
			url += string.Format( "&is_check_digit={0}", CheckDigit );

			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode )
		{
			// IsInvalidBarcode is set before the success check so it is available when the call
			// fails.
			IsInvalidBarcode = ( statusCode == StatusCode.INVALID_BARCODE );

			if( !success )
			{
				return false;
			}

			bool isExist;
			if( !GetData( data, "exist", out isExist ) ) { return false; }

			bool isAward;
			if( !GetData( data, "award", out isAward ) ) { return false; }

			int award_footballer_id;
			// footballer_id is required even when award is false; without it the reply is
			// rejected.
			if( !GetData( data, "footballer_id", out award_footballer_id ) ) { return false; }

			IsExist = isExist;
			IsAward = isAward;
			Award_footballer_id = award_footballer_id;

			return true;
		}

		#endregion
	}

	//==========================================================================================
	// メッセージクラス: バーコード選手作成
	//==========================================================================================
	public class MessageCreateBarcodeFootballer : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageCreateBarcodeFootballer( Message.Callback callback, string barcode, bool award,
		                                       BarcodeFootballerData footballerData, Message.CallbackErrorDialog callbackErrorDialog = null)
			: base( Command.CreateBarcodeFootballer, callback, callbackErrorDialog )
		{
			// The barcode, the award flag and the optional footballer data are kept for
			// SendContent, where footballerData decides which body shape is sent.
			SendBarcode = barcode;
			SendAward = award;
			SendBarcodeFootballerData = footballerData;
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------

		/* リクエスト用 */

		public string SendBarcode { get; private set; }											// 送信したバーコード
		public bool SendAward { get; private set; }
		public BarcodeFootballerData SendBarcodeFootballerData { get; private set; }

		/* 同期用 */

		public bool IsCreated { get; private set; }		// 正常に作ったかどうか

		/// <summary>
		/// SameFootballerId is filled only on a same-barcode reply; otherwise it stays 0.
		/// </summary>
		public bool IsHasSameBarcodeFootballer { get; private set; }
		public long SameFootballerId { get; private set; }

		public bool IsNotEnoughGamePoint { get; private set; }
		public bool IsNotSupportedCharacter { get; private set; }
		public bool IsTooManyUserFootballers{ get; private set; }

		public UserData UserData { get; private set; }				// 差し変わる可能性のあるデータなのでとっておく
		public TeamData TeamData { get; private set; }
		public OwnedFootballerData OwnedFootballer { private set; get; }    // 作られた選手データ
		public BarcodeFootballerData BarcodeFootballer { private set; get; }    // 作られた選手の元となるバーコードデータ

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------
		#region メッセージ関連

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );

			// With footballer data the body is its JSON form; without it the body holds only code.
			// In both cases award is added afterwards, so it is always sent.
			if (SendBarcodeFootballerData != null)
			{
				data = JsonHelper.ToJson(SendBarcodeFootballerData, null);
			}
			else
			{
				data = new Dictionary< string, Object >();
				data.Add( "code", SendBarcode );
			}
			data.Add( "award", SendAward );

			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode  )
		{
			// All four status flags are computed before success is checked, so a rejected creation
			// still exposes its reason.
			IsHasSameBarcodeFootballer = ( statusCode == StatusCode.HAS_SAME_BARCODE_FOOTBALLER );

			// ゲームポイント不足
			IsNotEnoughGamePoint = ( statusCode == StatusCode.NOT_ENOUGH_GAME_POINT );

			//作成できるキャラ数を超えました。
			IsTooManyUserFootballers = ( statusCode == StatusCode.TOO_MANY_USER_FOOTBALLERS );

			// 名前に使えない文字が含まれているよ <- 絵文字の場合
			IsNotSupportedCharacter = ( statusCode == StatusCode.NOT_SUPPORTED_CHARACTER );

			// On a same-barcode reply the existing user_footballer_id is required. If it is
			// missing, the handler returns false before the success check runs.
			if( IsHasSameBarcodeFootballer )
			{
				// 同じバーコードで作成されている選手Idを取得
				long sameFootballerId;
				if( !JsonUtility.GetData< long >( data, "user_footballer_id", out sameFootballerId ) )
				{
					return false;
				}

				SameFootballerId = sameFootballerId;
			}

			if (!success)
			{
				return false;
			}

			// From here each property is assigned as soon as it parses. If a later key is missing,
			// the handler returns false with IsCreated and any earlier fields already updated.
			bool created;
			if( !GetData( data, "created", out created ) ) { return false; }

			IsCreated = created;

			UserData userData;
			// User and team data go through the static parsers on MessageGetUser and
			// MessageGetUserTeam, so they are read the same way as in those requests.
			if(!MessageGetUser.GetUserData(data, out userData))
			{
				return false;
			}
			this.UserData = userData;

			TeamData teamData;
			if(!MessageGetUserTeam.GetTeamData(data, out teamData))
			{
				return false;
			}
			this.TeamData = teamData;

			OwnedFootballerData ownedFootballer;
			// Both the created footballer and its source barcode data are required for success.
			if( !JsonHelper.FromJson< OwnedFootballerData >( data, out ownedFootballer, "user_footballer" ) )
			{
				return false;
			}
			OwnedFootballer = ownedFootballer;

			BarcodeFootballerData barcodeFootballer;
			if( !JsonHelper.FromJson< BarcodeFootballerData >( data, out barcodeFootballer, "barcode_footballer" ) )
			{
				return false;
			}
			BarcodeFootballer = barcodeFootballer;

			return true;
		}

		#endregion
	}
	//==========================================================================================
	// メッセージクラス : ペイロード
	//==========================================================================================
	public class MessageCreatePayload : Message
	{
		/// <summary>
		/// Holds the payload string from a reply; only the response handler writes it.
		/// </summary>
		private string m_strPayload;

		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageCreatePayload( Callback callback, CallbackErrorDialog callbackErrorDialog = null )
			: base(Network.Command.CreatePayload, callback, callbackErrorDialog)
		{
		}

		/// <summary>
		/// Returns null before any reply has been handled.
		/// </summary>
		public string getPayload()
		{
			return m_strPayload;
		}

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam(Command);

			return true;

		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data , StatusCode statusCode)
		{
			if( !success )
			{
				return false;
			}

			// The payload is read straight into the field, so no separate assignment follows.
			if( !GetData( data, "payload", out m_strPayload ) ) { return false; }

			return true;
		}
	}
	//==========================================================================================
	// メッセージクラス: フレンドリクエストなし
	//==========================================================================================
	public class MessageDeclineFriendshipProposals : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageDeclineFriendshipProposals( Message.Callback _callback, int _userid ) : base( Command.DeclineFriendshipProposals, _callback )
		{
			// The user whose proposal is declined is fixed at construction and sent as user_id.
			UserId = _userid;
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public int UserId { get; private set; }					// 選ばれたID

		/// <summary>
		/// Same flag set as MessageCancelFriendships but without IsInconsistent; each flag is true
		/// only for its own status code.
		/// </summary>
		public bool IsAlreadyFriend { get; private set; }
		public bool IsNotFriend { get; private set; }
		public bool IsAlreadyInviting { get; private set; }
		public bool IsAlreadyInvited { get; private set; }
		public bool IsTargetReachedMaxNumFriend { get; private set; }
		public bool IsInviterReachedMaxNumFriend { get; private set; }
		public bool IsInvalidFriendState { get; private set; }

		public UserData MyData { get; private set; }			// 自分のユーザデータが返ってくるので格納しておく

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string _url, ref IDictionary _data )
		{
			// URLをセット
			_url = GetUrlWithBaseParam( Command );

			// データをセット
			_data = new Dictionary< string, Object >();
			_data.Add( "user_id", UserId );

			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode  )
		{
			// Flags are set before the success check so a failed decline still reports its reason.
			IsAlreadyFriend = ( statusCode == StatusCode.ALREADY_FRIEND );
			IsNotFriend = ( statusCode == StatusCode.NOT_FRIEND );
			IsAlreadyInviting = ( statusCode == StatusCode.ALREADY_INVITING );
			IsAlreadyInvited = ( statusCode == StatusCode.ALREADY_INVITED );
			IsTargetReachedMaxNumFriend = ( statusCode == StatusCode.TARGET_REACHED_MAX_NUM_FRIEND );
			IsInviterReachedMaxNumFriend = ( statusCode == StatusCode.INVITER_REACHED_MAX_NUM_FRIEND );
			IsInvalidFriendState = ( statusCode == StatusCode.INVALID_FRIEND_STATE );

			if( !success )
			{
				return false;
			}

			// Test mode skips parsing and leaves MyData null; otherwise a missing user object
			// fails the reply.
			if( !NetworkTest.IsTest )
			{
				// 自分のデータを取得
				UserData tmpMyData;

				if( !JsonHelper.FromJson< UserData >( data, out tmpMyData, "user" ) )
				{
					return false;
				}

				MyData = tmpMyData;
			}

			return true;
		}

	}
	//==========================================================================================
	// メッセージクラス: 告知取得
	//==========================================================================================
	public class MessageGetActivity : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageGetActivity( Message.Callback callback ) : base( Network.Command.GetActivity, callback )
		{
			// Activities stays null until a reply succeeds, which separates not loaded from an
			// empty list.
			Activities = null;
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public List< ActivityData > Activities { get; private set; }		// アクティビティデータ

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------
		#region メッセージ関連

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );

			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data , StatusCode statusCode )
		{
			if( !success )
			{
				return false;
			}

			// A new list is built on each reply and published only at the end, so a failure midway
			// leaves Activities unchanged.
			List< ActivityData > activities = new List<ActivityData>();

			// In test mode nothing is read and Activities becomes an empty list.
			if( NetworkTest.IsTest )
			{

			}
			else
			{
				List< object > activity;
				// The activity key must exist, but a null value is accepted and gives an empty
				// list.
				if( !GetData( data, "activity", out activity ) ) { return false; }

				if( activity != null )
				{
					foreach( object ele in activity )
					{
						// Every element must be a JSON object that parses as ActivityData; one bad
						// element fails the whole reply.
						IDictionary dictionary = ele as IDictionary;

						if( dictionary == null )
						{
							return false;
						}

						ActivityData resultData;
						if( !JsonHelper.FromJson< ActivityData >( dictionary, out resultData, null ) )
						{
							return false;
						}

						activities.Add( resultData );
					}
				}
			}

			Activities = activities;

			return true;
		}

		#endregion

	}
	//==========================================================================================
	// メッセージクラス: アプリケーション状態取得
	//==========================================================================================
	public class MessageGetApplicationStatus : Message
	{
		/// <summary>
		/// Kind is the last member, so its value, 6, equals the number of members declared before
		/// it.
		/// </summary>
		public enum Result
		{
			Non = 0,
			
			Success,				// 成功

			ErrorVersion,			// バージョンエラー
			ErrorMaintenance,		// メンテナンス中
			ErrorServer,			// サーバーエラー
			ErrorNetwork,			// 通信エラー

			Kind,
		}

		//------------------------------------------------------------------------------------------
		// 受信データ
		//------------------------------------------------------------------------------------------
		[JsonSerializable]
		protected class ResponseData
		{
			/// <summary>
			/// The integer flag fields are turned into the boolean properties by testing for
			/// non-zero.
			/// </summary>
			public int newest_client_version;
			public string client_update_location;
			public int invitation_enable_flag;
			public int device_migration_dialog_enable_flag;
			public int server_based_time_flag;
			public int application_pending_flag;		// 保留中 0は保留中でない、それ以外は保留中
		}

		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageGetApplicationStatus( Message.Callback callback ) : base( Network.Command.GetApplicationStatus, callback )
		{
			// ResultCode starts at Non and changes only when a reply is handled.
			ResultCode = Result.Non;
		}
		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public Result ResultCode { get; private set; }											// 結果
		public int NewClientVersion { get; private set; }			// 最新のクライアントのバージョン
		public string UpdateLocation { get; private set; }			// アップデートするときのURL
		public bool IsEnableInvite { get; private set; }			// 招待を受理できるかどうか
		public bool IsOpenDialogNotFoundOwner { get; private set; }	// オーナー特定失敗時にダイアログを開くかどうか
		public bool IsServerBasedTime { get; private set; }			// サーバー基準時間采用かどうか
		public bool IsPending { get; private set; }		            // 保留中かどうか
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithBaseParam( Command );
			// client_edition is always the constant 2. The body carries uuid and cy_uuid read from
			// manager, and GetUrlWithBaseParam is used rather than the standard parameters.
			url += string.Format( "&client_edition={0}", 2 );

			data = new Dictionary< string, Object >();
			data.Add( "uuid", manager.Uiid );
			data.Add( "cy_uuid", manager.CyUuid );

			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary content , StatusCode statusCode)
		{
			if( !success )
			{
				// A failure is mapped to a Result: StatusCode.Non gives ErrorNetwork, MAINTAINANCE
				// gives ErrorMaintenance, and any other code gives ErrorServer. The handler
				// returns false in every case.
				switch( statusCode )
				{
					case StatusCode.Non:                // どちらでもないとき	
						
						ResultCode = Result.ErrorNetwork;
						break;
						
					case StatusCode.MAINTAINANCE:		// メンテナンスの場合
						
						ResultCode = Result.ErrorMaintenance;
						break;
						
					default:
						
						ResultCode = Result.ErrorServer;
						break;
				}

				return false;
			}
			
			ResponseData data;
			// A reply that does not parse as ResponseData is treated as a server error.
			if (!JsonHelper.FromJson<ResponseData>(content, out data))
			{
				ResultCode = Result.ErrorServer;
				return false ;
			}

			// The properties are filled before the version check, so on ErrorVersion the caller
			// still has NewClientVersion and UpdateLocation.
			NewClientVersion               = data.newest_client_version;							// 最新のクライアントのバージョン
			UpdateLocation                 = data.client_update_location;							// アップデートするときのURL
			IsEnableInvite                 = data.invitation_enable_flag != 0;						// 招待を受理できるかどうか
			IsOpenDialogNotFoundOwner      = data.device_migration_dialog_enable_flag != 0;			// オーナー特定失敗時にダイアログを開くかどうか
			IsServerBasedTime              = data.server_based_time_flag != 0 ;						// サーバー基準時間采用かどうか
			IsPending                      = data.application_pending_flag != 0;					// 保留中かどうか

			// Any difference counts, older or newer. With CLIENT_VERSION 5 and
			// newest_client_version 6, or 4, the result is ErrorVersion and the handler returns
			// false.
			if( NetworkDefine.CLIENT_VERSION != NewClientVersion )		// バージョンが異なっている時
			{
				ResultCode = Result.ErrorVersion;
				return false;
			}
			
			ResultCode = Result.Success;

			return true;
		}

	}
	//==========================================================================================
	// メッセージクラス: バーコードの選手データセット取得
	//==========================================================================================
	public class MessageGetBarcodeFootballers : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageGetBarcodeFootballers( Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null )
			: base( Command.GetBarcodeFootballers, callback, callbackErrorDialog )
		{
			// 全てのバーコードを対象とする
			var tmpOwnedFootballers = GameStateManager.OwnedFootballerData.Value;
			// The parameterless form scans the owned footballers once, at construction, and keeps
			// the footballer_id of each Barcode-type entry. Later changes to the owned set do not
			// affect this request.
			var tmpBarcodes = new List<int>();

			foreach( var ownedFootballerData in tmpOwnedFootballers.Values )
			{
				if( ownedFootballerData.footballer_type == OwnedFootballerType.Barcode )
				{
					tmpBarcodes.Add( ownedFootballerData.footballer_id );
				}
			}

			TargetFootballersId = tmpBarcodes.ToArray();
		}

		public MessageGetBarcodeFootballers( Message.Callback callback, int[] targetFootballersId, Message.CallbackErrorDialog callbackErrorDialog = null)
			: base( Command.GetBarcodeFootballers, callback, callbackErrorDialog )
		{
			// The caller's array is stored by reference; null means no ids parameter is sent.
			TargetFootballersId = targetFootballersId;
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public int[] TargetFootballersId { get; private set; }					// バーコードID配列
		public Dictionary< int, BarcodeFootballerData > BarcodeFootballers { get; private set; }	// バーコード選手の辞書

		//------------------------------------------------------------------------------------------
		// メッセージ関連
		//------------------------------------------------------------------------------------------
		#region メッセージ関連

		//------------------------------------------------------------------------------------------
		// 内容の送信
		//------------------------------------------------------------------------------------------
		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );

			// Ids are joined with commas after &ids=; for example, {12, 7, 30} gives &ids=12,7,30.
			// An empty array sends &ids= with no values.
			if (TargetFootballersId != null)
			{
				url += string.Format("&ids=");
				for (int i = 0; i < TargetFootballersId.Length; ++i)
				{
					if (0 < i)
					{
						url += ',';
					}
					url += TargetFootballersId[i];
				}
			}

			return true;
		}

		//------------------------------------------------------------------------------------------
		// 内容の受信確認
		//------------------------------------------------------------------------------------------
		protected override bool CallbackNetworkContent( bool success, IDictionary data , StatusCode statusCode )
		{
			if( !success )
			{
				return false;
			}

			// Test mode produces an empty dictionary without reading the reply.
			if( !NetworkTest.IsTest )
			{
				IDictionary barcodeFootballers;
				// barcode_footballers is a JSON object with string keys, and each entry is parsed
				// by looking up its own key in that object.
				if( !GetData( data, "barcode_footballers", out barcodeFootballers ) ) { return false; }

				var tmpBarcodeFootballers = new Dictionary< int, BarcodeFootballerData >();
				if( barcodeFootballers != null )
				{
					foreach( DictionaryEntry pair in barcodeFootballers )
					{
						string idStr = (string)pair.Key;

						BarcodeFootballerData tmpBarcodeFootballer;
						if( !JsonHelper.FromJson< BarcodeFootballerData >( barcodeFootballers, out tmpBarcodeFootballer, idStr ) )
						{
							return false;
						}

						// Entries are indexed by the parsed id field, not by the key string. Two
						// entries with the same id make Dictionary.Add throw.
						tmpBarcodeFootballers.Add( tmpBarcodeFootballer.id, tmpBarcodeFootballer );
					}
				}

				// The dictionary is published only after every entry parses, so a failure leaves
				// BarcodeFootballers at its previous value.
				BarcodeFootballers = tmpBarcodeFootballers;
			}
			else
			{
				BarcodeFootballers = new Dictionary< int, BarcodeFootballerData >();
			}

			return true;
		}

		#endregion
	}
}
