/*
 * Supplies title comment lists, and _D_MakeList produces a random-length sample list of strings.
 */
using UnityEngine;
using System.Collections.Generic;	//追加

/// <summary>
/// レジェンダリーコメントデータ
/// </summary>
public class LegendTItleCommentDataManager
{
	public LegendTItleCommentDataManager(){}

	public static LegendTitleSelectData[] MakeList( int category )
	{
		return null;
	}

	//デバック用
	public static string[] _D_MakeList( int category )
	{

		// The integer overload of Random.Range excludes its upper bound, so the list holds 10 to
		// 19 entries. The first is "Category--0@ ", and the rest end with the current time as a
		// long time string.
		string[] tList = new string[UnityEngine.Random.Range(10, 20)];
		for (sbyte i = 0; i < tList.Length; i ++) {
			if( i == 0 ){
				tList[i] = "Category--"+i+"@ ";
			}else{
				tList[i] = "Category--"+i+"@"+ System.DateTime.Now.ToLongTimeString();
			}
		}
		
		return tList;
	}
}
