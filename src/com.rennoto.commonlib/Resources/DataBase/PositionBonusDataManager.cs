/*
 * Holds PositionBonusData rows, passes position_id to ManagerBase as the unique key, and looks
 * rows up by position id.
 */
using DataBase;

/// <summary>
/// ポジションロールボーナスデータ
/// </summary>
public class PositionBonusDataManager 
    :  ManagerBase<
            PositionBonusDataManager,
            PositionBonusData
    >
{
    public PositionBonusDataManager() 
        :base(
            "position_bonus",
            uniqueKeys:"position_id"
        )
    {

    }

    /// <summary>
    /// 定数値の取得
    /// </summary>
    /// <param name="position_id"></param>
    /// <returns></returns>
    public static PositionBonusData GetConstantData(int position_id)
    {
        // Scans AllData and returns the first row with the given position_id, or null if none
        // matches.
        foreach (var dto in AllData)
        {
            if (dto.position_id == position_id)
            {
                return dto;
            }
        }
        return null;
    }

}
