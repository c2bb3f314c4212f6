/*
 * Builds one row of the friend list. SetData fills the name, level, last-play date, friend count,
 * emblem and domain icon from the friend's UserData. When a callback is given, it then creates up
 * to two action buttons and a status icon, chosen by the friend state. Each button reports through
 * OnClickButton or OnClickButton2 with the shortcut type stored for its slot. For friends seen in
 * the last 24 hours, a flash bar is added, and Update pulses it from the scene's shared timer.
 * SetupGreetingButton can be called again later to drop greeting buttons once a greeting is
 * recorded.
 */
using UnityEngine;

public class FD_FriendPanel : MonoBehaviour {

	//	data
	int			index = 0;
	FriendData	friendData = null;

	//	object
	public Label	labelName;
	public Label	labelLevel;
	public Label	labelLastPlay;
	public Label	labelTime;
	public Label    labelFriendNumber;
	public GameObject prefabBarFlash;
	/// <summary>
	/// Created only by SetData for a friend whose last login is under 24 hours old; while it is
	/// non-null, Update animates its alpha.
	/// </summary>
	private GameObject objectBarFlash;
	public Label  	labelGreeted;

	public GameObject imageEmblem;
	public DomainIcon domainIcon;

	public LabelButton			buttonBluePrefab;
	public LabelButton			buttonRedPrefab;
	public GameObject iconInvited;
	public GameObject iconInviting;
	public GameObject   iconNew;
	public Transform 	positionButton1;
	public Transform 	positionButton2;

	/// <summary>
	/// Slot 1 sits at positionButton1 and calls OnClickButton; slot 2 sits at positionButton2 and
	/// calls OnClickButton2. Either may stay null.
	/// </summary>
	private LabelButton button = null;
	private LabelButton button2 = null;

	//  action
	public delegate void		Callback(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE stype);
	private Callback 			callback = null;

    /// <summary>
    /// Shortcut types reported for slot 1 and slot 2; a slot left without a button keeps NONE.
    /// </summary>
    private FD_FriendView.SHORTCUT_TYPE stype1 = FD_FriendView.SHORTCUT_TYPE.NONE;
    private FD_FriendView.SHORTCUT_TYPE stype2 = FD_FriendView.SHORTCUT_TYPE.NONE;

    private FriendScene scene = null;

    // Use this for initialization
    void Awake()
    {
          // Every panel reads the flashTimer of the same FriendScene, so all flash bars pulse in
          // step; without a scene, Update does nothing.
          scene = FindObjectOfType(typeof(FriendScene)) as FriendScene;
    }

    void Start () {
	}

    // Update is called once per frame
    void Update()
    {
           if (objectBarFlash != null && scene != null)
           {
               Color c = objectBarFlash.renderer.material.color;

               // Alpha is sin(flashTimer * 5) * 0.2, so it swings between -0.2 and 0.2. For
               // example, a timer of 0.314 gives moveX 1.57, sin about 1, and alpha 0.2.
               float moveX = scene.flashTimer * 5;

               c.a = (float)System.Math.Sin(moveX) * 0.2f;
               objectBarFlash.renderer.material.color = c;
           }
	}

	void OnDestroy()
	{
		// Clears the texture reference and then the material on the emblem, then does the same for
		// every label through labelDelete.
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
		labelDelete(labelLastPlay);
		labelDelete(labelTime);
		labelDelete(labelFriendNumber);
		labelDelete(labelGreeted);
	}

	/// <summary>
	/// Checks each level in turn, so a missing label, renderer or material is skipped quietly.
	/// </summary>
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

	public void SetData(int _index, FriendData _data, Callback _callback)
	{
		index = _index;
		friendData = _data;
		// Stays false unless friendData has a LastLogin string less than 24 hours old; only the
		// FRIEND branch below reads it.
		bool	dateFlag = false;
		if(friendData != null)
		{
			UserData	user = friendData.UserData;
			if(user != null)
			{
				labelName.Text = user.club_name;
				labelLevel.Text = "Lv." + user.level.ToString();
				// The time is cleared first, so a user without played_at shows a blank time
				// instead of text left from an earlier SetData.
				labelTime.Text = string.Empty;
				if(!string.IsNullOrEmpty(user.played_at))
				{
					labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
					// DateTime.Parse throws FormatException on a string it cannot read. The date
					// is shown as year-month-day with month and day padded, so month 3 and day 7
					// render as 03 and 07.
					System.DateTime	played = System.DateTime.Parse(user.played_at);
					string	strTime = string.Format("{0}-{1:D2}-{2:D2}",
					                                    played.Year, played.Month, played.Day);
					labelTime.Text = strTime;
				}
				// The club level record for the friend's level supplies max_friend_cnt, the cap
				// shown next to the count.
				ClubLevelData clubLevel = DataBase.ManagerBase<ClubLevelDataManager, ClubLevelData>.Get((int)user.level);	//	データ
				int limitNumber = clubLevel.max_friend_cnt;
				// Pending invitations count toward the total. For example, 10 friends, 2 invited
				// and 1 inviting with a cap of 30 pass 13 and 30 to the format string.
				int numberFriends = user.friend_count + user.friend_invited_count + user.friend_inviting_count;
				labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), numberFriends, limitNumber);
				// The emblem texture is set only for a positive id; otherwise the material keeps
				// whatever texture it had.
				if(user.emblem_id > 0)
				{
					EmblemData emblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get((int)user.emblem_id);
					imageEmblem.renderer.material.mainTexture = emblem.LoadIcon();
				}
				domainIcon.SetIcon(user.domain_id);
			}
			dateFlag = false;
			if(!string.IsNullOrEmpty(friendData.LastLogin))
			{
				// Measured against GameStateManager's current time. A gap of 23.5 hours sets the
				// flag, while exactly 24 hours does not.
				System.TimeSpan	diff = GameStateManager.GetCurrentTime() - System.DateTime.Parse(friendData.LastLogin);
				dateFlag = (diff.TotalHours < 24) ? true : false;
			}
		}

		this.callback = _callback;
		// Without a callback the row only displays data: no buttons, icons or flash bar are
		// created, and labelGreeted is left as it was.
		if(this.callback == null) return;

        GameObject newIcon = null;

		string	buttonText = string.Empty;
		string	buttonText2 = string.Empty;

        string text_greeted = string.Empty;
        // INITIAL gives a red propose button in slot 1. INVITED gives red accept plus blue cancel
        // and the invited icon. INVITING gives only a blue cancel in slot 2 and the inviting icon.
        // FRIEND gives greeting buttons or the greeted text. Any other state adds nothing.
        if (friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
        {
            button = Instantiate(buttonRedPrefab) as LabelButton;
            buttonText = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_PROPOSE");
            stype1 = FD_FriendView.SHORTCUT_TYPE.INVITING;
        }
        else if (friendData.FriendState == FriendData.STATE.STATUS_INVITED)
        {
            button = Instantiate(buttonRedPrefab) as LabelButton;
            buttonText = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_ACCEPT");
            stype1 = FD_FriendView.SHORTCUT_TYPE.INVITED_ACCEPT;

            button2 = Instantiate(buttonBluePrefab) as LabelButton;
            buttonText2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_CANCEL");
            stype2 = FD_FriendView.SHORTCUT_TYPE.INVITED_CANCEL;

            newIcon = Instantiate(iconInvited) as GameObject;
        }
        else if (friendData.FriendState == FriendData.STATE.STATUS_INVITING)
        {
            button2 = Instantiate(buttonBluePrefab) as LabelButton;
            buttonText2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITING_CANCEL");
            stype2 = FD_FriendView.SHORTCUT_TYPE.INVITING_CANCEL;

            newIcon = Instantiate(iconInviting) as GameObject;
        }
        else if (friendData.FriendState == FriendData.STATE.STATUS_FRIEND)
        {
            //	はじめにあいさつして いない 場合
            if (GameStateManager.UserData.Value.IsGreeting(friendData.UserData.id) == false)
            {
                button = Instantiate(buttonBluePrefab) as LabelButton;
                buttonText = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_GREETING");
                stype1 = FD_FriendView.SHORTCUT_TYPE.GREETING;

                button2 = Instantiate(buttonBluePrefab) as LabelButton;
                // Slot 2 carries the text of greeting comment 1 as a skip option, so its view text
                // height and size are set to 48 and 22 before the text is assigned.
                button2.view.textHeight = 48;
                button2.view.textSize = 22;
                GreetingCommentData greetingcomment = DataBase.ManagerBase<GreetingCommentDataManager, GreetingCommentData>.Get(1);
                buttonText2 = greetingcomment.comment;
                stype2 = FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP;
            }
            else
            {
                text_greeted = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
            }

            // The new icon and flash bar appear only for confirmed friends, never for pending
            // invitations.
            if (dateFlag == true)
            {
                newIcon = Instantiate(iconNew) as GameObject;

                objectBarFlash = Instantiate(prefabBarFlash) as GameObject;
                objectBarFlash.transform.parent = gameObject.transform;
                // Placed at the panel's position, offset 1.5 toward negative z.
                objectBarFlash.transform.position = gameObject.transform.position + new Vector3(0.0f, 0.0f, -1.5f);
            }
		}

		if(button != null)
		{
			Transform tm = this.transform;
			button.transform.parent = tm;
            button.transform.position = positionButton1.position;
			Utility.SetActiveAndLayerRecursively(button.gameObject, this.gameObject);
			button.Text = buttonText;
			// The click target is named by string, so renaming OnClickButton requires this string
			// to change too; the same holds for OnClickButton2 below.
			button.scriptWithMethodToInvoke = this;
			button.methodToInvoke = "OnClickButton";
		}
		if(button2 != null)
		{
			Transform tm = this.transform;
			button2.transform.parent = tm;
            button2.transform.position = positionButton2.position;
			Utility.SetActiveAndLayerRecursively(button2.gameObject, this.gameObject);
			button2.Text = buttonText2;
			button2.scriptWithMethodToInvoke = this;
			button2.methodToInvoke = "OnClickButton2";
		}
		if(newIcon != null)
		{
			newIcon.transform.parent = gameObject.transform;
			// The status icon sits 32 units above the emblem and 0.1 toward negative z.
			newIcon.transform.position = imageEmblem.transform.position + new Vector3(0.0f, 32.0f, -0.1f);
			Utility.SetActiveAndLayerRecursively(newIcon.gameObject, this.gameObject);
		}


		// Set last, so it stays empty unless the FRIEND branch found the greeting already sent.
		labelGreeted.Text = text_greeted;
    }


	public void OnClickButton()
	{
		if(callback != null) callback(index, friendData, stype1);
	}

	public void OnClickButton2()
	{
		if(callback != null) callback(index, friendData, stype2);
	}
	
	public void SetupGreetingButton()
	{
		if(friendData != null)
		{
			string	buttonText = string.Empty;
			// Removes only buttons whose slot type is GREETING or GREETING_SKIP, so accept and
			// cancel buttons survive. The stype values are not reset, so a click on an emptied
			// slot cannot occur.
			if(GameStateManager.UserData.Value.IsGreeting(friendData.UserData.id))
			{
                if (stype1 == FD_FriendView.SHORTCUT_TYPE.GREETING || stype1 == FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP) {
                    if(button != null)
                    {
                        Destroy(button.gameObject);
                        button = null;
                    }
                }

                if (stype2 == FD_FriendView.SHORTCUT_TYPE.GREETING || stype2 == FD_FriendView.SHORTCUT_TYPE.GREETING_SKIP)
                {
                    if (button2 != null)
                    {
                        Destroy(button2.gameObject);
                        button2 = null;
                    }
                }
				// The greeted text appears only after a greeting is recorded; otherwise the label
				// is cleared.
				buttonText = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
			}
			labelGreeted.Text = buttonText;
		}
	}
}
