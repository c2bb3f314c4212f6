/*
 * Fills one friend row with club name, level, last-play date, friend count, emblem and domain, and
 * creates the row's action button and status icon from prefabs. The icon depends on the friend
 * state. Invited and inviting friends get matching icons. A friend whose last login is under 24
 * hours old gets a new-friend icon plus a flashing bar, which Update pulses using the scene's
 * shared flash timer. Button presses report the row index, the friend and that button's shortcut
 * type through the callback given to SetData. SetupGreetingButton later removes a greeting button
 * and shows the greeted text once the player has greeted this friend.
 */
using UnityEngine;
using System;

public class FM_FriendPanel : MonoBehaviour
{
    public delegate void Callback(int _index, FriendData _data, FM_FriendView.SHORTCUT_TYPE stype);

    int index = -1;
    FriendData friendData = null;

    public Label labelName = null;
    public Label labelLevel = null;
    public Label labelLastPlay = null;
    public Label labelTime = null;
    public Label labelFriendNumber = null;
    public GameObject prefabBarFlash = null;
    /// <summary>
    /// Flashing bar instance, created only for recent friends; Update animates it only while it
    /// exists.
    /// </summary>
    private GameObject objectBarFlash = null;
    public Label labelGreeted = null;

    public GameObject imageEmblem = null;
    public DomainIcon domainIcon = null;

    public LabelButton buttonBluePrefab = null;
    public LabelButton buttonRedPrefab = null;

    public GameObject iconInvited   = null;
    public GameObject iconInviting  = null;
    public GameObject iconNew       = null;
    public Transform  positionButton1 = null; 
    public Transform  positionButton2 = null;   

    LabelButton button = null;
    LabelButton button2 = null;

    Callback callback = null;

    /// <summary>
    /// Shortcut types reported by OnClickButton and OnClickButton2 respectively.
    /// </summary>
    FM_FriendView.SHORTCUT_TYPE stype1 = FM_FriendView.SHORTCUT_TYPE.NONE;
    FM_FriendView.SHORTCUT_TYPE stype2 = FM_FriendView.SHORTCUT_TYPE.NONE;
    FriendMatchScene scene = null;
    //--------------------------------------
    //		Awake()
    //--------------------------------------
    void Awake()
    {
        // Looked up once on wake; Update skips the flash when no FriendMatchScene was found.
        scene = FindObjectOfType(typeof(FriendMatchScene)) as FriendMatchScene;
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
        if ((objectBarFlash != null) && (scene != null))
        {
            Color color = objectBarFlash.renderer.material.color;
            // Alpha is the sine of five times the scene timer, scaled by 0.2, so it swings between
            // -0.2 and 0.2. For example, a timer of 0.314 gives a wave of 1.57 and an alpha of
            // about 0.2.
            float wave = scene.flashTimer * 5f;
            color.a = (float)Math.Sin(wave) * 0.2f;
            // The color is read, changed and written back because Color is a struct, and its alpha
            // cannot be set in place on the material.
            objectBarFlash.renderer.material.color = color;
        }
    }


    //--------------------------------------
    //		SetData()
    //--------------------------------------
    public void SetData(int _index, FriendData _data, Callback _callback)
    {
        index = _index;
        friendData = _data;

        // Stays false when there is no friend, so no new-friend icon or flash is made.
        bool isShortTime = false;
        if ((friendData != null))
        {
            UserData userData = friendData.UserData;
            if (userData != null)
            {

                labelName.Text = userData.club_name;
                labelLevel.Text = "Lv." + userData.level;

                labelTime.Text = string.Empty;
                // Without a played_at value the last-play caption keeps its old text, while the
                // time label has already been cleared just above.
                if (!string.IsNullOrEmpty(userData.played_at))
                {
                    labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY"); //"ラストログイン";

                    // DateTime.Parse throws on a string it cannot parse. The date prints as
                    // year-month-day with two-digit month and day, so month 3 and day 7 print as
                    // 03 and 07.
                    DateTime lPlayedTime = DateTime.Parse(userData.played_at);
                    string time = string.Format("{0}-{1:D2}-{2:D2}", lPlayedTime.Year, lPlayedTime.Month, lPlayedTime.Day);

                    labelTime.Text = time;
                }

                ClubLevelData clubData = ClubLevelDataManager.Get(userData.level);
                int maxFriendCount = clubData.max_friend_cnt;
                // Counts friends plus pending invitations in both directions against the level's
                // maximum; for example, 10 friends, 2 invited and 3 inviting show 15 against the
                // limit.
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
            // Measured from LastLogin rather than played_at, against the game's current time. A
            // login 23.5 hours earlier counts as recent; exactly 24 hours does not.
            System.TimeSpan span = GameStateManager.GetCurrentTime() - DateTime.Parse(friendData.LastLogin);
            isShortTime = span.TotalHours < 24.0d;
        }

        callback = _callback;
        // Without a callback the row only shows data: no buttons or icons are created.
        if (callback == null)
            return;

        GameObject buttonObject1 = null;

        string text1 = string.Empty;
        string text2 = string.Empty;
        string text3 = string.Empty;

        // 青ボタン
        button2 = Instantiate(buttonBluePrefab) as LabelButton;
        text2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_COMPETITION");
        stype2 = FM_FriendView.SHORTCUT_TYPE.INVITED_COMPETITION;

        // The initial state gets no icon, invited and inviting each get their own icon, and
        // friends get the new icon and flash only when recent.
        if (friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
        {
        }
        else if(friendData.FriendState == FriendData.STATE.STATUS_INVITED)
        {
            buttonObject1 = Instantiate(iconInvited) as GameObject;
        }
        else if (friendData.FriendState == FriendData.STATE.STATUS_INVITING)
        {
            buttonObject1 = Instantiate(iconInviting) as GameObject;
        }
        else if (friendData.FriendState == FriendData.STATE.STATUS_FRIEND)
        {
            if (isShortTime)
            {
                buttonObject1 = Instantiate (iconNew) as GameObject;
                objectBarFlash = Instantiate (prefabBarFlash) as GameObject;
                objectBarFlash.transform.parent = base.gameObject.transform;
                // Offset by -1.5 on z from the row's position, and parented to the row so it moves
                // with it.
                objectBarFlash.transform.position = base.gameObject.transform.position + new Vector3(0, 0, -1.5f);
            }
        }

        if (button != null) 
        {
            Transform basePoint1 = base.transform;
            button.transform.parent = basePoint1;
            button.transform.position = positionButton1.position;
            Utility.SetActiveAndLayerRecursively(button.gameObject, base.gameObject);
            button.Text = text1;
            button.scriptWithMethodToInvoke = this;
            button.methodToInvoke = "OnClickButton";
        }
        // Each button is parented to the row, moved to its marker transform, given the row's layer
        // and active state, and wired by method name to call back into this panel.
        if(button2 != null)
        {
            Transform basePoint2 = base.transform;
            button2.transform.parent = basePoint2;
            button2.transform.position = positionButton2.position;
            Utility.SetActiveAndLayerRecursively(button2.gameObject, base.gameObject);
            button2.Text = text2;
            button2.scriptWithMethodToInvoke = this;
            button2.methodToInvoke = "OnClickButton2";
        }
        if (buttonObject1 != null)
        {
            buttonObject1.transform.parent = base.gameObject.transform;
            // The icon sits 32 units above the emblem and 0.1 toward negative z.
            buttonObject1.transform.position = imageEmblem.transform.position + new Vector3(0, 32f, -0.1f);
            Utility.SetActiveAndLayerRecursively(buttonObject1.gameObject, base.gameObject);
        }

        // Clears the greeted label; SetupGreetingButton fills it once a greeting has been made.
        labelGreeted.Text = text3;
    }

    //--------------------------------------
    //		OnClickButton()
    //--------------------------------------
    public void OnClickButton()
    {
        // Does nothing when SetData received no callback.
        if (callback != null)
            callback(index, friendData, stype1);
    }

    //--------------------------------------
    //		OnClickButton2()
    //--------------------------------------
    public void OnClickButton2()
    {
        if (callback != null)
            callback(index, friendData, stype2);
    }

    //--------------------------------------
    //		挨拶したかどうか
    //--------------------------------------
    public void SetupGreetingButton()
    {
        // Does nothing until SetData has stored a friend.
        if (friendData != null)
        {

            string text3 = string.Empty;
            // 挨拶済みか
            if (GameStateManager.UserData.Value.IsGreeting(friendData.UserData.id))
            {
                // Whichever button carries the GREETING shortcut is destroyed and its field
                // nulled, so later calls skip it; the first button is checked before the second.
                if(stype1 == FM_FriendView.SHORTCUT_TYPE.GREETING)
                {
                    if (button != null)
                    {
                        Destroy(button.gameObject);
                        button = null;
                    }
                }
                else if ((button2 != null) && (stype2 == FM_FriendView.SHORTCUT_TYPE.GREETING))
                {
                    Destroy(button2.gameObject);
                    button2 = null;
                }
                text3 = TextDataManager.Change("C_FRIEND_LABEL_GREETED");// "挨拶を済ませました";
            }

            // Text stays empty unless this friend has been greeted, so calling this also clears a
            // stale greeted label.
            labelGreeted.Text = text3;
        }
    }
}
