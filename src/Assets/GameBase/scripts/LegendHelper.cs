/*
 * Bundles a helper user and that user's footballer for legend missions. Setup prepares the
 * footballer as another team's player, passing the template only for barcode footballers, and does
 * nothing when no footballer is set.
 */
using Network;

/// <summary>
/// レジェンドミッションの助っ人
/// </summary>
public class LegendHelper
{
	public UserData user;							//助っ人のユーザー
	public OwnedFootballerData user_footballer;		//助っ人の選手
	public OwnedFootballerType footballer_type;		//選手の種類
	public int footballer_id;						//選手のひな形ID
	public BarcodeFootballerData footballer;		//選手のひな形(バーコード選手の検索用)

	/// <summary>
	/// 助っ人の選手を他チームの選手として設定する
	/// </summary>
	public void Setup()
	{
		if (user_footballer == null) {
			return;
		}
		if (footballer_type == OwnedFootballerType.Barcode) {
			user_footballer.SetupHelper(footballer);
		} else {
			user_footballer.SetupOtherTeam(new BarcodeFootballerData[0]);
		}
	}
}
