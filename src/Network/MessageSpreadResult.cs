/*
 * Requests the result of opening a spread target and reads the next release time, any bonus items
 * and the updated user record. SendContent posts only "target_id". CallbackNetworkContent first
 * handles ALREADY_SPREAD, which carries a release time even though the call failed. On success it
 * then parses "release_time", "bonus", "bonus_items" and "user" in that order, and fails on the
 * first missing or malformed piece.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>
	/// スプレッド結果
	/// </summary>
	public class MessageSpreadResult : Message 
	{
		/// <summary>
		/// スプレッド結果メッセージ
		/// </summary>
		public MessageSpreadResult( int _target_id , Callback _callback ) : base( Command.SpreadResult , _callback )
		{
			this.TargetID = _target_id;
		}

		/// <summary>
		/// ターゲットID
		/// </summary>
		public int TargetID { get; private set; }

		/// <summary>次回開封可能時間文字列</summary>
		public string ReleaseTime { get; private set; }
		
		/// <summary>ボーナスアイテム</summary>
		public SpreadBonus BonusItems { get; private set; }

		/// <summary>
		/// 開封済みだった
		/// </summary>
		public bool IsAlreadySpread { get; private set; }

		/// <summary>
		/// ユーザーデータ
		/// </summary>
		public UserData MyData { get; private set; }

		/// <summary>
		/// 送信
		/// </summary>
		protected override bool SendContent( ref string url , ref IDictionary data )
		{
			// This message builds its URL with GetUrlWithBaseParam, while the other messages here
			// use GetUrlWithStandardParam.
			url = this.GetUrlWithBaseParam( this.Command );

			// POST内容を書き換え
			var postData = new Dictionary<string,object>();
			postData.Add( "target_id" , TargetID );
			data = postData;

			return true;
		}

		/// <summary>
		/// ネットワーク戻り値からこのメッセージに渡された情報の回収
		/// </summary>
		protected override bool CallbackNetworkContent( bool success , IDictionary data , StatusCode statusCode )
		{

			IsAlreadySpread = (statusCode == StatusCode.ALREADY_SPREAD);
			string time = string.Empty;
			// A target that was already opened still reports when it can next be opened, so
			// release_time is read before the success check. If that value is missing, the
			// response becomes a failure.
			if( IsAlreadySpread )
			{
				if( GetData( data , "release_time" , out time ) == false )
				{
					return false;
				}
				ReleaseTime = time;
			}

			if( success == false )
			{
				return false;
			}

			if (NetworkTest.IsTest) {
			}
			else
			{
				// release_time
				// bonus
				// bonus_items
				if (GetData(data, "release_time", out time) == false)
				{
					return false;
				}
				ReleaseTime = time;

				// ボーナスアイテム
				SpreadBonus spreadBonus = new SpreadBonus();
				// 0:bonusアイテム無し 1:bonusアイテム有り
				int bonus = 0;
				if (GetData(data, "bonus", out bonus) == false)
				{
					return false;
				}
				// Any non-zero value counts as a bonus: 1 sets isBonus to true and 0 sets it to
				// false.
				spreadBonus.isBonus = bonus != 0;

				List<object> dataList;
				if (GetData(data, "bonus_items", out dataList) == false) {
					return false;
				}

				// データからスプレッド情報を取得
				if (dataList != null) {

					foreach (object item in dataList)
					{
						IDictionary itemData = item as IDictionary;
						if (itemData == null) {
							return false;
						}

						int itemId;
						if (GetData(itemData, "item_id", out itemId) == false) {
							return false;
						}

						int itemAmount;
						if (GetData(itemData, "amount", out itemAmount) == false) {
							return false;
						}

						// IDs and amounts are appended together, so index i of item_id and index i
						// of item_amount describe the same bonus item.
						spreadBonus.item_id.Add(itemId);
						spreadBonus.item_amount.Add(itemAmount);
					}
				}
				BonusItems = spreadBonus;

				UserData userData;
				if (JsonHelper.FromJson<UserData>(data, out userData, "user") == false)
				{
					return false;
				}
				MyData = userData;
			}
			

			return true;
		}
	}
}
