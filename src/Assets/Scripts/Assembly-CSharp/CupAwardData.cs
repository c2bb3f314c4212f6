/*
 * Holds reward rows from the "cup_awards" table; each covers an inclusive rank range within one
 * phase of a cup schedule. The manager either picks the rows covering one rank or lists a whole
 * phase in sorted order. IsShowAwards uses the first form to ask whether any reward for a rank is
 * flagged for top display.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataBase;


/**
 * @brief カップ報酬マスタ
 * 
 */
[System.Serializable]
public class CupAwardData : DataBasis
{
	/// <summary>
	/// IsShowAwards treats LEFT and RIGHT alike; only NONE counts as unflagged.
	/// </summary>
	public enum SHOW_TOP : int
	{
		NONE	= 0,
		LEFT	= 1,
		RIGHT	= 2,
	}
	
	public readonly int id = 0;
	public readonly int cup_schedule_id = 0;
	public readonly int cup_schedule_phase_number = 0;
	public readonly int rank_start = 0;
	public readonly int rank_end = 0;
	public readonly int footballer_id = 0;
	public readonly int item_id = 0;
	public readonly int cnt = 0;
	public readonly SHOW_TOP show_top = SHOW_TOP.NONE;
	
	private CupAwardData() {}
	protected CupAwardData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}

/**
 * @brief ローカルデータ管理
 * 
 */
public class CupAwardDataManager : ManagerBase<CupAwardDataManager, CupAwardData>
{
	/**
	 * @brief コンストラクタ
	 * 
	 * 
	 */
	public CupAwardDataManager()
		: base("cup_awards", 2)
	{
	}
	
	/// <summary>
	/// Both bounds are inclusive, so rank 3 matches a row covering 1 to 3 but not one covering 4 to
	/// 10. Overlapping rows are all returned.
	/// </summary>
	public static CupAwardData[] GetAwards(int _cup_schedule_id, int _phase_number, int _rank)
	{
		List<CupAwardData> _list = new List<CupAwardData>();

        foreach (CupAwardData data in DataBase.ManagerBase<CupAwardDataManager, CupAwardData>.AllData)
        {
            if (data.cup_schedule_id == _cup_schedule_id && data.cup_schedule_phase_number == _phase_number && _rank >= data.rank_start && _rank <= data.rank_end)
            {
                _list.Add(data);
            }
		}


		return _list.ToArray();
	}
	
	public static CupAwardData[] GetAwards(int _cup_schedule_id, int _phase_number)
	{
		List<CupAwardData> _list = new List<CupAwardData>();
        
		foreach (CupAwardData data in DataBase.ManagerBase<CupAwardDataManager, CupAwardData>.AllData)
        {
            if (data.cup_schedule_id == _cup_schedule_id && data.cup_schedule_phase_number == _phase_number)
            {
                _list.Add(data);
            }
		}
		
		// OrderBy is stable, so the last sort wins and earlier sorts break ties. The result is
		// ordered by rank_start, then rank_end, then item_id; for example, (1,3,item 5), (1,3,item
		// 2) and (1,1,item 9) become (1,1,9), (1,3,2), (1,3,5).
		_list = _list.OrderBy(x => x.item_id).ToList();
		_list = _list.OrderBy(x => x.rank_end).ToList();
		_list = _list.OrderBy(x => x.rank_start).ToList();
		
		
		return _list.ToArray();
	}
	
	/// <summary>
	/// True as soon as any reward covering the rank has show_top other than NONE; false when no
	/// reward covers it.
	/// </summary>
	public static bool IsShowAwards(int _cup_schedule_id, int _phase_number, int _rank)
	{
		CupAwardData[] awards = GetAwards(_cup_schedule_id, _phase_number, _rank );
		for( int i = 0 ; i < awards.Length ; ++i )
		{
			if( awards[i].show_top != CupAwardData.SHOW_TOP.NONE )
				return true;
		}
		return false;
	}
}
