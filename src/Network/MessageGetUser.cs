/*
 * Fetches a user's profile, either the caller's own or a target user's. It parses user data,
 * emblem ids, friend status and total login count in that order, stopping at the first failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUser : Message
	{
		/// <summary>
		/// Passes a target id of 0, so the request carries no user_id parameter.
		/// </summary>
		public MessageGetUser(
			Callback callback,
			CallbackErrorDialog callbackErrorDialog = null)
			: this(
				callback,
				0,
				callbackErrorDialog)
		{
		}

		public MessageGetUser(
			Callback callback,
			int targetUserId,
			CallbackErrorDialog callbackErrorDialog = null)
			: base(Command.GetUser, callback, callbackErrorDialog)
		{
			TargetUserId = targetUserId;
		}

		public int TargetUserId
		{
			get;
			private set;
		}

		public UserData UserData
		{
			get;
			private set;
		}

		public List<int> Emblems
		{
			get;
			private set;
		}

		public int FriendStatus
		{
			get;
			private set;
		}

		public List<int> TotalLoginCount
		{
			get;
			private set;
		}

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithStandardParam(Command);
			if (TargetUserId != 0)
			{
				// For target 1234 this appends "&user_id=1234".
				url += string.Format("&user_id={0}", TargetUserId);
			}
			return true;
		}
		
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success)
			{
				return false;
			}

			UserData user;
			if (!GetUserData(data, out user))
			{
				return false;
			}
			UserData = user;

			List<int> emblems;
			if (!GetEmblemData(data, out emblems))
			{
				return false;
			}
			Emblems = emblems;

			// friend_status and total_login_count are read even in test mode, unlike the user data
			// and emblems.
			int friendStatus = 0;
			if (!GetData(data, "friend_status", out friendStatus))
			{
				return false;
			}
			FriendStatus = friendStatus;


			int TotalLogin = 0;
			if(!GetData(data, "total_login_count", out TotalLogin))
			{
				return false;
			}
			// The single login count is wrapped as the only element of a new list.
			TotalLoginCount = new List<int>();
			TotalLoginCount.Add(TotalLogin);

			return true;
		}

		public static bool GetUserData(IDictionary data, out UserData user)
		{
			if (!NetworkTest.IsTest)
			{
				if (!JsonHelper.FromJson(data, out user, "user"))
				{
					return false;
				}
			}
			else
			{
				// Test mode uses a SetTest user instead of reading the response.
				user = new UserData().SetTest();
			}
			return true;
		}

		public static bool GetEmblemData(IDictionary data, out List<int> emblems)
		{
			emblems = null;

			if (!NetworkTest.IsTest)
			{
				List<object> emblems_objects;
				if (!GetData(data, "emblem_ids", out emblems_objects))
				{
					return false;
				}
	
				// Each emblem goes through Convert.ToInt32, and one element that cannot convert
				// fails the whole list. Test mode returns an empty list.
				List<int> emblems_dates = new List<int>();
				try
				{
					foreach (object value in emblems_objects)
					{
						emblems_dates.Add(System.Convert.ToInt32(value));
					}
				}
				catch (Exception)
				{
					return false;
				}

				emblems = emblems_dates;
			}
			else
			{
				emblems = new List<int>();
			}

			return true;
		}
	}
}
