/*
 * Fills one search-result row with a user's club name, level, last-play date, friend count, emblem
 * and domain. When given a callback, it adds a single blue invitation button at the second button
 * marker. Pressing that button reports the row index and friend through the callback.
 */
using UnityEngine;
using System;

public class FM_SearchPanel : MonoBehaviour
{
	public delegate void Callback(int _index, FriendData _data);

	int 				   index = -1;
	FriendData 	friendData = null;
	public Label	 	labelName = null;
	public Label		labelLevel = null;
	public Label		labelLastPlay = null;
	public Label		labelTime = null;
	public Label		labelFriendNumber = null;

	public LabelButton  buttonBluePrefab      = null;
	public LabelButton	buttonRedPrefab       = null;
	public Transform    positionButton1         = null;
  public Transform    positionButton2         = null;
	LabelButton			button                = null;

	public GameObject imageEmblem         = null;
	public DomainIcon domainIcon          = null;

	Callback callback = null;

	//--------------------------------------
	//		Awake()
	//--------------------------------------
	void Awake()
	{

	}
	
	//--------------------------------------
	//		Start()
	//--------------------------------------
	void Start()
	{
	}
	
	//--------------------------------------
	//		Update()
	//--------------------------------------
	void Update()
	{

	}

    //--------------------------------------
    //		SetData()
    //--------------------------------------
    public void SetData(int _index, FriendData _data, Callback _callback)
    {
        index = _index;
        friendData = _data;

        // With no friend or user data the labels keep their previous text, but a button is still
        // created when a callback is given.
        if (friendData != null)
        {
            UserData userData = friendData.UserData;
            if (userData != null)
            {
                labelName.Text = userData.club_name;
                labelLevel.Text = "Lv." + userData.level;
                // A missing played_at leaves both last-play labels as they were. DateTime.Parse
                // throws on a string it cannot parse, and the date prints as year-month-day with
                // two-digit month and day.
                if (!string.IsNullOrEmpty(userData.played_at))
                {
                    labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY"); //"ラストログイン";

                    DateTime lPlayedTime = DateTime.Parse(userData.played_at);
                    string time = string.Format("{0}-{1:D2}-{2:D2}", lPlayedTime.Year, lPlayedTime.Month, lPlayedTime.Day);

                    labelTime.Text = time;
                }

                ClubLevelData clubData = ClubLevelDataManager.Get(userData.level);
                int maxFriendCount = clubData.max_friend_cnt;
                // Friends plus pending invitations in both directions, shown against the level's
                // maximum; for example, 10 + 2 + 3 shows 15.
                int friendCount = userData.friend_count + userData.friend_invited_count + userData.friend_inviting_count;
                labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), friendCount, maxFriendCount);

                // An emblem id of zero or below leaves the emblem image as it was.
                if (userData.emblem_id > 0)
                {
                    EmblemData emblemandTData = EmblemDataManager.Get(userData.emblem_id);
                    imageEmblem.renderer.material.mainTexture = emblemandTData.LoadIcon();
                }

                domainIcon.SetIcon(userData.domain_id);
            }
        }

        callback = _callback;
        // Without a callback the row shows data only, with no button.
        if (callback == null)
            return;

        string text2 = string.Empty;

        // Each call creates a new button from the blue prefab.
        button = Instantiate(buttonBluePrefab) as LabelButton;
        text2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_COMPETITION");

        if (button != null)
        {
            Transform basePoint2 = base.transform;
            button.transform.parent = basePoint2;
            button.transform.position = positionButton2.position;
            Utility.SetActiveAndLayerRecursively(button.gameObject, base.gameObject);
            button.Text = text2;
            button.scriptWithMethodToInvoke = this;
            // The button calls back into this panel by method name.
            button.methodToInvoke = "OnClickButton";
        }
    }

    //--------------------------------------
    //		OnClickButton()
    //--------------------------------------
    public void OnClickButton()
    {
        // Does nothing when SetData received no callback.
        if (callback != null)
            callback(index, friendData);
    }
}
