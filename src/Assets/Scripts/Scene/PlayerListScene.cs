/*
 * Builds the owned-player list screen and a detail window for one player. SetupPlayerList takes
 * the owned footballers, orders them by position group and then by rarity, and hands them to the
 * list's PlayerListGenerator. Tapping an entry with result 1 opens an information window with a
 * newly built avatar. isBusy blocks further taps until the window's close callback destroys the
 * avatar and rebuilds the list. The static helpers create the avatar, tag and layer it as a field
 * player or goalkeeper, and fill its stats through a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 選手一覧画面
/// </summary>
public class PlayerListScene : MonoBehaviour
{
	public UIScrollList playerList;							// 選手リスト(PlayerListGenerator 付き)
	public PlayerInformationWindow infoWindowPrefab;		// 選手情報ウィンドウ

	private PlayerInformationWindow infoWindow;
	private GameObject infoAvatar;
	/// <summary>
	/// True while an info window is open; only that window's close callback sets it back to false.
	/// </summary>
	private bool isBusy = false;

	void Awake()
	{
		GameStateManager.SetUseFullScreen(false);
	}

	void Start()
	{
		SetupPlayerList();
	}

	/// <summary>
	/// 所持選手を並べてリストを作る
	/// </summary>
	public void SetupPlayerList()
	{
		Dictionary<long, OwnedFootballerData> owned = GameStateManager.OwnedFootballerData.Value;
		// With no owned data or no list assigned, the current list is left as it is.
		if (owned == null || playerList == null)
		{
			return;
		}
		List<OwnedFootballerData> footBallerList = SortPlayers(new List<OwnedFootballerData>(owned.Values));

		PlayerListGenerator generator = playerList.GetComponent<PlayerListGenerator>();
		if (generator != null)
		{
			// Old entries are cleared first, because this also runs each time the info window
			// closes.
			generator.ClearALL();
			generator.SetList(footBallerList.ToArray(), CallbackPlayerList);
		}
	}

	/// <summary>
	/// ポジション(FW, MF, DF, GK)ごとに、レアリティの高い順に並べる
	/// </summary>
	public static List<OwnedFootballerData> SortPlayers(List<OwnedFootballerData> _list)
	{
		List<OwnedFootballerData> ret = new List<OwnedFootballerData>();
		// Players whose position is none of these four are left out of the result.
		FootballerPositionType[] order = { FootballerPositionType.FW, FootballerPositionType.MF, FootballerPositionType.DF, FootballerPositionType.GK };
		for (int p = 0; p < order.Length; p++)
		{
			List<OwnedFootballerData> group = new List<OwnedFootballerData>();
			for (int i = 0; i < _list.Count; i++)
			{
				if (_list[i].commonData.position_id == order[p])
				{
					group.Add(_list[i]);
				}
			}
			BubSort(group);
			ret.AddRange(group);
		}
		return ret;
	}

	private static void BubSort(List<OwnedFootballerData> _list)
	{
		int cnt = _list.Count;
		// Bubble pass from the end that swaps neighbours when the earlier one has the lower
		// rarity_id, so higher rarity_id comes first and equal values keep their input order.
		// Example: rarities [2, 5, 3] become [5, 2, 3] and then [5, 3, 2].
		for (int i = 0; i < cnt - 1; i++)
		{
			for (int j = cnt - 1; j > i; j--)
			{
				if (_list[j - 1].commonData.rarity_id < _list[j].commonData.rarity_id)
				{
					OwnedFootballerData temp = _list[j];
					_list[j] = _list[j - 1];
					_list[j - 1] = temp;
				}
			}
		}
	}

	/// <summary>
	/// リスト項目のボタン(1:選手情報)
	/// </summary>
	private void CallbackPlayerList(int _index, OwnedFootballerData _data, int _result)
	{
		if (isBusy)
		{
			return;
		}
		// Other result codes from the list are ignored.
		if (_result == 1)
		{
			ShowPlayerInfo(_data);
		}
	}

	/// <summary>
	/// 選手情報ウィンドウ（能力の割り振りもここから）
	/// </summary>
	void ShowPlayerInfo(OwnedFootballerData data)
	{
		// Without a prefab nothing opens and isBusy stays false.
		if (infoWindowPrefab == null) return;
		isBusy = true;
		infoWindow = Instantiate(infoWindowPrefab) as PlayerInformationWindow;
		PlayerAvatar.AvatarController avatar = CreatePlayerData(data, this);
		infoAvatar = (avatar != null) ? avatar.gameObject : null;
		// On close the avatar is destroyed, the fields are reset and the list is rebuilt from the
		// current owned data.
		infoWindow.UpdateTheInformation(infoAvatar, false, delegate(int _result) {
			if (infoAvatar != null) Destroy(infoAvatar);
			infoAvatar = null;
			infoWindow = null;
			isBusy = false;
			SetupPlayerList();
		});
	}

	/// <summary>
	/// 選手情報ウィンドウに出す選手モデルを生成する
	/// </summary>
	/// <param name="_data">設定する選手情報</param>
	/// <param name="_owner">パラメータ設定のコルーチンを動かすスクリプト</param>
	/// <returns>生成した選手モデル</returns>
	public static PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data, MonoBehaviour _owner)
	{
		PlayerAvatar.AvatarController avatarController = null;
		if (_data != null)
		{
			UserData userData = GameStateManager.UserData.Value;
			if (userData != null)
			{
				UniformAvatarInfomation uniform = null;
				Texture[] uniformtexture = null;
				// Goalkeepers get the keeper uniform and body textures; every other position uses
				// the field-player ones.
				if (_data.commonData.position_id != FootballerPositionType.GK)
				{
					uniform = userData.field_uniform;
					uniformtexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uniform = userData.keeper_uniform;
					uniformtexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}

				// Number 1 is passed, so the avatar data shows number 1 and a goalkeeper also gets
				// positionID 1.
				avatarController = CreatePlayerAvatar(1, _data, uniform, uniformtexture, _owner);
				if (avatarController == null)
				{
					return null;
				}
				avatarController.name = _data.commonData.name;
				avatarController.gameObject.transform.localScale = new Vector3(75f, 75f, 75f);
				avatarController.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 200f, 0));
				avatarController.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
				avatarController.gameObject.transform.localPosition = new Vector3(0, -45f, 600f);
			}
		}
		return avatarController;
	}

	/// <summary>
	/// 選手のアバターを生成し、フィールドプレイヤーかキーパーのパラメータを付ける
	/// </summary>
	private static PlayerAvatar.AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures, MonoBehaviour _owner)
	{
		PlayerAvatarInfomation playerdata = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation pAvatarInfomation = new PlayerAvatar.AvatarInfomation();

		// Pc footballers take their appearance from pcData.person; every other type reads
		// barcodeData.appearance.
		if (pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData temp = pData.pcData;
			playerdata.person = temp.person;
			playerdata.footballer_id = temp.id;
		}
		else
		{
			BarcodeFootballerData temp = pData.barcodeData;
			playerdata.person = temp.appearance;
			playerdata.footballer_id = temp.id;
		}

		playerdata.uniform = playerUniform;
		// Numbers of 12 and above are not set on the avatar data.
		if (_no < 12) playerdata.number = _no;

		pAvatarInfomation.SetInfomation(playerdata, _bodyTextures);
		PlayerAvatar.AvatarController avatarController = PlayerAvatar.AvatarController.Create(pAvatarInfomation);
		if (avatarController == null)
		{
			return null;
		}

		if (pData.commonData.position_id == FootballerPositionType.GK)
		{
			avatarController.gameObject.tag = "Goal Keeper";
			// The tag, and the layer of the object and all its children, use the same name.
			ChangeTargetLayer(avatarController.gameObject.transform, "Goal Keeper");
			GoalKeeper goalKeeper = avatarController.gameObject.AddComponent<GoalKeeper>();
			// The coroutine has no yield before its assignments, so the stats are filled before
			// StartCoroutine returns and the lines below run after them.
			_owner.StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));

			goalKeeper.positionID = _no;
			goalKeeper.NumberInTheClub = pData.id;
		}
		else
		{
			avatarController.gameObject.tag = "Field Player";
			ChangeTargetLayer(avatarController.gameObject.transform, "Field Player");
			FieldPlayer player = avatarController.gameObject.AddComponent<FieldPlayer>();
			_owner.StartCoroutine(GetFieldPlayerPrameter(player, pData));

			player.NumberInTheClub = pData.id;
			// formation_id minus one is stored, so a team value of 3 gives 2.
			player.formationID = GameStateManager.TeamData.Value.formation_id - 1;		// フォーメーションID

			// チーム内の位置を見る
			player.isNoGame = true;
			// The value 12 stays when the player is not in fieldPlayers; a match replaces it with
			// that slot index, so the third entry gives 2.
			player.positionID = 12;
			long[] teamPlayers = GameStateManager.TeamData.Value.fieldPlayers;
			if (teamPlayers != null)
			{
				for (int i = 0; i < teamPlayers.Length; i++)
				{
					if (pData.id == teamPlayers[i])
					{
						player.positionID = i;
						break;
					}
				}
			}
		}

		return avatarController;
	}

	/// <summary>
	/// フィールドプレイヤーのパラメータを設定する
	/// </summary>
	private static IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
	{
		player.Name = playerData.commonData.name;						// 名前
		player.PlayingYear = playerData.commonData.playing_year;		// 実年齢
		player.NumberInTheClub = playerData.id;							// 背番号
		player.positionCategory = (int)playerData.commonData.position_id;	// ポジションカテゴリ
		player.ShotPower = playerData.dynamicData.kick;					// シュートパワー
		player.Header = playerData.dynamicData.heading;					// ヘディング
		player.Agility = playerData.dynamicData.finish;					// 決定力
		player.Assist = playerData.dynamicData.assist;					// アシスト精度
		player.Control = playerData.dynamicData.control;				// コントロール
		player.Defense = playerData.dynamicData.defense;				// ディフェンス
		player.Tactics = playerData.dynamicData.strategy;				// 戦術理解力
		player.Speed = playerData.dynamicData.speed;					// 加速力
		player.Toughness = playerData.dynamicData.toughness;			// 強さ
		player.Stamina = playerData.dynamicData.stamina;				// スタミナ
		player.CurrentLevel = playerData.level;							// レベル
		player.MaxLevel = playerData.levelMax;							// マックスレベル
		player.CurrentEXP = playerData.level_experience;				// 経験値
		player.NeededEXP = playerData.levelData.experience;				// 必要経験値
		player.AllocatablePt = playerData.bonus_point;					// 割り振りpt

		CopySkills(player, playerData);

		RarityData rarity = RarityDataManager.Get(playerData.commonData.rarity_id);	// レアリティ
		player.rarityCount = rarity.id;
		player.nationalityID = playerData.commonData.nationality_id;				// 国籍

		yield return true;
	}

	/// <summary>
	/// キーパーのパラメータを設定する
	/// </summary>
	private static IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{
		goalKeeper.Name = keeperData.commonData.name;					// 名前
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;	// 実年齢
		goalKeeper.NumberInTheClub = keeperData.id;						// 背番号
		// Category 4 matches PlayerPositionCategory.GoalKeeper.
		goalKeeper.positionCategory = 4;								// ポジションカテゴリ
		goalKeeper.Jump = keeperData.dynamicData.jump;					// ジャンプ力
		goalKeeper.Defense = keeperData.dynamicData.defense;			// ディフェンス力
		goalKeeper.Saving = keeperData.dynamicData.saving;				// セービング
		goalKeeper.Toughness = keeperData.dynamicData.toughness;		// 強さ
		goalKeeper.Stamina = keeperData.dynamicData.stamina;			// スタミナ
		goalKeeper.CurrentLevel = keeperData.level;						// レベル
		goalKeeper.MaxLevel = keeperData.levelMax;						// マックスレベル
		goalKeeper.CurrentEXP = keeperData.level_experience;			// 経験値
		goalKeeper.NeededEXP = keeperData.levelData.experience;			// 必要経験値
		goalKeeper.AllocatablePt = keeperData.bonus_point;				// 割り振りpt

		CopySkills(goalKeeper, keeperData);

		RarityData rarity = RarityDataManager.Get(keeperData.commonData.rarity_id);	// レアリティ
		goalKeeper.rarityCount = rarity.id;
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;			// 国籍

		yield return true;
	}

	/// <summary>
	/// 3つのスキルをコピーする
	/// </summary>
	private static void CopySkills(Player player, OwnedFootballerData data)
	{
		// Skill slot i fills row i of ownedSkill; ids of 0 or below leave their row untouched, so
		// ids (10, 0, 12) fill only rows 0 and 2.
		int[] skillIDs = { data.skill_id1, data.skill_id2, data.skill_id3 };
		for (int i = 0; i < skillIDs.Length; i++)
		{
			if (skillIDs[i] <= 0)
			{
				continue;
			}
			SkillData skill = SkillDataManager.Get(skillIDs[i]);
			player.ownedSkill[i, (int)Player.OWNED_SKILL.ID] = skill.skill_id;
			player.ownedSkill[i, (int)Player.OWNED_SKILL.LEVEL] = skill.level;
			player.ownedSkill[i, (int)Player.OWNED_SKILL.LOGIC] = skill.logic_skill_id;
		}
	}

	/// <summary>
	/// レイヤー値を子供階層にもセットする
	/// </summary>
	private static void ChangeTargetLayer(Transform target, string layerName)
	{
		// Recursion covers the whole hierarchy, so each child's layer is set here and again by the
		// recursive call on that child.
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach (Transform child in target)
		{
			child.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(child, layerName);
		}
	}
}
