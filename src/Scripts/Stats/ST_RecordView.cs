/*
 * Sums the win, loss and draw counts of every league entry. It writes the totals, the match count,
 * the win percentage and the league points into labels in a single pass, and uses GetRankingPoint
 * for the points.
 */
using UnityEngine;
using Network;


/// <summary>
///  リーグ戦記録画面.
/// </summary>
public class ST_RecordView : MonoBehaviour
{
	/// <summary>
	/// 勝利時の得点.
	/// </summary>
	static readonly int RANKING_POINT_WIN = 3;
	
	/// <summary>
	/// 引き分け時の得点.
	/// </summary>
	static readonly int RANKING_POINT_DRAW = 1;

	/// <summary>
	/// 勝利数.
	/// </summary>
	public Label valueWinCount;
	
	/// <summary>
	/// 敗北数.
	/// </summary>
	public Label valueLoseCount;
	
	/// <summary>
	/// 引き分け数
	/// </summary>
	public Label valueDrawCount;
	
	/// <summary>
	/// 試合数.
	/// </summary>
	public Label valueMachCount;
	
	/// <summary>
	/// 勝利平均
	/// </summary>
	public Label valueWinAverage;
	
	/// <summary>
	/// リーグランクポイント
	/// </summary>
	public Label valueRankingPoint;
	
	void Awake ()
	{
		
	}
	

	void Start ()
	{


	}

	void Update ()
	{
	
	}
	
	
	// 表示用データの取得
	public void SetupView( LeagueMatchState[] _list )
	{
		string value = string.Empty;
		
		// 総合成績表示
		int winCount = 0;
		int loseCount = 0;
		int drawCount = 0;
		
		// A null list leaves every label as it was.
		if ( _list == null )
		{
			return;
		}

		for ( int i = 0; i < _list.Length; ++i )
		{
			winCount += _list[i].win_cnt;
			loseCount += _list[i].lose_cnt;
			drawCount += _list[i].draw_cnt;
		}

		// 勝利回数
		value = winCount.ToString();
		valueWinCount.Text = value;
		
		// 敗北回数
		value = loseCount.ToString();
		valueLoseCount.Text = value;
		
		// 引き分け回数.
		value = drawCount.ToString();
		valueDrawCount.Text = value;
		
		// 試合回数
		int machCount = winCount + loseCount + drawCount;
		value = machCount.ToString();
		valueMachCount.Text = value;
		
		// 勝利平均
		value = string.Empty;
		// No wins or no matches shows 0%, which also avoids dividing by zero.
		if ( winCount == 0 || machCount == 0 )
		{
			value = "0";
		}
		else
		{
			var average = (float)winCount / (float)machCount * 100;
			int integer = (int)average;
			value = integer.ToString();
			
			// 整数を引いた部分を視覚的に出力するために100倍する
			integer = (int)( ( average - integer ) * 100 );
			// The fraction is cut to two digits, not rounded, and a trailing zero is dropped. 2 of
			// 3 gives 66.66 and shows "66.66%"; 1 of 8 gives 12.5, fraction 50, "12.5%"; 1 of 11
			// gives 9.09, fraction 9, "9.09%"; 1 of 4 gives 25 with no fraction, "25%".
			if ( integer > 0 )
			{
				value = value + ".";

				if ( integer < 10 )
				{
					value = value + "0" + integer;
				}
				else if ( integer % 10 == 0 )
				{
					value = value + ( integer / 10 );
				}
				else 
				{
					value = value + integer;
				}
			}
		}
		valueWinAverage.Text = value + "%";
		
		value = GetRankingPoint( winCount, drawCount ).ToString();
		valueRankingPoint.Text = value;
	}
	
	// リーグ戦ポイントの取得.
	public int GetRankingPoint( int _win, int _draw )
	{
		// Three points per win and one per draw, so 5 wins and 2 draws give 17. Losses add
		// nothing.
		int point = 0;
		
		// 勝利分のポイント計算.
		point += RANKING_POINT_WIN * _win;
		
		// 引き分け分のポイント計算.
		point += RANKING_POINT_DRAW * _draw;
		
		return point;
	}
}
