/*
 * Holds phrase rows from the "club_phrases" table. MakeList returns the phrases of one category in
 * table order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataBase;


/**
 * @brief クラブハウスランダムフレーズ
 * 
 */
[System.Serializable]
public class ClubPhraseData : DataBasis
{
	public readonly int id = 0;
	public readonly int category_id = 0;
	public readonly string phrase = null;
	
	private ClubPhraseData() {}
	protected ClubPhraseData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}

/**
 * @brief ローカルデータ管理
 * 
 */
public class ClubPhraseDataManager : ManagerBase<ClubPhraseDataManager, ClubPhraseData>
{
	/**
	 * @brief コンストラクタ
	 * 
	 * 
	 */
	public ClubPhraseDataManager() : base("club_phrases", 1)
	{
	}
	
	/// <summary>
	/// Returns an empty array, never null, when the category has no phrases.
	/// </summary>
	public static ClubPhraseData[] MakeList(int category)
	{
		List<ClubPhraseData> list = new List<ClubPhraseData>();
        foreach (ClubPhraseData data in DataBase.ManagerBase<ClubPhraseDataManager, ClubPhraseData>.AllData)
        {
            if (data.category_id == category)
            {
                list.Add(data);
            }
		} 
		return list.ToArray();
	}
}
