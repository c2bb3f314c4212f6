/*
 * Holds an opponent's user, team and owned footballers, together with the barcode footballer
 * records those footballers refer to. The footballers are kept both as a serialized array and as a
 * dictionary keyed by id. The constructor fills the array from a dictionary. AfterSetup works the
 * other way: it first resolves each footballer against barcode_footballers, then rebuilds the
 * dictionary from the array.
 */
using UMH;
using JsonFormatterPlus;
using Network;

[JsonSerializable]
public class OpponentData : IDataAfterSetup
{
	public readonly UserData user;
	public readonly TeamData user_team;
	public readonly OwnedFootballerData[] user_footballers;
	public readonly BarcodeFootballerData[] barcode_footballers;
	
	[JsonNonSerialized]
	public System.Collections.Generic.Dictionary<long, OwnedFootballerData> userFootballers = new System.Collections.Generic.Dictionary<long, OwnedFootballerData>();
	
	
	public OpponentData() {}
	
	public OpponentData(UserData _user, TeamData _user_team, System.Collections.Generic.Dictionary<long, OwnedFootballerData> _user_footballers, BarcodeFootballerData[] _barcode_footballers)
	{
		user = _user;
		user_team = _user_team;
		// The caller's dictionary is kept by reference, and its values are copied into
		// user_footballers in the dictionary's enumeration order.
		userFootballers = _user_footballers;
		barcode_footballers = _barcode_footballers;
		
		//変換用
		int i = 0;
		System.Collections.Generic.Dictionary<long, OwnedFootballerData> tmp = _user_footballers;
		user_footballers = new OwnedFootballerData[tmp.Count];
		foreach (OwnedFootballerData temp in tmp.Values)
		{
			user_footballers[i++] = temp;
		}
	}
	
	public void AfterSetup()
	{
		foreach (OwnedFootballerData temp in user_footballers)
		{
			temp.SetupOtherTeam(barcode_footballers);
		}
		
		//変換用
		System.Collections.Generic.Dictionary<long, OwnedFootballerData> tmp = new System.Collections.Generic.Dictionary<long, OwnedFootballerData>();
		// The dictionary is rebuilt from the array because userFootballers is not serialized; a
		// repeated footballer id makes Add throw.
		foreach (OwnedFootballerData temp in user_footballers)
		{
			tmp.Add(temp.id, temp);
		}
		userFootballers = tmp;
	}
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);	
	}
}
