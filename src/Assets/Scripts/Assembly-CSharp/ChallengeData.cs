/*
 * Holds challenge definitions from the "challenges" table. GetEvent returns the first row of a
 * given challenge type, or null if there is none.
 */
using System;
using System.Runtime.Serialization;
using DataBase;

[System.Serializable]
public class ChallengeData : DataBasis
{
	public readonly int id = 0;
	public readonly int challenge_type = 0;
	public readonly string name = null;
	public readonly string description = null;
	public readonly string award_name = null;
	public readonly string icon = null;
	
	private ChallengeData() {}
	protected ChallengeData( SerializationInfo info, StreamingContext context )
	{
		SerializeHelper.Constructor( this, info, context );
	}
}

public class ChallengeDataManager : ManagerBase<ChallengeDataManager, ChallengeData>
{
	public ChallengeDataManager()
		: base("challenges", 1)
	{
	}

	/// <summary>
	/// Stops at the first match in table order, so later rows of the same type are never returned.
	/// </summary>
	public static ChallengeData GetEvent(int _challenge_type )
	{
		ChallengeData _event = null;
		
  	      foreach (ChallengeData data in DataBase.ManagerBase<ChallengeDataManager, ChallengeData>.AllData)
		{
			if ( data.challenge_type == _challenge_type)
			{
				_event = data;
				break;
			}
		}
		
		return _event;
	}
}
