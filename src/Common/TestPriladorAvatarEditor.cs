/*
 * Edit-mode test component that replaces an invalid avatar description and runs Correct on it
 * every update; inspector-driven button methods spawn avatars in a row along X or step through
 * animations on the last avatar spawned.
 */
using UnityEngine;

// ツールからアバターを作成確認するテスト
[ExecuteInEditMode]
public class TestPriladorAvatarEditor : MonoBehaviour
{
	public PlayerAvatar.AvatarInfomation avatarInfo = new PlayerAvatar.AvatarInfomation();

	int createCount = 0;
	public float nextX = 0.0f;
	public float nextY = 0.0f;
	public float nextZ = 0.0f;


	// エディターでパラメタ調整
	public PlayerAvatar.BodyPart checkBodyPartForEdit;
	public PlayerAvatar.FacePart checkFacePartForEdit;
	public PlayerAvatar.AvatarController lastCreate;
	public PlayerAvatar.AnimationId animeId;

	public void Update()
	{
		if(!avatarInfo.IsValidStruct())
		{
			avatarInfo = new PlayerAvatar.AvatarInfomation();
		}

		avatarInfo.Correct();
	}


	// Inspectorの調整でいつ作成するか
	public void OnButton0()
	{
		CreatePlayer();
	}

	public void OnButton1()
	{
		avatarInfo.SetRandom();
		CreatePlayer();
	}

	public void OnButton2()
	{
		lastCreate.PlayAnimation(animeId);
		animeId = (PlayerAvatar.AnimationId)(((int)animeId) + 1);
		// The animation id wraps back to F_Stand once it reaches 60.
		if ((int)animeId >= 60)
		{
			animeId = PlayerAvatar.AnimationId.F_Stand;
		}
	}



	void CreatePlayer()
	{
		PlayerAvatar.AvatarController player = PlayerAvatar.AvatarController.Create(avatarInfo);
		lastCreate = player;

		// Each spawn gets a numbered name, and the next spawn is placed one unit further along X.
		player.name = "Sample" + createCount;
		player.transform.position = new Vector3(nextX, nextY, nextZ);
		player.transform.rotation = new Quaternion(0f, 180f, 0f, 1f);


		++createCount;
		++nextX;
	}
}
