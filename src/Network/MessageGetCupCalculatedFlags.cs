/*
 * Fetches the win/loss flags for one cup, identified by the cup number passed to the constructor
 * and sent as cup_number. The response handler turns each numeric flag into a boolean and pads the
 * array to at least four entries.
 */
using System.Collections;
using System.Collections.Generic;
using LitJson;
using Network;

namespace Network
{
	//==========================================================================================
	// メッセージクラス: リーグカップ結果フラグ取得
	//==========================================================================================
	public class MessageGetCupCalculatedFlags : Message
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageGetCupCalculatedFlags( int _cup_number, Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null ) : base( Command.GetCupCalculatedFlags, callback, callbackErrorDialog )
		{
			CupNumber = _cup_number;
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public int CupNumber { get; private set; }
		public bool[] Flags { get; private set; }		// 勝ち負けフラグ

		protected override bool SendContent( ref string url, ref IDictionary data )
		{
			// URLをセット
			url = GetUrlWithStandardParam( Command );
			url += string.Format( "&cup_number={0}", CupNumber );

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

			// フラグ設定
			List<bool> flags = new List<bool>();
			List< object > tmpFlags;
			// A missing flags key fails the reply; a null value gives four false flags.
			if( !GetData( data, "flags", out tmpFlags ) ) { return false; }

			if( tmpFlags != null )
			{
				// Each element is cast to long by the foreach, so a non-integer value throws; any
				// non-zero value counts as true.
				foreach( long flag in tmpFlags )
				{
					flags.Add( flag != 0 );
				}
			}

			// データが4つに満たない場合はfalseで補完しておく
			for( int cnt = flags.Count; cnt < 4; cnt++ )
			{
				// Padding guarantees a length of at least 4: a reply of [1, 0] becomes [true,
				// false, false, false], while a longer list is kept whole.
				flags.Add( false );
			}

			Flags = flags.ToArray();

			return true;
		}
	}
}
