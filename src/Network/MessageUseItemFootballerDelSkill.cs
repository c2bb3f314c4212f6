/*
 * Sends a request that uses an item on one owned footballer, named by user_footballer_id and
 * item_id, and reads back the team, the footballers and the formation IDs. SendContent refuses to
 * build a body when the footballer ID is 0. Each static helper returns an empty or test value
 * instead of reading the response when NetworkTest.IsTest is set. cRequestGiveSkill is a separate
 * holder for footballer, item and skill slot values.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageUseItemFootballerDelSkill : Message
	{
		// 対象選手IDと使用するアイテムID
		public long user_footballer_id;
		public int item_id;

		public MessageUseItemFootballerDelSkill(
			Callback in_callback, long in_user_footballer_id, int in_item_id, CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetUseItemFootballerDelSkill, in_callback, callbackErrorDialog)
		{
			user_footballer_id = in_user_footballer_id;
			item_id = in_item_id;
		}

		// 受け取るチームデータ
		public TeamData TeamData { get; private set; }

		// 受け取る持ち主不明の選手データ
		public Dictionary<long ,OwnedFootballerData> OwnedFootballers { get; private set;}
		
		// 受け取る持ち主不明のフォーメーションデータ
		public List<int> Formations { get; private set;}

		/// <summary>
		/// 送信
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(this.Command);

			// A footballer ID of 0 makes SendContent return false without filling data.
			if(user_footballer_id != 0)
			{
				data = new Dictionary<string, object>();
				data.Add("user_footballer_id", user_footballer_id);
				data.Add("item_id", item_id);
			}
			else
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// ネットワーク戻り値からこのメッセージに渡された情報の回収
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			// user_team部分のデータを受け取る
			TeamData teamData;
			// The three parts are read in order: team, then footballers, then formations. A
			// failure in an earlier part leaves the later properties null.
			if(GetTeamData(data, out teamData) == false)
			{
				return false;
			}
			TeamData = teamData;
			
			// user_footballers部分のデータを受け取る
			Dictionary<long ,OwnedFootballerData> footballerData;
			if(GetOwnedFootballerData(data, out footballerData) == false)
			{
				return false;
			}

			OwnedFootballers = footballerData;

			// formation_ids部分のデータを受け取る
			List<int> formations;
			if(GetFormationData(data, out formations) == false)
			{
				return false;
			}
			
			Formations = formations;

			return true;
		}
		
		// チームデータを取得する
		public static bool GetTeamData( IDictionary data, out TeamData team )
		{
			team = null;
			
			if ( NetworkTest.IsTest == false )
			{
				// Reads the "user_team" object. In test mode a TeamData from SetTest is returned
				// instead.
				if ( JsonHelper.FromJson<TeamData>( data, out team, "user_team" ) == false )
				{
					return false;
				}
			}
			else
			{
				team = new TeamData().SetTest();
			}
			return true;
		}

		// 選手データを取得する
		public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, OwnedFootballerData> footballers)
		{
			footballers = null;
			
			if ( NetworkTest.IsTest == false )
			{
				List<object> dataList;
				if ( GetData( data, "user_footballers", out dataList ) == false )
				{
					return false;
				}

				Dictionary<long, OwnedFootballerData> tempOwnedList = new Dictionary<long, OwnedFootballerData>();
				// Each entry must be a dictionary that parses as OwnedFootballerData. The result
				// is keyed by its id, so two entries with the same id make Dictionary.Add throw.
				foreach( object item in dataList )
				{
					IDictionary itemData = item as IDictionary;
					if( itemData == null )
					{
						return false;
					}
					OwnedFootballerData userDara;
					if( JsonHelper.FromJson<OwnedFootballerData>( itemData, out userDara ) == false )
					{
						return false;
					}
						
					tempOwnedList.Add(userDara.id, userDara);
				}
				footballers = tempOwnedList;
			}
			else
			{
				footballers = new Dictionary<long, OwnedFootballerData>();
			}
			return true;
		}
		// フォーメンションIDを取得する
		public static bool GetFormationData(IDictionary data, out List<int> formations)
		{
			formations = null;
			
			if ( NetworkTest.IsTest == false )
			{
				List<object> dataList;
				if ( GetData( data, "formation_ids", out dataList ) == false )
				{
					return false;
				}

				List<int> tempOwnedFormationIds = new List<int>();
				// Each element goes through Convert.ToInt32, so a long 3 or a string "3" both
				// become 3. An element that cannot be converted makes the method return false
				// instead of throwing.
				try
				{	
					foreach (object item in dataList)
					{
						tempOwnedFormationIds.Add(Convert.ToInt32(item));
					}
				}
				catch(Exception)
				{
					return false;
				}

				formations = tempOwnedFormationIds;
			}
			else
			{
				formations = new List<int>();
			}
			return true;
		}
	}
	
	// 送信データを作りやすいように作っているクラス
	public class cRequestGiveSkill
	{
		public long user_footballer_id;
		public int item_id;
		public int skill_slot_number;
		
		public cRequestGiveSkill( long in_user_footballer_id, int in_item_id,  int in_skill_slot_number )
		{	
			user_footballer_id =   in_user_footballer_id;
			item_id =  in_item_id;
			skill_slot_number =  in_skill_slot_number;
		}
		
		public override string ToString()
		{
			// Wraps the three fields in a lime colour tag, for example
			// "<color=lime>user_footballer_id = 10 item_id = 5 skill_slot_number = 1</color>".
			return "<color=lime>user_footballer_id = " + user_footballer_id +  
				   " item_id = " + item_id +
				   " skill_slot_number = " + skill_slot_number + "</color>";
		}
	}
}
