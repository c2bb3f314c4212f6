using System;
using System.Collections;
using System.Collections.Generic;


namespace Network
{
	/// <summary>
	/// 投入した選手の「使用済スキル」「残スキル」の内、表示するスキルを抽選して返す
	/// </summary>
	public class MessageGetLegendSkillSlot : Network.Message 
	{

		/// <summary>
		/// Unlike the other getters here, this message sends a request body.
		/// </summary>
		public MessageGetLegendSkillSlot( Callback in_callback, int in_legend_circle_id, CallbackErrorDialog in_callbackErrorDialog = null ) : base( Network.Command.GetPlaySkillSlot, in_callback, in_callbackErrorDialog ) {
			this.legend_circle_id = in_legend_circle_id;
		}

		/// <summary>
		/// GetSkillSlot
		///  ・意味     :レジェンド/大会/大会結果でプレイ中のスキルを返す。
		///  ・URL      :https://api.example/app/play_skill_slot?ver=&id=&rnd=&hash=
		///  ・method   :POST
		///  ・parameter:#user_authと#normalと同様の付属情報
		///              legend_circle_id	:大会ID
		///  ・備考     :・レジェンド/大会/大会結果でPlaySKillSlotを利用する際、毎回DBに書き込みを行い、応答として、nickname、skill_idを返す 
		/// </summary>
		/// 
		/// <value>The legend circle id.</value>
		public int legend_circle_id { get; private set; }
		public StatusCode _StatusCode { get ; private set; }

		public int skill_id { get ; private set; }
		public string nickname { get ; private set; }

		// 送信するデータを構築する。
		override protected bool SendContent( ref string url , ref IDictionary data ) {
			
			url = this.GetUrlWithStandardParam( Command );
			// Replaces whatever data was passed in with a new body holding only legend_circle_id.
			data = new Dictionary<string, object>();
			data.Add("legend_circle_id", legend_circle_id);
			return true;
		}
		
		/// <summary>
		/// Callbacks the network content.
		/// </summary>
		/// <returns><c>true</c>, if network content was callbacked, <c>false</c> otherwise.</returns>
		/// <param name="success">If set to <c>true</c> success.</param>
		/// <param name="data">Data.</param>
		/// <param name="statusCode">Status code.</param>
		override protected bool CallbackNetworkContent( bool success, IDictionary data, StatusCode statusCode ) {
			
			// The status is stored before the success check, so callers can read it even when the
			// request failed.
			this._StatusCode = statusCode ;
			
			if( success == false ) {
				return false;
			}

			int walskill_id = 0;
			if(Message.GetData( data, "skill_id", out walskill_id ) == false ) {
				return false;
			}
			skill_id = walskill_id ;
			// A skill_id of 0 counts as a failure even though the field was present. skill_id is
			// already assigned when this happens.
			if(skill_id == 0 ) {
				return false;
			} 

			string wal_nickname = String.Empty ;
			if(Message.GetData( data, "nickname", out wal_nickname ) == false ) {
				return false;
			}
			nickname = wal_nickname ;
			// A null or empty nickname also fails, and nickname stays assigned.
			if( string.IsNullOrEmpty(wal_nickname) == true )
			{
				return false ;
			} 
		
			return true;
		}
	}
}
