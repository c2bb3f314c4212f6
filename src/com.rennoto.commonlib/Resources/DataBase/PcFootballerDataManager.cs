/*
 * Holds PcFootballerData rows and runs static queries over ManagerBase.AllData. The queries give a
 * width count for names, a lookup by footballer id, and the sorted nationality ids in use. Each
 * query scans AllData in load order, so a lookup returns the first row that matches.
 */
using DataBase;

using System.Text.RegularExpressions;
using System.Linq;

/// <summary>
/// PCサッカー選手ひな形データ
/// </summary>
public class PcFootballerDataManager : ManagerBase<PcFootballerDataManager,PcFootballerData>
{
    public PcFootballerDataManager() :base("pc_footballers")
    {

    }

    /// <summary>
    /// 初期設定
    /// </summary>
    public override void AfterSetup()
    {

    }

    /// <summary>
    /// 名前を元に文字数を求める(varchar(12)対策)
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public static int GetNameLength(string name)
    {
        var ret = 0;
        // Each UTF-16 unit is tested on its own. Half-width ASCII letters, digits and the listed
        // symbol ranges count 1, half-width katakana count 1, and anything else counts 2; for
        // example "abcあ" gives 1+1+1+2 = 5. A space falls outside the first class, so it counts 2.
        for (int i = 0; i < name.Length; ++i) {
            var char_tmp = name.Substring(i, 1);

            var half = System.Text.RegularExpressions.Regex.Match(char_tmp, "^[a-zA-Z0-9!-/:-@¥[-`{-~]+$");
            if (half.Success) {
                //半角記号英数なら+1
                ret += 1;
                continue;
            }

            var half_kana = System.Text.RegularExpressions.Regex.Match(char_tmp, "^[ｦ-ﾟ]+$");
            if (half_kana.Success) {
                //半角カナなら+1
                ret += 1;
            } else {
                ret += 2;
            }
        }

        return ret;
    }

    /// <summary>
    /// PC選手を選手idを元に引っこ抜く
    /// </summary>
    /// <returns></returns>
    public static PcFootballerData GetPcFootBaller(int footballer_id)
    {
        // Linear scan that returns the first row whose id matches, or null when none does.
        foreach (var dto in PcFootballerDataManager.AllData)
        {
            if (dto.id == footballer_id)
            {
                return dto;
            }
        }

        return null;
    }

    /// <summary>
    /// footballer 登録されている国IDを配列で取得する(重複無し)
    /// </summary>
    /// <param name="distinct">重複削除するか、しないか</param>
    /// <returns>国Id</returns>
	public static int[] getFootballerExistNationalityIDs(bool distinct)
	{
		// Both branches sort ascending, and only the distinct branch drops repeats. For example,
		// nationality ids 3, 1, 3 give [1,3] with distinct and [1,3,3] without.
		if (distinct) {
			return PcFootballerDataManager.AllData.Select(dto => dto.nationality_id).Distinct().OrderBy(dto => dto).ToArray()
                ;
		} else {
			return 
                PcFootballerDataManager.AllData.Select(dto => dto.nationality_id).OrderBy(dto => dto).ToArray()
                ;
        }
    }
}
