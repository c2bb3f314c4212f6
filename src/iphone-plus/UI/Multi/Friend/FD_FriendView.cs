/*
 * Shows a friend card with the name, level, summed league record, raw last-login string and
 * emblem. With a callback, it adds state-based action buttons. Unlike the panel, it reads the
 * greeting state from friendData.isGreeting, places buttons at fixed local offsets and parents the
 * status icon to the emblem. The SHORTCUT_TYPE enum declared here is the action code that every
 * friend and history callback in this document receives.
 */
using UnityEngine;

public class FD_FriendView : MonoBehaviour {

	/// <summary>
	/// Action code handed to row callbacks; values are explicit ints, and NONE marks an unused
	/// button slot.
	/// </summary>
	public enum SHORTCUT_TYPE
	{
		NONE = 0,
		GREETING = 1,
		FRIEND_CANCEL = 2,

		INVITING = 3,
		INVITING_CANCEL = 4,
		INVITED_ACCEPT = 5,
		INVITED_CANCEL = 6,
		VISIT = 7,
        GREETING_SKIP = 8,
	};
	
	//	data
	int			index = 0;
	FriendData	friendData = null;
	
	//	object
	public Label	nameView;
	public Label 	recordView;
	public Label 	levelView;
	public Label 	timeView;
	public GameObject emblemView;

     public LabelButton buttonBlue;
     public LabelButton buttonRed;
	public GameObject invitingLavel;
	public GameObject invitedLavel;

	//  action
	public delegate void		Callback(int _index, FriendData _data, SHORTCUT_TYPE stype);
	private Callback 			callback;

    private SHORTCUT_TYPE stype1 = SHORTCUT_TYPE.NONE;
    private SHORTCUT_TYPE stype2 = SHORTCUT_TYPE.NONE;

    /// <summary>
    /// Cap for each displayed count, keeping record numbers at three digits at most.
    /// </summary>
    private readonly int MAX_VALUE = 999;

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
		if(emblemView != null && emblemView.renderer != null && emblemView.renderer.material != null)
		{
			if(emblemView.renderer.material.mainTexture != null)
			{
				emblemView.renderer.material.mainTexture = null;
			}
			emblemView.renderer.material = null;
		}
		labelDelete(nameView);
		labelDelete(recordView);
		labelDelete(levelView);
		labelDelete(timeView);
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

	public void SetUserData(int _index, FriendData _data, Callback _callback)
	{
		index = _index;
		friendData = _data;

		if(friendData != null)
		{
			UserData	user = friendData.UserData;
			if(user != null)
			{
				nameView.Text = user.club_name;

                levelView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), user.level); 
                int win = 0;
                int lose = 0;
                int draw = 0;
				int total = 0;

				// Sums win, lose and draw counts over every value in the MacthState dictionary; a
				// null dictionary leaves the record at 0-0-0.
				if (friendData.MacthState != null) {
					LeagueMatchState[] macthState = new System.Collections.Generic.List<LeagueMatchState>(friendData.MacthState.Values).ToArray ();
					for (int j = 0; j < macthState.Length; j++) {
						win += macthState [j].win_cnt;
						lose += macthState [j].lose_cnt;
						draw += macthState [j].draw_cnt;
					}
				}

                // Each count is capped on its own before display. For example, 1200 wins show as
                // 999.
                if (win > MAX_VALUE)
                {
                    win = MAX_VALUE;
                }

                if (lose > MAX_VALUE)
                {
                    lose = MAX_VALUE;
                }

                if (draw > MAX_VALUE)
                {
                    draw = MAX_VALUE;
                }

				total = win + lose + draw;

                if (MAX_VALUE < total)
                {
                   total = MAX_VALUE;
                }

                recordView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD"), win, lose, draw);

				timeView.Text = string.Empty;
				// The last-login string is shown exactly as stored, with no date parsing.
				if(friendData.LastLogin != null)
				{
					timeView.Text = friendData.LastLogin;
				}

				if(user.emblem_id > 0)
				{
					EmblemData emblem = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get((int)user.emblem_id);
					emblemView.renderer.material.mainTexture = emblem.LoadIcon();
				}
			}
		}

        this.callback = _callback;
        // Without a callback the card stays display only, with no buttons or icon.
        if (this.callback == null) return;

        LabelButton toButton = null;
        LabelButton toButton2 = null;

        GameObject newIcon = null;

        string buttonText = string.Empty;
        string buttonText2 = string.Empty;

        // INITIAL gives a blue propose button. INVITED gives blue accept plus red cancel and the
        // invited icon. INVITING gives a red cancel in slot 1 and the inviting icon. FRIEND gives
        // a greeting button only if it has not been sent.
        if (friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
        {
            toButton = Instantiate(buttonBlue) as LabelButton;
            buttonText = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_PROPOSE");
            stype1 = SHORTCUT_TYPE.INVITING;
        }
        else if (friendData.FriendState == FriendData.STATE.STATUS_INVITED)
        {
            toButton = Instantiate(buttonBlue) as LabelButton;
            buttonText = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_ACCEPT");
            stype1 = SHORTCUT_TYPE.INVITED_ACCEPT;

            toButton2 = Instantiate(buttonRed) as LabelButton;
            buttonText2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_CANCEL");
            stype2 = SHORTCUT_TYPE.INVITED_CANCEL;

            newIcon = Instantiate(invitedLavel) as GameObject;
        }
        else if (friendData.FriendState == FriendData.STATE.STATUS_INVITING)
        {
            toButton = Instantiate(buttonRed) as LabelButton;
            buttonText = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITING_CANCEL");
            stype1 = SHORTCUT_TYPE.INVITING_CANCEL;

            newIcon = Instantiate(invitingLavel) as GameObject;
        }
        else if (friendData.FriendState == FriendData.STATE.STATUS_FRIEND)
        {
            //	はじめにあいさつして いない 場合
            if (friendData.isGreeting == false)
            {
                toButton = Instantiate(buttonBlue) as LabelButton;
                buttonText = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_GREETING");
                stype1 = SHORTCUT_TYPE.GREETING;
            }
        }

        if (toButton != null)
        {
            Transform tm = this.transform;
            toButton.transform.parent = tm;
            // Slot 1 sits at local x 79.
            toButton.transform.localPosition = new Vector3(79f, 0f, -1f);
            Utility.SetActiveAndLayerRecursively(toButton.gameObject, this.gameObject);
            toButton.Text = buttonText;
            toButton.scriptWithMethodToInvoke = this;
            toButton.methodToInvoke = "OnClickButton";
        }
        if (toButton2 != null)
        {
            Transform tm = this.transform;
            toButton2.transform.parent = tm;
            // Slot 2 starts 20 units to the right of x 79 plus its own width. For example, a width
            // of 100 puts it at x 199.
            toButton2.transform.localPosition = new Vector3(79f + toButton2.width + 20f, 0f, -1f);
            Utility.SetActiveAndLayerRecursively(toButton2.gameObject, this.gameObject);
            toButton2.Text = buttonText2;
            toButton2.scriptWithMethodToInvoke = this;
            toButton2.methodToInvoke = "OnClickButton2";
        }

        if (newIcon != null)
		{
			// The icon becomes a child of the emblem at local (0, 0.6, 1), so it moves with the
			// emblem.
			newIcon.transform.parent = emblemView.transform;
			newIcon.transform.localPosition = new Vector3(0.0f, 0.6f, 1.0f);
			Utility.SetActiveAndLayerRecursively(newIcon.gameObject, this.gameObject);
		}
    }

	public void OnClickButton()
	{
		if(callback != null) callback(index, friendData, stype1);
	}

	public void OnClickButton2()
	{
		if(callback != null) callback(index, friendData, stype2);
	}
}
