/*
 * Runs the legend helper selection screen in one of two modes, chosen at Start from the current
 * legend tab. The dispatch tab lists the user's own footballers and sends a tapped one as the
 * dispatched helper. The friend tab fetches the saved helper setting, then the friendships, lists
 * the friends, and saves a tapped friend as the first helper. isPushButton blocks further taps
 * while a save or the back transition is under way.
 */
using UnityEngine;
using System.Collections.Generic;

/// レジェンド 助っ人選択 (GameScene.LegendFriendSelect)
/// フレンドタブ: フレンドから助っ人を選ぶ。派遣タブ: 自分の選手を助っ人として派遣する。
public class LegendFriendSelectScene : MonoBehaviour
{
	public ScrollList ListFriend = null;		// フレンド一覧 (CupFriendListGenerator)
	public ScrollList ListPlayer = null;		// 自分の選手一覧 (CupPlayerListGenerator)

	/// <summary>
	/// Kept for the whole scene, so a friend save sends the other helper slots back as they were
	/// loaded from the server.
	/// </summary>
	private Network.MessageSaveLegendHelperSetting.SaveHelperSettingData setting = new Network.MessageSaveLegendHelperSetting.SaveHelperSettingData();

	private bool isPushButton = false;

	private void Start()
	{
		if (GameStateManager.CurrentLegendMissionTabType == GameStateManager.LegendMissionTabType.DISPATCH) {
			// 派遣タブ
			List<OwnedFootballerData> list = new List<OwnedFootballerData>(GameStateManager.OwnedFootballerData.Value.Values);
			ListPlayer.GetComponent<CupPlayerListGenerator>().SetList(list.ToArray(), new CupPlayerListGenerator.Callback(CallbackPlayerList));
		}
		else {
			// フレンドタブ
			new Network.MessageGetUserLegendHelperSetting(CallbackGetHelperSetting).Send();
		}
	}

	/// 助っ人設定を受け取ったら、フレンド一覧を取得
	private bool CallbackGetHelperSetting(Network.Message _message)
	{
		if (_message.IsSuccess == false) {
			return false;
		}
		Network.MessageGetUserLegendHelperSetting.UesrLegendHelperSettingData data = ((Network.MessageGetUserLegendHelperSetting)_message).legendHelperSettingData;
		// With no setting in the reply, the fields keep their defaults and a later save sends
		// those.
		if (data != null) {
			setting.manual_mode = data.manual_mode;
			setting.legend_helper_user_id_1 = data.legend_helper_user_id_1;
			setting.legend_helper_user_id_2 = data.legend_helper_user_id_2;
			setting.legend_helper_user_id_3 = data.legend_helper_user_id_3;
			setting.legend_helper_user_id_4 = data.legend_helper_user_id_4;
			setting.legend_helper_user_id_5 = data.legend_helper_user_id_5;
		}

		FD_FriendDataManager manager = FD_FriendDataManager.GetInstance();
		manager.GetFriendships(delegate(FD_FriendDataManager.RESULT _result)
		{
			// Lists only the manager's entries in the friend state, once the friendship request
			// has finished.
			List<FriendData> friends = manager.friendDataList.FindAll(delegate(FriendData _data) { return _data.FriendState == FriendData.STATE.STATUS_FRIEND; });
			ListFriend.GetComponent<CupFriendListGenerator>().SetFriendList(friends.ToArray(), new CupFriendListGenerator.Callback(CallbackFriendList));
		});
		return true;
	}

	/// フレンドをタップした際: そのフレンドを助っ人に設定する
	private void CallbackFriendList(int _index, FriendData _data, ActivityData _adata, FM_FriendView.SHORTCUT_TYPE _stype)
	{
		if (isPushButton || _data == null || _data.UserData == null) {
			return;
		}
		isPushButton = true;

		// Manual mode 1 with the tapped friend in slot 1; slots 2 to 5 go back unchanged.
		setting.manual_mode = 1;
		setting.legend_helper_user_id_1 = _data.UserData.id;
		new Network.MessageSaveLegendHelperSetting(setting, delegate(Network.Message _message)
		{
			isPushButton = false;
			return _message.IsSuccess;
		}).Send();
	}

	/// 選手の派遣ボタンをタップした際: その選手を助っ人として派遣する
	private void CallbackPlayerList(int _index, OwnedFootballerData _data, int _result)
	{
		// Only a list result of 0 dispatches the footballer; any other result is ignored.
		if (isPushButton || _result != 0) {
			return;
		}
		isPushButton = true;

		new Network.MessageUserSaveLegendHelperFootballer(_data.id, delegate(Network.Message _message)
		{
			isPushButton = false;
			return _message.IsSuccess;
		}).Send();
	}

	/// 戻るボタン
	public void OnClickBackButton()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;

		GameStateManager.CurrentLegendMissionTabType = GameStateManager.LegendMissionTabType.TOP;
		GameStateManager.GotoScene(GameScene.Legend);
	}
}
