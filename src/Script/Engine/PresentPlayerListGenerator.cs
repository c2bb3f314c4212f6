using System;
using System.Collections.Generic;

/// <!--
/// ドキュメント
/// プレゼントBOX 所有選手一覧リスト
/// PresentPlayerListGenerator.cs
/// -->
public class PresentPlayerListGenerator : ListGenerator {
	//リストデータ
	private List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();

	//コールバック
	public delegate void Callback(int _index, OwnedFootballerData _data, int _result);

	//コールバック
	private Callback callback;

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public PresentPlayerListGenerator() : base(false) {
	}

	/// <summary>
	/// 外部からリスト情報をセットする
	/// </summary>
	/// <returns>void</returns>
	/// <param name="_list">リストデータ</param>
	/// <param name="_callback">コールバック</param>
	public void SetList(OwnedFootballerData[] _list, Callback _callback) {
		// Replaces the contents but keeps the same List instance. AddRange throws on a null array.
		dataList.Clear();
		dataList.AddRange(_list);
		callback = _callback;

		SetupList();
	}

	/// <summary>
	/// UIList用必要リスト数配信
	/// </summary>
	/// <returns>必要リスト数</returns>
	protected override int GetListCount() {
		if (dataList != null)
			return ( dataList.Count );
		return ( 0 );
	}

	/// <summary>
	/// UIList用必要リスト情報配信
	/// </summary>
	/// <returns>void</returns>
	/// <param name="item">アイテム</param>
	protected override void SetListItem(ref IUIListObject item) {
		if (dataList != null) {
			UIListItem uiItem = (UIListItem)item;
			PresentPlayerListPanel com = ( uiItem.gameObject.GetComponent(typeof(PresentPlayerListPanel)) ) as PresentPlayerListPanel;
			if (com != null) {
				// item.Index is used directly as a dataList index. This holds because GetListCount
				// reports dataList.Count rows.
				com.SetData(item.Index, dataList[item.Index], CallbackGenerator);
			}
		}
	}

	/// <summary>
	/// 受取パネルコールバック
	/// </summary>
	/// <returns>void</returns>
	/// <param name="_index">格納リストインデックス</param>
	/// <param name="_data">プレイヤーデータ</param>
	private void CallbackGenerator(int _index, OwnedFootballerData _data, int _result) {
		// Forwards panel results to the SetList caller. Nothing happens if no callback was given.
		if (callback != null)
			callback(_index, _data, _result);
	}

	/// <summary>
	/// 指定したアイテムを削除する
	/// </summary>
	/// <returns>void</returns>
	/// <param name="_data">対象プレイヤーデータ</param>
	public void RemoveItem(OwnedFootballerData _data) {
		// Computed before any removal, because Remove shifts later entries down. b_move is false
		// only when the item is the last entry.
		bool b_move = !( dataList.IndexOf(_data) == ( dataList.Count - 1 ) );
		int i_index = dataList.IndexOf(_data);
		list.RemoveItem(i_index, true, b_move);
		// The UI row goes first and the data entry second, so both use the same index and dataList
		// stays in step with the rows.
		dataList.Remove(_data);
	}

	/// <summary>
	/// リストを空にする
	/// </summary>
	/// <returns>空にしたらtrue</returns>
	public bool ClearALL() {
		// Returns false when already empty, and then the UI list is left untouched.
		if (dataList.Count > 0) {
			dataList.Clear();
			if (list != null)
				list.ClearList(true);
			return ( true );
		}
		return ( false );
	}
}
