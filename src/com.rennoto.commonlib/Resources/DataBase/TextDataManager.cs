/*
 * Loads localized text rows through a custom MakeData and turns a text id into the label for the
 * current region. Each row keeps its id from the key column and one label per column from jp
 * through the last column. Change then indexes those labels by region.
 */
using DataBase;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 言語テキストリソースデータ(TextDataManager)のマネージャクラス
/// </summary>
public class TextDataManager : ManagerBase<TextDataManager,TextData>
{
    public TextDataManager() : base("text_resources",4)
	{

    }

    /// <summary>
    /// Called once per CSV line, with columnDic mapping column names to indexes. For example, with
    /// 4 columns, key at 0 and jp at 1, labels gets csv[line,1..3], which is three entries.
    /// </summary>
    protected override void MakeData(string[,] csv, int line, IDictionary columnDic, out string idnt, out TextData data)
    {
        int index;
        
        // ID(映射符)
        index = (int)columnDic["key"];
        idnt = csv[line, index];
		
        // ローカライズラベル配列

        index = (int)columnDic["jp"];
        string[] tmpLabels = new string[csv.GetLength(1) - index];
        for(int i = 0 ; i < tmpLabels.Length ; i++ ){
            tmpLabels[i] = csv[line, index + i];
        }

        data = new TextData(idnt, tmpLabels );
    }
    

	/// <summary>
	/// 文章IDテキストを現在の言語設定の文章に返還する
	/// </summary>
	/// <param name="idnt"></param>
	/// <returns></returns>
	public static string Change(string idnt){
		
		//存在しない情報
		if ( DataDefine.IsNoTextError && ContainsId(idnt) == false ){
			// When DataDefine.IsNoTextError is set and the id is unknown, the id itself is
			// returned as the text.
			return idnt;
		}
		
		
		TextData data = TextDataManager.Get(idnt); 
			
		//ローカライズテキスト
		Region region = GameTotalDataManager.Region;
		// Region numbering starts at 1 for the jp column, matching TextData.ToString, so region 1
		// reads labels[0]. A region above labels.Length throws IndexOutOfRangeException.
		string ret = data.labels[(int)region-1]; 

		return ret;
	}
}
