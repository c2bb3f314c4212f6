/*
 * Places the player team's and the opposing team's goalkeeper and ten field players by tweening
 * them to formation coordinates, and builds dummy goalkeeper, field and substitute avatars. The
 * red team is laid out around the anchor object, with formation offsets scaled by 20 and callbacks
 * that set and clear data.isMoving. The blue team is laid out around a fixed goal point in the XZ
 * plane, without scaling or callbacks. After either layout, each FieldPlayer gets its position and
 * formation ids and data.FormationChanged is called.
 */
using UnityEngine;

// チームの選手を配置する
public class PlayerGenerator : MonoBehaviour {

	// 移動時間
	private const float movingTime = 1.5f;

	public Team playerTeam;
	public Team opposingTeam;
	public Team playerTeamPrefab;
	public Team opposingTeamPrefab;
	public TheGame gameManager;

	public GameObject MainCamera;
	public GameObject Red;
	public GameObject Blue;
	public GameObject RedGK;
	public GameObject BlueGK;
	public GameObject GoalKeeperRed;
	public GameObject GoalKeeperBlue;

	public PlayerData data;
	private GameObject player;
	/// <summary>
	/// The anchor's position is the origin for the red goalkeeper and the red formation offsets.
	/// </summary>
	public GameObject anchor;

	public SelectStartingLinup startingLinups;
	public SelectReserveMember reserveMembers;

	public PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();
	public PlayerAvatarInfomation src = new PlayerAvatarInfomation();

	void Awake ()
	{
	}

	// Use this for initialization
	void Start ()
	{
		SetRedTeamFormation(0);
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	// 自チームのフォーメーション設定
	public void SetRedTeamFormation(int id)
	{
		playerTeam.SelectedFormationID = id;
		playerTeam.DefineTheRole(id);

		Vector3 anchorPosition = anchor.transform.position;
		iTween.MoveTo(playerTeam.goalKeeper, iTween.Hash("position", anchorPosition, "time", movingTime, "easeType", iTween.EaseType.easeInOutQuad));

		// With the anchor at x 100 and a formation point (1.5, 2), the player moves to x 100 − 30
		// = 70 and to y anchor.y + 40, while z stays fixed at 700.
		Vector2[] formation = Formation.formations[id];
		float scale = 20f;

		// フィールドプレイヤー
		for (int i = 0; i < 10; i++)
		{
			// Every tween calls MoveStarted and MoveEnded on this object to toggle data.isMoving,
			// and all of them share movingTime.
			iTween.MoveTo(playerTeam.fieldPlayers[i], iTween.Hash(
				"onstart", "MoveStarted",
				"onstarttarget", gameObject,
				"x", anchorPosition.x - formation[i].x * scale,
				"y", anchorPosition.y + formation[i].y * scale,
				"z", 700f,
				"time", movingTime,
				"easeType", iTween.EaseType.easeInOutQuad,
				"oncomplete", "MoveEnded",
				"oncompletetarget", gameObject));

			FieldPlayer fieldPlayer = playerTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
			fieldPlayer.positionID = i;
			fieldPlayer.formationID = id;
			fieldPlayer.hisTeam = playerTeam;
			// Positioning runs as soon as the tween starts, after positionID, formationID and team
			// have been set.
			fieldPlayer.Positioning();
		}

		// 控え選手
		for (int i = 0; i < 5; i++)
		{
			// The five substitutes are placed instantly rather than tweened, so
			// Formation.subsPossition needs at least five entries.
			playerTeam.subPlayers[i].transform.position = new Vector3(
				anchorPosition.x - Formation.subsPossition[i].x * scale,
				anchorPosition.y + Formation.subsPossition[i].y * scale,
				700f);

			FieldPlayer subPlayer = playerTeam.subPlayers[i].GetComponent<FieldPlayer>();
			if (subPlayer != null)
			{
				subPlayer.formationID = id;
			}
		}

		// リザーブ
		if (playerTeam.reserves != null)
		{
			for (int i = 0; i < playerTeam.reserves.Length; i++)
			{
				FieldPlayer reserve = playerTeam.reserves[i].GetComponent<FieldPlayer>();
				if (reserve != null)
				{
					reserve.formationID = id;
				}
			}
		}

		// The data object is notified last, once every player's ids match the new formation.
		data.FormationChanged();
	}

	// 相手チームのフォーメーション設定
	public void SetBlueTeamFormation(int id)
	{
		opposingTeam.SelectedFormationID = id;
		opposingTeam.DefineTheRole(id);

		Vector3 goalPosition = new Vector3(24f, 0f, 0f);
		iTween.MoveTo(opposingTeam.goalKeeper, iTween.Hash("position", goalPosition, "time", movingTime, "easeType", iTween.EaseType.easeInOutQuad));

		Vector2[] formation = Formation.formations[id];
		for (int i = 0; i < 10; i++)
		{
			// The blue layout is unscaled and maps formation y onto world z, so the point (1.5, 2)
			// goes to x 22.5, z 2.
			iTween.MoveTo(opposingTeam.fieldPlayers[i], iTween.Hash(
				"x", goalPosition.x - formation[i].x,
				"z", goalPosition.y + formation[i].y,
				"time", movingTime,
				"easeType", iTween.EaseType.easeInOutQuad));

			FieldPlayer fieldPlayer = opposingTeam.fieldPlayers[i].GetComponent<FieldPlayer>();
			fieldPlayer.positionID = i;
			fieldPlayer.formationID = id;
			fieldPlayer.hisTeam = opposingTeam;
			fieldPlayer.Positioning();
		}

		data.FormationChanged();
	}

	public void MoveStarted()
	{
		data.isMoving = true;
	}

	public void MoveEnded()
	{
		data.isMoving = false;
	}

	// ゴールキーパー作成
	void CreateGoalKeeper()
	{
		// The dummy keeper is scaled by 32, turned 180° about Y, placed on the keeper layer and
		// registered as the team's goalkeeper; the collider, 1 up with size 1×2×2, is in local
		// units, so it is scaled as well.
		PlayerAvatar.AvatarController avatar = CreatePlayerTeamDummyGoalKeeper();
		avatar.name = "山田太郎";
		avatar.gameObject.tag = "Goal Keeper";
		avatar.gameObject.transform.localScale = new Vector3(32f, 32f, 32f);
		avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

		ChangeTargetLayer(avatar.gameObject.transform, "Goal Keeper");
		ShowTargetMeshes(avatar.gameObject);

		GoalKeeper goalKeeper = avatar.gameObject.AddComponent<GoalKeeper>();
		goalKeeper.hisTeam = playerTeam;
		playerTeam.goalKeeper = avatar.gameObject;

		BoxCollider boxCollider = avatar.gameObject.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(0f, 1f, 0f);
		boxCollider.size = new Vector3(1f, 2f, 2f);
	}

	// フィールドプレイヤー作成
	void CreateFieldPlayer(int i)
	{
		// The field player is stored at fieldPlayers[i] with the display number i + 1.
		PlayerAvatar.AvatarController avatar = CreatePlayerTeamDummyFieldPlayer();
		avatar.name = "プレイヤー " + (i + 1);
		avatar.gameObject.tag = "Field Player";
		avatar.gameObject.transform.localScale = new Vector3(32f, 32f, 32f);
		avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

		ChangeTargetLayer(avatar.gameObject.transform, "Field Player");
		ShowTargetMeshes(avatar.gameObject);

		FieldPlayer fieldPlayer = avatar.gameObject.AddComponent<FieldPlayer>();
		fieldPlayer.positionID = i;
		fieldPlayer.hisTeam = playerTeam;

		BoxCollider boxCollider = avatar.gameObject.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(0f, 1f, 0f);
		boxCollider.size = new Vector3(1f, 2f, 2f);

		playerTeam.fieldPlayers[i] = avatar.gameObject;
	}

	// 控え選手作成
	void CreateSubPlayer(int i)
	{
		// Substitutes use the field-player dummy, are stored at subPlayers[i] and are numbered
		// from i + 11.
		PlayerAvatar.AvatarController avatar = CreatePlayerTeamDummyFieldPlayer();
		avatar.name = "プレイヤー " + (i + 11);
		avatar.gameObject.tag = "Field Player";
		avatar.gameObject.transform.localScale = new Vector3(32f, 32f, 32f);
		avatar.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));

		ChangeTargetLayer(avatar.gameObject.transform, "Field Player");
		ShowTargetMeshes(avatar.gameObject);

		FieldPlayer fieldPlayer = avatar.gameObject.AddComponent<FieldPlayer>();
		fieldPlayer.positionID = i;
		fieldPlayer.hisTeam = playerTeam;

		BoxCollider boxCollider = avatar.gameObject.AddComponent<BoxCollider>();
		boxCollider.center = new Vector3(0f, 1f, 0f);
		boxCollider.size = new Vector3(1f, 2f, 2f);

		playerTeam.subPlayers[i] = avatar.gameObject;
	}

	void ChangeTargetLayer(Transform target, string layerName)
	{
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach (Transform child in target)
		{
			child.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(child, layerName);
		}
	}

	void ChangeTargetTag(GameObject target, string tagName)
	{
		target.tag = tagName;
	}

	void ShowTargetMeshes(GameObject target)
	{
		// GetComponentsInChildren without arguments skips inactive children, so their renderers
		// are left unchanged.
		MeshRenderer[] meshRenderers = target.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			meshRenderer.enabled = true;
		}
	}

	void HideTargetMeshes(GameObject target)
	{
		MeshRenderer[] meshRenderers = target.GetComponentsInChildren<MeshRenderer>();
		foreach (MeshRenderer meshRenderer in meshRenderers)
		{
			meshRenderer.enabled = false;
		}
	}

	PlayerAvatar.AvatarController CreatePlayerTeamDummyFieldPlayer()
	{
		// src and avatarInfo are shared fields, so each dummy build overwrites the settings of the
		// previous one, and the player type is set after SetInfomation.
		src.uniform.player_type = PlayerAvatarType.FieldPlayer;
		src.uniform.shirt_id = 3;
		src.uniform.shirt_color_id = 2;

		Texture[] bodyTexture = null;
		avatarInfo.SetInfomation(src, bodyTexture);
		avatarInfo.playerType = PlayerAvatar.PlayerType.FieldPlayer;

		return PlayerAvatar.AvatarController.Create(avatarInfo);
	}

	PlayerAvatar.AvatarController CreatePlayerTeamDummyGoalKeeper()
	{
		// The keeper dummy differs from the field dummy only in its player type and shirt id.
		src.uniform.player_type = PlayerAvatarType.GoalKeeper;
		src.uniform.shirt_id = 5;
		src.uniform.shirt_color_id = 2;

		Texture[] bodyTexture = null;
		avatarInfo.SetInfomation(src, bodyTexture);
		avatarInfo.playerType = PlayerAvatar.PlayerType.GoalKeeper;

		return PlayerAvatar.AvatarController.Create(avatarInfo);
	}
}
