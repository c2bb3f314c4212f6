/*
 * Collects the blocks of one help page by matching help_id.
 */
using UnityEngine;
using System.Collections.Generic;
using DataBase;
using isddb;

public class HelpTextDataManager : ManagerBase<HelpTextDataManager, HelpTextData>
{
    public HelpTextDataManager() : base("help_texts") {
    }
    
    public static HelpTextData[] GetHelpTextDataList(int _id)
	{
		// Keeps AllData order without sorting. An unknown id gives an empty array.
		List<HelpTextData> list = new List<HelpTextData>();
		
		foreach(HelpTextData data in AllData)
		{
			if(data.help_id == _id)
			{
				list.Add(data);
			}
		}

		return( list.ToArray() );
	}
}
