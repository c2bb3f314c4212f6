using UnityEngine;

/// <summary>
/// スクロールリスト(同じオブジェクトの ScrollList)の項目生成器
/// GetListCount() 個の項目を itemPrefab から作り、SetListItem() で各項目を設定する
/// </summary>
public class ListGenerator : MonoBehaviour
{
	public GameObject	itemPrefab;					// 項目のプレハブ

	protected ScrollList	list;					// 対象リスト
	private bool			isAutoSetup	= true;		// Start時にリストを作るか

	/// <summary>
	/// Constructor
	/// </summary>
	public ListGenerator()
		: this(true)
	{
	}

	/// <summary>
	/// Constructor
	/// </summary>
	/// <param name="autoSetup">true:Start時にリストを作る</param>
	public ListGenerator(bool autoSetup)
	{
		isAutoSetup = autoSetup;
	}

	/// <summary>
	/// 対象リスト
	/// </summary>
	public ScrollList List
	{
		get
		{
			FindList();
			return list;
		}
	}

	/// <summary>
	/// 選択中の項目
	/// </summary>
	public IUIListObject SelectedItem
	{
		get { return (List != null) ? list.SelectedItem : null; }
	}

	public virtual void Awake()
	{
		FindList();
	}

	public virtual void Start()
	{
		if (isAutoSetup)
		{
			FindList();
			if (list != null && list.Count <= 0)
			{
				SetupList();
			}
		}
	}

	/// <summary>
	/// リストを作り直す
	/// </summary>
	public void SetupList()
	{
		FindList();
		if (list == null)
		{
			Debug.LogError("ListGenerator#SetupList not found ScrollList. " + name);
			return;
		}
		list.ClearList(true);
		int count = GetListCount();
		for (int i = 0; i < count; ++i)
		{
			IUIListObject item = list.CreateItem(itemPrefab);
			if (item == null)
			{
				break;
			}
			item.Index = i;
			SetListItem(ref item);
		}
		// 作り直したリストは先頭の項目を選択しておく(呼び出し側は SelectedItem を読む)
		list.SetSelectedItem(0);
		list.ScrollListTo(0f);
	}

	/// <summary>
	/// 番号で項目を選択する
	/// </summary>
	public void SetSelectedItem(int index)
	{
		if (List != null)
		{
			list.SetSelectedItem(index);
		}
	}

	/// <summary>
	/// Data が一致する項目を選択する
	/// </summary>
	public void SetSelectedItemWithData(object data)
	{
		if (List != null)
		{
			list.SetSelectedItemWithData(data);
		}
	}

	/// <summary>
	/// 項目が選択された(リストから呼ばれる)
	/// </summary>
	public virtual void OnListSelect()
	{
	}

	/// <summary>
	/// 項目数
	/// </summary>
	protected virtual int GetListCount()
	{
		return 0;
	}

	/// <summary>
	/// 項目の設定
	/// </summary>
	protected virtual void SetListItem(ref IUIListObject item)
	{
	}

	private void FindList()
	{
		if (list != null)
		{
			return;
		}
		list = GetComponent<ScrollList>();
		if (list != null && list.scriptWithMethodToInvoke == null)
		{
			list.scriptWithMethodToInvoke = this;
			list.methodToInvokeOnSelect = "OnListSelect";
		}
	}
}
