/*
 * Moves a cursor through the half-open range [m_min, m_max) one step at a time, either wrapping or
 * clamping at the ends, and records the index it left and the direction of the last move.
 */
using UnityEngine;
using System;


/// <summary>
/// advanceCursol and prevCursol record their direction here, and the constructors and setData reset
/// it to NONE.
/// </summary>
public enum ECursolMove
{
	NONE,		//移動なし
	ADD_MOVE,	//加算移動
	SUB_MOVE	//減算移動
};	

[Serializable]
public class CursolController
{
	public int		m_min;
	public int		m_max;
	public int		m_index;
	public int		m_prevIndex;
	public bool		m_isLoop;
	public ECursolMove	m_eCursolMove;

	//コストラクタ
	public CursolController()
	{
		// With the defaults the range [0, 0) is empty, so any move is out of range and falls back
		// to index 0.
		setData(0, 0, false, -1);
	}
	public CursolController(int in_min, int in_max, bool in_isLoop)
	{
		m_min	= in_min;
		m_max	= in_max;
		m_index	= m_min;
		// The previous index starts at the last slot, as if the cursor had just wrapped forward
		// from there.
		m_prevIndex	= m_max-1;
		m_isLoop= in_isLoop;
		m_eCursolMove = ECursolMove.NONE;
	}

	//複製
	public CursolController copy()
	{
		return new CursolController()
		{
			m_min = this.m_min,
			m_max = this.m_max,
			m_index = this.m_index,
			m_prevIndex = this.m_prevIndex,
			m_isLoop = this.m_isLoop,
			m_eCursolMove = this.m_eCursolMove
		};
	}


	//初期化
	public void setData(int in_min, int in_max, bool in_isLoop, int in_index=-1)
	{
		m_min	= in_min;
		m_max	= in_max;

		if( in_index == -1)
		{
			m_index	= m_min;
		}
		else
		{
			//移動前のインデックスを保持
			m_prevIndex = m_index;
			m_index = in_index;		
		}
		// An explicit index overrides the saved previous index: setData(0, 5, true, 0) sets it to
		// 4, and setData(0, 5, true, 3) sets it to 0.
		if( in_index != -1)
		{
				if(m_index <= m_min)
				{
					m_prevIndex	= m_max-1;
				}
				else if(m_index >= (m_max-1))
				{
					//情報フォトn画像を送り続けるとはじめの0に戻るようにするため
					m_prevIndex	= m_min;
				}
				else
				{
					m_prevIndex	= m_min;
				}
		}
		m_isLoop= in_isLoop;
		m_eCursolMove = ECursolMove.NONE;
	}

	//インデックスの取得・数値チェック付き更新
	public int Index
	{
		get{
			return m_index;
		}
		set{
			// An out-of-range value resets to m_min rather than clamping, so in the range [0, 5)
			// setting 7 gives 0.
			if( value < m_min || value >= m_max )
			{
				m_index = m_min;
			}
			else
			{
				m_index = value;
			}
		}
	}
	
	//カーソルひとつ先を進める
	public void advanceCursol()
	{
		m_eCursolMove = ECursolMove.ADD_MOVE;
		//移動前のインデックスを保持
		m_prevIndex	= m_index;

		++m_index;

		// In the range [0, 5), index 4 steps to 5, which wraps to 0 when looping and is held at 4
		// otherwise.
		if( isOverCheck(m_index) )
		{
			if( m_isLoop )
			{
				Index = m_min;
			}
			else
			{
				Index = m_max - 1;
			}
		}
	}
	//カーソルひとつ前を進める
	public void prevCursol()
	{
		m_eCursolMove = ECursolMove.SUB_MOVE;
		//移動前のインデックスを保持
		m_prevIndex	= m_index;

		--m_index;
		// In the range [0, 5), index 0 steps to -1, which wraps to 4 when looping and is held at 0
		// otherwise.
		if( isOverCheck(m_index) )
		{
			if( m_isLoop )
			{
				Index = m_max - 1;
			}
			else
			{
				Index = m_min;
			}
		}
	}

	private bool isOverCheck(int in_index)
	{
		//最大値チェック
		if( in_index >= m_max )
		{
			return true;
		}
		//最小値チェック
		else if( in_index < m_min )
		{
			return true;
		}

		return false;
	}
	
}
