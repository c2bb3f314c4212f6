/*
 * Sends a gift of an item or footballer to another user and reads back the resulting user record.
 * The constructor stores the recipient ID, the object ID and its kind. ItemSendData stores the
 * kind as the string returned by GetLabel rather than as the enum number. CallbackNetworkContent
 * keeps the raw status code for callers and hands user parsing to MessageGetUser.GetUserData.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Assertions;

namespace Network
{
	/// <summary>
	/// ギフト送信メッセージ
	/// </summary>
	public class MessageSendGift : Message 
	{
		/// <summary>アイテムデータの種類</summary>
		public enum ItemType
		{
			/// <summary>無し</summary>
			[Label("none")] NONE,
		
			/// <summary>アイテム</summary>
			[Label("item")] ITEM,
		
			/// <summary>PC選手</summary>
			[Label("pc_footballer")] PC_FOOTBALLER,

			/// <summary>バーコード選手</summary>
			[Label("barcode_footballer")] BC_FOOTBALLER,

			/// <summary>InBox IBC選手</summary>
			[Label("p_pc_footballer")] INBOX_PC_FOOTBALLER,

			/// <summary>InBox 即時選手</summary>
			[Label("p_barcode_footballer")] INBOX_BC_FOOTBALLER,
		}

		/// <summary>
		/// ギフト送信メッセージ
		/// </summary>
		public MessageSendGift( Callback callback , int userId , int id , ItemType type )
			: base( Command.SendGift , callback )
		{
			itemSendData = new ItemSendData( userId , id , type );
		}

		/// <summary>
		/// ユーザーデータ
		/// </summary>
		public UserData UserData { get; private set; }

		/// <summary>
		/// 結果ステータス
		/// </summary>
		public StatusCode StatusCode { get; private set; }

		/// <summary>
		/// 送信データ
		/// </summary>
		[Serializable]
		[JsonSerializable]
		public class ItemSendData : DataBase.DataBasis
		{
			public readonly int to_user_id;
			public readonly int id;
			public readonly string type;

			public ItemSendData( int userId , int id , ItemType type )
			{
				to_user_id = userId;
				this.id = id;
				// The type field is a string, so the value sent is whatever GetLabel returns for
				// the enum, not its ordinal.
				this.type = type.GetLabel();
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
			// The status code is stored before the success check, so callers can see why a failed
			// gift was rejected.
			this.StatusCode = statusCode;

			if( success == false )
			{
				return false;
			}

			UserData userData;
			if( MessageGetUser.GetUserData( data , out userData ) == false )
			{
				return false;
			}

			// UserData is assigned only after parsing succeeds, so it stays null on any failed
			// response.
			this.UserData = userData;
			return true;
		}
	}
}
