/*
 * Requests the user's item stacks and stores them in ItemStacks keyed by item_id.
 * CallbackNetworkContent hands the work to getUserItemStacks, which reads the items list and
 * parses each entry as an ItemStack; in test mode it returns an empty dictionary without reading
 * the response.
 */
using System.Collections;
using System.Collections.Generic;

namespace Network
{
	public class MessageGetUserItemStacks : Message
	{

		public MessageGetUserItemStacks(Message.Callback callback, Message.CallbackErrorDialog callbackErrorDialog = null) : base(Command.GetUserItemStacks, callback, callbackErrorDialog) {
		} 

		public Dictionary<int, ItemStack> ItemStacks { get; private set; }

		protected override bool SendContent(ref string url, ref IDictionary data)
		{
			url = this.GetUrlWithStandardParam(this.Command);	// ゲットコマンドから、URL文字列と、Commandコマンドを取ってくる
			return true;
		}

		// アクセス結果を処理　引数が結果 bool success と　中身 data（それぞれ上が通信中、下が通信終了時に保存されたもの）
		protected override bool CallbackNetworkContent(bool success, IDictionary data, StatusCode statusCode)
		{
			if(success == false)
			{
				return false;
			}

			Dictionary<int, ItemStack> stacks;
			if(getUserItemStacks(data, out stacks) == false) {
				return false;
			}
			ItemStacks = stacks;

			return true;
		}

		private static bool getUserItemStacks(IDictionary data, out Dictionary<int, ItemStack> stacks)
		{
			stacks = null;

			if (NetworkTest.IsTest == false) {
				List<object> itemDatas;
				if(GetData(data, "items", out itemDatas) == false) {
					return false;
				}
				var ret = new Dictionary<int, ItemStack>();
				// A null list gives an empty dictionary; an entry that is not a dictionary or
				// fails to parse fails the whole call.
				if(itemDatas != null) {	//サーバ側でちゃんと０データが準備されている
					foreach(var v in itemDatas) {
						var d = v as IDictionary;
						if(d == null) {
							return false;
						}
						ItemStack stack;
						if(JsonHelper.FromJson<ItemStack>(d, out stack) == false) {
							return false;
						}
						// Dictionary.Add throws if two stacks share an item_id, so the response
						// must list each item only once.
						ret.Add(stack.item_id, stack);
					}
				}

				stacks = ret;
			}
			else
			{
				stacks = new Dictionary<int, ItemStack>();
			}
			
			return true;
		}
	}
}
