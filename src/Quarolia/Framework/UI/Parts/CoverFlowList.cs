using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// カバーフロー形式のリスト
/// SetItem() で項目データ(Hashtable)ごとに項目を作り、正面の項目が選択中になる
/// 選択中の項目を押すと scriptWithMethodToInvoke の methodToInvoke を呼ぶ
/// Enable が false の間はどのリストも操作できない
/// </summary>
public class CoverFlowList : MonoBehaviour
{
	/// <summary>
	/// 全てのカバーフローを操作できるか
	/// </summary>
	public static bool Enable = true;

	public Camera			m_Camera;										// 表示カメラ
	public MonoBehaviour	scriptWithMethodToInvoke;						// 選択通知先
	public string			methodToInvoke		= "onSelectedItem";		// 選択中の項目が押されたときに呼ぶメソッド名

	private List<Transform>	items			= new List<Transform>();	// 項目
	private List<object>	itemDatas		= new List<object>();		// 項目データ
	private int				selectIndex		= -1;						// 選択中(正面)の項目番号

	/// <summary>
	/// 項目数
	/// </summary>
	public int Length
	{
		get { return itemDatas.Count; }
	}

	/// <summary>
	/// 選択中(正面)の項目番号 / 無いときは -1
	/// </summary>
	public int SelectIndex
	{
		get { return selectIndex; }
		set { selectIndex = (value >= 0 && value < Length) ? value : -1; }
	}

	/// <summary>
	/// 選択中の項目(Transform)
	/// </summary>
	public object SelectItem
	{
		get { return (selectIndex >= 0) ? items[selectIndex] : null; }
	}

	/// <summary>
	/// 選択中の項目データ
	/// </summary>
	public object SelectItemData
	{
		get { return GetItem(selectIndex); }
	}

	/// <summary>
	/// 項目データ
	/// </summary>
	public object GetItem(int index)
	{
		if (index < 0 || index >= Length)
		{
			return null;
		}
		return itemDatas[index];
	}

	/// <summary>
	/// 全項目を消す
	/// </summary>
	public void Clear()
	{
		foreach (Transform item in items)
		{
			if (item != null)
			{
				Destroy(item.gameObject);
			}
		}
		items.Clear();
		itemDatas.Clear();
		selectIndex = -1;
	}

	/// <summary>
	/// 項目を作る
	/// </summary>
	/// <param name="itemType">項目のスクリプト(CoverFlowListItem)</param>
	/// <param name="datas">項目ごとのデータ</param>
	public void SetItem(Type itemType, Hashtable[] datas)
	{
		Clear();
		for (int i = 0; i < datas.Length; ++i)
		{
			GameObject obj = new GameObject("CoverFlowItem" + i);
			obj.transform.parent = transform;
			obj.layer = gameObject.layer;
			CoverFlowListItem item = obj.AddComponent(itemType) as CoverFlowListItem;
			if (item != null)
			{
				item.Setup(this, i, datas[i]);
			}
			items.Add(obj.transform);
			itemDatas.Add(datas[i]);
		}
		selectIndex = (Length > 0) ? 0 : -1;
	}

	/// <summary>
	/// 項目が押された
	/// 選択中の項目なら通知し、それ以外はその項目を正面にする
	/// </summary>
	public void OnItemTap(int index)
	{
		if (!Enable || index < 0 || index >= Length)
		{
			return;
		}
		if (index != selectIndex)
		{
			selectIndex = index;
			return;
		}
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			scriptWithMethodToInvoke.SendMessage(methodToInvoke, SendMessageOptions.DontRequireReceiver);
		}
	}
}
