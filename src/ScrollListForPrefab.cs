using UnityEngine;

/// <summary>
/// プレハブの項目を並べるスクロールリスト(同じオブジェクトの UIScrollList)の補助
/// 項目のボタンは scriptWithMethodToInvoke を呼ぶ
/// </summary>
public class ScrollListForPrefab : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;		// 項目のボタンの通知先

	private UIScrollList m_List = null;

	/// <summary>
	/// 選択中の項目
	/// </summary>
	public IUIListObject SelectItem
	{
		get
		{
			if (m_List == null)
			{
				m_List = GetComponent<UIScrollList>();
			}
			return (m_List != null) ? m_List.SelectedItem : null;
		}
	}
}
