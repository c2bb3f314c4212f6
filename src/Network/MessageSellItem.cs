/*
 * Builds a sell request for one item or footballer, named by a type and an ID, and reads back the
 * updated user record. The constructor packs both values into an ItemSendData, and SendContent
 * serializes it as the POST body. On the response, CallbackNetworkContent either records whether
 * the server refused the sale or parses the "user" object into MyData.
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
	public class MessageSellItem : Message 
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
		}

		/// <summary>
		/// アイテム売却メッセージ
		/// </summary>
		public MessageSellItem( Callback callback , ItemType type , int itemId ) : base ( Command.SellItem , callback )
		{
			// The send data is set only here, so SendContent always has a body to serialize.
			itemSendData = new ItemSendData( type , itemId );
		}

		/// <summary>
		/// 売却できない
		/// </summary>
		public bool IsCannotSell { get; private set; }

		/// <summary>
		/// 送信データ
		/// </summary>
		[Serializable]

		[JsonSerializable]
		public class ItemSendData : DataBase.DataBasis
		{
			public readonly ItemType item_type;
			public readonly int item_id;

			public ItemSendData( ItemType type , int itemId )
			{
				this.item_type = type;
				this.item_id = itemId;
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
				// IsCannotSell is assigned only on failure; after a successful response it keeps
				// its default of false.
				IsCannotSell = (statusCode == StatusCode.ITEM_CANNOT_SELL);
				return false;
			}
			UserData userData;
			if( JsonHelper.FromJson<UserData>( data , out userData , "user" ) == false )
			{
				return false;
			}
			// MyData stays null unless the call succeeded and the "user" object parsed.
			MyData = userData;
			return true;
		}

		/// <summary>
		/// ユーザデータ
		/// </summary>
		public UserData MyData { get; private set; }
	}
}
