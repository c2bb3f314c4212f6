/*
 * Fetches the tutorial team setup and parses it in a fixed order: team, owned footballers,
 * formation ids, then the field and keeper uniform item sets, stopping at the first part that
 * fails. Each parser is static, and in test mode it returns placeholder or empty data without
 * reading the response. UpdateWorkUniform copies the two parsed item sets into the FieldUniform
 * and KeeperUniform working objects.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Network;

namespace Network
{
	public class MessageGetTutorialTeam : Message
	{
		public MessageGetTutorialTeam(
			Callback callback,
			CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetTutorialTeam, callback, callbackErrorDialog)
		{
		}

		public TutorialTeamData TeamData
		{
			get;
			private set;
		}

		public Dictionary<long, TutorialFootballerData> OwnedFootballers
		{
			get;
			private set;
		}


		public List<int> Formations
		{
			get;
			private set;
		}


		/// <summary>
		/// Not serialized to JSON; built with the field player avatar type and filled by reference
		/// from field_uniform_items.
		/// </summary>
		[JsonNonSerialized]
		public UniformAvatarInfomation FieldUniform = new UniformAvatarInfomation(PlayerAvatarType.FieldPlayer);

		[JsonNonSerialized]
		public UniformAvatarInfomation KeeperUniform = new UniformAvatarInfomation(PlayerAvatarType.GoalKeeper);

		public UniformItemSet	field_uniform_items
		{
			get;
			private set;
		}

		public UniformItemSet keeper_uniform_items
		{
			get;
			private set;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);
			return true;
		}

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			TutorialTeamData team;
			if (!GetTeamData(data, out team))
			{
				return false;
			}
			TeamData = team;

			Dictionary<long, TutorialFootballerData> footballers;
			if (!GetOwnedFootballerData(data, out footballers))
			{
				return false;
			}
			OwnedFootballers = footballers;

			List<int> formations;
			if (!GetFormationData(data, out formations))
			{
				return false;
			}
			Formations = formations;

			// The same local receives both uniform sets. Each property is assigned right after its
			// own parse, so a keeper failure still leaves field_uniform_items set.
			UniformItemSet iset;
			if (!GetUniformData(data, out iset, "field_uniform_items"))
			{
				return false;
			}
			field_uniform_items  = iset;
			
			if (!GetUniformData(data, out iset, "keeper_uniform_items"))
			{
				return false;
			}
			keeper_uniform_items = iset;
			return true;
		}

		public static bool GetTeamData(IDictionary data, out TutorialTeamData team)
		{
			team = null;
			if (!NetworkTest.IsTest)
			{
				if (!JsonHelper.FromJson(data, out team, "user_team"))
				{
					return false;
				}
			}
			else
			{
				// Test mode uses a team from SetTest instead of reading the response.
				team = new TutorialTeamData().SetTest();
			}
			return true;
		}

		public static bool GetOwnedFootballerData(IDictionary data, out Dictionary<long, TutorialFootballerData> footballers)
		{
			footballers = null;

			if (!NetworkTest.IsTest)
			{
				List<object> footballerObjects;
				if (!GetData(data, "user_footballers", out footballerObjects))
				{
					return false;
				}

				Dictionary<long, TutorialFootballerData> ownedFootballers = new Dictionary<long, TutorialFootballerData>();
				foreach (object obj in footballerObjects)
				{
					var dict = obj as IDictionary;
					if (dict == null)
					{
						return false;
					}
	
					TutorialFootballerData footballer;
					if (!JsonHelper.FromJson(dict, out footballer))
					{
						return false;
					}
	
					// Footballers are keyed by their id, and Dictionary.Add throws on a repeated
					// id rather than overwriting it.
					ownedFootballers.Add(footballer.id, footballer);
				}

				footballers = ownedFootballers;
			}
			else
			{
				footballers = new Dictionary<long, TutorialFootballerData>();
			}

			return true;
		}

		public static bool GetFormationData(IDictionary data, out List<int> formations)
		{
			formations = null;

			if (!NetworkTest.IsTest)
			{
				List<object> formationObjects;
				if (!GetData(data, "formation_ids", out formationObjects))
				{
					return false;
				}
	
				List<int> formationDatas = new List<int>();
				// Each element goes through Convert.ToInt32, so 3 and "3" both give 3. One element
				// that cannot convert makes the whole call return false.
				try
				{
					foreach (object value in formationObjects)
					{
						formationDatas.Add(System.Convert.ToInt32(value));
					}
				}
				catch (System.Exception)
				{
					return false;
				}

				formations = formationDatas;
			}
			else
			{
				formations = new List<int>();
			}

			return true;
		}

		public static bool GetUniformData(IDictionary data, out UniformItemSet uniform, string fieldName)
		{
			uniform = null;
			// In test mode nothing is read, and uniform stays null while the call still reports
			// success.
			if (
				!NetworkTest.IsTest &&
				!JsonHelper.FromJson(data, out uniform, fieldName))
			{
				return false;
			}
			
			return true;
		}

		/// <summary>
		/// Both item sets must already be parsed, since each one writes into its working uniform by
		/// reference.
		/// </summary>
		private void UpdateWorkUniform()
		{
			field_uniform_items.SetupUniform(ref FieldUniform);
			keeper_uniform_items.SetupUniform(ref KeeperUniform);
		}
	}
}
