/*
 * Fills a cup awards window with up to two award slots per cup, each showing either an item icon
 * or a 3D footballer avatar with name, year, rarity stars and position icon. StartChange is the
 * entry point: it looks up the cup's schedule, regulation and phase, checks whether any award is
 * marked to show, and then calls SetData with the cup number, or with 0 to tear the window down.
 * SetData picks one award, looking at cup-specific awards first and base awards second, and hands
 * each slot to SetupAward, which fills, converts or clears that slot.
 */
using UnityEngine;

public class CupAwardsWindow : MonoBehaviour
{
	public GameObject AwardsWindow;
	
	public GameObject[] image_Award;
	public GameObject[] image_Position;
	public PlayerAvatar.AvatarController[] avatar_Award;
	public GuiCameraClipController[]	clipCamera;
	public Label[] label_Name;
	public Label[] label_Year;
	public GameObject[] posStar;
	public GameObject imageStar;
	public Texture2D texStar;
	public GameObject[] AwardContents;
	
	/// <summary>
	/// Id of the last footballer whose avatar SetupAward built; it is 0 until then and is not reset
	/// when a slot later shows an item or is cleared.
	/// </summary>
	public int DisplayedAwardFootballerId
	{
		get
		{
			return mDisplayedAwardFootballerId;
		}
	}
	
	private int mDisplayedAwardFootballerId;
	
	/// <summary>
	/// When positive, replaces the default orthographic size of 60 used by each award clip camera;
	/// zero or negative keeps 60.
	/// </summary>
	public float OrthoSize = 0.0f;

	private float whiteAlpha;
	
	/// <summary>
	/// Set by the first StartChange call and cleared nowhere in this class, so every later
	/// StartChange call does nothing.
	/// </summary>
	private bool isChange;
	private int cup_number;
	
	/// <summary>
	/// Copied from the cup regulation in StartChange; a value of 1 selects schedule phase 1 and any
	/// other value selects phase 4, in both StartChange and SetData.
	/// </summary>
	private int japan_cup_flag;
	
	private float wait;
	
	private CupScheduleData scheduleData;
	private CupSchedulePhaseData phaseData;
	
	private void Awake()
	{
	}
	
	// Use this for initialization
	private void Start()
	{
	}
	
	// Update is called once per frame
	private void Update()
	{
	}

	/// <summary>
	/// A cup number of 0 destroys the window and all award contents; any other number rebuilds both
	/// slots from that cup's award data.
	/// </summary>
	public void SetData( int _cup_number )
	{
		if(_cup_number == 0)
		{
			// After this the AwardsWindow reference is null, so a later non-zero SetData call
			// would have no window to activate.
			Destroy(AwardsWindow);
			AwardsWindow = null;
			
			for(int ii=0; ii < AwardContents.Length; ii++){
				if(AwardContents[ii] != null ){
					Destroy(AwardContents[ii]);
					AwardContents[ii] = null;
				}
			}

			return;
		}
		
		// These locals are separate from the scheduleData and phaseData fields that StartChange
		// fills.
		CupScheduleData scheduleData = null;
		CupSchedulePhaseData phaseData = null;
		
		scheduleData = CupScheduleDataManager.GetDataFromCupNumber(_cup_number);
		
		if(japan_cup_flag == 1){
			// This depends on japan_cup_flag, which only StartChange sets, so StartChange has to
			// run before SetData is given a non-zero number.
			phaseData = CupSchedulePhaseDataManager.GetData(scheduleData.cup_schedule_phase_group_id, 1);
		}
		else{
			phaseData = CupSchedulePhaseDataManager.GetData(scheduleData.cup_schedule_phase_group_id, 4);
		}
		
		// Every child is deactivated first and then the whole tree is activated again, so the
		// window starts from a fully active state.
		GameStateManager.DeactivateChildren(AwardsWindow, true);
				
		AwardsWindow.SetActiveRecursively(true);
		
		if(phaseData != null)
		{
			// Bit 1 marks slot 0 as filled and bit 2 marks slot 1. The first LEFT award sets both
			// bits at once, so 3 means both slots are done.
			int setcount = 0;
			
			CupAwardData[] awards = CupAwardDataManager.GetAwards(scheduleData.id, phaseData.phase_number);
			
			if(awards != null)
			{
				for(int ii=0; ii < awards.Length; ii++)
				{
					if(setcount == 3) break;
			
					if(awards[ii].show_top == CupAwardData.SHOW_TOP.LEFT && (setcount & 1) == 0 )
					{
						// A footballer award goes to slot 0 and an item award to slot 1, and the
						// other slot is then cleared. For example, footballer_id 7 fills slot 0
						// and clears slot 1; footballer_id 0 with item 5 fills slot 1 and clears
						// slot 0.
						int cupawardindex = (awards[ii].footballer_id != 0)? 0:1;
				
						SetupAward( cupawardindex , awards[ii].item_id, awards[ii].footballer_id);
						setcount |= 3;
						
						SetupAward( cupawardindex ^ 1, 0, 0);
					}
				}
			}		
			
			// Base awards are searched only when no cup-specific award marked LEFT was found.
			if(setcount != 3)
			{
				CupBaseAwardData[] baseawards = CupBaseAwardDataManager.GetAwards(phaseData.cup_base_award_group_id, 1);
				
				if(baseawards != null)
				{
					for(int ii=0; ii < baseawards.Length; ii++)
					{
						if(setcount == 3) break;
				
						if(baseawards[ii].show_top == CupAwardData.SHOW_TOP.LEFT && (setcount & 1) == 0 )
						{
							int cupawardindex = (baseawards[ii].footballer_id != 0)? 0:1;
					
							SetupAward( cupawardindex , baseawards[ii].item_id, baseawards[ii].footballer_id);
							setcount |= 3;
							
							SetupAward( cupawardindex ^ 1, 0, 0);
						}
					}
				}
			}
			
			// Any slot still unfilled at this point is cleared through SetupAward's empty branch.
			if((setcount&1) == 0) SetupAward( 0, 0, 0);
			if((setcount&2) == 0) SetupAward( 1, 0, 0);
		}
	}

	/// <summary>
	/// A non-zero item id wins over a footballer id. With an item, the slot's avatar and camera are
	/// destroyed and the icon is shown. With a footballer, the icon is destroyed and the avatar is
	/// built. With neither, everything in the slot is destroyed.
	/// </summary>
	private void SetupAward(int _index, int _item_id, int _footballer_id)
	{
		
		if(_item_id != 0)
		{
			
			if(avatar_Award[_index] != null)
			{
				Destroy(avatar_Award[_index].gameObject);
				avatar_Award[_index] = null;
				Destroy(clipCamera[_index].gameObject);
				clipCamera[_index] = null;
			}
			
			ItemData info = ItemDataManager.Get(_item_id);
			if(info != null){
				image_Award[_index].renderer.material.mainTexture = info.LoadIcon();
			}
		}
		
		else if(_footballer_id != 0)
		{
			
			// The item icon of this slot is destroyed so that only the avatar and its clip camera
			// stay visible.
			if(image_Award[_index] != null){
				Destroy(image_Award[_index]);
				image_Award[_index] = null;
			}

				clipCamera[_index].UpdateSetting(new GuiCameraClipController.CenterPosition(46.0f, 0.0f, 599.0f));
				clipCamera[_index].setUpdateSetting(true);
			
			UserData userdata = GameStateManager.UserData.Value;
			PcFootballerData footballerData = PcFootballerDataManager.Get(_footballer_id);
			
			if(footballerData != null && userdata != null)
			{
				UniformAvatarInfomation ai ;
				Texture[] body;				
				// Goalkeepers are dressed in the user's keeper uniform and keeper body textures;
				// every other position gets the field uniform and field body textures.
				if (footballerData.position_id != FootballerPositionType.GK) 
				{
					ai = userdata.field_uniform;
					body = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else 
				{
					ai = userdata.keeper_uniform;
					body = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}
				
				avatar_Award[_index].Infomation.SetInfomation(footballerData.person);
				avatar_Award[_index].Infomation.SetInfomation(ai,body);
				avatar_Award[_index].Generate();
				avatar_Award[_index].PlayAnimation( PlayerAvatar.AnimationId.C_Select );
				
				label_Name[_index].Text = footballerData.name;
			    label_Year[_index].Text = footballerData.playing_year;

				if (clipCamera != null)
				{
					clipCamera[_index].camera.orthographicSize = 60f;
 					if(OrthoSize > 0.0f)
					{
						clipCamera[_index].camera.orthographicSize = OrthoSize;
					}
					
					clipCamera[_index].camera.clearFlags = CameraClearFlags.Depth;
				}
				
				// One star is placed for each rarity step, 24 units apart along x from the slot's
				// star anchor. For example, rarity 3 puts stars at offsets 0, 24 and 48 under the
				// anchor's parent.
				int rarity_count = footballerData.rarity_id;
				
				for(int ii=0; ii< rarity_count; ii++){
					GameObject starobj = (GameObject)Instantiate(imageStar);
					starobj.renderer.material.mainTexture = texStar;
					starobj.transform.position = posStar[_index].transform.position + new Vector3(24 * ii,0,0);
					starobj.transform.parent = posStar[_index].transform.parent;
				}
				
				string posIconPath = PlayerPositionIcon.GetIconPath2((int)footballerData.position_id);
				
				image_Position[_index].renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon(footballerData.position_id, posIconPath);
				
				
				mDisplayedAwardFootballerId = _footballer_id;
			}
		}
		else
		{
			if(avatar_Award[_index] != null)
			{
				Destroy(avatar_Award[_index].gameObject);
				avatar_Award[_index] = null;
				Destroy(clipCamera[_index].gameObject);
				clipCamera[_index] = null;
			}
			
			if(image_Award[_index] != null)
			{
				Destroy(image_Award[_index]);
				image_Award[_index] = null;
			}
			
			
			if(AwardContents[_index] != null)
			{
				Destroy(AwardContents[_index]);				
				AwardContents[_index] = null;
			}

		}
	}
	

	
	private void SetupNumber(int _number)
	{
	}
	
	/// <summary>
	/// Loads awards only while no cup is loaded (cup_number is still 0) and the given number is
	/// positive. If no award is marked to show, the window is torn down instead. A cup number of 0
	/// also tears it down.
	/// </summary>
	public void StartChange(int _cup_number, float _wait )
	{
		if(!isChange)
		{
			if(_cup_number > 0 && cup_number == 0){
				
				bool isShowAward = false;
				
				scheduleData = CupScheduleDataManager.GetDataFromCupNumber(_cup_number);
				
				if(scheduleData != null){
					
					CupRegulationData regulationData = CupRegulationDataManager.Get(scheduleData.cup_regulation_id);
					japan_cup_flag = regulationData.JapanCupFlag;
					
					if(japan_cup_flag == 1){
						phaseData = CupSchedulePhaseDataManager.GetData(scheduleData.cup_schedule_phase_group_id, 1);
					}
					else{
						phaseData = CupSchedulePhaseDataManager.GetData(scheduleData.cup_schedule_phase_group_id, 4);
					}
				}
				
				if(phaseData != null)
				{
					// Cup-specific awards are checked first; base awards are checked only if none
					// of the cup-specific ones is marked to show.
					isShowAward = CupAwardDataManager.IsShowAwards(scheduleData.id, phaseData.phase_number, 1);
					
					if(isShowAward == false)
						isShowAward = CupBaseAwardDataManager.IsShowAwards(phaseData.cup_base_award_group_id, 1);
						
				}
				
				if(isShowAward == true)
				{
					cup_number = _cup_number;
					whiteAlpha = 0.0f;
					wait = _wait;
					SetData( cup_number );
				}
				else{
					SetData(0);
				}
			}
			else if(_cup_number == 0)
			{
				SetData(_cup_number);
			}
			
			// Set whatever branch ran above, including a negative cup number or a cup already
			// loaded, so that StartChange acts only once.
			isChange = true;
		}
	}
}
