/*
 * Lists nationality groups for a filter. Row 0 is a localised "select area" prompt with Data 0,
 * and row n shows group n - 1, with its id stored in Data.
 */
using DataTable;
using UnityEngine;

public class ChoiceAreaListGenerator : ListGenerator
{
	private const int VIEW_STRING_LENGTH = 10;

	NationalityGroupNamesData[] dataList = new NationalityGroupNamesData[0];

    public ChoiceAreaListGenerator() : base(false) {}

	/// <summary>
	/// The + 1 reserves row 0 for the prompt.
	/// </summary>
	protected override int GetListCount() { return dataList.Length + 1;}
	protected override void SetListItem(ref IUIListObject item)
	{
		var index = item.Index;
		if (0 == index) {
			item.Text = TextDataManager.Change("C_TEAM_DETAIL_FILTER_LISTITEM_SELECT_AREA");
			item.Data = 0;
		}
		else {
			var data = dataList[index - 1];
	
			// 表示文字が長い場合
			if (VIEW_STRING_LENGTH < data.value.Length) {
				item.Text = data.value.Substring(0, VIEW_STRING_LENGTH) + "...";
			}
			else {
				item.Text = data.value;
			}
			
			item.Data = data.id;
		}
	}

	public void SetArea()
	{
		dataList = NationalityGroupNamesDataManager.MakeList();
		SetupList();
	}

}
