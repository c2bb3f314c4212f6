/*
 * One footballer row showing name, year, level, total, rarity stars and a position icon, with two
 * info buttons and a red/blue button pair. Each frame after SetData, Update shows infoButton2 when
 * the footballer has bonus points and infoButton otherwise, then reapplies the red/blue pair from
 * currentType. Clicks report through the callback: 1 for info, 0 for the red/blue buttons, which
 * also flip currentType.
 */
using UnityEngine;

public class CupPlayerListPanel : MonoBehaviour
{
	/// <summary>
	/// DISPATCH shows the red button, SELECT the blue one, NON neither.
	/// </summary>
	public enum TYPE
	{
		NON,
		DISPATCH,
		SELECT,
	}
	public delegate void Callback( int _index, OwnedFootballerData _data, int _result );

	//ランキング番号
	int index;
	
	public Label nameLabel;
	public Label lebelLabel;
	public Label powerLabel;
	public Label signUpLabel;
	public Label yearLabel;
	
	public GameObject positionIcon;
	public GameObject starPrefab;
	public LabelButton infoButton;
	public LabelButton infoButton2;
	
	public OwnedFootballerData data;
	
	Callback callback;

	public Transform infoPos;
	public Transform salePos;
	public GameObject staMemIconPrefab;
	public LabelButton ButtonRed;
	public LabelButton ButtonBlue;
	public TYPE currentType = TYPE.SELECT;
	// Use this for initialization
	void Awake ()
	{
		// All four buttons must be assigned in the prefab, since each is wired here
		// unconditionally.
		infoButton.scriptWithMethodToInvoke = this;
		infoButton2.scriptWithMethodToInvoke = this;
		ButtonRed.scriptWithMethodToInvoke = this;
		ButtonBlue.scriptWithMethodToInvoke = this;
	}
	
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Nothing is toggled until SetData has stored a footballer.
		if(data != null){
			if(data.bonus_point > 0){
				GameStateManager.DeactivateChildren( infoButton2.gameObject, true );
				GameStateManager.DeactivateChildren( infoButton.gameObject, false );
				infoButton2.gameObject.SetActiveRecursively( true );
				infoButton.gameObject.SetActiveRecursively(  false );
			}else{
				GameStateManager.DeactivateChildren( infoButton2.gameObject, false );
				GameStateManager.DeactivateChildren( infoButton.gameObject, true );
				infoButton2.gameObject.SetActiveRecursively( false );
				infoButton.gameObject.SetActiveRecursively(  true );
			}
			SetUpButton();
		}
			
	}
	/// <summary>
	/// セットアップボタン
	/// </summary>
	public void SetUpButton(){
		if( currentType == TYPE.DISPATCH ){
			GameStateManager.DeactivateChildren( ButtonRed.gameObject, true );
			GameStateManager.DeactivateChildren( ButtonBlue.gameObject, false );
			ButtonRed.gameObject.SetActiveRecursively( true );
			ButtonBlue.gameObject.SetActiveRecursively( false );
		}else if( currentType == TYPE.SELECT ){
			GameStateManager.DeactivateChildren( ButtonRed.gameObject, false );
			GameStateManager.DeactivateChildren( ButtonBlue.gameObject, true );
			ButtonRed.gameObject.SetActiveRecursively( false );
			ButtonBlue.gameObject.SetActiveRecursively( true );
		}else{
			GameStateManager.DeactivateChildren( ButtonRed.gameObject, false );
			GameStateManager.DeactivateChildren( ButtonBlue.gameObject, false );
			ButtonRed.gameObject.SetActiveRecursively( false );
			ButtonBlue.gameObject.SetActiveRecursively( false );
		}
	}
	public void SetData( int _index, OwnedFootballerData _data, Callback _callback )
	{
		if( _data != null )
		{
			index = _index;
			data = _data;
			nameLabel.Text = data.commonData.name;
			yearLabel.Text = data.commonData.playing_year;
			lebelLabel.Text = "Lv." + data.level.ToString();
			lebelLabel.UpdateView();
			powerLabel.Text = "" + _data.GetTotal();

			RarityData rData = RarityDataManager.Get(data.commonData.rarity_id);
			// The star count equals the rarity record's id; each star sits 24 units right of the
			// previous one, starting at x -310, y -15, z -1 from the panel; e.g. id 3 gives x
			// -310, -286 and -262.
			for( int  i= 0, max = rData.id;i<max;i++){
				GameObject obj = Instantiate(starPrefab) as GameObject;
				obj.transform.parent = transform;
				obj.transform.position = transform.position + new Vector3(-310 + 24*i,-15,-1);
				obj.layer = gameObject.layer;
				
			}
			positionIcon.renderer.material.mainTexture = ( Resources.Load( PlayerPositionIcon.GetIconPath( (int)_data.commonData.position_id, true ), typeof( Texture2D ) ) as Texture2D ) as Texture2D;

			callback = _callback;
		}
	}

	/// <summary>
	/// Deactivates the children and then the panel itself.
	/// </summary>
	public void Hide()
	{
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );
	}

	public void OnClickInfoButton()
	{
		// Result 1 marks an info request.
		if( callback != null ) callback( index, data, 1 );
	}
	public void onClickDisPatch(){
		// Switches to SELECT, so the next Update shows the blue button; onClickSelect does the
		// reverse. Both report result 0.
		currentType = TYPE.SELECT;
		if( callback != null ) callback( index, data, 0 );
	}
	public void onClickSelect(){
		currentType = TYPE.DISPATCH;
		if( callback != null ) callback( index, data, 0 );
	}

}
