/*
 * Sells one received box entry, named by its received ID, and returns the club money it earned
 * along with the updated user record. The constructor wraps the ID in InBoxSendData, and
 * SendContent serializes it as the POST body. CallbackNetworkContent reads "game_point" first and
 * then "user", and stops at the first one that is missing.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine.Assertions;

namespace Network
{
	/// <summary>
	/// アイテム売却メッセージ
	/// </summary>
	public class MessageSellUserBoxItem : Message 
	{
		/// <summary>
		/// アイテム売却メッセージ
		/// </summary>
		public MessageSellUserBoxItem( Callback callback , int receivedId ) : base ( Command.SellUserBoxItem , callback )
		{
			inBoxSendData = new InBoxSendData( receivedId );
		}

		/// <summary>
		/// 送信データ
		/// </summary>
		[Serializable]
		[JsonSerializable]
		public class InBoxSendData : DataBase.DataBasis
		{
			public readonly int id;

			public InBoxSendData( int id )
			{
				this.id = id;
			}
		};

		/// <summary>
		/// 送信データ
		/// </summary>
		private InBoxSendData inBoxSendData;

		/// <summary>
		/// InBox売却の獲得クラブマネー
		/// </summary>
		public int InBoxClubMoney { get; private set; }

		/// <summary>
		/// ユーザーデータ
		/// </summary>
		public UserData MyData { get; private set; }

		/// <summary>
		/// 送信
		/// </summary>
		protected override bool SendContent( ref string url , ref IDictionary data )
		{
			url = this.GetUrlWithStandardParam( this.Command );
			if( inBoxSendData != null )
			{
				data = JsonHelper.ToJson( inBoxSendData );
			}

			return true;
		}

		/// <summary>
		/// ネットワーク戻り値からこのメッセージに渡された情報の回収
		/// </summary>
		protected override bool CallbackNetworkContent( bool success , IDictionary data , StatusCode statusCode )
		{
			if( success == false )
			{
				return false;
			}
			int clubmoney;
			// The earned amount comes from the "game_point" key. If that key is missing, the whole
			// response counts as failed and the user data is not read.
			if(GetData( data , "game_point" , out clubmoney ) == false)
			{
				return false;
			}
			// InBoxClubMoney is set before the user object is parsed, so it can hold a value even
			// when the method returns false.
			InBoxClubMoney = clubmoney;
			UserData userData;
			if( JsonHelper.FromJson<UserData>( data , out userData , "user" ) == false )
			{
				return false;
			}
			MyData = userData;
			return true;
		}
	}
}
