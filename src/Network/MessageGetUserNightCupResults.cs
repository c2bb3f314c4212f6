/*
 * Requests the user's night cup results and fills UserNightCupResultList with one
 * NightCupResultInfo per entry of cup_results. Each entry is parsed as ResNightCupResultInfo and
 * then passed to NightCupResultInfo.Convert, so the list holds converted objects rather than raw
 * response data.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

namespace Network
{
	public class MessageGetUserNightCupResults : Message
	{
		public MessageGetUserNightCupResults(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetUserNightCupResults, callback, callbackErrorDialog) { }	// ():base は基底クラスのコンストラクタ呼ぶやつ

		// プロパティ■■■■■■■■■■■■■■■■■■
		public List<NightCupResultInfo> UserNightCupResultList
		{
			get;
			private set;
		}

		// アクセス用■■■■■■■■■■■■■■■■■■
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			// No extra parameters follow the standard ones.
			url = this.GetUrlWithStandardParam(this.Command);	// ゲットコマンドから、URL文字列と、Commandコマンドを取ってくる
			
			return true;
		}

		// アクセス結果を処理　引数が結果 bool success と　中身 data（それぞれ上が通信中、下が通信終了時に保存されたもの）

		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)	// 通信が失敗してしたらここで終了
			{
				return false;
			}
			// NightCupResultInfoにて実装
			// ResNightCupResultInfoはCupResult.csにクラスがある
			List<NightCupResultInfo> temp = new List<NightCupResultInfo>();

			List<object> cupResults;
			if (GetData(data, "cup_results", out cupResults) == false)
			{
				return false;
			}

			// A null cup_results gives an empty list. An entry that is not a dictionary or fails
			// to parse returns false and leaves the property unchanged.
			if (cupResults != null) {
				foreach (var item in cupResults) {
					var d = item as IDictionary;
					if (d == null) {
						return false;
					}

					NightCupResultInfo results = new NightCupResultInfo ();
					ResNightCupResultInfo resNightCupResult;
					if ( JsonHelper.FromJson<ResNightCupResultInfo> (d, out resNightCupResult) == false) {
						return false;
					}
					results.Convert (resNightCupResult);
					temp.Add (results);
				}
			}
			UserNightCupResultList = temp;
			return true;
		}
	}
}
