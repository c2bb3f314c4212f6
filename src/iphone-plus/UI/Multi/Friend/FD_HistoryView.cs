/*
 * Read-only detail card for a history entry's sender. It shows the name, level, win/lose/draw
 * record, message and emblem taken straight from the ActivityData. Counts are not capped here,
 * unlike FD_FriendView.
 */
using UnityEngine;

public class FD_HistoryView : MonoBehaviour {
	
	//	data
	ActivityData	friendData = null;
	
	//	object
	public Label	nameView;
	public Label 	recordView;
	public Label 	levelView;
	public Label 	timeView;
	public Label 	messageView;
	public GameObject emblemView;
	
	// Use this for initialization
	void Awake()
	{
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	public void SetUserData(int _index, ActivityData _data)
	{
		friendData = _data;
		
		if(friendData != null)
		{
			nameView.Text = friendData.from_user_club_name;
			levelView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), friendData.from_user_level); 
			int win = friendData.from_user_win;
			int lose = friendData.from_user_lose;
			int draw = friendData.from_user_draw;
			recordView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD"), win, lose, draw);

			timeView.Text = string.Empty;
			// created_at is shown as the raw stored string; FD_HistoryPanel instead parses it into
			// date and time.
			if(friendData.created_at != null)
			{
				timeView.Text = friendData.created_at;
			}

			messageView.Text = string.Empty;
			if(friendData.message != null) {
				messageView.Text = friendData.message;
			}

			// The emblem texture is replaced only for a positive id.
			if(friendData.from_user_emblem_id > 0)
			{
				EmblemData emblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get((int)friendData.from_user_emblem_id);
				emblemView.renderer.material.mainTexture = emblem.LoadIcon();
			}
		}
	}

}
