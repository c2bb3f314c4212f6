/*
 * Saves the user's emblem and uniform choices, sending only the parts that were given. The
 * constructor stores copies of the uniform sets. SendContent builds a dictionary holding just the
 * parts that were set, and CallbackNetworkContent reads back user data.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	/// <summary>データ保存</summary>
	public class MessageSaveUserUniform : Message
	{
		/// <summary>ユーザーデータ</summary>
		public UserData UserData { get; private set; }

		/// <summary>エンブレムID</summary>
		[JsonNonSerialized]
		private int emblemId;

		/// <summary>フィールドユニフォーム(id u/r)</summary>
		[JsonNonSerialized]
		private UniformItemSet field_uniform_items;

		/// <summary>キーパーユニフォーム(id u/r)</summary>
		[JsonNonSerialized]
		private UniformItemSet keeper_uniform_items;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MessageSaveUserUniform(Callback callback, int id, UniformItemSet field, UniformItemSet keeper)
			:base(Command.SaveUserUniform, callback)
		{
			this.emblemId = id;

			// Stores a new UniformItemSet filled by CopyFrom rather than the caller's instance. A
			// null set stays null and is not sent.
			if(field != null)
			{
				this.field_uniform_items = new UniformItemSet();
				this.field_uniform_items.CopyFrom(field);
			}

			if(keeper != null)
			{
				this.keeper_uniform_items = new UniformItemSet();
				this.keeper_uniform_items.CopyFrom(keeper);
			}
		}

		/// <summary>
		/// 送信するContentを作成する
		/// </summary>
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = GetUrlWithBaseParam(Command);

			// With nothing to change, no body is assigned and data stays as passed in.
			if(this.emblemId == 0 && this.field_uniform_items == null && this.keeper_uniform_items == null)
			{
				return true;
			}

			data = new Dictionary<string, object>();

			// An emblem ID of 0 counts as unset. For example, emblem 5 with only a keeper set
			// sends "emblem_id" and "keeper_uniform_items".
			if(this.emblemId != 0)
			{
				data.Add("emblem_id", this.emblemId);
			}

			if(this.field_uniform_items != null)
			{
				data.Add("field_uniform_items", JsonHelper.ToJson(this.field_uniform_items));
			}

			if(this.keeper_uniform_items != null)
			{
				data.Add("keeper_uniform_items", JsonHelper.ToJson(this.keeper_uniform_items));
			}

			return true;
		}

		/// <summary>
		/// レスポンスのContentから必要なデータを取り出す　※ダミーの時は呼ばれない
		/// </summary>
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if (!success) return false;

			// ユーザーデータ取得
			UserData userdata;
			if (!MessageGetUser.GetUserData(data, out userdata)) return false;
			UserData = userdata;

			return true;
		}
	}
}
