/// <summary>
/// Holds a tactical training id with a Status and supporter count; the public constructor starts
/// each entry as Lock with zero supporters.
/// </summary>
[JsonSerializable()]
public class TrainingTeamState
{
	public enum Status
	{
		Lock,
		Unlock,
		Master,
		Kind,
	}

	public readonly int		tactical_training_id;
	public Status			status;
	public int				supporter_cnt;

	private TrainingTeamState()
	{
	}

	public TrainingTeamState( int idnt )
	{
		tactical_training_id	= idnt;
		status					= Status.Lock;
		supporter_cnt			= 0;
	}

	public override string ToString()
	{
		return Utility.ToDefaultString( this );
	}
}
