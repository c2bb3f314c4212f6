/*
 * Builds the title list rows. SetList stores the titles and rebuilds the list, and each row's item
 * component is set up from the title at its index. Rows exist only for a non-null array, because
 * the count is 0 otherwise.
 */
using Network;
using UnityEngine;

public class LegendTitleLIstGenerator : ListGenerator
{
	Network.CNickNameData[] phaseList;

	public LegendTitleLIstGenerator() : base(false) { }
	
	public void SetList(Network.CNickNameData[] _list)
	{
		phaseList = _list;
		SetupList();
	}

	protected override int GetListCount()
    {
		if(phaseList != null)
        {
			return phaseList.Length;
		}
		return 0;
	}

	protected override void SetListItem(ref IUIListObject _item)
	{
		int            num = _item.Index;
		Network.CNickNameData data = phaseList[num];
		UIListItem    item     = (UIListItem)_item;
		CLegendTitleListItem titleListItem = item.gameObject.GetComponent<CLegendTitleListItem>();
		if(titleListItem != null)
        {
			titleListItem.setupView(data);
		}
    }

}
