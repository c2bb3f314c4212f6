/*
 * Holds challenge event rows from the "challenge_events" table. GetEvent finds the first row
 * matching a challenge type and a mission number converted to a status bit.
 */
using System;
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]
public class ChallengeEventData : DataBasis
{
	public readonly int id = 0;
	public readonly int challenge_type = 0;
	public readonly int status = 0;
	public readonly string name = null;
	public readonly string description = null;
	public readonly string award_name = null;
	public readonly string icon = null;
	
	private ChallengeEventData() {}
	protected ChallengeEventData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}

public class ChallengeEventDataManager : ManagerBase<ChallengeEventDataManager, ChallengeEventData>
{
	public ChallengeEventDataManager()
		: base("challenge_events", 1)
	{
	}

	public static ChallengeEventData GetEvent(int _challenge_type, int _mission_no)
	{
		ChallengeEventData _event = null;

		// Uses the same mission-to-bit conversion as ChallengeEventAwardDataManager.GetAwards; for
		// example, mission 3 must match status 4.
		int _status = 1 << (_mission_no - 1);
		
  	      foreach (ChallengeEventData data in DataBase.ManagerBase<ChallengeEventDataManager, ChallengeEventData>.AllData)
		{
			if ( data.challenge_type == _challenge_type && data.status == _status)
			{
				_event = data;
				break;
			}
		}
		
		return _event;
	}
}
