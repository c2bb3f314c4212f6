/*
 * Extends UIScrollList so that every change of scroll position, every re-layout and every jump to
 * the selected item refreshes two optional arrow objects. The arrows show whether more content
 * lies before or after the visible part.
 */
using UnityEngine;

/// <summary>
/// スクロールリスト
/// 前後にまだ項目があるときは objectDec / objectInc (矢印)を表示する
/// </summary>
public class ScrollList : UIScrollList
{
	/// <summary>
	/// 項目がスナップしたときのデフォルトSE
	/// </summary>
	public static readonly string DEFAULT_SE_SNAPPED = "13_button";

	public GameObject	objectInc;		// 後ろに項目がある表示
	public GameObject	objectDec;		// 前に項目がある表示

	public override float ScrollPosition
	{
		get { return base.ScrollPosition; }
		set
		{
			base.ScrollPosition = value;
			UpdateArrow();
		}
	}

	/// <summary>
	/// Data が一致する項目を選択する
	/// </summary>
	public void SetSelectedItemWithData(object data)
	{
		for (int i = 0; i < Count; ++i)
		{
			IUIListObject item = GetItem(i);
			// object.Equals lets a null Data match a null argument; only the first match is
			// selected, and nothing changes when none matches.
			if (item != null && Equals(item.Data, data))
			{
				SetSelectedItem(i);
				return;
			}
		}
	}

	/// <summary>
	/// 選択中の項目が見える位置までスクロールする
	/// </summary>
	/// <param name="isScroll">true:スクロールして移動 / false:即座に移動</param>
	public void SetPositionToSelectedItem(bool isScroll)
	{
		IUIListObject item = SelectedItem;
		if (item == null)
		{
			return;
		}
		ScrollToItem(item, isScroll ? 0.5f : 0f);
		UpdateArrow();
	}

	public override void PositionItems()
	{
		base.PositionItems();
		UpdateArrow();
	}

	/// <summary>
	/// 前後の矢印の表示を更新する
	/// </summary>
	public void UpdateArrow()
	{
		// Arrows appear only when the content is longer than the view; on a long list at position
		// 0 only objectInc shows, and at 1 only objectDec.
		bool scrollable = ContentExtents > ViewLength;
		if (objectDec != null)
		{
			objectDec.SetActive(scrollable && ScrollPosition > 0f);
		}
		if (objectInc != null)
		{
			objectInc.SetActive(scrollable && ScrollPosition < 1f);
		}
	}
}
