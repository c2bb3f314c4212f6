/*
 * Plays a mixer gacha by sending a gacha group, a list of material footballers and an award id to
 * PlayMixerGacha. It then collects the result: the footballer obtained and its status, the updated
 * team, the owned footballer, the user, three gacha history tables and the award group id.
 * SendContent resets several result properties before each send, and CallbackNetworkContent fills
 * them from the reply or records why the play was refused. In test mode, fixed values replace the
 * parsed result.
 */
using System.Collections.Generic;

namespace Network
{
	public class MessagePlayMixerGacha : Message
	{
		[JsonSerializable]
		public class SendParameter
		{
			public int gacha_group_id;
			public MaterialFootballer[] user_footballer_list;
			public int gacha_award_id;
		}

		[JsonSerializable]
		public class MaterialFootballer
		{
			public int type_id;
			public int target_id;

			public MaterialFootballer(int typeId, int targetId)
			{
				this.type_id = typeId;
				this.target_id = targetId;
			}
		}

		public SendParameter Parameter { get; private set; }
		public int GachaPcFootballerId { get; private set; }
		public MessagePlayGacha.Status GachaPcFootballerStatus { get; private set; }
		public TeamData TeamData { get; private set; }
		public OwnedFootballerData OwnedFootballer { get; private set; }
		public UserData MyData { get; private set; }
		public StatusCode StatusCode { get; private set; }
		public bool IsPlayableError { get; private set; }
		public bool IsAwardError { get; private set; }

		public Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> GachaHistories { get; private set; }
		public Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> GachaCampaignHistories { get; private set; }
		public Dictionary<int, MessageGetGachaPlayHistories.GachaAwardsHistory> GachaAwardsHistories { get; private set; }

		public int GetAwardItemGroupID { get; private set; }

		public MessagePlayMixerGacha(Message.Callback callback, int gachaGroupId, MaterialFootballer[] footballers, int award_id) : base(Command.PlayMixerGacha, callback)
		{
			this.Parameter = new SendParameter();
			this.Parameter.gacha_group_id = gachaGroupId;
			this.Parameter.user_footballer_list = footballers;
			this.Parameter.gacha_award_id = award_id;
		}

		protected override bool SendContent(ref string url, ref System.Collections.IDictionary data)
		{
			url = Message.GetUrlWithStandardParam(this.Command);
			data = JsonHelper.ToJson(Parameter);

			// Clears the status, team, owned footballer and playable flag left over from an
			// earlier send of this message.
			this.GachaPcFootballerStatus = MessagePlayGacha.Status.NONE;
			this.TeamData = null;
			this.OwnedFootballer = null;
			this.IsPlayableError = false;

			return true;
		}

		protected override bool CallbackNetworkContent(bool success, System.Collections.IDictionary data, StatusCode statusCode)
		{
			// Stored before the success check so callers can also read the exact status when the
			// call fails.
			this.StatusCode = statusCode;

			if (success == false)
			{
				// Of the mixer rejection statuses, only GACHA_NG_MIXER_SAME_PLAYERS sets
				// IsPlayableError; the others leave every flag unchanged.
				switch (statusCode)
				{
				case StatusCode.GACHA_NG_MIXER_SAME_PLAYERS:
					this.IsPlayableError = true;
					break;
				case StatusCode.GACHA_NG_MIXER_DIFF_RARITY:
				case StatusCode.GACHA_NG_MIXER_DIFF_COUNT:
				case StatusCode.GACHA_NG_MIXER_NO_PLAYERS:
				case StatusCode.GACHA_NG_MIXER_DIFF_RARITIES:
				default:
					break;
				}

				// An award that is missing or outside its period sets IsAwardError, and the call
				// still fails.
				if (statusCode == StatusCode.GACHA_AWARD_NOT_FOUND || statusCode == StatusCode.GACHA_AWARD_OUT_OF_PERIOD)
				{
					this.IsAwardError = true;
				}

				return false;
			}

			// Each field is read in order, and the first missing one returns false, leaving later
			// properties at their previous values. For example, a reply without user stops after
			// OwnedFootballer has been set.
			if (NetworkTest.IsTest == false)
			{
				int pcFootballerId;
				if (GetData(data, "pc_footballer_id", out pcFootballerId) == false)
				{
					return false;
				}
				this.GachaPcFootballerId = pcFootballerId;

				int gachaResult;
				if (GetData(data, "gacha_result", out gachaResult) == false)
				{
					return false;
				}
				// The integer gacha_result is cast directly to MessagePlayGacha.Status.
				this.GachaPcFootballerStatus = (MessagePlayGacha.Status)gachaResult;

				TeamData teamData;
				if (MessageGetUserTeam.GetTeamData(data, out teamData) == false)
				{
					return false;
				}
				this.TeamData = teamData;

				OwnedFootballerData ownedFootballer;
				if (JsonHelper.FromJson(data, out ownedFootballer, "user_footballer") == false)
				{
					return false;
				}
				this.OwnedFootballer = ownedFootballer;

				UserData userData;
				if (JsonHelper.FromJson(data, out userData, "user") == false)
				{
					return false;
				}
				this.MyData = userData;

				Dictionary<int, MessageGetGachaPlayHistories.GachaPlayHistory> histories;
				if (MessageGetGachaPlayHistories.getGachaPlayHistories(data, out histories) == false)
				{
					return false;
				}
				this.GachaHistories = histories;

				Dictionary<int, MessageGetCampaignGachaPlayHistories.GachaCampaignPlayHistory> campaignHistories;
				if (MessageGetGachaPlayHistories.getGachaCampaignPlayHistories(data, out campaignHistories) == false)
				{
					return false;
				}
				this.GachaCampaignHistories = campaignHistories;

				Dictionary<int, MessageGetGachaPlayHistories.GachaAwardsHistory> gahs;
				if (MessageGetGachaPlayHistories.getGachaAwardsHistories(data, out gahs) == false)
				{
					return false;
				}
				this.GachaAwardsHistories = gahs;

				int groupid;
				if (GetData(data, "gacha_award_group_id", out groupid) == false)
				{
					return false;
				}
				this.GetAwardItemGroupID = groupid;
			}
			else
			{
				// In test mode the reply is not parsed; a fixed footballer id and the JOINED_TEAM
				// status are reported instead.
				this.GachaPcFootballerId = 1001;
				this.GachaPcFootballerStatus = MessagePlayGacha.Status.JOINED_TEAM;
			}
			return true;
		}
	}
}
