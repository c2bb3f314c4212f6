/*
 * Fills one row of the night cup ranking from a NightCupRankingInfo, and keeps the row's index and
 * data so a list can read them back through GetIndex and GetData.
 */
using UnityEngine;

/// <summary>
/// ナイトカップのランキング(成績一覧)の1行
/// </summary>
public class NightCupRecordPanel : MonoBehaviour {

	public Label labelRank;		// 順位
	public Label labelName;		// クラブ名
	public Label labelLevel;	// クラブレベル
	public Label labelPoint;	// 勝利点
	public Label labelRecord;	// 勝敗

	private int index;
	private int schedule_id;
	NightCupRankingInfo data;

	public void SetData( int _index, NightCupRankingInfo _data, int _schedule_id ) {

		index = _index;
		data = _data;
		schedule_id = _schedule_id;

		// A null entry still records the index and schedule id, but leaves the labels with
		// whatever text they had.
		if ( data == null ) {
			return;
		}

		// A phase ranking of zero or below shows the out-of-rank text instead of a number.
		if ( data.phase_ranking > 0 ) {
			labelRank.Text = string.Format( TextDataManager.Change( "C_CUP_VALUE_RANK" ), data.phase_ranking );
		} else {
			labelRank.Text = TextDataManager.Change( "C_CUP_VALUE_RANK_OUT" );
		}
		labelName.Text = data.user.club_name;
		labelLevel.Text = data.user.level.ToString();

		if ( data.info != null ) {
			labelPoint.Text = data.info.win_point.ToString();
			labelRecord.Text = string.Format( TextDataManager.Change( "C_LEAGUE_VALUE_RECORD2" ), data.info.win_cnt, data.info.lose_cnt, data.info.draw_cnt );
		} else {
			labelPoint.Text = string.Empty;
			labelRecord.Text = string.Empty;
		}
	}

	public int GetIndex() {
		return index;
	}
	public NightCupRankingInfo GetData() {
		return data;
	}

}
