using UnityEngine;

/// <summary>
/// 番号の選択(購入個数・支払い方法)
/// EnableList が false の間は選択を変えられない
/// </summary>
public class NumSelector : MonoBehaviour
{
	public int		m_Count = 10;		// 選択肢の数
	public Label	m_Label;			// 選択中の表示(番号+1)

	private int		m_Index = 0;		// 選択中の番号
	private bool	m_EnableList = true;

	/// <summary>
	/// 選択中の番号(0～m_Count-1)
	/// </summary>
	public int Index
	{
		get { return m_Index; }
		set
		{
			m_Index = Mathf.Clamp(value, 0, Mathf.Max(m_Count - 1, 0));
			if (m_Label != null)
			{
				m_Label.Text = (m_Index + 1).ToString();
			}
		}
	}

	/// <summary>
	/// 選択を変えられるか
	/// </summary>
	public bool EnableList
	{
		get { return m_EnableList; }
		set { m_EnableList = value; }
	}

	/// <summary>
	/// 次の番号(ボタンから呼ばれる)
	/// </summary>
	public void OnClickNext()
	{
		if (m_EnableList)
		{
			Index = m_Index + 1;
		}
	}

	/// <summary>
	/// 前の番号(ボタンから呼ばれる)
	/// </summary>
	public void OnClickPrev()
	{
		if (m_EnableList)
		{
			Index = m_Index - 1;
		}
	}
}
