/*
 * Fills a friend card with club name, level, combined win/lose/draw record, last login text and
 * emblem. When a callback is supplied, it also adds a blue competition-invite button. It declares
 * SHORTCUT_TYPE, the row action codes that the friend panels and list generators pass around.
 * Button presses hand the card's index, the friend and that button's shortcut type to the stored
 * callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class FM_FriendView : MonoBehaviour
{
    public delegate void Callback(int _index, FriendData _data, SHORTCUT_TYPE stype);

    int index = -1;
    FriendData friendData = null;

    // 名前ラベル
    public Label nameView = null;
    // レコードラベル
    public Label recordView = null;
    // レベルラベル
    public Label levelView = null;
    // 時間ラベル
    public Label timeView = null;
    // エンブレム
    public GameObject emblemView = null;

    // 青のボタンのプレハブ
    public LabelButton buttonBlue = null;
    // 赤のボタンのプレハブ
    public LabelButton buttonRed = null;

    public GameObject invitingLavel  = null;
    public GameObject invitedLavel   = null;

    Callback callback = null;

    /// <summary>
    /// Cap applied to each record count, so 1100 wins show as 999.
    /// </summary>
    readonly int MAX_VALUE = 999;

    /// <summary>
    /// Action codes carried from a button press to the list's callback; NONE is the value for a
    /// button with no assigned action.
    /// </summary>
    public enum SHORTCUT_TYPE
    {
        NONE = 0,
        GREETING,
        FRIEND_CANCEL,
        INVITING,
        INVITING_CANCEL,
        INVITED_ACCEPT,
        INVITED_CANCEL,
        INVITED_COMPETITION,
        VISIT,
    }

    /// <summary>
    /// Types reported by OnClickButton and OnClickButton2 respectively.
    /// </summary>
    SHORTCUT_TYPE stype1 = SHORTCUT_TYPE.NONE;
    SHORTCUT_TYPE stype2 = SHORTCUT_TYPE.NONE;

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
    public void SetUserData(int _index, FriendData _data, Callback _callback)
    {
        index = _index;
        friendData = _data;

        if (friendData != null)
        {
            UserData userData = friendData.UserData;
            if (userData != null)
            {

                nameView.Text = userData.club_name;
                levelView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_LEVEL"), userData.level);
                int matchCount = 0, win = 0, lose = 0, draw = 0;

                // A friend with no match state shows a record of 0 wins, 0 losses and 0 draws.
                if (friendData.MacthState != null)
                {
                    // The state values are copied into an array and summed across every entry; for
                    // example, 5 wins in one entry and 7 in another give 12.
                    LeagueMatchState[] tempArray = new List<LeagueMatchState>(friendData.MacthState.Values).ToArray();

                    for(int i = 0; i < tempArray.Length; i++)
                    {
                        win	     += tempArray[i].win_cnt;
                        lose	 += tempArray[i].lose_cnt;
                        draw	 += tempArray[i].draw_cnt;
                    }
                }

                // Each total is capped separately before it is formatted into the record text.
                if (win > MAX_VALUE) win = MAX_VALUE;
                if (lose > MAX_VALUE) lose = MAX_VALUE;
                if (draw > MAX_VALUE) draw = MAX_VALUE;

                matchCount =  win + lose + draw;
                if (MAX_VALUE < matchCount) matchCount = MAX_VALUE;

                recordView.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIENDPANEL_RECORD"), win, lose, draw);

                timeView.Text = string.Empty;
                // LastLogin is shown as stored, without date formatting; null leaves the label
                // empty.
                if (friendData.LastLogin != null)
                {
                    timeView.Text = friendData.LastLogin;
                }

                // An emblem id of zero or below leaves the emblem texture as it was.
                if (userData.emblem_id > 0)
                {
                    EmblemData emblemandTData = EmblemDataManager.Get(userData.emblem_id);
                    emblemView.renderer.material.mainTexture = emblemandTData.LoadIcon();
                }
            }
        }

        callback = _callback;
        // No callback means no button is created.
        if (callback == null)
            return;

        //ボタン用GameObject群。
        LabelButton buttonObject1 = null;
        LabelButton buttonObject2 = null;
        GameObject buttonObject3 = null;

        string text1 = string.Empty;
        string text2 = string.Empty;


        // A new button is instantiated on each call, labelled and typed as a competition
        // invitation.
        buttonObject2 = Instantiate(buttonBlue) as LabelButton;

        text2 = TextDataManager.Change("C_FRIEND_LABEL_BUTTON_INVITED_COMPETITION");
        stype2 = SHORTCUT_TYPE.INVITED_COMPETITION;

        if (buttonObject1 != null)
        {
            Transform basePoint1 = base.transform;
            buttonObject1.transform.parent = basePoint1;
            buttonObject1.transform.localPosition = new Vector3(79, 0, -1);
            Utility.SetActiveAndLayerRecursively(buttonObject1.gameObject, base.gameObject);
            buttonObject1.Text = text1;
            buttonObject1.scriptWithMethodToInvoke = this;
            buttonObject1.methodToInvoke = "OnClickButton";
        }
        if (buttonObject2 != null)
        {
            Transform basePoint2 = base.transform;
            buttonObject2.transform.parent = basePoint2;
            // Placed right of the x=79 slot plus a 20-unit gap; for example, a button width of 120
            // puts it at x=219.
            buttonObject2.transform.localPosition = new Vector3(79 + buttonObject2.width + 20, 0, -1);
            Utility.SetActiveAndLayerRecursively(buttonObject2.gameObject, base.gameObject);
            buttonObject2.Text = text2;
            buttonObject2.scriptWithMethodToInvoke = this;
            buttonObject2.methodToInvoke = "OnClickButton2";
        }
        if (buttonObject3 != null)
        {
            buttonObject3.transform.parent = emblemView.transform;  //親ぶち込んだ方がTransform楽そうだから。
            buttonObject3.transform.localPosition = new Vector3(0, 0.6f, 1);
            Utility.SetActiveAndLayerRecursively(buttonObject3.gameObject, base.gameObject);
        }

    }

    //--------------------------------------
    //		OnClickButton()
    //--------------------------------------
    public void OnClickButton()
    {
        // Does nothing when SetUserData received no callback.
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
}
