/*
 * Fills one row of a footballer list from an OwnedFootballerData and reports taps on its info and
 * sale buttons through a Callback. SetData stores the index, data and callback, fills the labels,
 * stars and position icon, and builds the buttons. The static helpers read the team in
 * GameStateManager.TeamData to tell whether a footballer is a sub or a reserve, and
 * GetSignUpTextId picks the present-state text. Reload swaps in fresh data without redrawing.
 */
using UnityEngine;
using System;

public class PlayerListPanel : MonoBehaviour {

	/// <summary>
	/// _result is 1 for the info button and 2 for the sale button.
	/// </summary>
	public delegate void Callback( int _index, OwnedFootballerData _data, int _result );

	/// <summary>
	/// Starts at -1 so the first CreateInfoButton call always builds a button.
	/// </summary>
	private int iInfoButtonType = -1;
	private int index;
	private OwnedFootballerData data;

	public Label nameLabel;
	public Label lebelLabel;
	public Label powerLabel;	
	public Label signUpLabel;
	public Label yearLabel;
	public GameObject positionIcon;
	public GameObject starPrefab;
	public LabelButton infoButtonPrefabA;
	public LabelButton infoButtonPrefabB;
	public LabelButton saleButtonPrefab;

	private LabelButton infoButtonObj;
	private LabelButton saleButtonObj;

	private Callback callback;

	public Transform infoPos;
	public Transform salePos;

	// Use this for initialization
	void Awake () {
	}
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Null data returns at once and leaves the panel as it was. With _update true the callback set
	/// earlier is kept.
	/// </summary>
	public void SetData( int _index, OwnedFootballerData _data, Callback _callback, bool _update = false )
	{
		if( _data == null )
			return;

		index = _index;
		data = _data;

		nameLabel.Text = data.commonData.name;
		nameLabel.UpdateView();
		yearLabel.Text = data.commonData.playing_year;
		yearLabel.UpdateView();
		lebelLabel.Text = "Lv." + data.level;
		lebelLabel.UpdateView();

		RarityData rarity = RarityDataManager.Get( data.commonData.rarity_id );
		// The rarity id is used as the star count, so an id of 3 places stars at x offsets -310,
		// -286 and -262.
		int count = rarity.id;
		for( int i=0; i<count; ++i )
		{
			GameObject star = Instantiate( starPrefab ) as GameObject;
			star.transform.parent = transform;
			star.transform.position = transform.position + new Vector3(-310 + i*24, -15, -1);

			// Stars take the panel's layer so they are drawn with it.
			star.layer = this.gameObject.layer;
		}
		positionIcon.renderer.material.mainTexture = Resources.Load( PlayerPositionIcon.GetIconPath( (int)_data.commonData.position_id , true ) , typeof( Texture2D ) ) as Texture2D ;

		CreateInfoButton();

		int state = _data.commonData.Present_sale_state; 
		bool ret = false;
		// A state of zero or less skips the lookup, so ret stays false and the sale button is
		// always made.
		if (state > 0)
		{
			string textId;
			int orderNo;
			ret = GetSignUpTextId(_data, out textId, out orderNo); 
			if (textId != null)
			{
				signUpLabel.textId = textId;
			}
		}

		if( !ret )
		{
			saleButtonObj = Instantiate( saleButtonPrefab ) as LabelButton;
			saleButtonObj.gameObject.transform.parent = gameObject.transform;
			saleButtonObj.gameObject.transform.position = salePos.position;
			saleButtonObj.scriptWithMethodToInvoke = this;
			saleButtonObj.UpdateView();
			// When the footballer is neither a sub nor a reserve, the prefab's own text is kept.
			if(IsSubMember( _data.id ))
			{
				saleButtonObj.Text = "ベンチ";

			}
			else if(IsReserveMember (_data.id))
			{
				saleButtonObj.Text = "リザーブ";
			}
			
		}
	
		if( !_update )
		{
			callback =  _callback;
		}
	}

	/// <summary>
	/// The checks run in a fixed order and the first matching state wins. The result is false only
	/// for PRESENT_NG. It is also true when no state matches, with textId left null.
	/// </summary>
	public static bool GetSignUpTextId(OwnedFootballerData _data, out string textId, out int orderNo)
	{
		textId = null;
		orderNo = 0;
		bool ret = true;
		if (_data.commonData.IsState(FootballerInfoType.NORMAL_STAMEN))
		{
			textId = "C_PRESENT_STATE_START_MEMBER";
			orderNo = 1;
		}
		else if (_data.commonData.IsState(FootballerInfoType.CUP_PLAYER))
		{
			textId = "C_PRESENT_STATE_CUP_MEMBER";
			orderNo = 2;
		}
		else if (_data.commonData.IsState(FootballerInfoType.NIGHT_CUP_PLAYER))
		{
			textId = "C_PRESENT_STATE_NIGHTCUP_MEMBER";
			orderNo = 3;
		}
		else if (_data.commonData.IsState(FootballerInfoType.LEGEND_PLAYER))
		{
			textId = "C_PRESENT_STATE_LEGEND_MEMBER";
			orderNo = 4;
		}
		else if (_data.commonData.IsState(FootballerInfoType.REALTIME_MATCH_PLAYER))
		{
			textId = "C_PRESENT_STATE_REALTIME_MATCH_MEMBER";
			orderNo = 5;
		}
		else if (_data.commonData.IsState(FootballerInfoType.TRADE))
		{
			textId = "C_PRESENT_STATE_TRADE";
			orderNo = 6;
		}
		else if (_data.commonData.IsState(FootballerInfoType.PRESENT_NG))
		{
			ret = false;
		}
		return ret;
	}
	public void Hide()
	{
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );
	}

	/// <summary>
	/// The entry is matched by footballer_type and footballer_id, and only the first match is
	/// taken. Labels are not redrawn here.
	/// </summary>
	public void Reload( OwnedFootballerData[] _data )
	{
		if(data != null && _data != null ) {
			for(int i=0; i<_data.Length; ++i ) {
				if( data.footballer_type == _data[i].footballer_type &&
					data.footballer_id == _data[i].footballer_id )
				{
					data = _data[i];
					break;
				}
			}
		}
	}

	public void OnClickInfoButton()
	{
		if( callback != null)
			callback( index, data, 1 );
	}

	public void OnClickSaleButton()
	{
		if( callback != null )
			callback( index, data, 2 );
	}

	/// <summary>
	/// The footballer counts as a starter when they are the goalkeeper or appear in fieldPlayers.
	/// </summary>
	private bool IsStartingMember( long _id )
	{		
		TeamData team = GameStateManager.TeamData.Value;
		if( team.goalKeeper == _id )
		{
			return true;
		}
		else
		{
			if( Array.IndexOf( team.fieldPlayers, _id ) >= 0 )
			{
				return true;
			}
		}
		return false;
	}

	public static bool IsSubMember( long _id )
	{		
		TeamData team = GameStateManager.TeamData.Value;
		// A null subPlayers array counts as not a sub.
		if( team.subPlayers != null && Array.IndexOf( team.subPlayers, _id ) >= 0 )
		{
			return true;
		}
		return false;
	}
	
	public static bool IsReserveMember( long _id )
	{			
		TeamData team = GameStateManager.TeamData.Value;
		if( team.reserves != null && Array.IndexOf( team.reserves, _id ) >= 0 )
		{
			return true;
		}
		return false;
	}

	public void CreateInfoButton()
	{
		if(data == null){
			return;
		}

		int type = 0;
		// A bonus_point above zero selects prefab B.
		if(data.bonus_point > 0){
			type = 1;
		}
		// The button is rebuilt only when its type changes, and the old one is destroyed first so
		// only one exists.
		if(type != iInfoButtonType){

			if( infoButtonObj != null){
				GameObject.Destroy( infoButtonObj.gameObject );
				infoButtonObj = null;
			}
			if( type == 0 ){
				infoButtonObj = Instantiate( infoButtonPrefabA) as LabelButton;
			}else{
				infoButtonObj = Instantiate( infoButtonPrefabB) as LabelButton;
			}
			infoButtonObj.gameObject.transform.parent = gameObject.transform;
			infoButtonObj.gameObject.transform.position = infoPos.position;
			infoButtonObj.scriptWithMethodToInvoke = this;
			infoButtonObj.UpdateView();

			iInfoButtonType = type;
		}
		// The power label is refreshed on every call, even when the button is kept.
		powerLabel.Text = ""+data.GetTotal ();
	}
}
