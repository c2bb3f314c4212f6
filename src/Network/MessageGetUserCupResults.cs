/*
 * Requests the user's cup results and turns each entry of the cup_results list into a
 * CupResultInfo. Each entry is first parsed into a ResCupResultInfo and then handed to
 * CupResultInfo.Convert, so the list holds converted objects rather than raw response data.
 */
using System.Collections;
using System.Collections.Generic;
using System;

using UnityEngine;

namespace Network
{
	public class MessageGetUserCupResults : Message
	{
		public MessageGetUserCupResults(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetUserCupResults, callback, callbackErrorDialog) { }	// ():base は基底クラスのコンストラクタ呼ぶやつ

		// プロパティ■■■■■■■■■■■■■■■■■■
		public List<CupResultInfo> UserCupResultList
		{
			get;
			private set;
		}

		// アクセス用■■■■■■■■■■■■■■■■■■
		protected override bool SendContent(ref string url, ref IDictionary data)
		{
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
			// CupResultInfoにて実装
			// ResCupResultInfoはCupResult.csにクラスがある
			List<CupResultInfo> temp = new List<CupResultInfo>();

			List<object> cupResults;
			if (GetData(data, "cup_results", out cupResults) == false)
			{
				return false;
			}

			// A null list gives an empty UserCupResultList. An entry that is not a dictionary or
			// fails to parse makes the call return false and leaves the property unchanged.
			if (cupResults != null) {
				foreach (var item in cupResults) {
					var d = item as IDictionary;
					if (d == null) {
						return false;
					}

					CupResultInfo results = new CupResultInfo ();
					ResCupResultInfo resUserCupResult;
					if ( JsonHelper.FromJson<ResCupResultInfo> (d, out resUserCupResult) == false) {
						return false;
					}
					results.Convert (resUserCupResult);
					temp.Add (results);
				}
			}
			UserCupResultList = temp;
			return true;
		}
	}
}
