/*
 * Holds name parts from the "club_names" table. GetData returns rows of a requested part type
 * together with rows usable as either part.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataBase;


/**
 * @brief ランダム名前マスタ
 * 
 */
[System.Serializable]
public class ClubNameData : DataBasis
{
	/// <summary>
	/// TAIL is an alias of BACK; both have the value 2.
	/// </summary>
	public enum TYPE : int
	{
		BOTH		= 0,
		HEAD		= 1,
		BACK		= 2,
		TAIL		= BACK,
	}
	public readonly int id = 0;
	/// <summary>
	/// The default 0 is BOTH, so a row without a type counts as usable for either part.
	/// </summary>
	public readonly ClubNameData.TYPE type_id = 0;
	public readonly string name = null;
	
	private ClubNameData() {}
	protected ClubNameData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}

/**
 * @brief ローカルデータ管理
 * 
 */
public class ClubNameDataManager : ManagerBase<ClubNameDataManager, ClubNameData>
{
	/**
	 * @brief コンストラクタ
	 * 
	 * 
	 */
	public ClubNameDataManager()
		: base("club_names", 1)
	{
	}
	
	/// <summary>
	/// HEAD returns the HEAD rows plus the BOTH rows. BOTH returns only the BOTH rows, because both
	/// conditions then pick the same rows.
	/// </summary>
	public static ClubNameData[] GetData( ClubNameData.TYPE _type )
	{
		List<ClubNameData> _list = new List<ClubNameData>();
        foreach (ClubNameData data in DataBase.ManagerBase<ClubNameDataManager, ClubNameData>.AllData)
        {
            if (_type == data.type_id || data.type_id == 0)
            {
                _list.Add(data);
            }
		}
		return _list.ToArray();
	}
}
