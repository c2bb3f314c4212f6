/*
 * Lists the countries of one nationality group for a filter. Row 0 is a localised "select country"
 * prompt with Data 0, and later rows show a country name, cut to 10 characters plus "..." when
 * longer, with its id stored in Data.
 */
using System.Collections.Generic;
using DataTable;
using UnityEngine;

public class ChoiceCountryListGenerator : ListGenerator
{
	private const int VIEW_STRING_LENGTH = 10;

	NationalityData[] dataList = new NationalityData[0];

    public ChoiceCountryListGenerator() : base(false) {}

	protected override int GetListCount() { return dataList.Length + 1; }
	protected override void SetListItem(ref IUIListObject item)
	{
		var index = item.Index;
		if (0 == index) {
			item.Text = TextDataManager.Change("C_TEAM_DETAIL_FILTER_LISTITEM_SELECT_COUNTRY");
			item.Data = 0;
		}
		else {
			var data = dataList[index - 1];
	
			// 表示文字が長い場合
			if (VIEW_STRING_LENGTH < data.name.Length) {
				item.Text = data.name.Substring(0, VIEW_STRING_LENGTH) + "...";
			}
			else {
				item.Text = data.name;
			}
			
			item.Data = data.id;
		}
	}

    /// <summary>
    /// Static, so one list is shared by every instance and is built only on the first
    /// SetAreaCountry call.
    /// </summary>
    static List<NationalityData> customNationalityList = null;

    // エリアによって中身を替える.
    public void SetAreaCountry(int nationality_group_id)
    {
        // Built from the nationality IDs found in the footballer data, then reused for every later
        // group change; only the per-group list is rebuilt each time.
        if (customNationalityList == null)
        {
            customNationalityList = new List<NationalityData>();
            // 選手名辞書に登録されている国を永久追加する.
            int[] make_fix_nationality_ids = PcFootballerDataManager.getFootballerExistNationalityIDs(false);
            customNationalityList = NationalityDataManager.getCustomNationalityList(make_fix_nationality_ids);
        }

        dataList = NationalityDataManager.MakeList(nationality_group_id, customNationalityList);
		SetupList();
	}
}
