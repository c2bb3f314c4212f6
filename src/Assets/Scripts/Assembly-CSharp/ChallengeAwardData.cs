/*
 * Holds award rows from the "challenge_awards" table. GetAwards collects every row of one
 * challenge type in table order.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]
public class ChallengeAwardData : DataBasis
{
	public readonly int id = 0;
	public readonly int challenge_type = 0;
	public readonly int item_id = 0;
	public readonly int cnt = 0;

	private ChallengeAwardData() {}
	/// <summary>
	/// The serialization constructor hands all field filling to SerializeHelper.Constructor; the
	/// private parameterless constructor blocks construction from outside the class.
	/// </summary>
	protected ChallengeAwardData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}

public class ChallengeAwardDataManager : ManagerBase<ChallengeAwardDataManager, ChallengeAwardData>
{
	public ChallengeAwardDataManager()
		: base("challenge_awards", 1)
	{
	}

	/// <summary>
	/// Returns an empty array, never null, when no row has the type.
	/// </summary>
	public static ChallengeAwardData[] GetAwards(int _challenge_type)
	{
		List<ChallengeAwardData> _list = new List<ChallengeAwardData>();

  	      foreach (ChallengeAwardData data in DataBase.ManagerBase<ChallengeAwardDataManager, ChallengeAwardData>.AllData)
		{
			if ( data.challenge_type == _challenge_type )
			{
				_list.Add ( data );
			}
		}

		return _list.ToArray();
	}
}
