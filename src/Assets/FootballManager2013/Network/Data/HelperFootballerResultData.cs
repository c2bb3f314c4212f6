/*
 * Carries one helper's match result as a JSON-serializable record: the helper's user, the
 * footballer and its type, and the goals scored. It has an empty constructor and one that sets
 * every field, and ToString formats it with Utility.ToDefaultString.
 */
using JsonFormatterPlus;
using Network;

/// <summary>
/// 助っ人選手の試合結果("helpers")
/// </summary>
[JsonSerializable]
public class HelperFootballerResultData
{
	/// <summary>助っ人のユーザーID</summary>
	public int user_id;
	/// <summary>所有選手種類</summary>
	public OwnedFootballerType footballer_type;
	/// <summary>マスター選手ID</summary>
	public int footballer_id;
	/// <summary>試合での得点</summary>
	public int score;

	public HelperFootballerResultData() {}

	public HelperFootballerResultData(int user_id, OwnedFootballerType footballer_type, int footballer_id, int score)
	{
		this.user_id = user_id;
		this.footballer_type = footballer_type;
		this.footballer_id = footballer_id;
		this.score = score;
	}

	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
