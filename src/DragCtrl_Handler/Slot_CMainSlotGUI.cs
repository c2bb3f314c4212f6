/*
 * Runs the effects of the main slot screen and shows the opponent's captain. Start clears the
 * state of the four blue effect groups, turns off input on the screen mask, picks a schedule
 * record from LegendInfo and builds the captain display from it. callRouletteStartEffect starts
 * the red, lamp and blue effects and the first blue group, then sets m_isStartFlg. From then on,
 * Update starts one more blue group every m_maxCount frames. effectCount, scaleCheck and
 * CompleteHandler react to those animations. CompleteHandlerMainFinish clears the lights, and two
 * seconds later it turns the screen mask's input back on and starts the result screen's touch
 * animation.
 */
using UnityEngine;


/// <summary>
///************************************************************* </summary>
/// <remarks>	CAnimationSpeed									</remarks>
/// <remarks>													</remarks>
///************************************************************* 
/// <remarks>	animation時間と速さ									</remarks>
///************************************************************* 

[System.Serializable]
public class CAnimationSpeed
{
	/// <summary>
	/// アニメーション開始までのディレイ
	/// </summary>
	public float m_delay;
	
	/// <summary>
	/// アニメーションの速さ
	/// </summary>
	public float m_speed;
}

///
///************************************************************* <summary>
/// <see cref="CMainSlotGUI"/> class.							</summary>
/// <remarks>													</remarks>
///************************************************************* 
/// <remarks>	メインスロット								</remarks>
///************************************************************* 
///
public class CMainSlotGUI : MonoBehaviour
{
	/// <summary>
	/// ***********************************************
	/// <remarks>ブルーエフェクト						</remarks>	
	/// ***********************************************
	/// </summary>
	public CObjectAnimation m_cBlueEffectObj;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>フレームエフェクト						</remarks>
	/// ***********************************************
	/// </summary>
	public CObjectAnimation m_cBlueFrameObj;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>青のランプ（何色に変わってもいい）		</remarks>
	/// ***********************************************
	/// </summary>
	public CObjectAnimation m_cBlueLampObj;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>緑のランプ								</remarks>
	/// ***********************************************
	/// </summary>
	public CObjectAnimation m_cGreenLampObj;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>左の赤のランプ							</remarks>
	/// ***********************************************
	/// </summary>
	public CObjectAnimation m_cRedLampLeftObj;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>右の赤のランプ							</remarks>
	/// ***********************************************
	/// </summary>
	public CObjectAnimation m_cRedLampRightObj;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>赤いエフェクト							</remarks>
	/// ***********************************************
	/// </summary>
	public CObjectAnimation m_cRedEffect1Obj;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>白い赤のエフェクト						</remarks>
	/// ***********************************************
	/// </summary>
	public CObjectAnimation m_cRedEffect1_WhiteObj;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>赤いエフェクト							</remarks>
	/// ***********************************************
	/// </summary>
	public CObjectAnimation m_cRedEffect2Obj;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>複数の青のエフェクトのグループ			</remarks>
	/// ***********************************************
	/// </summary>
	public CObjectAnimation[] m_cBlueEffectGroup;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>フェード								</remarks>
	/// ***********************************************
	/// </summary>
	public SlotFade m_fade;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>リザルト画面							</remarks>
	/// ***********************************************
	/// </summary>
	public CResultSlotGUI m_cResultSlotGUI;

	/// <summary>
	/// ***********************************************
	/// <remarks>青のエフェクトのグループの設定			</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed[] m_fBlueEffectGroup;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>青のエフェクト							</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_fBlueEffect;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>青のエフェクトのスケール				</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_fBlueEffectScale;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>青のフレーム							</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_fBlueFrame;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>赤のエフェクト							</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_fRedEffect1;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>白の赤のエフェクト						</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_fRedEffectWhite1;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>赤のエフェクト							</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_fRedEffect2;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>赤の左のランプ							</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_fRedLampLeft;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>赤の右のランプ							</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_fRedLampRight;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>緑のランプ								</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_cGreenLamp;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>青のランプ								</remarks>
	/// ***********************************************
	/// </summary>
	public CAnimationSpeed m_cBlueLamp;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>キャプテンのラベル						</remarks>
	/// ***********************************************
	/// </summary>
	public Label	m_captainLabel ;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>アバトー								</remarks>
	/// ***********************************************
	/// </summary>
	public PlayerAvatar.AvatarController avatar_Award;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>方向キャラクター						</remarks>
	/// ***********************************************
	/// </summary>
	public GameObject m_2dCaptianPrafab ;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>方向キャラクター						</remarks>
	/// ***********************************************
	/// </summary>
	private GameObject m_2dCaptianObject ;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>画面マスク								</remarks>
	/// ***********************************************
	/// </summary>
	public GameObject m_screenMask;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>青のグループの表示フラグ				</remarks>
	/// ***********************************************
	/// </summary>
	bool[] m_isblueEffectGroupOn;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>青のグループのカウンター				</remarks>
	/// ***********************************************
	/// </summary>
	int[] m_blueEffectGroupCount;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>タイミング								</remarks>
	/// ***********************************************
	/// </summary>
	sbyte m_count = 0;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>リール番号								</remarks>
	/// ***********************************************
	/// </summary>
	sbyte m_index = 0;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>最大カウンター							</remarks>
	/// ***********************************************
	/// </summary>
	public int m_maxCount = 10;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>回転が始まったかのフラグ				</remarks>
	/// ***********************************************
	/// </summary>
	bool m_isStartFlg = false;
	
	/// <summary>
	/// ***********************************************
	/// <remarks>フェードが始まったか				</remarks>
	/// ***********************************************
	/// </summary>
	bool m_isFadeStart = false;

	///
	///********************************************** 
	/// <summary>
	/// <see cref="CMainSlotGUI"/> class	
	/// 終了時に呼ばれる																							
	/// </summary>
	///********************************************** 
	///
	private void OnDestroy()
	{
		// Drops the references to the per-group arrays. Update indexes them only while
		// m_isStartFlg is true.
		m_isblueEffectGroupOn = null;
		m_blueEffectGroupCount = null;
	}
	
	
	///
	///********************************************** 
	/// <summary>
	/// <see cref="CMainSlotGUI"/> class	
	/// 初回に呼ばれる																								
	/// </summary>
	///********************************************** 
	///
	void Start ()
	{
		// Both arrays are fixed at four entries. Update, callRouletteStartEffect and scaleCheck
		// index groups 0 to 3, so m_cBlueEffectGroup and m_fBlueEffectGroup must hold at least
		// four items each.
		m_isblueEffectGroupOn = new bool[4] {false,false,false,false};
		m_blueEffectGroupCount = new int[4]{0,0,0,0};
		for(sbyte i=0; i<4; i++)
		{
			m_isblueEffectGroupOn[i] = false;
			m_blueEffectGroupCount[i] = 0;
		}
		
		// The mask takes no taps while the effects run. InvokedScreenMaskEnable turns both
		// components back on.
		m_screenMask.GetComponent<LabelButton>().enabled = false;
		m_screenMask.GetComponent<BoxCollider>().enabled = false;

		LegendInfo legend_info = GameStateManager.LegendInfo.Value;
		LegendScheduleData schedule_data = null;
	
		// 前回の試合結果の取得 
		if(legend_info.previous_legend_schedule_id != 0 && 
			legend_info.previous_legend_circle_result != null)
		{
			// The previous schedule is used only when a previous circle result has sloat_flag
			// equal to 1. The first match ends the search, and an id of 0 skips the search.
			for(int i=1;i<legend_info.previous_legend_circle_result.Count+1;i++)
			{
				if(legend_info.previous_legend_circle_result[i].sloat_flag == 1)
				{
					schedule_data = LegendScheduleDataManager.GetData(legend_info.previous_legend_schedule_id);
					break ;
				}
			}
		}
		
	    //　今回対戦するFCのセット
	    if(schedule_data == null && legend_info.legend_schedule_id != 0)
	    {
			schedule_data = LegendScheduleDataManager.GetData(legend_info.legend_schedule_id);
		}
	
		createAvator(schedule_data);
	}
	
	///
	///********************************************** 
	/// <summary>
	/// <see cref="CMainSlotGUI"/> class	
	/// フレーム事に呼ばれる														
	/// </summary>
	///********************************************** 
	///
	void Update ()
	{
		// Cycles through the four blue groups. With m_maxCount 10, callRouletteStartEffect leaves
		// m_count at 1 for group 0. Nine frames later m_count reaches 10, is reset to 0 and the
		// index moves to 1, so group 1 starts on the next frame. After group 3 the index wraps to
		// 0, whose flag is already set, so no group is started a second time.
		if(m_isStartFlg == true)
		{
			if(m_count == 0 && m_isblueEffectGroupOn[m_index] == false)
			{
				// Passes this object, the name effectCount and the group index along with the path
				// name, so the looping path can report back for its own group.
				m_cBlueEffectGroup[m_index].callITweenPathMoveTo(gameObject,"effectCount",m_index,"BlueEffectGroupPath",m_fBlueEffectGroup[m_index].m_speed,m_fBlueEffectGroup[m_index].m_delay,
				iTween.LoopType.loop,iTween.EaseType.linear);
				m_isblueEffectGroupOn[m_index] = true;
			}
			
			m_count++;
			
			if(m_count >= m_maxCount)
			{
				m_count = 0;
				m_index++;
				if(m_index >= 4)
				{
					m_index = 0;
				}
			}
		}
	}
	
	///
	///********************************************** 
	/// <summary>
	/// <see cref="CMainSlotGUI"/> class	
	/// ルーレットスタート時に呼ばれる。
	/// </summary>
	///********************************************** 
	///
	public void callRouletteStartEffect()
	{
		// Red effect 1 names CompleteHandler on this object as its completion call, which starts
		// the second red stage. The lamps fade to alpha 1, each with its own speed and delay.
		m_cRedEffect1Obj.callAlphaAndColorAnimationStart(gameObject,"CompleteHandler",EUSE_COLOR.ALPHA,m_fRedEffect1.m_speed,m_fRedEffect1.m_delay);
		m_cRedEffect2Obj.callAlphaAnimationStart(1.0f,m_fRedEffect2.m_speed,m_fRedEffect2.m_delay);
		m_cRedLampLeftObj.callAlphaAnimationStart(1.0f,m_fRedLampLeft.m_speed,m_fRedLampLeft.m_delay);
		m_cRedLampRightObj.callAlphaAnimationStart(1.0f,m_fRedLampRight.m_speed,m_fRedLampRight.m_delay);
		m_cGreenLampObj.callAlphaAnimationStart(1.0f,m_cGreenLamp.m_speed,m_cGreenLamp.m_delay);
		m_cBlueLampObj.callAlphaAnimationStart(1.0f,m_cBlueLamp.m_speed,m_cBlueLamp.m_delay);
		// The blue frame and the blue effect start with no delay, whatever the inspector delay
		// values are.
		m_cBlueFrameObj.callAlphaAndColorAnimationStart(EUSE_COLOR.ALPHA,m_fBlueFrame.m_speed,0.0f);
		m_cBlueEffectObj.callAlphaAndColorAnimationStart(EUSE_COLOR.ALPHA,m_fBlueEffect.m_speed,0.0f);
		// Scales the blue effect toward 8 with this object as the target. scaleCheck acts once the
		// x scale reaches 3.5.
		m_cBlueEffectObj.callScaleAnimationStart(gameObject,8f,m_fBlueEffectScale.m_speed,0.0f);
		
		// Sets the flag before the first group starts, so Update begins its cycle on the next
		// frame.
		m_isStartFlg = true;			//　スロットスタート
		
		// Counting from 1 here makes group 0 take the same m_maxCount frames as the later groups,
		// because the group is started in this call rather than by Update.
		m_count++;
		m_cBlueEffectGroup[m_index].callITweenPathMoveTo(gameObject,"effectCount",m_index,
			"BlueEffectGroupPath",
			m_fBlueEffectGroup[m_index].m_speed,
			m_fBlueEffectGroup[m_index].m_delay,
			iTween.LoopType.loop,
			iTween.EaseType.linear);
			
		// Marks group 0, or the current index, as running, so Update does not start its path again
		// when the index wraps.
		m_isblueEffectGroupOn[m_index] = true;
	}
	
	///
	///********************************************** 
	/// <summary>
	///	コンプリートハンドラ
	/// </summary>
	///********************************************** 
	///
	void CompleteHandler()
	{
		// Second red stage. Red effect 1 runs again toward a half grey colour with zero alpha, and
		// its white copy runs toward white. Each uses its own speed and delay.
		m_cRedEffect1Obj.callAlphaAndColorAnimationStart(new Color(0.5f,0.5f,0.5f,0.0f),EUSE_COLOR.ALPHA,
			m_fRedEffect1.m_speed,m_fRedEffect1.m_delay);
		
		m_cRedEffect1_WhiteObj.callAlphaAndColorAnimationStart(Color.white,EUSE_COLOR.ALPHA,
			m_fRedEffectWhite1.m_speed,m_fRedEffectWhite1.m_delay);
	}

    /// <summary>
    /// メイン演出終了した後に呼ばれる
    /// </summary>
    public void CompleteHandlerMainFinish()
    {
        // 布が出てくる前に光を消す
        m_cResultSlotGUI.callOnMaskActive();
        // Sets every lamp's alpha to 0, so no light stays on once the result mask is active.
        m_cBlueLampObj.resetColor(EUSE_COLOR.ALPHA, 0.0f);
        m_cGreenLampObj.resetColor(EUSE_COLOR.ALPHA, 0.0f);
        m_cRedLampLeftObj.resetColor(EUSE_COLOR.ALPHA, 0.0f);
        m_cRedLampRightObj.resetColor(EUSE_COLOR.ALPHA, 0.0f);
        // The blue effect's tween is stopped before its alpha is reset, so a running tween cannot
        // overwrite the reset.
        iTween.Stop(m_cBlueEffectObj.gameObject);
        m_cBlueEffectObj.resetColor(EUSE_COLOR.ALPHA, 0.0f);

        // フェード周りの初期化
        m_fade.materialReset();

        // Invoke finds the method by its name string, so renaming InvokedScreenMaskEnable stops
        // this call without a compile error.
        Invoke("InvokedScreenMaskEnable", 2.0f);
    }

    /// <summary>
    /// 画面マスクを有効にする
    /// </summary>
    void InvokedScreenMaskEnable()
    {
        // Turns the mask's button and collider back on, so taps on it reach the result screen from
        // this point.
        m_screenMask.GetComponent<LabelButton>().enabled = true;
        m_screenMask.GetComponent<BoxCollider>().enabled = true;
        // Starts the result screen's touch animation at the same moment the mask accepts input.
        m_cResultSlotGUI.StartTouchToAnim();
    }
	
	/// <summary>
	/// Takes a float argument but reads the blue effect's current scale instead.
	/// </summary>
	void scaleCheck(float in_value)
	{
		// m_isFadeStart is set here and never cleared in this class, so the fade and the roulette
		// stop run at most once per instance.
		if(m_cBlueEffectObj.transform.localScale.x >= 3.5f && m_isFadeStart==false)
		{	
			m_isFadeStart = true;
			m_fade.callFadeStart(gameObject);
			// Hides all four blue groups and stops their paths, so no group goes on moving under
			// the fade.
			for(sbyte i=0; i<4; i++)
			{
				m_cBlueEffectGroup[i].resetColor(EUSE_COLOR.ALPHA,0.0f);
				iTween.Stop(m_cBlueEffectGroup[i].gameObject);
			}
			
			// Searches the scene for a SkillSlotCamera. If none is found, the stop is skipped.
			SkillSlotCamera cSkillSlotCamera = GameObject.FindObjectOfType<SkillSlotCamera>();
			if(cSkillSlotCamera != null)
			{
				// Stops the roulette 0.2 seconds before the fade time runs out. For example, with
				// an m_fadeSpeed of 1.0 the roulette stops after 0.8 seconds.
				cSkillSlotCamera.Invoke("stopRoulette",m_fade.m_fadeSpeed-0.2f);
			}
		}
	}
	
	/// <summary>
	/// Each call made for a group adds one to that group's counter. On the ninth call the count has
	/// reached 8, so the path is stopped and the group is hidden. The counters are only set back to
	/// 0 in Start.
	/// </summary>
	void effectCount(int in_index)
	{
		if(m_blueEffectGroupCount[in_index] >= 8)
		{
			iTween.Stop(m_cBlueEffectGroup[in_index].gameObject);
			m_cBlueEffectGroup[in_index].resetColor(EUSE_COLOR.ALPHA,0.0f);
		}
		else
		{
			m_blueEffectGroupCount[in_index]++;
		}
	}
	
	private void createAvator(LegendScheduleData in_scheduleData)
	{
		// A null schedule leaves the label text and the captain display as they are in the scene.
		if(in_scheduleData == null)
		{
			return ;
		}
		
		// A manager_flg of 0 builds a 3D avatar of the captain footballer. Any other value uses
		// the 2D prefab with the manager's name.
		if(in_scheduleData.manager_flg == 0)
		{
			
			//	AVATOR
			PcFootballerData captain = PcFootballerDataManager.Get(in_scheduleData.captain_id);
			// A goalkeeper captain wears the keeper uniform, and every other position wears the
			// field uniform.
			UniformAvatarInfomation uniform = (captain.position_id == FootballerPositionType.GK) ? in_scheduleData.keeper_uniform : in_scheduleData.field_uniform;
		
			// The text loaded for the key C_LEGEND_SKILLSLOT_NAME is a format string, and the name
			// fills its first placeholder.
			m_captainLabel.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_SKILLSLOT_NAME"),captain.name);
			avatar_Award.Infomation.SetInfomation(captain.person);
			avatar_Award.Infomation.SetInfomation(uniform, null);
			avatar_Award.Generate();
			// The avatar is set up with person data and a uniform before Generate is called, and
			// the animation is played only after it has been generated.
			avatar_Award.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
		}
		else
		{
			// Keeps the instance in m_2dCaptianObject. Nothing shown here destroys it, apart from
			// it being parented to this object below.
			m_2dCaptianObject = Instantiate(m_2dCaptianPrafab) as GameObject;
			if(m_2dCaptianObject == null)
			{
				Debug.LogError("Create Miss 2d Captain") ;
			}
		
			m_captainLabel.Text = string.Format(LegendTextDataManager.Change("C_LEGEND_SKILLSLOT_NAME"),in_scheduleData.manager_name);
			// The parent is set before the local position and scale, so those values are taken
			// relative to this object's transform.
			m_2dCaptianObject.transform.parent = transform ;
			m_2dCaptianObject.transform.localPosition = new Vector3(-419.0f,-130.0f,-130.0f) ;
			m_2dCaptianObject.transform.localScale = new Vector3(278.0f,388.0f,1.0f) ;
			m_2dCaptianObject.layer = LayerMask.NameToLayer("GUI-Standard") ;
		}
	}
}
