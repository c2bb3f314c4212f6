/*
 * Draws one row of the friend selection list: club name, level, last play day, friend count,
 * emblem and domain icon. It also shows a select or deselect button whose state toggles when
 * clicked. SetData fills the row and decides from the current scene and both users' domains
 * whether this friend can help. Update then sets which button and number selector are visible,
 * based on currentState, and deactivates the row once it scrolls far outside the view.
 */
using UnityEngine;
using System;

public class CupFriendPanel : MonoBehaviour
{
	public enum STATE{
		SELECT			= 0,  // 選択
		NO_SELECT		= 1,  // 未選択
		NON				= 2,  // 選択不能
	};
	
	public delegate void Callback(int _index, FriendData _data, FM_FriendView.SHORTCUT_TYPE stype);
	
	private int index;
	
	public FriendData friendData;
	
	public Label labelName;
	public Label labelLevel;
	public Label labelLastPlay;
	public Label labelTime;
	public Label labelFriendNumber;
	public Label labelGreeted;
	public GameObject imageEmblem;
	public DomainIcon domainIcon;
	
	public Transform positionButton1;
	public Transform positionButton2;
	public LabelButton	button;
	public LabelButton	button2;
	
	private CupFriendPanel.Callback callback;
	
	private FM_FriendView.SHORTCUT_TYPE stype2;
	
	public STATE currentState;
	
	public GameObject numselectorButton;
	public Label numstr;
	
	public int currentNumber;
	
	/// <summary>
	/// Set only in SetData and only in the two friend-select scenes; in any other scene it keeps
	/// its earlier value, which starts as false.
	/// </summary>
	private bool isEnableHelp;

	void Awake()
	{
		// The number selector starts hidden; Update shows it only in the NO_SELECT state.
		numselectorButton.hideFlags = HideFlags.HideInInspector;
		GameStateManager.DeactivateChildren(numselectorButton, false);
		numselectorButton.SetActiveRecursively(false);
	}
	
	public void OnDestroy()
	{
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(!gameObject.activeSelf) return;
		
		// Rows without a second button skip all visibility handling.
		if ( button2 )
		{	
			// The row is expected to sit two levels below a UIScrollList: its parent is the list's
			// container, and the parent of that holds the UIScrollList component.
			GameObject prt1 = this.gameObject.transform.parent.gameObject;
			GameObject prt2 = prt1.transform.parent.gameObject;
			UIScrollList prt3 = prt2.gameObject.GetComponent<UIScrollList>();
			
			float localY	= prt3.transform.localPosition.y;
			float areaY 	= prt3.viewableArea.y;
			float parentY	= prt1.transform.localPosition.y;
			float myY		= gameObject.transform.localPosition.y;
			
			float itemHeight = GetComponent<UIListItem>().height;
			float y =  parentY + myY;
			
			// The row stays active only within two viewable heights of the list's scroll position.
			// For example, with localY 0 and areaY 100, rows whose summed y falls outside -200 to
			// 200 deactivate themselves.
			if( myY + parentY > localY + areaY*2.0f 
				|| myY + parentY < localY - areaY*2.0f )
			{
				gameObject.SetActive(false);
				return;
			}

			// Friends who cannot help, or whose friend request is still pending either way, are
			// forced into NON whatever their earlier state was.
			if( !isEnableHelp || friendData.FriendState == FriendData.STATE.STATUS_INVITED || friendData.FriendState == FriendData.STATE.STATUS_INVITING )
			{
				currentState = STATE.NON;
			}
			
			// NO_SELECT shows the number selector and the first button; SELECT shows only the
			// second button; NON hides all three.
			if( currentState == STATE.NO_SELECT )
			{
				GameStateManager.DeactivateChildren(numselectorButton.gameObject, true);
				GameStateManager.DeactivateChildren(button2.gameObject, false);
				GameStateManager.DeactivateChildren(button.gameObject, true);
				
				numselectorButton.gameObject.SetActiveRecursively(true);
				button2.gameObject.SetActiveRecursively(false);
				button.gameObject.SetActiveRecursively(true);
				
				button2.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_INVALID_BUTTON");
				button.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_INVALID_BUTTON");
			}
			else if( currentState == STATE.SELECT )
			{
				GameStateManager.DeactivateChildren(numselectorButton.gameObject, false);
				GameStateManager.DeactivateChildren(button2.gameObject, true);
				GameStateManager.DeactivateChildren(button.gameObject, false);
				
				numselectorButton.gameObject.SetActiveRecursively(false);
				button2.gameObject.SetActiveRecursively(true);
				button.gameObject.SetActiveRecursively(false);
				
				button2.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_ENABLE_BUTTON");
				button.Text = TextDataManager.Change("C_CUP_FRIEND_SELECT_ENABLE_BUTTON");
			}
			else
			{
				GameStateManager.DeactivateChildren(numselectorButton.gameObject, false);
				GameStateManager.DeactivateChildren(button2.gameObject, false);
				GameStateManager.DeactivateChildren(button.gameObject, false);
				
				numselectorButton.gameObject.SetActiveRecursively(false);
				button2.gameObject.SetActiveRecursively(false);
				button.gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Sets the data.
	/// </summary>
	/// <param name='_index'>
	/// Index.
	/// </param>
	/// <param name='_data'>
	/// Data.
	/// </param>
	public void SetData(int _index, FriendData _data, Callback _callback)
	{
		GameStateManager.DeactivateChildren(numselectorButton, false);
		numselectorButton.SetActiveRecursively(false);
		
		index = _index;
		friendData = _data;
		bool isLastAccessWithin24h = false;
		
		if(friendData != null){
			UserData userData = friendData.UserData;
			if(userData != null){
				labelName.Text = userData.club_name;
				// The level is shown with a "Lv." prefix, for example "Lv.12".
				labelLevel.Text = "Lv." + userData.level;
				labelTime.Text = string.Empty;
				if(!string.IsNullOrEmpty(userData.played_at)){
					labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
					DateTime played_at = DateTime.Parse(userData.played_at);				
					// Only the date part of the last play time is shown, as year, then zero-padded
					// month and day joined by hyphens.
					string yearMonthDay = string.Format("{0}-{1:D2}-{2:D2}", played_at.Year, played_at.Month, played_at.Day);
					labelTime.Text = yearMonthDay;
				}
				int friend_max = ClubLevelDataManager.Get(userData.level).max_friend_cnt;
				// The friend count adds accepted friends to pending requests in both directions,
				// and is shown against the maximum allowed at this user's level.
				int friend_cnt = userData.friend_count+userData.friend_invited_count+userData.friend_inviting_count;
				labelFriendNumber.Text = string.Format(TextDataManager.Change("C_FRIEND_LABEL_FRIEND_NUM"), friend_cnt, friend_max);
				// An emblem id of 0 or less leaves the emblem texture unchanged.
				if(userData.emblem_id > 0){
					EmblemData emblemData = EmblemDataManager.Get(userData.emblem_id);
					imageEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
				}
				domainIcon.SetIcon(userData.domain_id);
				
				if(GameStateManager.Scene == GameScene.RepresentationFriendSelect)
				{
					isEnableHelp = DomainAccessibilityDataManager.IsCupHelper(GameStateManager.UserData.Value.domain_id, userData.domain_id);
				}
				else if(GameStateManager.Scene == GameScene.LegendFriendSelect)
				{
					isEnableHelp = DomainAccessibilityDataManager.IsLegendHelper(GameStateManager.UserData.Value.domain_id, userData.domain_id);
				}
			}
			TimeSpan deltaLastLoginTime = GameStateManager.GetCurrentTime() - DateTime.Parse(friendData.LastLogin);
			isLastAccessWithin24h = deltaLastLoginTime.TotalHours<24.0;
		}
		
		callback = _callback;
		
		// Without a callback the buttons are not wired, and neither the label nor the notice text
		// is set.
		if(callback == null) return;

		GameObject parts = null;
		string label = string.Empty;
		string label2 = string.Empty;
		string label3 = string.Empty;
		stype2 = FM_FriendView.SHORTCUT_TYPE.INVITED_COMPETITION;
		
		
		if( button ){
			button.Text = label;
			button.scriptWithMethodToInvoke = this;
			// Both buttons call OnClickButton2; the empty text set here is replaced by Update
			// according to the state.
			button.methodToInvoke = "OnClickButton2";
		}

		if( button2 ){
			button2.Text = label2;
			button2.scriptWithMethodToInvoke = this;
			button2.methodToInvoke = "OnClickButton2";
		}


		// The notice label shows a fixed text for friends who cannot help, and is emptied for all
		// others.
		if(!isEnableHelp){
			label3 = "別ディビジョン";
		}
		
		if(parts != null){
			parts.transform.parent = this.gameObject.transform;
			parts.transform.position = this.imageEmblem.transform.position + new Vector3(0.0f,32.0f,-0.1f);
			Utility.SetActiveAndLayerRecursively(parts.gameObject, this.gameObject);
		}

		labelGreeted.Text	= label3;
		
		return;
	}
	
	/// <summary>
	/// Ignored for friends who cannot help. It flips NO_SELECT and SELECT, leaves NON as it is,
	/// then reports the click with the current stype2.
	/// </summary>
	public void OnClickButton2()
	{
		if(!isEnableHelp) return;
		
		
		if( currentState == STATE.NO_SELECT )
		{
			currentState = STATE.SELECT;
		}
		else if( currentState == STATE.SELECT )
		{
			currentState = STATE.NO_SELECT;
		}
		
		if(callback != null)
			callback(index, friendData, stype2);
	}
	
	/// <summary>
	/// Copies the selection state, the number and the number text from another panel; nothing else
	/// is copied.
	/// </summary>
	public void Clone( CupFriendPanel _cup )
	{
		this.currentState = _cup.currentState;
		this.currentNumber = _cup.currentNumber;
		this.numstr.Text = _cup.numstr.Text;
	}
}
