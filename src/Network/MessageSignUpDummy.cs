/*
 * Registers a user through the SignUpDummy command. It sends the same device and user fields as a
 * normal sign-up, plus a fixed "client_edition" value. The response supplies the session ID, user
 * ID and domain ID from its top level. Unlike MessageSignUp, no "user" object is read, so no user
 * record is kept.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// サインアップメッセージ
	/// </summary>
	public class MessageSignUpDummy : Message 
	{
		/// <summary>
		/// サインアップメッセージ
		/// </summary>
		public MessageSignUpDummy( Callback callback , UserData userData ) : base( Command.SignUpDummy , callback ) 
		{
			this.UserData = userData;
		}

		/// <summary>
		/// ユーザデータを取得します
		/// </summary>
		public UserData UserData { get; private set; }

		/// <summary>
		/// ユーザ名が存在
		/// </summary>
		public bool IsUserAlreadyExists { get; private set; }
		/// <summary>
		/// ユーザ名に規約外文字列
		/// </summary>
		public bool IsNotSupportedCharacter { get; private set; }
		/// <summary>
		/// 登録上限が存在
		/// </summary>
		public bool IsUsedOutDeviceToken { get; private set; }

		/// <summary>
		/// セッションIDを取得します
		/// </summary>
		public string SessionId { get; private set; }

		/// <summary>
		/// ユーザIDを取得します
		/// </summary>
		public int UserId { get; private set; }

		/// <summary>
		/// ドメインID
		/// </summary>
		public int DomainId { get; private set; } 

		/// <summary>
		/// 送信
		/// </summary>
		protected override bool SendContent( ref string url , ref IDictionary data )
		{
			url = this.GetUrlWithStandardParam( this.Command );

			// POST内容を書き換え
			var postData = new Dictionary<string,object>();


			postData.Add( "uuid" , this.manager.Uiid );
			postData.Add( "cy_uuid" , this.manager.CyUuid );
			postData.Add( "device_model" , GameStateManager.GetDeviceModel() );
			postData.Add( "device_token" , Utility.GetDeviceToken() );
			// client_edition is a constant 2, and MessageSignUp does not send this field.
			postData.Add ( "client_edition", 2 );
			JsonHelper.ToJson( this.UserData , postData );
			data = postData;

			return true;
		}

		/// <summary>
		/// ネットワーク戻り値からこのメッセージに渡された情報の回収
		/// </summary>
		protected override bool CallbackNetworkContent( bool success , IDictionary data , StatusCode statusCode )
		{
			// The refusal flags come from the status code alone and are set before the success
			// check, so they are meaningful on failed responses.
			this.IsUserAlreadyExists = (statusCode == StatusCode.USER_ALREADY_EXISTS);
			this.IsNotSupportedCharacter = (statusCode == StatusCode.NOT_SUPPORTED_CHARACTER);
			this.IsUsedOutDeviceToken = (statusCode == StatusCode.SAME_DEVICE_TOKEN_LIMIT);
			if( success == false )
			{
				return false;
			}

			LoginData loginData;
			if( JsonHelper.FromJson<LoginData>( data , out loginData , null ) == false )
			{
				return false;
			}

			this.SessionId = loginData.session_id;
			this.UserId = loginData.user_id;
			// DomainId comes from the same top-level LoginData as the session and user IDs, and it
			// is set only when that parse succeeds.
			this.DomainId = loginData.domain_id;

			return true;
		}
	}
}
