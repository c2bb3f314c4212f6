/*
 * Text field that empties its buffer whenever the input read back still equals the text set by
 * SetAutomaticDeletionText.
 */
using UnityEngine;

public class TradeItemListTextField : TextField
{
		private string autoDeleteText;

		public void SetAutomaticDeletionText (string text)
		{
				autoDeleteText = text;
		}

		public override string GetInputText (ref KEYBOARD_INFO info)
		{
				base.GetInputText (ref info);

				if (autoDeleteText != null && textBuf == autoDeleteText) {
						textBuf = string.Empty;
				}

				return textBuf;
		}
}
