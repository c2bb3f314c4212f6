/// <summary>
/// ドメイン関連
/// </summary>
public class DomainChecker
{
	/// <summary>
	/// Returns true for every pair of domain IDs without reading either argument, as do the other
	/// three checks below.
	/// </summary>
	public static bool isEnableFriend( int domain_id1, int domain_id2 ){
		bool rtn = true;
		return( rtn );
	}
	
	public static bool isEnableTrade( int domain_id1, int domain_id2 ){
		bool rtn = true;
		return( rtn );
	}
	
	public static bool isEnableCupHelp( int domain_id1, int domain_id2 ){
		bool rtn = true;
		return( rtn );
	}
	
	public static bool isEnableLegendHelp( int domain_id1, int domain_id2 ){
		bool rtn = true;
		return( rtn );
	}
}
