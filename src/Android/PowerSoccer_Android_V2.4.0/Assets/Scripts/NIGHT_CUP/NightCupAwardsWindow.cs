/*
 * Shows the awards for one night cup in two slots, left (index 0) and right (index 1). StartChange
 * checks that the cup has any award to show and arms a fade. Update then waits out the delay,
 * raises the white overlay's alpha to 1, and calls SetData. SetData opens the window and gives
 * each slot the first matching cup award, or else the first matching base award. SetupAward fills
 * a slot with an item icon, a footballer avatar with stars, or clears it. A cup number of 0
 * destroys the window instead.
 */
using UnityEngine;
using PlayerAvatar;

public class NightCupAwardsWindow : MonoBehaviour {

	public GameObject ComicWindow;
	public GameObject AwardsWindow;
	public GameObject WhiteWindow;
	public GameObject[] imgae_AwardBar;
	public GameObject[] image_Award;
	public GameObject[] image_Position;
	public AvatarController[] avatar_Award;
	public GuiCameraClipController[] clipCamera;
	public Label[] label_Name;
	public Label label_Aword;
	public GameObject[] posStar;
	public GameObject imageStar;
	public Texture2D texStar;

	/// <summary>
	/// Current alpha of the white overlay, from 0 to 1; StartChange resets it to 0.
	/// </summary>
	private float whiteAlpha;
	/// <summary>
	/// Set by the first StartChange call. It blocks every later call and lets Update run the fade.
	/// </summary>
	private bool isChange;

	private NightCupScheduleData scheduleData;
	/// <summary>
	/// Stays 0 until StartChange finds a displayable award. Update hands this value to SetData.
	/// </summary>
	private int cup_number;
	/// <summary>
	/// Seconds still to wait before the fade starts.
	/// </summary>
	private float wait;
	/// <summary>
	/// One flag per slot. While a flag is true, Update deactivates that slot's award bar every
	/// frame, so Update needs at least two elements here.
	/// </summary>
	public bool[] bImgae_NotAwardBar;

	private void Awake () {
	
	}

	private void Start () {
		
		if ( AwardsWindow != null ) {
			// Keeps the window hidden until SetData reveals it.
			GameStateManager.DeactivateChildren( AwardsWindow, false );
			AwardsWindow.SetActiveRecursively(false);
		}

	}
	
	private void Update () {
	
		if ( WhiteWindow != null ) {
			if ( isChange ) {
				float time = Time.deltaTime;

				if ( wait > 0.0f ) {
					wait -= time;
				}
				else if ( whiteAlpha < 1.0f ) { 
					
					// Alpha rises by deltaTime, so the fade from 0 to 1 takes about one second of
					// frames, and it is clamped at 1.
					whiteAlpha += time;
					if ( whiteAlpha > 1.0f ) {
						whiteAlpha = 1.0f;
					}

					Color color = WhiteWindow.renderer.material.color;
					color.a = whiteAlpha;
					WhiteWindow.renderer.material.color = color;
				
				}
				else {
					
					// SetData destroys WhiteWindow and sets it to null, so the check above stops
					// further calls. Without that, SetData would run on every frame.
					SetData( cup_number );

				}
			}
		}
		
		// Keeps the bar hidden even after SetData's recursive activation has turned it back on.
		if ( bImgae_NotAwardBar[0] == true ) {
			if ( imgae_AwardBar[0].activeSelf == true ) {
				imgae_AwardBar[0].SetActive(false);
			}
		}
		if ( bImgae_NotAwardBar[1] == true ) {
			if ( imgae_AwardBar[1].activeSelf == true ) {
				imgae_AwardBar[1].SetActive(false);
			}
		}
	}

	public void SetData( int _cup_number ) {

		// A cup number of 0 means there is nothing to show, so the window and the overlay are
		// removed.
		if ( _cup_number == 0 ) {
			Destroy( AwardsWindow );
			AwardsWindow = null;
			Destroy( WhiteWindow );
			WhiteWindow = null;
		}
		else {
			NightCupScheduleData _scheduleData = NightCupScheduleDataManager.GetData( _cup_number );

			// Reveals the whole window tree, then removes the comic and overlay objects.
			GameStateManager.DeactivateChildren( AwardsWindow, true );
			AwardsWindow.SetActiveRecursively(true);
			
			Destroy( ComicWindow );
			ComicWindow = null;
			
			Destroy( WhiteWindow );
			WhiteWindow = null;

			if ( _scheduleData != null ) {
				label_Aword.text = _scheduleData.GetAwardName( false );

				// Bit 0x1 marks the left slot as filled and 0x2 the right. Example: entries LEFT,
				// LEFT, RIGHT give set = 1, then the second LEFT is skipped, then set = 3.
				int set = 0;

				NightCupAwardData[] list = NightCupAwardDataManager.GetAwards( _scheduleData.id );
				if ( list != null ) {
					for ( int i = 0; i < list.Length; ++i ) {
						if ( list[i].show_top == NightCupAwardData.SHOW_TOP.LEFT ) {
							if ( ( set & 0x1 ) == 0 ) {
								// For a footballer, the slot's clip camera is aimed at a fixed
								// centre before setup. The left slot uses x 41 and the right slot
								// uses x 296.
								if ( list[i].footballer_id > 0 ) {
									clipCamera[0].UpdateSetting( new GuiCameraClipController.CenterPosition(  41.0f, -301.0f, 599.0f ) );
									clipCamera[0].setUpdateSetting( true );
								}
								
								SetupAward( 0, list[i].item_id, list[i].footballer_id );
								set |= 0x1;
							}
						}
						else if ( list[i].show_top == NightCupAwardData.SHOW_TOP.RIGHT ) {
							if ( ( set & 0x2 ) == 0 ) {
								if ( list[i].footballer_id > 0 ) {
									clipCamera[1].UpdateSetting( new GuiCameraClipController.CenterPosition( 296.0f, -301.0f, 599.0f ) );
									clipCamera[1].setUpdateSetting( true );
								}

								SetupAward( 1, list[i].item_id, list[i].footballer_id );
								set |= 0x2;
							}
						}
					}
				}

				//Add Base Awards
				NightCupBaseAwardData[] listBase = NightCupBaseAwardDataManager.GetAwards( _scheduleData.night_cup_base_award_group_id );
				// Base awards are checked against the same flags, so they only fill slots that no
				// cup-specific award took.
				if ( listBase != null ) {
					for ( int i = 0; i < listBase.Length; ++i ) {
						if ( listBase[i].show_top == CupAwardData.SHOW_TOP.LEFT ) {
							if ( ( set & 0x1 ) == 0 ) {
								if ( listBase[i].footballer_id > 0 ) {
									clipCamera[0].UpdateSetting( new GuiCameraClipController.CenterPosition(  41.0f, -301.0f, 599.0f ) );
									clipCamera[0].setUpdateSetting( true );
								}
								
								SetupAward( 0, listBase[i].item_id, listBase[i].footballer_id );
								set |= 0x1;
							}
						}
						else if ( listBase[i].show_top == CupAwardData.SHOW_TOP.RIGHT ) {
							if ( ( set & 0x2 ) == 0 ) {
								if ( listBase[i].footballer_id > 0 ) {
									clipCamera[1].UpdateSetting( new GuiCameraClipController.CenterPosition( 296.0f, -301.0f, 599.0f ) );
									clipCamera[1].setUpdateSetting( true );
								}

								SetupAward( 1, listBase[i].item_id, listBase[i].footballer_id );
								set |= 0x2;
							}
						}
					}
				}
				
				// Any slot still empty is cleared by passing zero ids.
				if ( ( set & 0x1 ) == 0 ) {
					SetupAward( 0, 0, 0 );
				}
				
				if ( ( set & 0x2 ) == 0 ) {
					SetupAward( 1, 0, 0 );
				}
			}
		}
	}

	/// <summary>
	/// An item id takes precedence over a footballer id. When both ids are 0, the slot's objects
	/// are destroyed. The bar flag is reset to false first, and each branch then sets it as needed.
	/// </summary>
	private void SetupAward( int _index, int _item_id, int _footballer_id ) {

		bImgae_NotAwardBar [_index]= false;

		// If an avatar exists, it is destroyed together with the slot's camera, name label and
		// position icon, so that only the icon remains.
		if ( _item_id != 0 ) {
			if ( avatar_Award[_index] != null ) {
				Destroy( avatar_Award[_index].gameObject  );
				avatar_Award[_index] = null;

				Destroy( clipCamera[_index].gameObject  );
				clipCamera[_index] = null;
				
				Destroy( label_Name[_index].gameObject  );
				label_Name[_index] = null;

				Destroy( image_Position[_index] );
				image_Position[_index] = null;
			}

			ItemData _itemData = ItemDataManager.Get( _item_id );
			if ( _itemData != null ) {
				image_Award[_index].renderer.material.mainTexture = _itemData.LoadIcon();
				if ( imgae_AwardBar[_index] != null ) {
					bImgae_NotAwardBar [_index] = true;
					imgae_AwardBar[_index].SetActive (false);
				}
			}
		}
		else if ( _footballer_id != 0 ) {
			if ( image_Award[_index] != null ) {
				Destroy( image_Award[_index] );
				image_Award[_index] = null;
			}

			UserData userData = GameStateManager.UserData.Value;
			PcFootballerData footballerData = PcFootballerDataManager.Get( _footballer_id );
			if ( footballerData != null && userData != null ) {

				UniformAvatarInfomation uniform = null;
				Texture[] body = null;
				// A goalkeeper uses the keeper uniform and goalkeeper body textures. Every other
				// position uses the field ones.
				if ( footballerData.position_id != FootballerPositionType.GK ) {
					uniform = userData.field_uniform;
					body = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else {
					uniform = userData.keeper_uniform;
					body = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}

				avatar_Award[_index].Infomation.SetInfomation( footballerData.person );
				avatar_Award[_index].Infomation.SetInfomation( uniform, body );
				avatar_Award[_index].Generate();
				avatar_Award[_index].PlayAnimation( AnimationId.C_Select, PlayMode.StopSameLayer );

				label_Name[_index].Text = footballerData.name;

				if ( clipCamera != null ) {
					clipCamera[_index].camera.orthographicSize = 60.0f;
					clipCamera[_index].camera.clearFlags = CameraClearFlags.Depth;
				}

				// One star is drawn per rarity step, spaced 19 units along x from posStar. For
				// example, rarity 3 gives offsets 0, 19 and 38. The stars are parented to the
				// window so they move with it.
				for ( int i = 0; i < footballerData.rarity_id; ++i ) {
					GameObject _star = Instantiate( imageStar ) as GameObject;
					_star.renderer.material.mainTexture = texStar;
					_star.transform.position = posStar[_index].transform.position + new Vector3( 19 * i, 0, 0 );
					_star.transform.parent = AwardsWindow.transform;
				}

				image_Position[_index].renderer.material.mainTexture = CommonFootballerData.LoadPositionIcon( footballerData.position_id );

				if ( imgae_AwardBar[_index] != null ) {
					bImgae_NotAwardBar [_index] = false;
					imgae_AwardBar[_index].SetActive (true);
				}
			}
		}
		else {
			// The empty case removes the avatar, camera, image and position icon, and keeps the
			// bar hidden.
			if ( avatar_Award[_index] != null ) {
				Destroy( avatar_Award[_index].gameObject  );
				avatar_Award[_index] = null;

				Destroy( clipCamera[_index].gameObject  );
				clipCamera[_index] = null;
			}

			if ( image_Award[_index] != null ) {
				Destroy( image_Award[_index] );
				image_Award[_index] = null;
			}
			
			if ( image_Position[_index] != null ) {
				Destroy( image_Position[_index] );
				image_Position[_index] = null;
			}
			if ( imgae_AwardBar[_index] != null ) {
				bImgae_NotAwardBar [_index] = true;
				imgae_AwardBar[_index].SetActive (false);
			}
		}
	}

	private void SetupNumber( int _number ) {


	}

	/// <summary>
	/// Only the first call has any effect. A call with a positive number arms the fade only if an
	/// award has a show_top other than NONE; otherwise the window closes at once. A negative number
	/// matches neither branch, but isChange is still set, so Update fades the overlay and then
	/// calls SetData(0).
	/// </summary>
	public void StartChange( int _cup_number, float _wait ) {

		if ( isChange == false ) {
			if ( _cup_number > 0 && cup_number == 0 ) {
				bool isExist = false;
				scheduleData = NightCupScheduleDataManager.GetData( _cup_number );

				if ( scheduleData != null ) {
					NightCupAwardData[] awardDataList = NightCupAwardDataManager.GetAwards( scheduleData.id );
					for ( int i = 0; i < awardDataList.Length; ++i ) {
						if ( awardDataList[i].show_top != NightCupAwardData.SHOW_TOP.NONE ) {
							isExist = true;
							break;
						}
					}
					
					//Search Base Awards
					if ( isExist == false ) {
						NightCupBaseAwardData[] baseAwardDataList = NightCupBaseAwardDataManager.GetAwards( scheduleData.night_cup_base_award_group_id );
						for ( int i = 0; i < baseAwardDataList.Length; ++i ) {
							if ( baseAwardDataList[i].show_top != CupAwardData.SHOW_TOP.NONE ) {
								isExist = true;
								break;
							}
						}
					}
				}

				// The fade starts only after the given wait has run out.
				if ( isExist == true ) {
					cup_number = _cup_number;
					whiteAlpha = 0.0f;
					wait = _wait;
				}
				else {
					SetData(0);
				}
			}
			else if ( _cup_number == 0 ) {
				SetData( _cup_number );
			}

			// This is set in every branch, so every later call is ignored.
			isChange = true;
		}

	}

}
