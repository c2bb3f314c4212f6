/*
 * Holds award rows from the "challenge_event_awards" table, keyed by challenge type and a status
 * bit. GetAwards turns a mission number into that bit and returns every row matching both keys.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]
public class ChallengeEventAwardData : DataBasis
{
	public readonly int id = 0;
	public readonly int challenge_type = 0;
	public readonly int status= 0;
	public readonly int item_id = 0;
	public readonly int cnt = 0;

	private ChallengeEventAwardData() {}
	protected ChallengeEventAwardData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}

public class ChallengeEventAwardDataManager : ManagerBase<ChallengeEventAwardDataManager, ChallengeEventAwardData>
{
	public ChallengeEventAwardDataManager()
		: base("challenge_event_awards", 1)
	{
	}

	public static ChallengeEventAwardData[] GetAwards(int _challenge_type, int _mission_no)
	{
		List<ChallengeEventAwardData> _list = new List<ChallengeEventAwardData>();
		// The mission number becomes one bit: mission 1 gives 1, 2 gives 2 and 3 gives 4, and a
		// row matches only if its status equals that exact value. For mission 0 the shift count is
		// -1, which C# masks to 31, giving int.MinValue.
		int _status = 1 << (_mission_no - 1);

  	      foreach (ChallengeEventAwardData data in DataBase.ManagerBase<ChallengeEventAwardDataManager, ChallengeEventAwardData>.AllData)
		{
			if ( data.challenge_type == _challenge_type && data.status == _status)
			{
				_list.Add ( data );
			}
		}

		return _list.ToArray();
	}
}
