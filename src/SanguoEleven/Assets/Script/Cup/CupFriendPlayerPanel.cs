/*
 * Fills one row of a cup participant list from a CupHelper. The player's name, position icon and
 * year come from the helper's own footballer record for barcode footballers, or from a lookup by
 * footballer id otherwise. The club, level, hometown ranking, rarity, total, emblem and domain
 * icon come from the helper's user. When a nonzero schedule id is given and cup results exist, the
 * furthest stage reached supplies the rank and record labels. SetData must run before the click
 * handlers, because they read the user, helper and callback it stores.
 */
using UnityEngine;

public class CupFriendPlayerPanel : MonoBehaviour
{
	/// <summary>
	/// Receives the row index, the footballer and a result code; OnClickInfoButton always passes 1.
	/// </summary>
	public delegate void Callback( int _index, OwnedFootballerData _data, int _result );

    //ランキング番号
    int index;

	public Label labelUserName;//ユーザー名
	public Label labelPlayerName;//プレイヤー名
	public Label labelPlayerYear;//誕生年
	public Label labelRecord;
	public Label labelLeagueRank;
	public Label labelRank;
	public Label labelLevel;
	public Label labelTotal;
	public Label valueTotal;
	public Label labelGreeted;
	public GameObject imgEmblem;
	public DomainIcon domainIcon;
	public GameObject imgPosition;
    public LabelButton infoButton;
	public LabelButton buttonGreeting;
    
    public CupHelper helper;
	public UserData user;
	int schedule_id = 0;
	RepresentationGameScene scene;
	Callback callback;
    
	void Awake()
	{
		// Wired in Awake so the info button already targets this panel when SetData is called.
		infoButton.scriptWithMethodToInvoke = this;
	}

	// Use this for initialization
	void Start()
	{
		if( buttonGreeting != null ) buttonGreeting.scriptWithMethodToInvoke = this;
		// Found once here; OnClickButton silently does nothing if no RepresentationGameScene
		// exists.
		scene = FindObjectOfType(typeof(RepresentationGameScene)) as RepresentationGameScene;
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetData( int _index, CupHelper _data,int _schedule_id,Callback _callback )
	{
		// A null helper leaves every label, field and button untouched.
		if( _data != null )
        {
            index = _index;

            helper = _data;
			schedule_id = _schedule_id;
			callback = _callback;
			user = helper.user;

			FootballerPositionType position = FootballerPositionType.MF;
			string name = string.Empty;
			// Barcode footballers carry their own data in the helper; every other type is looked
			// up by footballer_id.
			if( helper.footballer_type == OwnedFootballerType.Barcode )
			{
				name = helper.footballer.name;
				position = helper.footballer.position_id;
				labelPlayerYear.Text = helper.footballer.playing_year;
			}
			else
			{
				PcFootballerData data = PcFootballerDataManager.Get( helper.footballer_id );

				name = data.name;
				position = data.position_id;
				labelPlayerYear.Text = data.playing_year;
			}
			labelPlayerName.Text = name;
			labelUserName.Text = user.club_name;
			labelLevel.Text = "Level:" + user.level;


			//ドメイン勝敗表示
			if( schedule_id != 0 )
			{
				// Stage results are shown only when a nonzero schedule id was passed and the
				// helper has cup results; otherwise labelRank and labelRecord keep their previous
				// text.
				if( helper.cup_result != null )
				{
					name = string.Empty;
					HometownData hit_data = HometownDataManager.Get( user.hometown_id );
					AreaData are_data = AreaDataManager.Get( hit_data.area_id );
					BlockData blo_data = BlockDataManager.Get( are_data.block_id );
					// Stages are scanned from 3 down to 0 and the loop stops at the first nonzero
					// group number, so the furthest stage wins; e.g. group numbers {5,2,0,0} show
					// the area stage (index 1). Index 0 is the hometown, 1 the area, 2 the block
					// and 3 the final.
					for( int i = 3; i >= 0; i-- )
					{
						name = string.Empty;
						if( helper.cup_result.group_number[ i ] != 0 )
						{
							switch( i )
							{
								case 0 : name = hit_data.name;break;
								case 1 : name = are_data.name;break;
								case 2 : name = blo_data.name;break;
								case 3 : name = TextDataManager.Change( "C_CUP_NAME_PHASE_FINAL" );break;
							}

							// Win by default takes precedence over ranking; a zero ranking shows
							// the out-of-rank text.
							if( helper.cup_result.passed[ i ] == CupResultInfo.PASSED.WIN_BY_DEFAULT )
							{
								name += " " + TextDataManager.Change( "C_CUP_WIN_BY_DEFAULT" );
							}
							else if( helper.cup_result.ranking[ i ] != 0 )
							{
								name += " " + string.Format( TextDataManager.Change( "C_CUP_VALUE_RANK" ), helper.cup_result.ranking[ i ] );
							}
							else
							{
								name += " " + TextDataManager.Change( "C_CUP_VALUE_RANK_OUT" );
							}

							labelRank.Text = name;
							name = string.Empty;
							int wi = helper.cup_result.win_cnt[ i ];
							int lo = helper.cup_result.lose_cnt[ i ];
							int dr = helper.cup_result.draw_cnt[ i ];
							int st = helper.cup_result.score_diff[ i ];
							// The format receives wins, losses, draws and score difference, in
							// that order.
							name = string.Format( TextDataManager.Change( "C_FRIEND_LABEL_FRIENDPANEL_RECORD2" ), wi, lo, dr, st );
							labelRecord.Text = name;
							break;
						}
					}
				}
			}
			name = string.Empty;
			// The league rank text starts with the hometown name and a space; rank_skip 1 adds
			// only another space, a positive ranking adds the formatted rank, and anything else
			// adds the out-of-rank text.
			name = HometownDataManager.Get( user.hometown_id ).name + " ";

			//順位
				if( helper.rank_skip == 1 )
				{
					name += " ";
				}
                else if( helper.league_ranking > 0 )
				{
                    name += string.Format( TextDataManager.Change("C_CUP_VALUE_RANK"), helper.league_ranking );
				}
				else
				{
					name += TextDataManager.Change( "C_CUP_VALUE_RANK_OUT" );
				}
			labelLeagueRank.Text = name;
			labelTotal.Text = string.Format( TextDataManager.Change( "C_CUP_LABEL_FRIEND_RARYTY" ), _data.user_footballer.commonData.rarity_id );
			valueTotal.Text = helper.user_footballer.GetTotal().ToString();

			imgPosition.renderer.material.mainTexture = Resources.Load( PlayerPositionIcon.GetIconPath( (int)position, true ), typeof( Texture2D ) ) as Texture2D; // ポジション
			EmblemData emblemData = EmblemDataManager.Get( user.emblem_id );
			imgEmblem.renderer.material.mainTexture = emblemData.LoadIcon();

			if( domainIcon != null )
			{
				domainIcon.SetIcon( user.domain_id );
			}

			// The greeting button is removed whenever a non-null helper is set.
			Destroy( buttonGreeting.gameObject );
		}
	}

	public void OnClickButton()
	{
		// Opens the greeting view for this row's user.
		if( scene != null ) scene.OpenGreetingView( user.id );
	}

	public void OnClickInfoButton()
	{
        if( callback != null ) callback( index, helper.user_footballer, 1 );
	}

	/// <summary>
	/// If the current player has already greeted this row's user, the button is destroyed and
	/// cleared and the greeted text shown; otherwise the label is emptied.
	/// </summary>
	public void SetupGreetingButton()
	{
		if( buttonGreeting != null )
		{
			string greeting = string.Empty;
			if( GameStateManager.UserData.Value.IsGreeting( user.id ) )
			{
				Destroy( buttonGreeting.gameObject );
				buttonGreeting = null;
				greeting = TextDataManager.Change( "C_FRIEND_LABEL_GREETED" );
			}
			labelGreeted.Text = greeting;
		}
	}
}
