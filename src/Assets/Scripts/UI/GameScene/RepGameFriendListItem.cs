/*
 * Shows one friend's helper candidate as a list row by reusing the player row and adding the club
 * name, the club level and a bench order button. SetData adapts the helper candidate to the base
 * row. It wraps the callback so that checkbox and detail clicks report the helper candidate
 * instead of the bare player data. The order button reports CLICK_KIND_ORDER. A row whose friend's
 * domain cannot supply a helper is marked disabled, which keeps the order button disabled whatever
 * mask value is set.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// フレンドをベンチ入りに選択する時の詳細アイテム表示
/// </summary>
public class RepGameFriendListItem : RepGamePlayerListItem
{
	/// <summary>
	/// Follows the base row's click kinds 0 (checkbox) and 1 (detail), so one shared callback can
	/// tell all three apart.
	/// </summary>
	public static readonly int CLICK_KIND_ORDER = 2;

	public Label TeamName;
	public Label TeamLevel;
	public GachaMixerActivateListItem BenchOrderButton;
	public LabelButton LabelBenchOrder;

	// 割り当てられたプレイヤーのデータ
	private Network.MessageGetCupHelperCandidates.CupHelperCandidateData mHelperData = null;

	// 押下した時の通知関数
	private System.Action<int, Network.MessageGetCupHelperCandidates.CupHelperCandidateData, int> mCallback = null;

	/// <summary>
	/// 国規制状態保持変数
	/// </summary>
	public Dictionary<int, bool> mNationalityRegulationFlagData;

	public override void Awake()
	{
		base.Awake();
		// ボタンが押下された時に呼ばれる関数を指定
		this.BenchOrderButton.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
	}

	public void SetData( int index, Network.MessageGetCupHelperCandidates.CupHelperCandidateData helperData, Dictionary<int, bool> nationalityRegulationFlag, System.Action<int, Network.MessageGetCupHelperCandidates.CupHelperCandidateData, int> callback )
	{
		if (helperData.footballer_type == OwnedFootballerType.Barcode && helperData.user_footballer != null)
		{
			helperData.user_footballer.SetupHelper(helperData.footballer);
		}

		// 進化 PHASEX の BP 加算量表示をしないために、手動で代入。
		if (helperData.user_footballer != null)
		{
			// Zero makes the base UpdateButtons pick the gray detail button, since the pink one
			// needs bonus_point above zero.
			helperData.user_footballer.bonus_point = 0;
		}

		// The wrapper ignores the player data the base passes back and reports the captured
		// helperData with the same index and kind.
		base.SetData(index, helperData.user_footballer, nationalityRegulationFlag, (int idx, OwnedFootballerData playerData, int kind)=>{
			callback(idx, helperData, kind);
		});

		this.mHelperData = helperData;
		this.mNationalityRegulationFlagData = nationalityRegulationFlag;

		//! フレンドチームの情報
		UserData friendUserData = helperData.user;
		if (friendUserData == null) {
			// Returning here skips storing the callback, so OnClick_OrderButton reports nothing
			// unless an earlier SetData stored one.
			return;
		}

		// チーム情報表示
		TeamName.Text = helperData.user.club_name;
		TeamLevel.Text = string.Format("{0}{1}", TextDataManager.Change("C_SELFTRAINING_LABEL_LV"), friendUserData.level);

		this.mCallback = callback;

		// OS連動処理:助っ人選択(OS情報で書き換え)
		if (!DomainAccessibilityDataManager.IsCupHelper(GameStateManager.UserData.Value.domain_id, friendUserData.domain_id)) {
			TeamLevel.Text = TextDataManager.Change("C_PRESENT_STATE_OTHER_DIVISION");	//攻撃参加不可表示
			// Once set, both IsMasked setters treat the row as masked whatever value is assigned.
			this.IsDisabled = true;
		}
		
		// 未契約 (リスト未反映)
		if (helperData.user_footballer == null || helperData.footballer_id == 0) {
			this.PositionRenderer.enabled = false;
			this.Name.Text = TextDataManager.Change("C_CUP_ASSIST_FRIEND_UNSIGNED_HELPER");
		}
	}

	public override bool IsMasked
	{
		get
		{
			return base.IsMasked;
		}
		set
		{
			// The base setter first updates the mask plate and its own buttons; the order button
			// then follows the same masked-or-disabled rule.
			base.IsMasked = value;
			bool isMaskedButton = base.IsMasked;
			if ( this.IsDisabled ) {
				isMaskedButton = true;
			}
			UIButton.CONTROL_STATE btnCtrlState = (isMaskedButton) ? UIButton.CONTROL_STATE.DISABLE: UIButton.CONTROL_STATE.NORMAL;
			this.BenchOrderButton.GetComponent<LabelButton>().SetControlState( btnCtrlState );
		}
	}

	/// <summary>
	/// 割り当てられたプレイヤーのデータ
	/// </summary>
	public Network.MessageGetCupHelperCandidates.CupHelperCandidateData HelperData
	{
		get
		{
			return this.mHelperData;
		}
	}

	/// <summary>
	/// 国規制状態保持変数
	/// </summary>
	public Dictionary<int, bool> NationalityRegulationFlagData
	{
		get
		{
			return this.mNationalityRegulationFlagData;
		}
	}

	protected override void UpdateButtons(bool isApply)
	{
		base.UpdateButtons(isApply);
		// The order button is flagged active only while the row is checked; with isApply its
		// GameObject follows SelectedPlate, which the base has just set from the checked state.
		this.BenchOrderButton.IsActive = this.IsChecked;
		if (isApply)
		{
			this.BenchOrderButton.gameObject.SetActive(this.SelectedPlate.IsActive);
			return;
		}
	}
	
	public void OnClick_OrderButton()
	{
		if (this.mCallback != null)
		{
			this.mCallback(Index, this.mHelperData, CLICK_KIND_ORDER);
		}
	}
}
