/*
 * Shows one greeting-history row for an ActivityData. SetData fills the sender's name, level, date
 * and time, message, emblem and domain icon. It also labels the skip button with greeting comment
 * 1. SetupGreetingButton destroys both greeting buttons and shows the greeted label once the local
 * user data records a greeting to the sender. ClickGreetingButton and ClickGreetingSkipButton
 * forward the row index and data to the callback with GREETING or GREETING_SKIP.
 */
using UnityEngine;

public class FD_HistoryPanel : MonoBehaviour {

	//	data
	int			index = 0;
	ActivityData	friendData = null;

	//	object
	public Label	labelName;
	public Label	labelLevel;
	public Label	labelDay;		
	public Label	labelTime;		
	public Label	labelMessage;	
	public LabelButton 	buttonGreeting;	
	public LabelButton 	buttonGreetingSkip;	
	public Label	labelGreeted;
	
	//  action
	public delegate void Callback(int _index, ActivityData _data, FD_FriendView.SHORTCUT_TYPE stype);
	private Callback 			callback;
	
	public GameObject imageEmblem;
	public DomainIcon domainIcon;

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
	
	void OnDestroy()
	{
		if(imageEmblem != null && imageEmblem.renderer != null)
		{
			if(imageEmblem.renderer.material != null)
			{
				imageEmblem.renderer.material.mainTexture = null;
			}
			imageEmblem.renderer.material = null;
		}
		labelDelete(labelName);
		labelDelete(labelLevel);
		labelDelete(labelDay);
		labelDelete(labelTime);
		labelDelete(labelMessage);	
		labelDelete(labelGreeted);	
	}
	
	void labelDelete(Label in_label)
	{
		if(in_label != null && in_label.renderer != null && in_label.renderer.material != null)
		{
			if(in_label.renderer.material.mainTexture != null)
			{
				in_label.renderer.material.mainTexture = null;
			}
			in_label.renderer.material = null;
		}
	}
	
	public void SetData(int _index, ActivityData _data, Callback _callback)
	{
		// Only the target object is set here; the method each button invokes comes from its own
		// methodToInvoke.
		buttonGreeting.scriptWithMethodToInvoke = this;
		buttonGreetingSkip.scriptWithMethodToInvoke = this;

		friendData = _data;

		if(friendData != null)
		{
			// The index is updated only for non-null data.
			index = _index;
			labelName.Text = friendData.from_user_club_name;
			labelLevel.Text = "Lv." + friendData.from_user_level.ToString();
			labelDay.Text = string.Empty;
			labelTime.Text = string.Empty;
			if(friendData.created_at != null)
			{
				System.DateTime	history = System.DateTime.Parse(friendData.created_at);
				string	strDay = "{0}-{1,0:D2}-{2,0:D2}";
				// D2 pads each part to two digits, so 9:05:03 shows as 09:05:03; the alignment of
				// 0 changes nothing.
				string	strTime = "{0,0:D2}:{1,0:D2}:{2,0:D2}";
				labelDay.Text = string.Format(strDay,history.Year,history.Month,history.Day);
				labelTime.Text = string.Format(strTime,history.Hour,history.Minute,history.Second);
			}
			GreetingCommentData greetingcomment = DataBase.ManagerBase<GreetingCommentDataManager, GreetingCommentData>.Get(1);
			buttonGreetingSkip.Text = greetingcomment.comment;
			labelMessage.Text = string.Empty;
			if(friendData.message != null) {
				labelMessage.Text = friendData.message;
			}
			if(friendData.from_user_emblem_id > 0)
			{
				EmblemData emblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get((int)friendData.from_user_emblem_id);
				imageEmblem.renderer.material.mainTexture = emblem.LoadIcon();
			}

			domainIcon.SetIcon(friendData.from_user_domain_id);
		}

		// Runs before the callback is stored, so an already greeted sender loses both buttons
		// during SetData.
		SetupGreetingButton();
		callback = _callback;
	}

	private void ClickGreetingButton()
	{
		if(callback != null) callback(index, friendData, FD_FriendView.SHORTCUT_TYPE.GREETING);
	}
	private void ClickGreetingSkipButton()
	{
		if(callback != null) callback(index, friendData, FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP);
	}
	
	public void SetupGreetingButton()
	{
		// After the buttons are destroyed, buttonGreeting is null, so later calls do nothing and
		// the greeted label keeps its text.
		if(buttonGreeting != null && friendData != null)
		{
			string	buttonText = string.Empty;
			if(GameStateManager.UserData.Value.IsGreeting(friendData.from_user_id))
			{
				Destroy(buttonGreeting.gameObject);
				buttonGreeting = null;
				Destroy(buttonGreetingSkip.gameObject);
				buttonGreetingSkip = null;

				buttonText = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
			}
			labelGreeted.Text = buttonText;
		}
	}
}
