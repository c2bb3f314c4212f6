/*
 * Uses one item by ID and reads back the updated user record. The constructor wraps the ID in
 * ItemSendData, and SendContent serializes it as the POST body. CallbackNetworkContent passes the
 * response to the static GetUserData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Assertions;

namespace Network
{
	/// <summary>
	/// アイテム使用メッセージ
	/// </summary>
	public class MessageUseItem : Message 
	{
		/// <summary>
		/// アイテム使用メッセージ
		/// </summary>
		public MessageUseItem( Callback callback , int itemId ) : base( Command.UseItem , callback )
		{
			itemSendData = new ItemSendData( itemId );
		}

		/// <summary>
		/// ユーザーデータ
		/// </summary>
		public UserData UserData { get; private set; }

		/// <summary>
		/// 送信データ
		/// </summary>
		[Serializable]
		[JsonSerializable]
		public class ItemSendData : DataBase.DataBasis
		{
			public readonly int item_id;

			public ItemSendData( int itemId )
			{
				item_id = itemId;
			}
		};

		/// <summary>
		/// 送信データ
		/// </summary>
		private ItemSendData itemSendData;


		/// <summary>
		/// 送信
		/// </summary>
		protected override bool SendContent( ref string url , ref IDictionary data )
		{
			url = this.GetUrlWithStandardParam( this.Command );
			if( itemSendData != null )
			{
				data = JsonHelper.ToJson( itemSendData );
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

			UserData userData;
			if( GetUserData( data , out userData ) == false )
			{
				return false;
			}

			// UserData is assigned only after parsing succeeds, so it stays null after a failed
			// call.
			this.UserData = userData;

			return true;
		}

		/// <summary>
		/// Parses the "user" object from a response. In test mode it returns a UserData from
		/// SetTest without reading data, so it succeeds even when data is null.
		/// </summary>
		public static bool GetUserData( IDictionary data , out UserData user )
		{
			if( NetworkTest.IsTest == false )
			{
				if( JsonHelper.FromJson<UserData>( data , out user , "user" ) == false )
				{
					return false;
				}
			}
			else
			{
				user = new UserData().SetTest();
			}

			return true;
		}
	}
}
