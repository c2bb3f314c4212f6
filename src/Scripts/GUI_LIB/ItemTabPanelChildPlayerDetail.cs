/*
 * Fills a player detail panel from a CommonFootballerData. activate brings the panel in and calls
 * setup, which shows the avatar preview, rarity stars, name, year, parameter labels, nationality
 * and position icons and the barcode icon. setup also stores the data in a static field that
 * Update polls each frame, so the avatar is only built once an AvatarController exists under the
 * preview. setPlayerParamsLabel is static and public, and writes values and localized names into
 * label arrays laid out by Param or Keeper. The OK button forwards to the listener, and Cancel
 * returns to the parent panel.
 */
using UnityEngine;
//using FootballerPositionType = PlayerAvatar.AvatarDefines.FootballerPositionType; // グローバルのFootballerPositionTypeを使う(同名の別名は衝突する)
using FootballerGender = PlayerAvatar.AvatarDefines.FootballerGender;

/// <summary>
/// 所持タブのアイテム情報画面のコントロール
/// </summary>
public class ItemTabPanelChildPlayerDetail : ItemTabPanelChild {
	/// <summary>
	/// Param values index mPlayerParams, and COUNT (12) sizes that array.
	/// </summary>
	public enum Param{
		KICK,
		HEADING,
		SPEED,
		TOUGHNESS,
		STAMINA,
		FINISH,
		ASSIST,
		CONTROL,
		DEFENSE,
		STRATEGY,
		JUMP,
		SAVING,
		COUNT,
	}
	/// <summary>
	/// For goalkeepers the first five slots of the same label array are reused in this order, and
	/// slots 5 to 9 (UNUSE_TOP to UNUSE_BTM) are hidden.
	/// </summary>
	private enum Keeper {
		JUMP,
		TOUGHNESS,
		SAVING,
		STAMINA,
		DEFENSE,
		UNUSE_TOP,
		UNUSE1,
		UNUSE2,
		UNUSE3,
		UNUSE_BTM,
	}
	
	public GameObject mAvatarPreview;			// テストプレイヤー

	public Label mPlayerName;
	public Label mPlayerYear;

	public GameObject barcodeIcon;
	public GameObject mNationalityIcon;
	public GameObject mPositionIcon;
	public GameObject[] mStars;
	public Label[] mPlayerParams = new Label[(int)ItemTabPanelChildPlayerDetail.Param.COUNT];
	public GameObject[] mKeeperParams = new GameObject[2];
	public Label[] mPlayerSkills = new Label[3];

	// コールバック
	public new interface OnClickListener : ItemTabPanelChild.OnClickListenerBase {
		void onCLickOk(ItemTabPanelChild itemTabPanelChild);
	}

	/// <summary>
	/// Indexed by Keeper ordinal 0 to 4, so the order must match the Keeper enum; sFieldParamNames
	/// below must likewise match Param KICK to STAMINA.
	/// </summary>
	private static string[] sKeeperParamNames = {
		"C_PARAM_LABEL_JUMP",
		"C_PARAM_LABEL_TOUGHNESS",
		"C_PARAM_LABEL_SAVING",
		"C_PARAM_LABEL_STAMINA",
		"C_PARAM_LABEL_DEFENSE",
	};
	private static string[] sFieldParamNames = {
		"C_PARAM_LABEL_KICK",
		"C_PARAM_LABEL_HEADING",
		"C_PARAM_LABEL_SPEED",
		"C_PARAM_LABEL_TOUGHNESS",
		"C_PARAM_LABEL_STAMINA",
	};
	
	/// <summary>
	/// 選手のアバター設定をするデータ
	/// </summary>
	private static CommonFootballerData _itemData = null;

	/// <summary>
	/// 有効化
	/// </summary>
	public override void activate(
		ItemTabPanel parent,
		CommonFootballerData itemData,
		int count,
		bool skip = false,
		PresentInboxPlayerData inboxData = null
	) {
		// Without a panel manager the method returns before base.activate, so nothing is shown or
		// set up.
		if (mPanelManager == null) {
			return;
		}

		// 親クラスのも動作させる
		base.activate(parent, itemData, count, skip, inboxData);

		// 開いたら表示させる
		mPanelManager.BringIn(GetComponent<UIPanel>());

		// 設定を反映させる
		setup(itemData);
	}

	/// <summary>
	/// The avatar is created at most once per setup, because _itemData is cleared after use; until
	/// an AvatarController child appears, the pending data simply waits.
	/// </summary>
	private void Update() {
		
		PlayerAvatar.AvatarController avatar = mAvatarPreview.GetComponentInChildren<PlayerAvatar.AvatarController>();

		if(avatar != null && _itemData != null) {
			ItemTabPanelChildAvatarDetail.createAvatar(null, mAvatarPreview, _itemData);
			_itemData = null;
		}

	}

	private void setup(CommonFootballerData itemData) {
		// Reparents the preview under this panel's UIPanel before it is activated.
		mAvatarPreview.transform.parent = GetComponent<UIPanel>().transform;

		GameStateManager.DeactivateChildren(mAvatarPreview, true);
		mAvatarPreview.SetActiveRecursively(true);
		

		// Star i is shown only when i < rarity_id; for example, rarity_id 3 with five stars shows
		// stars 0 to 2.
		for (int i = 0; i < mStars.Length; ++i) {
			GameStateManager.DeactivateChildren(mStars[i], i < itemData.rarity_id );
			mStars[i].SetActiveRecursively( i < itemData.rarity_id );
		}

		_itemData = itemData;
		
		mPlayerName.Text = itemData.name;

		mPlayerYear.Text = itemData.playing_year;

		setPlayerParamsLabel(itemData, mPlayerParams, mKeeperParams, mPlayerSkills);

		mNationalityIcon.renderer.material.mainTexture = itemData.nationalityData.LoadIcon();
		mPositionIcon.renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon(
			itemData.position_id
		);

		// 量産モデルの場合は、バーコードチャレンジアワード獲得で六星のプレイヤーを表示するかどうか、各プレイヤーの設定値で決める
		bool isBarcode	= false;
		int playerId	= 0;
		// This is an exact type check, so subclasses of PcFootballerData take the else branch.
		// Data that is not PcFootballerData always shows the barcode icon, while PcFootballerData
		// shows it only when IsBarcodeAwards(id) is true.
		if( itemData.GetType() == typeof(PcFootballerData) ){
			PcFootballerData pcFootballerData = (PcFootballerData)itemData;
			playerId		= pcFootballerData.id;
			if( Utility.IsBarcodeAwards( playerId ) ){
				isBarcode = true;
			}
		} else {
			isBarcode = true;
		}

		if( isBarcode ){
			// バーコードアイコン表示
			GameStateManager.DeactivateChildren(barcodeIcon, true);
			barcodeIcon.SetActiveRecursively(true);
		} else {
			// バーコードアイコン非表示
			GameStateManager.DeactivateChildren(barcodeIcon, false);
			barcodeIcon.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// プレイヤーのパラメータのラベルの用意をする
	/// </summary>
	/// <param name='playerData'>Player data.</param>
	/// <param name='playerParams'>Player params.</param>
	/// <param name='keeperParams'>Keeper params.</param>
	/// <param name='playerSkills'>Player skills.</param>
	public static void setPlayerParamsLabel(CommonFootballerData playerData, Label[] playerParams, GameObject[] keeperParams, Label[] playerSkills) {
		bool isKeeper = playerData.position_id == FootballerPositionType.GK;
		
		if (!isKeeper) {
			//フィールドプレイヤーなら
			playerParams[(int)Param.KICK].Text = playerData.kick.ToString();
			playerParams[(int)Param.HEADING].Text = playerData.heading.ToString();
			playerParams[(int)Param.SPEED].Text = playerData.speed.ToString();
			playerParams[(int)Param.TOUGHNESS].Text = playerData.toughness.ToString();
			playerParams[(int)Param.STAMINA].Text = playerData.stamina.ToString();

			playerParams[(int)Param.FINISH].Text = playerData.finish.ToString();
			playerParams[(int)Param.ASSIST].Text = playerData.assist.ToString();
			playerParams[(int)Param.CONTROL].Text = playerData.control.ToString();
			playerParams[(int)Param.DEFENSE].Text = playerData.defense.ToString();
			playerParams[(int)Param.STRATEGY].Text = playerData.strategy.ToString();

			//パラメータ名を日本語にする。ただし数値表示用のラベルは飛ばす
			for (int i = 0; i <= (int)Param.STAMINA; ++i) {
				Transform parentTransform = playerParams[i].transform.parent;
				foreach(Transform childTransform in parentTransform) {
					Label childLabel = childTransform.gameObject.GetComponent<Label>();
					if (childLabel == playerParams[i])
						continue;
					childLabel.Text = TextDataManager.Change(sFieldParamNames[i]);
				}
			}
		} else {
			//キーパーなら
			playerParams[(int)Keeper.JUMP].Text = playerData.jump.ToString();
			playerParams[(int)Keeper.TOUGHNESS].Text = playerData.toughness.ToString();
			playerParams[(int)Keeper.SAVING].Text = playerData.saving.ToString();
			playerParams[(int)Keeper.STAMINA].Text = playerData.stamina.ToString();
			playerParams[(int)Keeper.DEFENSE].Text = playerData.defense.ToString();

			//パラメータ名を日本語にする。ただし数値表示用のラベルは飛ばす
			for (int i = (int)Keeper.JUMP; i <= (int)Keeper.DEFENSE; ++i) {
				Transform parentTransform = playerParams[i].transform.parent;
				foreach(Transform childTransform in parentTransform) {
					Label childLabel = childTransform.gameObject.GetComponent<Label>();
					if (childLabel == playerParams[i])
						continue;
					childLabel.Text = TextDataManager.Change(sKeeperParamNames[i]);
				}
			}

			//フィールドプレイヤー用のが5つあるので非表示
			for (int i = (int)Keeper.UNUSE_TOP; i <= (int)Keeper.UNUSE_BTM; ++i) {
				GameStateManager.DeactivateChildren(playerParams[i].transform.parent.gameObject, false);
				playerParams[i].transform.parent.gameObject.SetActiveRecursively(false);
			}
		}
		//キーパー専用パラメータ
		foreach(GameObject keeperParam in keeperParams) {
			GameStateManager.DeactivateChildren(keeperParam, false);
			keeperParam.SetActiveRecursively(false);
		}

		//スキルの設定をする
		int[] skillIds = new int[3];
		skillIds[0] = playerData.skill_id1;
		skillIds[1] = playerData.skill_id2;
		skillIds[2] = playerData.skill_id3;
		// Skills are filled only when exactly three labels are given. Names are packed from the
		// front: with skill_id1 = 0 and skill_id2 valid, label 0 gets skill 2's name and labels 1
		// and 2 are cleared. Ids with no SkillData are skipped as well.
		if(playerSkills.Length == skillIds.Length) {
			int index = 0;
			foreach(int skillId in skillIds) {
				if(skillId > 0) {
					//スキルを持っていたら設定する
					SkillData skillData = SkillDataManager.Get(skillId);
					if(skillData != null) {
						playerSkills[index++].Text = skillData.name;
					}
				}
			}
			//残りは空白で設定する
			for(; index < skillIds.Length; ++index) {
				playerSkills[index].Text = "";
			}
		}
	}
	
	/// <summary>
	/// The stored listener must implement this class's nested OnClickListener, because the cast is
	/// unchecked and would throw otherwise.
	/// </summary>
	public void onCLickOk() {
		if (mOnClickListener != null) {
			((OnClickListener)mOnClickListener).onCLickOk(this);
		}
	}
	
	/// <summary>
	/// Cancel asks the parent to go back, passing 0.
	/// </summary>
	public void onCLickCancel() {
		mParent.backFromChild(0);
	}
}
