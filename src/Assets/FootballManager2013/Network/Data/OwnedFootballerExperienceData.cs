/*
 * A serializable pair of an owned footballer's id and an experience amount, set together by the
 * constructor or field by field from JSON.
 */
using JsonFormatterPlus;
using Network;

[JsonSerializable]
public class OwnedFootballerExperienceData
{
	public long user_footballer_id;
	public int experience;
	
	public OwnedFootballerExperienceData() {}
	
	public OwnedFootballerExperienceData(long user_footballer_id, int experience)
	{
        this.user_footballer_id = user_footballer_id;
        this.experience = experience;
	}
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);	
	}
}
