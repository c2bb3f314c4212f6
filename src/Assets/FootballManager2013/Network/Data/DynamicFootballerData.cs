/// <summary>
/// 所有選手の現在の能力値(ひな形の能力値 + 所有選手の成長分)
/// </summary>
public class DynamicFootballerData
{
	/// <summary>
	/// Each stat is fixed at construction, so a change in either source needs a new instance.
	/// </summary>
	public readonly int kick;
	public readonly int heading;
	public readonly int speed;
	public readonly int toughness;
	public readonly int finish;
	public readonly int assist;
	public readonly int control;
	public readonly int defense;
	public readonly int strategy;
	public readonly int stamina;
	public readonly int jump;
	public readonly int saving;

	/// <summary>
	/// For each of the twelve stats, adds the owned footballer's growth to the template value from
	/// owned.commonData; for example, kick 60 plus growth 5 gives 65. owned and its commonData must
	/// not be null.
	/// </summary>
	public DynamicFootballerData(OwnedFootballerData owned)
	{
		CommonFootballerData common = owned.commonData;
		kick		= common.kick		+ owned.kick;
		heading		= common.heading	+ owned.heading;
		speed		= common.speed		+ owned.speed;
		toughness	= common.toughness	+ owned.toughness;
		finish		= common.finish		+ owned.finish;
		assist		= common.assist		+ owned.assist;
		control		= common.control	+ owned.control;
		defense		= common.defense	+ owned.defense;
		strategy	= common.strategy	+ owned.strategy;
		stamina		= common.stamina	+ owned.stamina;
		jump		= common.jump		+ owned.jump;
		saving		= common.saving		+ owned.saving;
	}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
