/*
 * Fetches a page of league-cup support-character candidates along with a total count. The
 * constructor stores the paging values, and SendContent adds them to the query only when Limit is
 * positive. The response handler reads friend_helpers into one CupHelperCandidateData per node,
 * each built from the user, user_footballer, footballer_type, footballer_id and footballer fields.
 * Any missing or unparsable field aborts the whole reply.
 */
using System.Collections;
using System.Collections.Generic;
using Object = System.Object;
using Network;

namespace Network
{
	//==========================================================================================
	// メッセージクラス: リーグカップサポートキャラクター候補一覧取得
	//==========================================================================================
	public class MessageGetCupHelperCandidates : Message
	{
		//------------------------------------------------------------------------------------------
		// 受信データ
		//------------------------------------------------------------------------------------------
		[JsonSerializable]
		public class CupHelperCandidateData
		{
			/// <summary>
			/// A plain holder that the response handler fills field by field rather than
			/// deserializing as a whole.
			/// </summary>
			public UserData user;
			public OwnedFootballerData user_footballer;
			public OwnedFootballerType footballer_type;
			public int footballer_id;
			public BarcodeFootballerData footballer;
		}

		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageGetCupHelperCandidates( Message.Callback callback, int limit = 0, int offset = 0, Message.CallbackErrorDialog callbackErrorDialog = null ) : base( Network.Command.GetCupHelperCandidates, callback, callbackErrorDialog )
		{
			// A Limit of 0, the default, means no paging parameters are sent, and Offset is then
			// ignored.
			Limit = limit;
			Offset = offset;
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public int Limit { get; private set; }
		public int Offset { get; private set; }
		/// <summary>
		/// TotalCount comes from total_count and is read after the list.
		/// </summary>
		public int TotalCount { get; private set; }

		public List<CupHelperCandidateData> CupHelperList { get; private set; }			// カップサポート選手データ群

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

			if (Limit > 0)
			{
				// With Limit 20 and Offset 40 this appends &limit=20&offset=40.
				url += string.Format("&limit={0}&offset={1}", Limit, Offset);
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
			// サポート候補リストセット
			List< object> tmpList;
			// friend_helpers must be present; a null value gives an empty list.
			if( !GetData( data, "friend_helpers", out tmpList ) ) { return false; }

			List<CupHelperCandidateData> cupHelperList = new List<CupHelperCandidateData>();

			if( tmpList != null )
			{
				foreach( object data2 in tmpList )
				{
					IDictionary node = data2 as IDictionary;

					if( node == null )
					{
						return false;
					}
					//----------------------
					//データ取得 ブロック化 ここから
					//----------------------
					{
						// tempNode and tempData are reused for each field, and tempData is reset
						// to 0 before each int read.
						IDictionary tempNode =null;
						int tempData = 0;
						//----------------------
						//ユーザーのデータ取得 & リスト追加
						//----------------------

						if( !GetData( node, "user", out tempNode ) ) { return false; }
						UserData userData;
						if(!JsonHelper.FromJson<UserData>(tempNode, out userData))
						{
							return false;
						}

						//----------------------
						//ファンタジスタのデータ取得 & リスト追加
						//----------------------
						if( !GetData( node, "user_footballer", out tempNode ) ) { return false; }

						OwnedFootballerData user_footballer;
						if(!JsonHelper.FromJson<OwnedFootballerData>(tempNode, out user_footballer))
						{
							return false;
						}
						//----------------------
						//footballer_type
						//----------------------
						tempData = 0;
						// footballer_type is read as an int and cast to OwnedFootballerType when
						// the record is built.
						if( !JsonUtility.GetData< int >( node, "footballer_type", out tempData ) )
						{
							return false;
						}

						int footballer_type = tempData;

						//----------------------
						//footballer_id
						//----------------------
						tempData = 0;
						if( !JsonUtility.GetData< int >( node, "footballer_id", out tempData ) )
						{
							return false;
						}

						int footballer_id = tempData;

						//----------------------
						//バーコードのデータ取得 & リスト追加
						//----------------------
						if( !GetData( node, "footballer", out tempNode ) ) { return false; }

						BarcodeFootballerData guestData;
						if(!JsonHelper.FromJson<BarcodeFootballerData>(tempNode, out guestData))
						{
							return false;
						}

						// The record is built only after all five fields parse, so no partial
						// entry enters the list.
						CupHelperCandidateData result = new CupHelperCandidateData();

						result.user = userData;
						result.user_footballer = user_footballer;
						result.footballer_type = (OwnedFootballerType)footballer_type;
						result.footballer_id = footballer_id;
						result.footballer = guestData;

						cupHelperList.Add( result );
					}
					//----------------------
					//データ取得 ブロック化 ここまで
					//----------------------
				}
			}

			// The list is published before total_count is read, so a reply without total_count
			// leaves CupHelperList updated but still returns false.
			CupHelperList = cupHelperList;

			int totalCount = 0;
			if( !GetData( data, "total_count", out totalCount ) ) { return false; }

			TotalCount = totalCount;

			return true;
		}
	}
}
