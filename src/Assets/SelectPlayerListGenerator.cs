/*
 * Feeds owned footballers into a scroll list. Each row's SelectPlayerPanel gets its index, its
 * footballer, the item being used and a relay callback. SetList replaces the data and calls
 * SetupList to rebuild rows; Reload replaces only the data and does not call SetupList. Row events
 * reach the caller through CallbackGenerator, which drops them when no callback is set.
 */
using System.Collections.Generic;

//=========================================
//	選手一覧情報の生成
//=========================================
public class SelectPlayerListGenerator : ListGenerator
{
	public delegate void Callback(int _index, OwnedFootballerData _data, SelectPlayerState _result);

	private List<OwnedFootballerData> dataList = new List<OwnedFootballerData>();
	private Callback callback = null;

	private ItemData useItem = null;

	public SelectPlayerListGenerator() : base(false)
	{
	}

	//リスト更新
	public void SetList(OwnedFootballerData[] _list, ItemData _item, Callback _callback)
	{
		dataList.Clear();
		dataList.AddRange(_list);
		callback = _callback;
		useItem = _item;
		SetupList();
	}

	//リストデータだけ更新
	public void Reload(OwnedFootballerData[] _list)
	{
		dataList.Clear();
		dataList.AddRange(_list);
	}

	//アイテム数
	protected override int GetListCount()
	{
		if (dataList != null) {
			return dataList.Count;
		}
		return 0;
	}

	//隊員情報更新
	protected override void SetListItem(ref IUIListObject item)
	{
		if (dataList != null) {
			UIListItem			uiitem = (UIListItem)item;
			SelectPlayerPanel	panel = uiitem.gameObject.GetComponent(typeof(SelectPlayerPanel)) as SelectPlayerPanel;
			
			if (panel != null) {
				// item.Index indexes dataList directly, so row indices must stay below the current
				// data count.
				panel.SetData(item.Index, dataList[item.Index], useItem, CallbackGenerator);
			}
		}
	}

	#region コールバック
	private void CallbackGenerator(int _index, OwnedFootballerData _data, SelectPlayerState _result)
	{
		if (callback != null) {
			callback(_index, _data, _result);
		}
	}
	#endregion

	public void RemoveItem(OwnedFootballerData _data) {
		
		//List の最後から２番째引数を削除する場合 position 問題で　リスト全体が表示される
		//　スター状態がつぶれる問題があるので 
		//位置がリストの最後のインデックスである場合　位置を上にずらす処理を行った
		//その事で　リストは正常に表示される
		
		bool isShift = dataList.IndexOf(_data) != dataList.Count-1;
		int index = dataList.IndexOf(_data);

		//位置が　リストの最後から２個目とそれ以上の場合は　位置をずらさないので false さ
		list.RemoveItem(index , true, isShift);
		
		dataList.Remove(_data);
		
	}

	public bool ClearALL()
	{
		// Returns whether anything was cleared. The scroll list is cleared only when there was
		// data, and only if it exists.
		if (dataList.Count > 0) {
			dataList.Clear();
			if(list != null)
				list.ClearList(true);
			return true;
		}
		return false;
	}
}
