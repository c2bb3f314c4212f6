/*
 * Fills a ScrollList with the club phrases of one category. Setting Category reloads the phrase
 * array and rebuilds the list, and each item gets the phrase text as Text and its id as Data;
 * until Category is set, the list is empty.
 */
using UnityEngine;

/// <summary>
/// ScrollListにリストを表示するスクリプト
/// </summary>
public class TP_PhraseListGenerator : ListGenerator 
{
	/// <summary>
	/// リスト
	/// </summary>
	private ClubPhraseData[] phraseList = null;
	
	/// <summary>
	/// ダイアログのカテゴリ
	/// </summary>
	private int category = 0;
	
	public TP_PhraseListGenerator() : base(false)
	{
	}

	public int Category
	{
		get 
		{
			return category;
		}
		set
		{
			category = value;
			phraseList = ClubPhraseDataManager.MakeList(category);
			SetupList();
		}
	}

	protected override int GetListCount()
	{
		if(phraseList != null)
		{
			return phraseList.Length;
		}
		else
		{
			return 0;
		}
	}
	
	protected override void SetListItem(ref IUIListObject _item)
	{
		int index = _item.Index;
		ClubPhraseData clubPhraseData = phraseList[index];
		_item.Text = clubPhraseData.phrase;
		_item.Data = clubPhraseData.id;
	}
}
