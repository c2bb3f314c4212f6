/*
 * A read-only login result deserialized from JSON, holding a session id, a user id and a domain
 * id.
 */
using JsonFormatterPlus;

[JsonSerializable]
public class LoginData
{
	public readonly string session_id;
	public readonly int user_id;
	public readonly int domain_id;
	
	public LoginData() {}
	
	public override string ToString()
	{
		return Utility.ToDefaultString(this);
	}
}
