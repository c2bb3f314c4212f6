using UnityEngine;

public class FD_UserDetailedInfoView : MonoBehaviour {

	//	表示の種類（相手との関係）
	public enum VIEW_TYPE
	{
		NORMAL,			//	まだ友達でない
		INVITING,		//	申請中
		PROPOSE,		//	申請されている
		FRIEND,			//	友達
		NPC,			//	NPC・助っ人（情報表示のみ）
	}

	//	閉じた結果
	public enum RESULT
	{
		CLOSE,
	}

	//	data
	FriendData	friendData = null;
	VIEW_TYPE	viewType = VIEW_TYPE.NORMAL;

	//	object
	public Label	labelName;
	public Label	labelLevel;
	public GameObject imageEmblem;
	public DomainIcon domainIcon;

	//  action
	public delegate void		Callback(FriendData _data, RESULT _result);
	private Callback 			callback = null;

	//	表示するユーザーの設定
	public void SetUserData(FriendData _data)
	{
		friendData = _data;
		if(friendData == null) return;

		UserData	user = friendData.UserData;
		if(user == null) return;

		if(labelName != null) labelName.Text = user.club_name;
		if(labelLevel != null) labelLevel.Text = "Lv." + user.level.ToString();
		if(imageEmblem != null && user.emblem_id > 0)
		{
			EmblemData emblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get((int)user.emblem_id);
			if(emblem != null) imageEmblem.renderer.material.mainTexture = emblem.LoadIcon();
		}
		if(domainIcon != null) domainIcon.SetIcon(user.domain_id);
	}

	//	ウインドウを開く（閉じると _callback が呼ばれる）
	public void OpendWindow(VIEW_TYPE _type, Callback _callback)
	{
		viewType = _type;
		callback = _callback;
		GameStateManager.DeactivateChildren(gameObject, true);
		gameObject.SetActiveRecursively(true);
	}

	//	閉じるボタン
	public void OnClickCloseButton()
	{
		GameStateManager.DeactivateChildren(gameObject, false);
		gameObject.SetActiveRecursively(false);

		Callback	cb = callback;
		callback = null;
		if(cb != null) cb(friendData, RESULT.CLOSE);
	}
}
