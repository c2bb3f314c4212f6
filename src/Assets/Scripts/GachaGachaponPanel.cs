/*
 * Shows the acquisition effect for one drawn footballer. It looks up the player, picks the field
 * or keeper uniform and body textures, and instantiates the effect prefab under the gachapon
 * panel. When the effect reports completion, the callback destroys the effect object and sends the
 * scene to the result.
 */
using System;
using UnityEngine;

public class GachaGachaponPanel : MonoBehaviour 
{
	public GameObject mPlayerGetScenePrefab;
	public UIPanel mGachaponPanel;

	private GachaScene mGachaScene;	
	
	public void initialize(GachaScene gachaScene)
	{
		mGachaScene = gachaScene;
	}
	
	public void setup(int playerId)
	{
		CommonFootballerData playerData = DataBase.ManagerBase<PcFootballerDataManager, PcFootballerData>.Get(playerId);

		UserData userData = GameStateManager.UserData.Value;
		UniformAvatarInfomation uniformData = null;
		Texture[] bodyTexture = null;
		if (userData != null) {
			// Goalkeepers get the keeper uniform and texture and all others the field ones; with
			// no user data both stay null and are passed on as null.
			if (playerData.position_id != FootballerPositionType.GK) {
				uniformData = userData.field_uniform;
				bodyTexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
			} else {
				uniformData = userData.keeper_uniform;
				bodyTexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
			}
		}

		GameObject playerGetSceneObj = (GameObject)Instantiate(mPlayerGetScenePrefab);
		PlayerGetScene playerGetScene = playerGetSceneObj.GetComponent<PlayerGetScene>();
		mGachaponPanel.gameObject.SetActive(true);
		playerGetSceneObj.transform.parent = mGachaponPanel.gameObject.transform;

		DateTime currentDateTime = GameStateManager.GetCurrentTime();

		bool isSpecialGachaEffect = CampaginSchedulesDataManager.IsSpecialGachaEffect(currentDateTime,playerId);
		// During mixer gacha the campaign check is overridden, and the special effect plays only
		// when player_rate is 1.
		if (mGachaScene.IsMixerGachaDoing) {
			isSpecialGachaEffect = (((PcFootballerData)playerData).player_rate == 1);
		}
		playerGetScene.StartAction(playerData, uniformData, bodyTexture, delegate(PlayerGetScene _scene, int _result)
		{
			GameObject.Destroy(playerGetSceneObj);
			mGachaScene.onCLick_ToResult();
		}
		,isSpecialGachaEffect);
	}
}
