/*
 * Two list generators for the club creation screen: one lists the hometowns of an area, led by a
 * fixed prompt row with data 0, and the other lists every uniform set. Each row keeps the record
 * id as its drag-drop data.
 */
using System;

public class CreateClubTownListGenerator : ListGenerator
{
	private int area;
	private HometownData[] dataList = new HometownData[ 0 ];
	
	public CreateClubTownListGenerator():base(false)
	{
	}
	
	///////////////////////////////////////////////////////////
	// 別クラスからの操作
	///////////////////////////////////////////////////////////
	public void SetArea( int area )
	{
		this.area = area;
		// Reloads the towns for the area and rebuilds the list, so call this before the list is
		// shown.
		this.dataList = HometownDataManager.MakeList( this.area );
		
		SetupList();
	}
	
	///////////////////////////////////////////////////////////
	// UIList関連
	///////////////////////////////////////////////////////////
	protected override int GetListCount()
	{
		// Adds one row for the prompt, so an area with 3 towns shows 4 rows and row 2 maps to
		// dataList[1].
		return dataList.Length+1;
	}
	
	protected override void SetListItem( ref IUIListObject item )
	{
		int index = item.Index;
		if( index == 0 )
		{
			item.Text = TextDataManager.Change("C_CREATECLUB_LISTITEM_SELECT_HOMETOWN");
			( item as IEZDragDrop ).Data = 0;
		}
		else
		{
			HometownData data = dataList[ index-1 ];
			item.Text = data.name;
			( item as IEZDragDrop ).Data = data.id;
		}
	}
}

public class CreateClubUniformListGenerator : ListGenerator
{
	private UniformSetData[] dataList = new UniformSetData[ 0 ];
	
	public CreateClubUniformListGenerator():base(false)
	{
	}
	
	///////////////////////////////////////////////////////////
	// UIList関連
	///////////////////////////////////////////////////////////
	protected override int GetListCount()
	{
		// Reloads the table on each count so SetListItem indexes the array that was just counted.
		dataList = UniformSetDataManager.AllDataToArray;
		return dataList.Length;
	}
	
	protected override void SetListItem( ref IUIListObject item )
	{
		int index = item.Index;
		
		UniformSetData data = dataList[ index ];
		item.Text = "Uniform Set " + data.id;
		( item as IEZDragDrop ).Data = data.id;
	}
}
