/*
 * Runs the helper screen in one of two modes, chosen by
 * GameStateManager.CurrentRepresentationType. In dispatch mode it lists the user's own footballers
 * and sends a save request for the one tapped. Otherwise it fetches the saved helper setting, then
 * the candidate list, and checks candidates whose user id is in the setting. Each checkbox tap
 * rewrites the five id slots and saves the whole setting. The setting object is the state these
 * callbacks share, and isPushButton holds off dispatch taps and the back button while a request is
 * pending.
 */
using UnityEngine;
using System.Collections.Generic;

/// 代表戦 助っ人選択 (GameScene.RepresentationFriendSelect)
/// フレンドタブ: フレンドの助っ人候補から助っ人を選ぶ。派遣タブ: 自分の選手を助っ人として派遣する。
public class RepresentationFriendSelectScene : MonoBehaviour
{
	private const int HELPER_MAX = 5;			// 助っ人の人数 (cup_helper_user_id_1～5)

	public ScrollList ListFriend = null;		// 助っ人候補一覧 (RepGameFriendListGen)
	public ScrollList ListPlayer = null;		// 自分の選手一覧 (CupPlayerListGenerator)

	/// <summary>
	/// Local copy of the server's helper setting; CallbackGetHelperSetting fills it, and every
	/// checkbox change edits it and resends it.
	/// </summary>
	private Network.MessageSaveCupHelperSetting.SaveHelperSettingData setting = new Network.MessageSaveCupHelperSetting.SaveHelperSettingData();

	/// <summary>
	/// Set while a save request or scene change is in flight, and cleared in the save callbacks.
	/// </summary>
	private bool isPushButton = false;

	private void Start()
	{
		if (GameStateManager.CurrentRepresentationType == GameStateManager.RepresentationType.DISPATCH) {
			// 派遣タブ
			List<OwnedFootballerData> list = new List<OwnedFootballerData>(GameStateManager.OwnedFootballerData.Value.Values);
			ListPlayer.GetComponent<CupPlayerListGenerator>().SetList(list.ToArray(), new CupPlayerListGenerator.Callback(CallbackPlayerList));
		}
		else {
			// フレンドタブ
			new Network.MessageGetUserCupHelperSetting(CallbackGetHelperSetting).Send();
		}
	}

	/// 助っ人設定を受け取ったら、助っ人候補一覧を取得
	private bool CallbackGetHelperSetting(Network.Message _message)
	{
		if (_message.IsSuccess == false) {
			return false;
		}
		Network.MessageGetUserCupHelperSetting msg = (Network.MessageGetUserCupHelperSetting)_message;
		Network.MessageGetUserCupHelperSetting.CupHelperSettingData data = msg.cupHelperSettingData;
		// If the reply has no setting data, the fields keep their defaults and GetHelperIds
		// returns an empty list.
		if (data != null) {
			setting.manual_mode = data.manual_mode;
			setting.cup_helper_user_id_1 = data.cup_helper_user_id_1;
			setting.cup_helper_user_id_2 = data.cup_helper_user_id_2;
			setting.cup_helper_user_id_3 = data.cup_helper_user_id_3;
			setting.cup_helper_user_id_4 = data.cup_helper_user_id_4;
			setting.cup_helper_user_id_5 = data.cup_helper_user_id_5;
		}

		// Candidates are requested only after the setting arrives, so the check marks below can be
		// matched against it.
		new Network.MessageGetCupHelperCandidates(CallbackGetHelperCandidates).Send();
		return true;
	}

	/// 助っ人候補を一覧に並べ、設定済みの助っ人にチェックを付ける
	private bool CallbackGetHelperCandidates(Network.Message _message)
	{
		if (_message.IsSuccess == false) {
			return false;
		}
		Network.MessageGetCupHelperCandidates msg = (Network.MessageGetCupHelperCandidates)_message;
		RepGameFriendListGen generator = ListFriend.GetComponent<RepGameFriendListGen>();
		generator.SetFriendList(msg.CupHelperList.ToArray(), CallbackHelperList);

		List<int> helpers = GetHelperIds();
		for (int i = 0; i < ListFriend.Count; i++) {
			RepGameFriendListItem item = ListFriend.GetItem(i).gameObject.GetComponent<RepGameFriendListItem>();
			item.IsChecked = helpers.Contains(item.HelperData.user.id);
		}
		generator.UpdateListItems();
		// With five helpers already set, unchecked items are disabled so a sixth can't be picked.
		generator.DisableUncheckedItems(helpers.Count >= HELPER_MAX);
		return true;
	}

	/// 助っ人候補のチェックボックスをタップした際: チェックした候補を助っ人に設定する
	private void CallbackHelperList(int _index, Network.MessageGetCupHelperCandidates.CupHelperCandidateData _data, int _kind)
	{
		if (_kind != RepGamePlayerListItem.CLICK_KIND_CHECKBOX || _data == null || _data.user == null) {
			return;
		}
		RepGameFriendListItem item = ListFriend.GetItem(_index).gameObject.GetComponent<RepGameFriendListItem>();
		// The id is removed first and added back only if the item is now checked, so a tap never
		// duplicates an id. Example: ids [11, 22] plus checking 33 gives [11, 22, 33]; unchecking
		// 11 then gives [22, 33], which moves 22 into slot 1.
		List<int> helpers = GetHelperIds();
		helpers.Remove(_data.user.id);
		if (item.IsChecked) {
			helpers.Add(_data.user.id);
		}
		SetHelperIds(helpers);
		ListFriend.GetComponent<RepGameFriendListGen>().DisableUncheckedItems(helpers.Count >= HELPER_MAX);

		isPushButton = true;
		// Any manual pick sets manual_mode to 1 before the setting is saved.
		setting.manual_mode = 1;
		new Network.MessageSaveCupHelperSetting(setting, delegate(Network.Message _message)
		{
			isPushButton = false;
			return _message.IsSuccess;
		}).Send();
	}

	/// 設定中の助っ人のユーザーID (空きは除く)
	private List<int> GetHelperIds()
	{
		List<int> ids = new List<int>();
		// Slots are read in order 1 to 5, and a zero id means an empty slot, so the result keeps
		// slot order with no gaps.
		foreach (int id in new int[] { setting.cup_helper_user_id_1, setting.cup_helper_user_id_2, setting.cup_helper_user_id_3, setting.cup_helper_user_id_4, setting.cup_helper_user_id_5 }) {
			if (id != 0) {
				ids.Add(id);
			}
		}
		return ids;
	}

	private void SetHelperIds(List<int> _ids)
	{
		// Ids fill the slots from slot 1 upward, remaining slots are set to zero, and any ids past
		// the fifth are dropped.
		setting.cup_helper_user_id_1 = (_ids.Count > 0) ? _ids[0] : 0;
		setting.cup_helper_user_id_2 = (_ids.Count > 1) ? _ids[1] : 0;
		setting.cup_helper_user_id_3 = (_ids.Count > 2) ? _ids[2] : 0;
		setting.cup_helper_user_id_4 = (_ids.Count > 3) ? _ids[3] : 0;
		setting.cup_helper_user_id_5 = (_ids.Count > 4) ? _ids[4] : 0;
	}

	/// 選手の派遣ボタンをタップした際: その選手を助っ人として派遣する
	private void CallbackPlayerList(int _index, OwnedFootballerData _data, int _result)
	{
		// Only a result of 0 from the list sends a dispatch request, and only while no other
		// request is pending.
		if (isPushButton || _result != 0) {
			return;
		}
		isPushButton = true;

		new Network.MessageUserSaveCupHelperFootballer(_data.id, delegate(Network.Message _message)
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

		GameStateManager.CurrentRepresentationType = GameStateManager.RepresentationType.TOP;
		GameStateManager.GotoScene(GameScene.RepresentationGame);
	}
}
