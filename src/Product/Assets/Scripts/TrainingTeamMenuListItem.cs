/*
 * Draws one row of the team tactics menu list: the training's name, cost and rank icon from its
 * master data, and a background, name and mastered mark chosen from its lock status. UpdateView
 * with the training data sets isSecret, which UpdateView with the state reads, so the data
 * overload must come first. A selection highlight, picked by lock status, is refreshed on every
 * control state change.
 */
using UnityEngine;

/// <summary>
/// チーム戦術メニューのスクロールリスト項目
/// </summary>
public class TrainingTeamMenuListItem : LabelListItem
{
	// 背景
	public GameObject backPossible;
	public GameObject backImpossible;
	// 選択表示
	public GameObject selectPossible;
	public GameObject selectImpossible;
	public GameObject[] ranks;
	public Label costTitle;
	public Label costValue;
	public Label namePossible;
	public Label nameImpossible;
	public Label nameSecret;
	public GameObject mastered;
	
	/// <summary>
	/// Refreshes the highlight after the base class changes the button state.
	/// </summary>
	public override void SetControlState(UIButton.CONTROL_STATE s)
	{
		base.SetControlState(s);

		UpdateViewState();
	}
	
	
	private bool isLocked = false;
	private bool isSecret = false;
	
	public void UpdateViewState()
	{
		// Only the ACTIVE state counts as selected; the locked flag then picks which of the two
		// highlights shows.
		bool sel = (UIButton.CONTROL_STATE.ACTIVE == m_ctrlState);
		
		if (selectPossible != null && selectPossible.transform != null) {
			selectPossible.SetRendererAndColliderRecursively(sel && !isLocked);
		}
		if (selectImpossible != null && selectImpossible.transform != null) {
			selectImpossible.SetRendererAndColliderRecursively(sel && isLocked);
		}
	}
	
	public void UpdateView(TacticalTrainingData training)
	{
		isSecret = training.rankData.isSecret;
		namePossible.Text = training.name;
		nameImpossible.Text = training.name;
		nameSecret.Text = TextDataManager.Change("C_TRAINING_TEAM_LABEL_SECRET");
		costTitle.Text = TextDataManager.Change("C_TRAINING_TEAM_LISTITEM_LABEL_COST_TITLE");
		// Cost is shown negated, e.g. a training_point of 30 displays "-30".
		costValue.Text = (-training.training_point).ToString();
		foreach (GameObject rank in ranks) {
			rank.SetRendererAndColliderRecursively(false);
		}
		// rank_id is 1-based, so rank 1 uses the first icon; all other rank icons are hidden
		// first.
		ranks[training.rank_id - 1].SetRendererAndColliderRecursively(true);
	}
	
	public void UpdateView(TrainingTeamState trainingState)
	{
		TrainingTeamState.Status fieldStat = trainingState.status;
		isLocked = (fieldStat == TrainingTeamState.Status.Lock);
		backPossible.SetRendererAndColliderRecursively(!isLocked);
		backImpossible.SetRendererAndColliderRecursively(isLocked);
		costTitle.SetVisible(!isLocked);
		costValue.SetVisible(!isLocked);
		namePossible.SetVisible(!isLocked);
		nameImpossible.SetVisible(isLocked);
		bool isMaster = (fieldStat == TrainingTeamState.Status.Master);
		mastered.SetRendererAndColliderRecursively(isMaster);
		// A locked row shows its name unless the training is secret, in which case the secret
		// label replaces it.
		if (isLocked) {
			bool isOpen = !isSecret;
			nameImpossible.SetVisible(isOpen);
			nameSecret.SetVisible(!isOpen);
		} else {
			nameSecret.SetVisible(false);
		}
		UpdateViewState();
	}
}
