/*
 * Wraps the campaign-activity request with two constructors, the shorter of which passes no error
 * dialog, and exposes the response as a dictionary keyed by campaign id. Each read of
 * CampaignActivities builds a new dictionary from Response.campaign_activities, so callers get a
 * fresh copy every time, and an empty dictionary when that list is null.
 */
using System.Collections.Generic;
using Network;

namespace Miladex.Bfb.Network
{
	public class MessageGetCampaignActivitiesEx : global::Miladex.Bfb.Network.MessageGetCampaignActivities
	{
		//------------------------------------------------------------------------------------------
		// コンストラクタ
		//------------------------------------------------------------------------------------------
		public MessageGetCampaignActivitiesEx( global::Network.Message.Callback callback ) : this( callback, null )
		{
		}

		public MessageGetCampaignActivitiesEx( global::Network.Message.Callback callback, global::Network.Message.CallbackErrorDialog callbackErrorDialog )
			: base( callback, callbackErrorDialog )
		{
		}

		//------------------------------------------------------------------------------------------
		// 公開プロパティ
		//------------------------------------------------------------------------------------------
		public Dictionary<int, CampaignActivity> CampaignActivities
		{
			get
			{
				var activities = Response.campaign_activities;
				int count = activities != null ? activities.Count : 0;
				var dictionary = new Dictionary<int, CampaignActivity>(count);

				if (activities != null)
				{
					foreach (var activity in activities)
					{
						// A repeated campaign_id makes Dictionary.Add throw rather than overwrite
						// the earlier entry, so the property assumes ids are unique in the
						// response.
						dictionary.Add(activity.campaign_id, activity);
					}
				}

				return dictionary;
			}
		}
	}
}
