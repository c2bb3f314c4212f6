/*
 * Loads keyed texts registered under "legend_text_resources", reading every column from "jp"
 * onward as one region's text, and Change returns the text for the current region.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DataBase;

/// <summary>
/// 静的データマネージャ：テキスト
/// </summary>
public class LegendTextDataManager : DataBase.ManagerBase<LegendTextDataManager, LegendTextData>
{
	public LegendTextDataManager() : base("legend_text_resources", 1) { }

	/// <summary>
	/// Every column from "jp" to the end of the row becomes one region's text: with 6 columns and
	/// "jp" at index 2, texts holds columns 2 to 5.
	/// </summary>
	protected override void MakeData( string[,] csv, int line, System.Collections.IDictionary columnDic, out string key, out LegendTextData data  )
	{
		{
			var index = (int)columnDic["key"];
			key = csv[line,index];
		}
		{
			var index = (int)columnDic["jp"];
			var texts = new string[csv.GetLength(1) - index];
			for( int i = 0; i < texts.Length; i ++ )
			{
				texts[i] = csv[line,index + i];
			}
			data = new LegendTextData( key, texts );
		}
	}

	public static string Change( string key )
	{
		// When DataDefine.IsNoTextError is set, a missing key is returned as itself instead of
		// reaching Get. GameTotalDataManager.Region must be at least 1 and no larger than the
		// number of text columns.
		if( DataBase.DataDefine.IsNoTextError && !ContainsId( key ) )
		{
			return key;
		}

		var data = Get( key );
		var region = GameTotalDataManager.Region;
		var text = data.jp[(int)region -1];

		return text;
	}
}
