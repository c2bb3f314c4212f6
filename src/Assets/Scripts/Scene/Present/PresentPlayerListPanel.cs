/*
 * One row of the present player list. SetData fills the labels and spawns one star per rarity
 * level. It then either shows why the footballer cannot be sent, or adds an info button whose
 * click reports the row's index and footballer through the stored callback. Bench and reserve
 * checks read the current team from GameStateManager.
 */
using System;
using UnityEngine;

public class PresentPlayerListPanel : MonoBehaviour
{
	/// <summary>
	/// _result is 1 when the info button raises it.
	/// </summary>
	public delegate void Callback(int _index, OwnedFootballerData _data, int _result);

	//! 名前ラベル
	public Label nameLabel;
	//! ラベルラベル
	public Label lebelLabel;
	//! 強ラベル
	public Label powerLabel;
	//! 贈れるラベル
	public Label signUpLabel;
	//! 年度ラベル
	public Label yearLabel;
	//! ポジションアイコン
	public GameObject positionIcon;	
	//! 星オブジェクト
	public GameObject starPrefab;
	//! 情報ボタン
	public LabelButton infoButtonPrefab;
	
	private LabelButton infoButtonObj;
	
	private int index;
	private OwnedFootballerData data;
	
	private Callback callback;
	
	public Transform infoPos;
	
	private void Awake()
	{

	}
	private void Start()
	{
	}
	private void Update()
	{
	}
	
	/// <summary>
	/// True when the id is the goalkeeper or appears among the field players; fieldPlayers is not
	/// null-checked, unlike the bench and reserve arrays below.
	/// </summary>
	private bool IsStartingMember( long _id )
	{
		TeamData team = GameStateManager.TeamData.Value;
		if( team.goalKeeper == _id )
		{
			return true;
		}
		
		//フィールド
		if( Array.IndexOf(team.fieldPlayers, _id) >= 0 )
		{
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// A null bench array counts as not on the bench.
	/// </summary>
	private bool IsSubMember( long _id )
	{
		TeamData team = GameStateManager.TeamData.Value;
		if( team.subPlayers != null )
		{
			if( Array.IndexOf(team.subPlayers, _id) >= 0 )
			{
				return true;
			}
		}
		
		return false;
	}
	
	private bool IsReserveMember( long _id )
	{
		TeamData team = GameStateManager.TeamData.Value;
		if( team.reserves != null )
		{
			if( Array.IndexOf(team.reserves, _id) >= 0 )
			{
				return true;
			}		
		}
		
		return false;
	}
	

	//! データ設定
	public void SetData( int _index, OwnedFootballerData _data, Callback _callback )
	{
		if(_data!=null)
		{
			index = _index;
			data = _data;
			
			nameLabel.Text = data.commonData.name;			
			yearLabel.Text = data.commonData.playing_year;
			
			lebelLabel.Text = "Lv." + data.level.ToString();
			lebelLabel.UpdateView();	
			
			powerLabel.Text = "" + _data.GetTotal();
			
			//レア度生成
			RarityData raritydata = RarityDataManager.Get( data.commonData.rarity_id );
			// The number of stars is the rarity row's id.
			int count = raritydata.id;
			
			for( int i=0;i<count;i++)
			{
				GameObject obj = Instantiate( starPrefab ) as GameObject;
				obj.transform.parent = transform;
				// Stars sit 24 units apart starting 310 left of the row, so the third star (i = 2)
				// is at x offset -262.
				obj.transform.position = transform.position+new Vector3(-310+24*i,-15,-1);
				
				// Same layer as the row so the star is drawn with it.
				obj.layer = gameObject.layer;
			}
			
			positionIcon.renderer.material.mainTexture=Resources.Load(LabelAttributeExtensions.GetLabel((InBoxListItem.PositionIcon)_data.commonData.position_id)) as Texture2D;
			
			int state = _data.commonData.Present_sale_state;
			// A positive state means the footballer cannot be sent. The label shows the first
			// matching flag in this order, and if none match it keeps its prefab text.
			if( state > 0 )
			{
				if( _data.commonData.IsState(FootballerInfoType.TRADE) == true )
				{
					signUpLabel.textId = "C_PRESENT_STATE_TRADE";
				}
				else
				if( _data.commonData.IsState(FootballerInfoType.PRESENT_NG) == true )
				{
					signUpLabel.textId = "C_PRESENT_STATE_NOT_GIFT";
				}
				else
				if( _data.commonData.IsState(FootballerInfoType.INHIBITED_DEST_DOMAIN) == true )
				{
					signUpLabel.textId = "C_PRESENT_STATE_OTHER_DIVISION";
				}
				else
				if( _data.commonData.IsState(FootballerInfoType.NORMAL_STAMEN) == true )
				{
					signUpLabel.textId = "C_PRESENT_STATE_START_MEMBER";
				}
				else
				if( _data.commonData.IsState(FootballerInfoType.CUP_PLAYER) == true )
				{
					signUpLabel.textId = "C_PRESENT_STATE_CUP_MEMBER";
				}
				else
				if( _data.commonData.IsState(FootballerInfoType.NIGHT_CUP_PLAYER) == true )
				{
					signUpLabel.textId = "C_PRESENT_STATE_NIGHTCUP_MEMBER";
				}
				else
				if( _data.commonData.IsState(FootballerInfoType.LEGEND_PLAYER) == true )
				{
					signUpLabel.textId = "C_PRESENT_STATE_LEGEND_MEMBER";
				}
				else
				if( _data.commonData.IsState(FootballerInfoType.REALTIME_MATCH_PLAYER) == true )
				{
					signUpLabel.textId = "C_PRESENT_STATE_REALTIME_MATCH_MEMBER";
				}
			}
			else
			{
				// Sendable footballers get an info button whose clicks are sent to this row.
				infoButtonObj = Instantiate(infoButtonPrefab) as LabelButton;
				infoButtonObj.gameObject.transform.parent	= gameObject.transform;
				infoButtonObj.gameObject.transform.position	= infoPos.position;
				
				infoButtonObj.scriptWithMethodToInvoke = this;

				infoButtonObj.UpdateView();

				// Only bench and reserve players get their own button text; others keep the prefab
				// text.
				if( IsSubMember(_data.id) == true )
				{
					//テキストの設定
					infoButtonObj.Text = TextDataManager.Change("C_PRESENT_BUTTON_BENCH");
				}
				else
				if( IsReserveMember(_data.id) == true )
				{
					//テキストの設定
					infoButtonObj.Text = TextDataManager.Change("C_PRESENT_BUTTON_RERERVE");
				}
			}
			callback = _callback;
		}
	}

	//! 非表示
	public void Hide()
	{
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Does nothing until SetData has stored a callback.
	/// </summary>
	public void OnClickInfoButton()
	{
		if( callback != null )
		{
			callback( index, data, 1 );
		}
	}
}
