/*
 * Feeds a list of owned footballers into the inherited list machinery. SetList replaces the data
 * and the callback and rebuilds, and SetListItem fills each RepGamePlayerListItem row by its
 * index. A row's clicks go to whatever callback is stored at the moment of the click. RemoveItem
 * and Remove keep the data list and the shown list in step.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤーの一覧（所持している選手の一覧）
/// </summary>
public class RepGamePlayerListGen : ListGenerator
{
	// 押下時の通知先
	private System.Action<int, OwnedFootballerData, int> mCallback;

	// リストアイテム
	private List<OwnedFootballerData> mListItems = new List<OwnedFootballerData>();

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public RepGamePlayerListGen() : base(false)
	{
	}

	/// <summary>
	/// アイテムのリスト
	/// </summary>
	public void SetList( OwnedFootballerData[] items, System.Action<int, OwnedFootballerData, int> callback )
	{
		this.mListItems.Clear();
		this.mListItems.AddRange(items);
		this.mCallback = callback;
		this.SetupList();
	}

	/// <summary>
	/// 削除
	/// </summary>
	public bool Remove()
	{
		// Returns false only when there was nothing to clear; the shown list is cleared only if it
		// exists.
		if ( this.mListItems.Count > 0 ) {
			this.mListItems.Clear();
			if ( this.list != null ) {
				this.list.ClearList(true);
			}
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// １つ取り除く
	/// </summary>
	public void RemoveItem(OwnedFootballerData playerData)
	{
		// The hide animation is skipped only for the last row; the view is updated by index before
		// the data entry is removed, so the index still matches.
		bool hideAnimation = this.mListItems.IndexOf(playerData) != (this.mListItems.Count - 1);
		int index = this.mListItems.IndexOf(playerData);
		this.list.RemoveItem(index, true, hideAnimation);
		this.mListItems.Remove(playerData);
	}
	
	/// <summary>
	/// 選択していないアイテムを無効化する
	/// </summary>
	public void DisableUncheckedItems( bool isDisabled = true )
	{
		for ( int i = 0; i < this.list.Count; i++ ) {
			RepGamePlayerListItem player = this.list.GetItem(i).gameObject.GetComponent<RepGamePlayerListItem>();
			if( player != null && !player.IsChecked ) {
				// Checked rows keep their mask state; only unchecked rows are masked or unmasked.
				player.IsMasked = isDisabled;
			}
		}
	}
	
	/// <summary>
	/// リスト数を返す
	/// </summary>
	protected override int GetListCount()
	{
		if ( this.mListItems != null ) {
			return this.mListItems.Count;
		}
		return 0;
	}

	/// <summary>
	/// アイテムに値を設定する
	/// </summary>
	protected override void SetListItem(ref IUIListObject item)
	{
		if ( this.mListItems != null ) {
			RepGamePlayerListItem itemPRC = item.gameObject.GetComponent<RepGamePlayerListItem>();
			if ( itemPRC != null ) {
				// An empty dictionary makes the row skip its nationality lookup, so no NG check
				// applies in this list.
				Dictionary<int, bool> dummy = new Dictionary<int, bool>();
				itemPRC.SetData(item.Index, this.mListItems[item.Index], dummy, (int index, OwnedFootballerData playerData, int kind)=>{
					if ( this.mCallback != null ) {
						this.mCallback(index, playerData, kind);
					}
				});
			}
		}
	}
}
