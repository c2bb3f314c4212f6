/*
 * Requests the player's campaign gacha play history and indexes it by gacha group. The request
 * reuses the GetGachaPlayHistories command with is_campaign=1. The response handler hands the
 * reply to getGachaPlayHistories, which builds a dictionary keyed by gacha_group_id and fails if
 * any entry is malformed. While the current user has not finished the tutorial, the constructor
 * installs an error handler that resends the request on connection errors.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Object = System.Object;

namespace Network
{
	//==========================================================================================
	// メッセージクラス: 期間限定ガチャ履歴取得
	//==========================================================================================
	public class MessageGetCampaignGachaPlayHistories : Message
	{
		[JsonSerializable]
		public class GachaCampaignPlayHistory
		{
			/// <summary>
			/// played_at is kept as the raw string from the reply; no date parsing happens here.
			/// </summary>
			public readonly int gacha_group_id;
			public readonly string played_at;
		}
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageGetCampaignGachaPlayHistories( Message.Callback callback ) : base( Network.Command.GetGachaPlayHistories, callback )
		{
			UserData userData = GameStateManager.UserData.Value;
			// The retry handler is installed only when user data is loaded and the tutorial is
			// incomplete. With no user data, OnErrorDialog is left as the base set it.
			if( userData != null && userData.IsCompletedTutorial() == false )
			{
				OnErrorDialog = OnCallbackErrorDialog;
			}
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public Dictionary< int, GachaCampaignPlayHistory > GachaHistories { get; private set; }		// ガチャ履歴データ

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
			// Adds the constant is_campaign=1 to the shared gacha-history command.
			url += string.Format("&is_campaign={0}", 1);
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

			Dictionary<int, GachaCampaignPlayHistory> histories;
			// GachaHistories is replaced only when parsing succeeds; otherwise it keeps its
			// previous value.
			if( !getGachaPlayHistories( data, out histories ) ) { return false; }

			GachaHistories = histories;

			return true;
		}

		//------------------------------------------------------------------------------------------
		// Message関連
		//------------------------------------------------------------------------------------------
		#region メッセージ関連

		//------------------------------------------------------------------------------------------
		// レスポンスの受信確認
		//------------------------------------------------------------------------------------------
		private static bool getGachaPlayHistories( IDictionary data, out Dictionary< int, GachaCampaignPlayHistory > histories )
		{
			// histories is set to null first so it is assigned on every early-return path, as out
			// requires.
			histories = null;

			// Test mode returns an empty dictionary without reading the reply.
			if( NetworkTest.IsTest )
			{
				histories = new Dictionary<int, GachaCampaignPlayHistory>();
			}
			else
			{
				List< object > tmpHistories;
				// The histories key must be present; a null value gives an empty dictionary.
				if( !GetData( data, "histories", out tmpHistories ) ) { return false; }

				Dictionary< int, GachaCampaignPlayHistory > tmpData = new Dictionary<int, GachaCampaignPlayHistory>();
				if( tmpHistories != null )
				{
					foreach( object item in tmpHistories)
					{
						IDictionary dictionary = item as IDictionary;
 
                        if( dictionary == null )
						{
							return false;
						}
						GachaCampaignPlayHistory resultData;
						if( !JsonHelper.FromJson< GachaCampaignPlayHistory>( dictionary , out resultData) )
						{
							return false;
						}

						// Keyed by gacha_group_id: two entries for the same group make
						// Dictionary.Add throw rather than overwrite.
						tmpData.Add( resultData.gacha_group_id, resultData);
					}
				}

				histories = tmpData;
			}

			return true;
		}

		#endregion

		/// <summary>
		/// Resends this same message on a connect error and returns true; every other error type
		/// returns false.
		/// </summary>
		bool OnCallbackErrorDialog (Message message, ErrorType error, StatusCode status)
		{
			// 接続エラーのみリトライ
			if (error == ErrorType.Connect)
			{
				message.Send();
				return true;
			}

			return false;
        }
	}
}
