/*
 * Feeds a scroll list with every greeting comment. GetListCount reloads the array each time, and
 * SetListItem shows a comment's text and stores its id as the item data.
 */
using UnityEngine;

public class FD_GreetingListGenerator : ListGenerator {

	private GreetingCommentData[]	dataList = new GreetingCommentData[0] ;

	public FD_GreetingListGenerator() : base(false)
	{}

	protected override int GetListCount()
	{
		dataList	= DataBase.ManagerBase<GreetingCommentDataManager, GreetingCommentData>.AllDataToArray ;
		return dataList.Length ;
	}

	protected override void SetListItem(ref IUIListObject item)
	{
		int	index = item.Index ;
		GreetingCommentData	data = dataList[index] ;

		item.Text	= data.comment ;
		item.Data	= data.id ;
	}
}
