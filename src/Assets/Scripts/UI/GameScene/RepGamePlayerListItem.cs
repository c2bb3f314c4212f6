/*
 * Shows one footballer as a selectable row. SetData fills the labels, position icon and stars and
 * stores an index and a callback; checkbox and detail clicks report that index, the player data
 * and a click kind. Checked, masked and disabled states live in fields. UpdateButtons turns them
 * into the active flags of the detail buttons, the selection plate and the mask plate, and
 * switches GameObjects only when applying. Disabled wins over masked, so a disabled row stays
 * masked and its buttons stay disabled.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// プレイヤーの詳細アイテム表示
/// </summary>
public class RepGamePlayerListItem : MonoBehaviour
{
	/// <summary>
	/// Passed as the kind argument of the callback; the friend row adds 2 for its order button.
	/// </summary>
	public static readonly int CLICK_KIND_CHECKBOX = 0;
	public static readonly int CLICK_KIND_DETAIL = 1;

	public Renderer PositionRenderer;	// ポジション表示
	public GameObject NgNationalityMark;  // NG国マーク表示
	public Label Name;					// ネーム
	public Label Year;					// 年
	public Label Level;					// レベル
	public Label Power;					// 総合
	public GachaMixerActivateListItem DetailButtonGray;	// 詳細ボタン（進化 PHASE0)
	public GachaMixerActivateListItem DetailButtonPink;	// 詳細ボタン（進化 PHASE1～)
	public LabelButton CheckBox;						// チェックボックス
	public GachaMixerActivateListItem SelectedPlate;	// 選択されているプレート
	public GachaMixerActivateListItem MaskedPlate;		// 無効化マスクプレート
	public GameObject StarPrefab;		// スター

	// 割り当てられたプレイヤーのデータ
	protected int mIndex;
	private OwnedFootballerData mPlayerData = null;

	// 押下した時の通知関数
	private System.Action<int, OwnedFootballerData, int> mCallback = null;

	// 選択状態
	private bool mIsChecked;

	// マスク状態
	private bool mIsMasked;

	// 無効状態
	private bool mIsDisabled;
	
	private int currentScheduleID;
	private CupScheduleData nowSchedule;
	private CupRegulationData nowRegulation;
	
	public void OnEnable()
	{
		// With isApply false only the IsActive flags are recalculated; GameObjects are switched
		// only on the apply path, unless a pink button has to be hidden.
		this.UpdateButtons(false);
	}

	public virtual void Awake()
	{
		// ボタンが押下された時に呼ばれる関数を指定
		this.DetailButtonGray.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
		this.DetailButtonPink.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
		// The detail button targets are set again in SetData, while the checkbox target is set
		// only here.
		this.CheckBox.scriptWithMethodToInvoke = this;
	}

	public virtual void SetData( int index, OwnedFootballerData playerData, Dictionary<int, bool> nationalityRegulationFlag, System.Action<int, OwnedFootballerData, int> callback )
	{
		mIndex = index;
		this.mPlayerData = playerData;
		if ( playerData != null ) {
			this.Name.Text = playerData.commonData.name;
			this.Year.Text = playerData.commonData.playing_year;
			this.Level.Text = string.Format("{0}{1}", TextDataManager.Change("C_SELFTRAINING_LABEL_LV"), playerData.level);
			this.Power.Text = playerData.GetTotal().ToString();
			PositionRenderer.material.mainTexture = GachaMixerCostPlayerItem.LoadPositionIcon(playerData);

			// 初期制御
			if( nationalityRegulationFlag.Count != 0 && nationalityRegulationFlag[playerData.user_id] ) {
				NgNationalityMark.gameObject.transform.localScale = Vector3.zero; // 規制ONは非表示
			}
			//! スターを生成する
			GachaMixerCostPlayerItem.CreateRarity(playerData, StarPrefab, gameObject, -328f, -15f, -10f, 24f);
		}
		// Runs after the data is stored, so the pink-or-gray choice and the total power reflect
		// this player.
		this.UpdateButtons(true);

		// ボタンが押下された時に呼ばれる関数を指定
		this.DetailButtonGray.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;
		this.DetailButtonPink.GetComponent<LabelButton>().scriptWithMethodToInvoke = this;

		this.mCallback = callback;

		// こまごました設定をこの時点でしておく。
		PackedSprite maskedSprite = this.MaskedPlate.GetComponent<PackedSprite>();
		// Makes the mask plate 85% opaque; the changed color is assigned back through the Color
		// property so that it takes effect.
		maskedSprite.color.a = 0.85f;
		maskedSprite.Color = maskedSprite.color;
	}

	/// <summary>
	/// チェックボックスの状態
	/// </summary>
	public bool IsChecked
	{
		get
		{
			return this.mIsChecked;
		}
		set
		{
			// Does not refresh the plates; call UpdateButtons afterwards to show the new state.
			this.mIsChecked = value;
		}
	}

	/// <summary>
	/// マスクの状態
	/// </summary>
	public virtual bool IsMasked
	{
		get
		{
			return this.mIsMasked;
		}
		set
		{
			this.mIsMasked = value;
			bool isMaskedChk = this.mIsMasked;
			if ( this.mIsDisabled ) {
				isMaskedChk = true;
			}
			// Unlike UpdateButtons, this setter switches the mask plate's GameObject and every
			// button's control state at once.
			this.MaskedPlate.IsActive = isMaskedChk;
			this.MaskedPlate.gameObject.SetActive(isMaskedChk);
			UIButton.CONTROL_STATE btnCtrlState = ( isMaskedChk ) ? UIButton.CONTROL_STATE.DISABLE : UIButton.CONTROL_STATE.NORMAL;
			this.DetailButtonGray.GetComponent<LabelButton>().SetControlState( btnCtrlState );
			this.DetailButtonPink.GetComponent<LabelButton>().SetControlState( btnCtrlState );
			this.CheckBox.SetControlState( btnCtrlState );
		}

	}

	/// <summary>
	/// 無効の状態
	/// </summary>
	public bool IsDisabled
	{
		get
		{
			return this.mIsDisabled;
		}
		set
		{
			// Takes effect only at the next IsMasked assignment or UpdateButtons call.
			this.mIsDisabled = value;
		}
	}

	/// <summary>
	/// 割り当てられたプレイヤーのデータ
	/// </summary>
	public OwnedFootballerData PlayerData
	{
		get
		{
			return this.mPlayerData;
		}
	}

	/// <summary>
	/// プレイヤーのインデックス
	/// </summary>
	public int Index
	{
		get
		{
			return this.mIndex;
		}
	}

	public void UpdateButtons()
	{
		UpdateButtons(true);
	}

	protected virtual void UpdateButtons(bool isApply)
	{
		if (mPlayerData != null) {
			// For example, bonus_point 3 shows the pink detail button and 0 shows the gray one.
			bool isShowPinkButton = mPlayerData.bonus_point > 0;

			bool wasPinkButtonChecked = DetailButtonPink.IsActive;

			DetailButtonGray.IsActive = !isShowPinkButton;
			DetailButtonPink.IsActive = isShowPinkButton;

			Power.Text = mPlayerData.GetTotal().ToString();

			// ピンクボタンが表示されたまま残らないようにする
			if (DetailButtonPink.gameObject.activeSelf && !isShowPinkButton) {
				// This forces the apply path even when the method was called with false, as from
				// OnEnable.
				isApply = true;
			}
		}
		SelectedPlate.IsActive = this.mIsChecked;
		bool isMaskedChk = this.mIsMasked;
		if ( this.mIsDisabled ) {
			isMaskedChk = true;
		}
		MaskedPlate.IsActive = isMaskedChk;
		if ( isApply ) {
			DetailButtonGray.gameObject.SetActive(DetailButtonGray.IsActive);
			DetailButtonPink.gameObject.SetActive(DetailButtonPink.IsActive);
			SelectedPlate.gameObject.SetActive(SelectedPlate.IsActive);
			MaskedPlate.gameObject.SetActive(MaskedPlate.IsActive);
		}
	}
	
	public void OnClick_CheckBox()
	{
		// The state flips before the callback, so the receiver sees the new IsChecked value; the
		// plates refresh after the callback returns.
		this.mIsChecked = !this.mIsChecked;
		if ( this.mCallback != null ) {
			this.mCallback(this.mIndex, this.mPlayerData, CLICK_KIND_CHECKBOX);
		}
		this.UpdateButtons(true);
	}

	public void OnClick_DetailButton()
	{
		if ( this.mCallback != null ) {
			this.mCallback(this.mIndex, this.mPlayerData, CLICK_KIND_DETAIL);
		}
	}
}
