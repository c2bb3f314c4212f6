/*
 * Builds the team tactics menu list from every training in
 * TacticalTrainingDataManager.MakeList(0), tagging each row with its training id and drawing it
 * with its master data and, when states were supplied, its status. TrainingScene reads that id
 * back as its selection.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DataBase;

/// <summary>
/// チーム戦術メニューのスクロールリストビュー
/// </summary>
public class TrainingTeamMenuListGenerator : ListGenerator
{
	private TacticalTrainingData[] dataList = new TacticalTrainingData[0];
	private Dictionary<int, TrainingTeamState> teamStates;

	public TrainingTeamMenuListGenerator() : base(false)
	{
	}


	public void SetList(Dictionary<int, TrainingTeamState> teamStates)
	{
		this.teamStates = teamStates;
		// SetList must run before the list is built, because the count and items come from this
		// array.
		dataList = TacticalTrainingDataManager.MakeList(0);
		SetupList();
	}
	
	protected override int GetListCount()
	{
		return dataList.Length;
	}
	
	protected override void SetListItem(ref IUIListObject item)
	{
		int index = item.Index;
		TacticalTrainingData data = dataList[index];
		// The training id, not the row index, becomes the item data read back by TrainingScene.
		item.Data = data.id;
		
		TrainingTeamMenuListItem listItem = (TrainingTeamMenuListItem)item;
		listItem.UpdateView(data);
		if (teamStates != null) {
			// The dictionary indexer needs an entry for every listed training id.
			TrainingTeamState state = teamStates[data.id];
			listItem.UpdateView(state);
		}
	}
}
