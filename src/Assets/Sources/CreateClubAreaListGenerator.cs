/*
 * Fills the area choice for club creation: row 0 is a localized prompt with data 0, and each later
 * row i shows area i-1 from AreaDataManager with its id as data.
 */
using UnityEngine;

/// <summary>
/// 発足画面の地域リストを生成する.
/// </summary>
public class CreateClubAreaListGenerator : ListGenerator {
	/// <summary>
	/// 地域データのリスト.
	/// </summary>
	private AreaData[] dataList = new AreaData[0];

	public CreateClubAreaListGenerator() : base(false) {
	}

	/// <summary>
	/// リストの件数を返す（先頭の「選択してください」を含む）.
	/// </summary>
	protected override int GetListCount() {
		// The array is rebuilt each time the count is asked for, and SetListItem reads from that
		// latest array.
		dataList = AreaDataManager.MakeList();
		return dataList.Length + 1;
	}

	/// <summary>
	/// リストの項目を設定する.
	/// </summary>
	protected override void SetListItem(ref IUIListObject item) {
		int index = item.Index;
		if( index == 0 ) {
			item.Text = TextDataManager.Change("C_CREATECLUB_LISTITEM_SELECT_AREA");
			item.Data = 0;
		} else {
			AreaData areaData = dataList[index - 1];
			item.Text = areaData.name;
			item.Data = areaData.id;
		}
	}
}
