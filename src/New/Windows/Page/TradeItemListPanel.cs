/*
 * Drives one row of the item trade list. SetData fills the icon, name and owned-count labels, and
 * primes the text field so that the initial send count clears once typing starts. Each frame,
 * Update refills an empty field with the initial count. FinishedInputText clamps a typed value to
 * between zero and the owned count. GetSendCount and the other getters let the owning screen read
 * the row back. Before SetData has run, they return 0 or null.
 */
using UnityEngine;
using System;


/// <summary> リストデータセット処理クラス. </summary>
public class TradeItemListPanel : MonoBehaviour
{

		int index;
		TradeItemListData data;
	
		public Renderer imageRenderer;
		public Label nameLabel;
		public Label ownedCountLabel;

		public TradeItemListTextField inputField;

		private void Update ()
		{
				SetInputFieldInitialValue ();
		}

		public void SetData (int _index, TradeItemListData _data)
		{
				if (_data == null)
						return;

				index = _index;
				data = _data;

				imageRenderer.material.mainTexture = data.LoadIcon();
				nameLabel.Text = data.Name;
				ownedCountLabel.Text = string.Format (TextDataManager.Change ("C_TRADE_LABEL_ITEM_OWNED_COUNT"), data.OwnedCount);
				inputField.SetAutomaticDeletionText (GetInitialText ());
		}

		/// <summary> 送る数のテキストを取得 </summary>
		public string GetInputText ()
		{
				return inputField.Text;
		}

		/// <summary> 交換する数を取得 </summary>
		public int GetSendCount ()
		{
				int sendCount = 0;
				try {
						// Empty or unparsable text, or a value outside int range, leaves the count
						// at 0.
						sendCount = int.Parse (GetInputText ());
				} catch (System.Exception) {
				}
				return sendCount;
		}

		/// <summary> アイテムIDを取得 </summary>
		public int GetItemId ()
		{
				if (data == null)
						return 0;

				return data.ItemId;
		}

		/// <summary> アイテムの名前を取得 </summary>
		public string GetItemName ()
		{
				if (data == null)
						return null;

				return data.Name;
		}

		/// <summary> 所持している数を取得 </summary>
		int GetOwnedCount ()
		{
				if (data == null)
						return 0;

				return data.OwnedCount;
		}

		/// <summary> 送る数の入力上限値を取得 </summary>
		public int GetSendCountLimit ()
		{
				if (data == null)
						return 0;

				return data.SendCountLimit;
		}

		string GetInitialText ()
		{
				if (data == null)
						return string.Empty;

				return data.InitialSendCount.ToString();
		}

		void SetInputFieldInitialValue ()
		{
				if (data == null)
						return;

				// Only an empty field is refilled, so a value the player typed is kept.
				if (!string.IsNullOrEmpty (inputField.Text))
						return;

				inputField.Text = GetInitialText ();
		}

		/// <summary> 交換する数のタイプ入力終了時のコールバック </summary>
		public void FinishedInputText ()
		{
				string strSendCount = inputField.Text;
				if (string.IsNullOrEmpty (strSendCount))
						strSendCount = GetInitialText ();

				try {
						int sendCount = int.Parse (strSendCount);
						// With 5 owned, "-3" becomes "0", "9" becomes "5" and "4" stays. Text that
						// won't parse is written back unchanged.
						if (sendCount < 0) {
								strSendCount = "0";
						} else {
								int owned = GetOwnedCount ();
								if (sendCount > owned)
										strSendCount = owned.ToString ();
						}
				} catch (System.Exception) {
				}

				inputField.Text = strSendCount;
		}
}
