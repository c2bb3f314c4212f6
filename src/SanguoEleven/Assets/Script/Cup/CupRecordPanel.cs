/*
 * Fills one row of a cup phase ranking from a CupRankingInfo and turns a row without a user into a
 * blank border row. The index and data are kept for GetIndex and GetData.
 */
using UnityEngine;

/// <summary>
/// カップのフェイズ内ランキング(成績一覧)の1行
/// user が null の行は次フェイズ進出のボーダー行
/// </summary>
public class CupRecordPanel : MonoBehaviour
{
	public Label labelRank;			// 順位
	public Label labelName;			// クラブ名
	public Label labelLevel;		// クラブレベル
	public Label labelPoint;		// 獲得ポイント
	public Label labelRecord;		// 勝敗
	public GameObject objectBorder;	// ボーダー行の表示
	public GameObject objectPassed;	// 次フェイズ進出圏内の表示

	int index = 0;
	CupRankingInfo data = null;

	public void SetData( int _index, CupRankingInfo _data, int _phase_number, int _next_phase_ranking )
	{
		index = _index;
		data = _data;
		// With null data only index and data change; labels and marks keep whatever the previous
		// call set.
		if( data == null )
		{
			return;
		}

		bool isBorder = ( data.user == null );
		if( objectBorder != null )
		{
			objectBorder.SetActiveRecursively( isBorder );
		}
		if( objectPassed != null )
		{
			// The passed mark uses the row's list index, not its rank: with _next_phase_ranking 4,
			// rows at indices 0 to 3 show it.
			objectPassed.SetActiveRecursively( !isBorder && index < _next_phase_ranking );
		}
		if( isBorder )
		{
			labelRank.Text = string.Empty;
			labelName.Text = string.Empty;
			labelLevel.Text = string.Empty;
			labelPoint.Text = string.Empty;
			labelRecord.Text = string.Empty;
			return;
		}

		// A rank of zero or less shows the out-of-rank text instead of a number.
		if( data.phase_ranking > 0 )
		{
			labelRank.Text = string.Format( TextDataManager.Change( "C_CUP_VALUE_RANK" ), data.phase_ranking );
		}
		else
		{
			labelRank.Text = TextDataManager.Change( "C_CUP_VALUE_RANK_OUT" );
		}
		labelName.Text = data.user.club_name;
		labelLevel.Text = data.user.level.ToString();

		// Phase numbers are 1-based while the point and record arrays are 0-based, so phase 1
		// reads element 0. A phase outside 1 to PHASE_MAX, or missing info, blanks both labels.
		int phase = _phase_number - 1;
		if( data.info != null && phase >= 0 && phase < CupResultInfo.PHASE_MAX )
		{
			labelPoint.Text = data.info.point[ phase ].ToString();
			labelRecord.Text = string.Format( TextDataManager.Change( "C_LEAGUE_VALUE_RECORD2" ), data.info.win_cnt[ phase ], data.info.lose_cnt[ phase ], data.info.draw_cnt[ phase ] );
		}
		else
		{
			labelPoint.Text = string.Empty;
			labelRecord.Text = string.Empty;
		}
	}

	public int GetIndex()
	{
		return index;
	}

	public CupRankingInfo GetData()
	{
		return data;
	}
}
