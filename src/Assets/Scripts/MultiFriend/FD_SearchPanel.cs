/*
 * Fills one row of a friend search list. SetData writes the labels from the friend's UserData and
 * loads the emblem and domain icon. It destroys whichever of the invite and greet buttons does not
 * apply and records in stype1 which shortcut a click reports. OnClickButton passes index, data and
 * stype1 to the callback given to SetData. OnDestroy clears texture and material references on the
 * emblem and labels.
 */
using UnityEngine;

public class FD_SearchPanel : MonoBehaviour
{
	public delegate void Callback(int _index, FriendData _data, FD_FriendView.SHORTCUT_TYPE stype);
	private Callback		callback;

	public Label			labelName;
	public Label			labelLevel;
	public Label			labelLastPlay;
	public Label			labelTime;
	public Label			labelFriendNumber;
	public Label			labelGreeted;
	public LabelButton		buttonInviting;
	public LabelButton		buttonGreeting;
	public GameObject		imageEmblem;
	public DomainIcon		domainIcon;
	
	private int				index;
	private FriendData		friendData;
	/// <summary>
	/// Set to INVITING for friends in the initial state and to GREETING for others not yet greeted;
	/// it keeps its default when already greeted.
	/// </summary>
	private FD_FriendView.SHORTCUT_TYPE stype1;

	private void Awake()
	{
	}

	// Use this for initialization
	private void Start ()
	{
	}
	
	// Update is called once per frame
	private void Update ()
	{
	}

	private void OnDestroy()
	{
		if (   (imageEmblem != null) 
		    && (imageEmblem.renderer != null)) 
		{
			if (imageEmblem.renderer.material != null) 
			{
				imageEmblem.renderer.material.mainTexture = null;
			}
			imageEmblem.renderer.material = null;
		}

		labelDelete(labelName);
		labelDelete(labelLevel);
		labelDelete(labelTime);
		labelDelete(labelLastPlay);
		labelDelete(labelFriendNumber);
		labelDelete(labelGreeted);
   	}
	
	/// <summary>
	/// Skips a null label, renderer or material; otherwise clears the texture first, then the
	/// material.
	/// </summary>
	private void labelDelete( Label in_label )
	{
		if (   ( in_label != null ) 
		    && ( in_label.renderer != null )
		    && ( in_label.renderer.material != null ) ) 
		{
			if ( in_label.renderer.material.mainTexture != null )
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

		if (friendData != null)
		{
			UserData ud = friendData.UserData;
			if (ud != null)
			{ 
				labelName.Text = ud.club_name;
				labelLevel.Text = "Lv." + ud.level;

                // The last-play labels are only written when played_at is present. The date is
                // shown as year-month-day, with month and day zero-padded to two digits.
                if (!string.IsNullOrEmpty(ud.played_at))
                {
                    labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
					System.DateTime d = System.DateTime.Parse(ud.played_at);
                    string datestr = string.Format("{0}-{1:D2}-{2:D2}",
                                                     d.Year,
                                                     d.Month,
                                                     d.Day
                                                    );
                    labelTime.Text = datestr;
                }

				ClubLevelData clubLevelData = ClubLevelDataManager.Get(ud.level);
				int friendMax = clubLevelData.max_friend_cnt;
				// Sums three counts shown against the level's max_friend_cnt; for example, 5, 2
				// and 1 display as 8.
				int friendNow = ud.friend_count + ud.friend_invited_count + ud.friend_inviting_count;
                labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), friendNow, friendMax);

                // The emblem is loaded only for a positive id; otherwise the material keeps its
                // current texture.
                if (ud.emblem_id > 0) 
				{
					EmblemData emblemData = EmblemDataManager.Get(ud.emblem_id);
					imageEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
				}
				domainIcon.SetIcon(ud.domain_id);

				bool isFriendDomain = DomainAccessibilityDataManager.IsFriend(GameStateManager.DomainId, ud.domain_id);

				// In the initial state, the greet button is removed, and the invite button stays
				// only when IsFriend accepts the two domains.
				if (friendData.FriendState == FriendData.STATE.STATUS_INITIAL)
				{
					Destroy(buttonGreeting.gameObject);

					if (!isFriendDomain)
					{
						Destroy(buttonInviting.gameObject);
					}
					stype1 = FD_FriendView.SHORTCUT_TYPE.INVITING;
				}
				else
				{
					// Any other state removes the invite button. The greet button stays only if
					// the current user has not greeted this friend yet; otherwise the greeted
					// label replaces it.
					Destroy(buttonInviting.gameObject);
					if (GameStateManager.UserData.Value.IsGreeting(friendData.UserData.id) == false)
					{
						stype1 = FD_FriendView.SHORTCUT_TYPE.GREETING;
					}
					else
					{
						Destroy(buttonGreeting.gameObject);
						labelGreeted.Text = TextDataManager.Change("C_FRIEND_LABEL_GREETED");
					}
				}
			}			
		}
		// Destroy is deferred to the end of the frame, so the buttons destroyed above can still be
		// assigned here.
		buttonInviting.scriptWithMethodToInvoke = this;
		buttonGreeting.scriptWithMethodToInvoke = this;
		callback = _callback;
	}

	public void OnClickButton()
	{
		if (callback != null)
		{
			callback(index, friendData, stype1);
		}
	}
}
