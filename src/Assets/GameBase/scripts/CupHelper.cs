/*
 * Holds a cup helper's user, records and footballer. Setup prepares that footballer to play for
 * another team: a barcode footballer is set up with its template, and any other type with an empty
 * barcode list.
 */
using Network;

/// <summary>
/// カップの助っ人
/// </summary>
public class CupHelper
{
	public UserData user;							//助っ人のユーザー
	public CupResultInfo cup_result;				//助っ人のカップ成績
	public int league_ranking;						//助っ人のリーグランキング
	public OwnedFootballerData user_footballer;		//助っ人の選手
	public OwnedFootballerType footballer_type;		//選手の種類
	public int footballer_id;						//選手のひな形ID
	public BarcodeFootballerData footballer;		//選手のひな形(バーコード選手の検索用)
	public int rank_skip;							//順位表示を省略するか(1:省略)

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
