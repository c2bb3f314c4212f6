/*
 * Draws the player's status bar each frame from GameStateManager.UserData: game points, money,
 * three cost gauges, each with current and max labels and a progress bar, and three recovery
 * timers. Update does nothing outside the game or while no user data is loaded. Otherwise
 * UpdateView sends each gauge through SetCostValue and each timer through SetHealValue. The bar
 * also highlights the icon for the player's domain and handles its buttons, which are ignored
 * while IsButtonEnabled is false. Instance refers to the live component between Awake and
 * OnDestroy.
 */
using Network;
using UnityEngine;

public class GameStatusBar : MonoBehaviour
{
    //------------------------------------------------------------
    public static	GameStatusBar		Instance{ get; private set; }

    public Label			gamePointValue;
	public Label			moneyValue;
	public Label			costTrainingValue;
	public Label			costTrainingMaxValue;
	public Label			costMatchValue;
	public Label			costMatchMaxValue;
	public Label			costLegendMissionValue;
	public Label			costLegendMissionMaxValue;
	public Label			healTrainingValue;
	public Label			healMatchValue;
	public Label			healLegendMissionValue;
	public GameObject		posProgressMatch;
	public GameObject		posProgressTraining;
	public GameObject		posProgressLegend;
	public PackedSprite		progressMatch;
	public PackedSprite		progressTraining;
	public PackedSprite		progressLegend;
	/// <summary>
	/// Each icon is matched by its GameObject name against the domain's image_id in SetDomainIcon.
	/// </summary>
	public PackedSprite		[]domainIconList;
	/// <summary>
	/// healYetColor is used while recovery time remains; healFixColor is used once it reaches zero
	/// or below.
	/// </summary>
	public Color			healYetColor;
	public Color			healFixColor;
	public Label			legendHealTitle;
	public Label			matchHealTitle;
	public Label			trainingHealTitle;

	//--------------------------------------------------------------

	public bool		IsButtonEnabled{ get; set; }

	//--------------------------------------------------------------

	public void Awake()
	{
        // The component that wakes last becomes Instance, and OnDestroy sets it to null regardless
        // of which component it then refers to.
        Instance = this;

		// Buttons start enabled; setting IsButtonEnabled false makes every button handler below
		// return at once.
		IsButtonEnabled = true;
	}

	//--------------------------------------------------------------

	private void Start()
	{

    }

	//--------------------------------------------------------------

	public void OnDestroy()
	{
        Instance = null;
	}

    //--------------------------------------------------------------
    public void Update()
	{
		if( GameStateManager.IsInGame == false )
		{
			return;
		}

		UpdateView();
	}

	//--------------------------------------------------------------

	public void UpdateView()
	{
		UserData		userData = GameStateManager.UserData.Value;

		// Until user data is loaded nothing is redrawn, and the labels keep their previous text.
		if( userData == null )
		{
			return;
		}

		{
			string		strGamePoint = userData.game_point.ToString();
			gamePointValue.Text = strGamePoint;
		}

		{
			string		strXp = userData.money.ToString();
			moneyValue.Text = strXp;
		}

		// Each of these calls reads UserData again and returns early on null.
		SetTrainingCostValue( costTrainingValue, costTrainingMaxValue, progressTraining, posProgressTraining );
		SetMatchCostValue( costMatchValue, costMatchMaxValue, progressMatch, posProgressMatch );
		SetTrainingHealValue( healTrainingValue );
		SetMatchHealValue( healMatchValue );

		SetLegendMissionCostValue( costLegendMissionValue, costLegendMissionMaxValue, progressLegend, posProgressLegend );
		SetLegendMissionhHealValue( healLegendMissionValue );
    }

	//--------------------------------------------------------------

	public void SetTrainingCostValue( Label label, Label labelmax, PackedSprite progress, GameObject pos )
	{
		UserData		userData = GameStateManager.UserData.Value;

		if( userData == null )
		{
			return;
		}

		SetCostValue( label, labelmax, progress, pos, userData.training_point, userData.max_training_point );
    }

	//--------------------------------------------------------------

	private void SetMatchCostValue( Label label, Label labelmax, PackedSprite progress, GameObject pos )
	{
		UserData		userData = GameStateManager.UserData.Value;

		if( userData == null )
		{
			return;
		}

		SetCostValue( label, labelmax, progress, pos, userData.match_point, userData.max_match_point );
    }

	//--------------------------------------------------------------

	private void SetLegendMissionCostValue( Label label, Label labelmax, PackedSprite progress, GameObject pos )
	{
		UserData		userData = GameStateManager.UserData.Value;

		if( userData == null )
		{
			return;
		}

		SetCostValue( label, labelmax, progress, pos, userData.legend_point, userData.max_legend_point );
    }

	//--------------------------------------------------------------

	private void SetCostValue( Label label, Label labelmax, PackedSprite progress, GameObject pos, int now, int max )
	{
		// d2 pads to two digits: now 5 and max 30 give "05/" and "30"; values of 100 or more print
		// all their digits.
		string		time_str = string.Format( "{0:d2}/", now );
		string		time_str_max = string.Format( "{0:d2}", max );
		label.Text = time_str;
		labelmax.Text = time_str_max;


		float per;
		// Fill ratio: now 5 with max 30 gives about 0.167. A now above max gives more than 1, and
		// a max of 0 gives a non-finite float instead of an exception.
		per = (float)now / (float)max;
		
		//  progress 移動させて
		Vector3 vec3;
		
		vec3 = progress.gameObject.transform.localScale;
		// Only the x scale changes, so the bar shrinks horizontally around its own position.
		vec3.x = per;
		progress.gameObject.transform.localScale = vec3;
		
		float	width;
		float	step;
		Vector3	pos_b;
		
		width = progress.width;
		step = width * per;
		
		pos_b = progress.transform.localPosition;
		// Moves the shrunk bar left by half the missing width, so a sprite centered on its
		// position keeps the left edge of a full bar centered on pos. With width 120 and ratio
		// 0.25, step is 30 and x = pos.x - 45.
		pos_b.x = pos.transform.localPosition.x - ( ( width - step ) / 2.0f );
		progress.transform.localPosition = pos_b;
    }
	
	//--------------------------------------------------------------

	public void SetTrainingHealValue( Label label )
	{
		UserData		userData = GameStateManager.UserData.Value;

		if( userData == null )
		{
			return;
		}

		SetHealValue(  label, userData.seconds_to_recover_training_point );
    }

	//--------------------------------------------------------------

	private void SetMatchHealValue( Label label )
	{
		UserData		userData = GameStateManager.UserData.Value;

		if( userData == null )
		{
			return;
		}

		SetHealValue( label, userData.seconds_to_recover_match_point );
    }

	//--------------------------------------------------------------

	private void SetLegendMissionhHealValue( Label label )
	{
		UserData		userData = GameStateManager.UserData.Value;
		
		if( userData == null )
		{
			return;
		}
		
		SetHealValue( label, userData.seconds_to_recover_legend_point );
	}

	//--------------------------------------------------------------

	private void SetHealValue( Label label, int sec )
	{
		// Keeps the original total, because sec is cut down to its remainder below.
		int			sec_prev = sec;
		
		// Splits the total seconds: 3725 gives first = 62, then third = 1, first = 2, sec = 5. The
		// format receives {0} = 1, {1} = 2, {2} = 5.
		int first = sec / 60;
		int third = first / 60;
		first %= 60;
		sec %= 60;
		
		string		time_str = string.Format( TextDataManager.Change( "C_STATUSBAR_LABEL_HEAL_COST_VALUE" ) , third , first, sec );
		label.text = time_str;

		// Any remaining time gets healYetColor; zero or negative gets healFixColor.
		if( sec_prev > 0 )
		{			
			label.textColor = healYetColor;			
		}
		else
		{
			label.textColor = healFixColor;
		}
		label.UpdateView();
    }

	//--------------------------------------------------------------
	
	public void SetDomainIcon()
	{
		// image_id stays empty when there is no user data or no domain entry, so no icon name
		// matches.
		string			image_id = string.Empty;
		UserData		userData = GameStateManager.UserData.Value;

		if( userData != null )
		{
			DomainData	domainData;

			domainData = DomainDataManager.Get( userData.domain_id );
			if( domainData != null )
			{
				image_id = domainData.image_id;
			}
		}

		if( domainIconList != null )
		{
			for( int i = 0 ; i < domainIconList.Length ; i ++ )
			{
				bool	isDsp = image_id.Equals( domainIconList[ i ].name );

				Vector3	pos = domainIconList[ i ].transform.localPosition;
				// The matching icon goes to z -1 at scale 1. Every other icon stays active but
				// moves to z 1 and is scaled by 1 / its width and 1 / its height.
				pos.z = isDsp ? -1 : 1;
				domainIconList[ i ].transform.localPosition = pos;

				Vector3	scl = domainIconList[ i ].transform.localScale;
				scl.x = isDsp ? 1 : 1 / domainIconList[ i ].width;
				scl.y = isDsp ? 1 : 1 / domainIconList[ i ].height;
				domainIconList[ i ].transform.localScale = scl;
			}
		}
	}

	//--------------------------------------------------------------

	public void OnButtonClickMoneyAdd()
	{
		if( IsButtonEnabled == false )
		{
			return;
		}

		// Opens the shop scene by the menu-bar route and passes the shop's delivery flag constant.
		GameStateManager.GotoSceneFromMenuBar( GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_BFB_POINTS );
	}
	
	//--------------------------------------------------------------

	public void OnButtonClickDescriptionMoney()
	{
	}
	
	//--------------------------------------------------------------
	
	public void OnButtonClickDescriptionGamePoint()
	{
	}
	
	//--------------------------------------------------------------
	
	public void OnButtonClickDescriptionTraining()
	{
		if( IsButtonEnabled == false )
		{
			return;
		}

		// Shows an information dialog with a single OK button and the text looked up by key.
		DialogManager.Instance.CallAppliDialog( TextDataManager.Change("C_STATUSBAR_MESSAGE_DESCRIPTION_TRAINING_COST"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null );
	}
	
	//--------------------------------------------------------------
	
	public void OnButtonClickDescriptionMatch()
	{
		if( IsButtonEnabled == false )
		{
			return;
		}

		DialogManager.Instance.CallAppliDialog( TextDataManager.Change("C_STATUSBAR_MESSAGE_DESCRIPTION_MATCH_COST"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null );
	}

	//--------------------------------------------------------------
	
	public void OnButtonClickDescriptionLegend()
	{
		if( IsButtonEnabled == false )
		{
			return;
		}

		DialogManager.Instance.CallAppliDialog( TextDataManager.Change("C_STATUSBAR_MESSAGE_DESCRIPTION_LEGEND_COST"), SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null );
	}

	//--------------------------------------------------------------
	
	public void OnButtonClickChangeDivision()
	{
		if( IsButtonEnabled == false )
		{
			return;
		}

		GameStateManager.GotoSceneFromMenuBar( GameScene.Config, 1 );
    }
}
