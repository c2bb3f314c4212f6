/*
 * Builds a horizontal strip of lobby banners from the banner table, keeping only rows whose
 * campaign or tutorial checks pass now, then lets the player swipe between them, tap the front one
 * to act on it, or wait for an auto advance counted in frames. Start builds the strip and stores
 * each banner's rest x in m_posXArray, and Update runs the timer, drag tracking and taps. iTween
 * runs every move, and its per-banner callbacks are tallied in m_callCount so each handler acts
 * once per whole-strip move. A looping cursor tracks the front banner, and
 * NavigationCreateController shows it as page icons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BannerSwaip : MonoBehaviour
{
	/// <summary>
	/// Values are cast from BannerTypesData.type, so this order fixes which table number means
	/// which type. NONE and numbers outside the list are never displayed by campainCheck and do
	/// nothing when tapped.
	/// </summary>
	public enum EBANNER_TYPE
	{
		NONE = 0,
		URL,
		SCENE,
		FIRST_CALLENGMISSION,
		SECOND_CALLENGMISSION,
		UNIFORM,
		ITEM_SALE,
		EMBLEM_SALE,
	}
	
	public GameObject m_parentBannerObj;
	public List<GameObject> m_bannerList;
	public Camera m_guiBannerCamera;
	public CursolController m_cursol;
	public BoxCollider m_ColliderObj;
	private Vector3 m_pos;
	private bool m_touchStart;
	/// <summary>
	/// Rest x of each banner, indexed like m_bannerList. Drags are offset from it, and it is
	/// rotated after each finished move.
	/// </summary>
	public float[] m_posXArray;
	public int m_arraySize;
	/// <summary>
	/// Tally of iTween callbacks across all banners. A handler does its work only once the tally
	/// reaches the banner count.
	/// </summary>
	private int m_callCount;
	private enum EITWEEN_TYPE
	{
		NONE,
		MOVE,
		END
	}
	/// <summary>
	/// MOVE while a strip move runs and END after one finishes. An auto advance can start only in
	/// NONE or END.
	/// </summary>
	private EITWEEN_TYPE eITweenType;
	public bool m_isAnimStart;
	public NavigationCreateController m_navigationController;
	/// <summary>
	/// Maps a display slot (creation order) to a banner id. touchBanner looks it up by cursor
	/// index.
	/// </summary>
	private Dictionary<int, int> m_bannerIdDictionary;

	private bool m_isCountStart = true;

	/// <summary>
	/// Counted in frames, not seconds. Update adds one per frame while m_isCountStart is set, so
	/// with TIME_MAX 100 the strip auto advances after 100 frames.
	/// </summary>
	public int m_timeCounter;
	public bool m_isRuning;
	public bool m_isSwapRun = true;
	public int TIME_MAX = 100;
	private bool m_isLoopIndex = true;
	public bool m_isPluralityBanner;
	public GameObject[] m_arrowObjArray;

	//スクリーンサイズからスケール値を取得
	private float m_screenScaleX;

	void Awake()
	{
		m_isAnimStart = false;

		if(m_bannerList == null)
		{
			m_bannerList = new List<GameObject>();
		}

		if(m_bannerIdDictionary == null)
		{
			m_bannerIdDictionary = new Dictionary<int, int>();
		}

		// Scales swipe thresholds from a 960-wide layout to screen pixels. On a 1920-wide screen
		// this is 0.5, so the 125 release threshold becomes 62.5 pixels.
		m_screenScaleX = 960f / Screen.width;
	}

	void OnDestroy()
	{
		if (m_bannerList != null)
		{
			for(int i = 0; i < m_bannerList.Count; i++)
			{
				if (m_bannerList[i] != null)
				{
					// Banner instances were created by setbannrList, so they are destroyed along
					// with this component.
					Destroy(m_bannerList[i]);
					m_bannerList[i] = null;
				}
			}
			m_bannerList.Clear();
			m_bannerList = null;
		}

		if (m_bannerIdDictionary != null)
		{
			m_bannerIdDictionary.Clear();
			m_bannerIdDictionary = null;
		}
	}

	public void setbannrList(int in_bannerCount)
	{
		// A table with zero rows stops the strip and leaves existing banners and icons as they
		// are.
		if(in_bannerCount == 0)
		{
			m_isRuning = false;
			return;
		}

		m_bannerList.Clear();
		m_bannerIdDictionary.Clear();
		m_isRuning = true;

		int createCount = 0;

		GameObject prefab = Resources.Load("Top/TP_Banner") as GameObject;
		foreach (BannerTypesData bannerData in BannerTypesDataManager.AllData)
		{
			// createCount, not the table position, becomes the slot index, so skipped rows leave
			// no gaps in slots or positions.
			if (!campainCheck(bannerData, createCount))
			{
				continue;
			}

			GameObject bannerIns = Instantiate(prefab) as GameObject;
			bannerIns.transform.parent = m_parentBannerObj.transform;
			// Slots sit 383 apart starting at x 170: slot 0 at 170, slot 1 at 553, slot 2 at 936.
			bannerIns.transform.localPosition = new Vector3(170 + 383 * createCount, -39, -435);
			bannerIns.name = "Banner" + bannerData.id;
			
			bannerIns.renderer.material.mainTexture = bannerData.LoadIcon();

			m_bannerList.Add(bannerIns);

			bannerIns = null;

			m_bannerIdDictionary.Add(
				createCount,
				bannerData.id);

			createCount++;
		}

		// Arrows are shown only when there is something to swipe to.
		if(createCount <= 1)
		{
			m_isPluralityBanner = false;
			for(sbyte i = 0; i < m_arrowObjArray.Length; i++)
			{
				m_arrowObjArray[i].SetActive(false);
			}
		}
		else
		{
			m_isPluralityBanner = true;
			for(sbyte i = 0; i < m_arrowObjArray.Length; i++)
			{
				m_arrowObjArray[i].SetActive(true);
			}
		}

		// No row passed the checks, so no cursor or icons are set up, and Update stays idle
		// because m_isRuning is false.
		if(createCount == 0)
		{
			m_isRuning = false;

			if(prefab != null)
			{
				prefab = null;
				
				// ロード済みのAssetBundle内アセットすべてUnLoadする
				AssetBundleLoader.UnLoadCurrentAssetBundle();
				
				// 不要になったアセットをUnLoadする
				Resources.UnloadUnusedAssets();
			}
			
			return;
		}

		if(m_cursol == null)
		{
			// The cursor spans slots 0 to createCount-1 and loops, starting on slot 0.
			m_cursol = new CursolController(0, createCount, m_isLoopIndex);
		}
		else
		{
			m_cursol.setData(0, createCount, m_isLoopIndex, 0);
		}

		// With three or more banners, the last one is parked at -213, one 383 step left of slot 0,
		// so a banner waits on each side of the front one. With two banners, getfMoveValue places
		// the other one during a drag instead.
		if(m_isPluralityBanner == true && createCount > 2)
		{
			m_bannerList[createCount - 1].transform.localPosition = new Vector3(-213, -39, -435);
		}

		// Icons are built only here, so their count matches the banners that passed the checks.
		m_navigationController.setCreateNavigationIcon(createCount);
		
		if(prefab != null)
		{
			prefab = null;
			
			// ロード済みのAssetBundle内アセットすべてUnLoadする
			AssetBundleLoader.UnLoadCurrentAssetBundle();
			
			// 不要になったアセットをUnLoadする
			Resources.UnloadUnusedAssets();
		}
	}

	void bannerType(BannerTypesData in_data)
	{
		switch((EBANNER_TYPE)in_data.type)
		{
		case(EBANNER_TYPE.URL):
			Application.OpenURL(in_data.url);
			break;
		case(EBANNER_TYPE.SCENE):
			// Enum.Parse throws if scene_name is not the name of a GameScene member.
			GameScene type = (GameScene)Enum.Parse(typeof(GameScene), in_data.scene_name);
			bannerChangeScene(in_data, type);
			break;
		case(EBANNER_TYPE.FIRST_CALLENGMISSION):
		case(EBANNER_TYPE.SECOND_CALLENGMISSION):
			UserData type2 = GameStateManager.UserData.Value;
			// Challenge banners act only at the FIRST_INFOMATION tutorial stage and are ignored
			// otherwise. They reach the menu bar by its clone name under GameStateManager.
			if((int)type2.tutorial2.progress == (int)UserData.TROIAL2_PROGRESS.FIRST_INFOMATION)
			{
				GameMenuBar menuBar = GameStateManager.Instance.transform.FindChild("GameMenuBar(Clone)").GetComponent<GameMenuBar>();
				menuBar.BannerStartT2Scene();
			}
			break;
		case(EBANNER_TYPE.UNIFORM):
			GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_UNIFORM);
			break;
		case(EBANNER_TYPE.ITEM_SALE):
			GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_ITEMS);
			break;
		case(EBANNER_TYPE.EMBLEM_SALE):
			GameStateManager.GotoSceneFromMenuBar(GameScene.Shop, ShopScene.DELIVERY_FLAG_BUY_EMBLEMS);
			break;
		default:
			break;
		}
	}

	void bannerChangeScene(BannerTypesData in_data, GameScene in_eGameScene)
	{
		switch(in_eGameScene)
		{
		case(GameScene.Gachapon):
			break;
		case(GameScene.Training):
			break;			
		case(GameScene.Friends):
			// Friends is the only scene that sets an extra flag. The other listed scenes change
			// scene just as the default case does.
			GameStateManager.IsJumpInvite = true;
			break;
		case(GameScene.Legend):
			break;
		default:
			break;
		}

		GameStateManager.GotoSceneFromMenuBar(in_eGameScene, null);
	}

	void Start ()
	{
		// Arrows start hidden until setbannrList decides whether there are several banners.
		for(sbyte i = 0; i < m_arrowObjArray.Length; i++)
		{
			m_arrowObjArray[i].SetActive(false);
		}

		var data = GameStateManager.UserData.Value;
		
		// Banners are built only after the tutorial is complete. Otherwise m_isRuning stays false
		// and Update does nothing.
		if(data != null && data.IsCompletedTutorial() == true)
		{
			setbannrList(BannerTypesDataManager.getLength());
		}	


		if(m_isRuning == false)
		{
			return;
		}

		// Rest positions are read after setbannrList, so they include the parked last banner at
		// -213.
		m_posXArray = new float[m_bannerList.Count];

		for(sbyte i = 0; i < m_bannerList.Count; i++)
		{
			m_posXArray[i] = m_bannerList[i].transform.localPosition.x;
		}
		m_navigationController.changeNavigationIconActive(m_cursol.Index);

	}

	public bool campainCheck(BannerTypesData in_data, int in_index)
	{
		EBANNER_TYPE eType = (EBANNER_TYPE)in_data.type;
		bool isDisplay = false;
		switch(eType)
		{
		case(EBANNER_TYPE.URL):
			isDisplay = !GameStateManager.IsPending;
			break;
		case(EBANNER_TYPE.SCENE):
			GameScene type = (GameScene)Enum.Parse(typeof(GameScene), in_data.scene_name);
			// A Legend banner needs legend missions enabled, a non-zero schedule id and a known
			// schedule, and it is shown only when the span from the end is negative.
			if(type == GameScene.Legend)
			{
				if(GameStateManager.IsEnableLegendMission() == true)
				{
					LegendInfo info = GameStateManager.LegendInfo.Value;
					if(info != null &&
					   info.legend_schedule_id != 0)
					{
						LegendScheduleData scheduleData = LegendScheduleDataManager.GetData(info.legend_schedule_id);
						
						if(scheduleData != null)
						{
							double value = scheduleData.GetTimeSpanFromEnd(GameStateManager.GetCurrentTime()).TotalSeconds;
							if(value < 0)
							{
								isDisplay = true;
							}
						}
					}
				}
			}
			else if(type == GameScene.Gachapon)
			{
				// campaign_type 0 always shows the banner. Types 3, 5 and 4 each ask a different
				// campaign check with campaign_target_id, and any other type hides it.
				if(in_data.campaign_type == 0)
				{
					isDisplay = true;
				}

				if(!isDisplay)
				{
					if(in_data.campaign_type == 3)
					{
						if(CampaginSchedulesDataManager.IsGachaWeightUp(in_data.campaign_target_id))
						{
							isDisplay = true;
						}
					}
					else if(in_data.campaign_type == 5)
					{
						if(CampaginSchedulesDataManager.IsCampaignGachaInitPrice(in_data.campaign_target_id))
						{
							isDisplay = true;
						}
					}
					else if(in_data.campaign_type == 4)
					{
						if(CampaginSchedulesDataManager.IsCampaignGachaPrice(in_data.campaign_target_id))
						{
							isDisplay = true;
						}
					}
				}
			}
			else if(type == GameScene.Friends)
			{
				isDisplay = OptionScene.IsEnableInvite();
			}
			else if(type == GameScene.Training)
			{
				// campaign_type 0 shows the banner. Otherwise it is shown only while a training
				// experience campaign matches campaign_target_id.
				if(in_data.campaign_type == 0)
				{
					isDisplay = true;
				}

				if(!isDisplay)
				{
					if(CampaginSchedulesDataManager.IsTrainingExpUp(in_data.campaign_target_id))
					{
						isDisplay = true;
					}
				}
			}
			else
			{
				// Scenes other than Legend, Gachapon, Friends and Training are shown without a
				// check.
				isDisplay = true;
			}
			break;
		case(EBANNER_TYPE.FIRST_CALLENGMISSION):
		case(EBANNER_TYPE.SECOND_CALLENGMISSION):
			UserData userInfo = GameStateManager.UserData.Value;
			// A challenge banner is shown only before the second tutorial is complete, only when a
			// TopScene exists, and only at the matching level: BEGINNER for the first banner,
			// YOUNG for the second.
			if((int)userInfo.tutorial2.progress != (int)UserData.TROIAL2_PROGRESS.COMPLETED)
			{
				TopScene topObject = FindObjectOfType(typeof(TopScene)) as TopScene;
				if(topObject != null)
				{
					Tutorial2Scene.LEVEL level = Tutorial2Scene.CheckLevel();
					switch(eType)
					{
					case(EBANNER_TYPE.FIRST_CALLENGMISSION):
						if(level == Tutorial2Scene.LEVEL.BEGINNER)
						{
							isDisplay = true;
						}
						break;
					case(EBANNER_TYPE.SECOND_CALLENGMISSION):
						if(level == Tutorial2Scene.LEVEL.YOUNG)
						{
							isDisplay = true;
						}
						break;
					default:
						break;
					}
				}
			}
			break;
		case(EBANNER_TYPE.UNIFORM):
			isDisplay = true;
			break;
		case(EBANNER_TYPE.ITEM_SALE):
			{
				// campaign_type 0 shows the banner. Otherwise a sale must be running and include
				// campaign_target_id.
				if(in_data.campaign_type == 0)
				{
					isDisplay = true;
				}
				
				if(!isDisplay && CampaginSchedulesDataManager.IsSale() == true)
				{
					if(CampaginSchedulesDataManager.IsSaleItemId(in_data.campaign_target_id) == true)
					{
						isDisplay = true;
					}
				}			
			}
			break;
		case(EBANNER_TYPE.EMBLEM_SALE):
			isDisplay = true;
			break;
		}

		// Types not handled above, including NONE, stay false.
		return isDisplay;
	}

	void Update()
	{
		if (m_isRuning == false)
		{
			return;
		}

		if(m_bannerList.Count <= 0)
		{
			return;
		}

		if(m_isCountStart == true)
		{
			m_timeCounter++;
		}


		// An auto advance needs two or more banners and no move in progress. Until both hold, the
		// counter keeps growing past TIME_MAX.
		if(m_timeCounter >= TIME_MAX &&
			m_isPluralityBanner == true)
		{
			if((eITweenType == EITWEEN_TYPE.NONE)
			  || (eITweenType == EITWEEN_TYPE.END))
			{
				//タッチによる移動が入っているかもしれない		
				m_isCountStart = false;
				// Resetting the tally before starting the tweens lets autoMoveNow and autoMoveEnd
				// count this move's callbacks from zero.
				m_timeCounter = 0;
				m_callCount = 0;
				m_isAnimStart = true;
				eITweenType = EITWEEN_TYPE.MOVE;
				for(sbyte i = 0; i < m_bannerList.Count; i++)
				{
					// Each banner moves 383 left in world x. Its update and complete callbacks go
					// to autoMoveNow and autoMoveEnd on this object.
					iTween.MoveTo(m_bannerList[i], iTween.Hash("x", m_bannerList[i].transform.position.x - 383.0f, "onupdate", "autoMoveNow", "onupdateparams", m_bannerList[i].transform.localScale.x, "onupdatetarget", gameObject, "oncomplete", "autoMoveEnd", "oncompletetarget", gameObject));
				}
				
			}
		}

		if(m_touchStart == true)
		{	
			// Reading the drag also moves the banners to follow the pointer.
			float fMoveX = getfMoveValue();

			// A swipe commits on release past 125 scaled units, or at once past 150 even while the
			// button is held. With a single banner it only ends the touch.
			if( ( Input.GetMouseButtonUp(0) == true &&
			     Math.Abs(fMoveX) >= 125.0f * m_screenScaleX ) || 
			   ( Math.Abs(fMoveX) >= 150.0f * m_screenScaleX ))
			{
				if(m_isPluralityBanner == true)
				{
					swaipStart(fMoveX);
				}
				else
				{
					m_touchStart = false;
				}	
			}
			else if(Input.GetMouseButtonUp(0) == true &&
			        Math.Abs(fMoveX) < 125.0f * m_screenScaleX &&
			        Math.Abs(fMoveX) > 10.0f)
			{
				// A release between 10 raw pixels and the scaled threshold snaps the banners back
				// to their rest x.
				if(m_isPluralityBanner == true)
				{
					swaipReset();
				}
				else
				{
					m_touchStart = false;
				}
			}
			else if(Input.GetMouseButtonUp(0) == true &&
			        Math.Abs(fMoveX) < 10.0f &&
			        Math.Abs(fMoveX) >= 0.0f)
			{
				// A release under 10 raw pixels counts as a tap on the front banner.
				touchBanner();
			}
		}
		else 
		{
			// A press is ignored while m_isAnimStart is set, so a new touch cannot start during a
			// move.
			if (Input.GetMouseButtonDown(0) == true && 
			    m_isAnimStart == false)
			{
				Vector3 mousepos = Input.mousePosition;
				
				Ray pos = m_guiBannerCamera.ScreenPointToRay(mousepos);
				RaycastHit hit;
				
				if (Physics.Raycast(pos.origin, pos.direction, out hit, Mathf.Infinity))
				{
					// Only a hit on the strip's own collider starts a touch.
					if (hit.collider == m_ColliderObj)
					{
						// Any auto move in progress is stopped and settled first, so the drag
						// starts from rest positions.
						bannerMoveNowTouchAction();
						
						m_timeCounter = 0;
						m_touchStart = true;
						m_isCountStart = false;//開始
						// The press point is the origin for the drag distance in getfMoveValue.
						m_pos = mousepos;
						eITweenType = EITWEEN_TYPE.NONE;
					}
				}
			}
		}
	}

	/// <summary>
	/// onupdate handler for swipe moves. Once the tally reaches the banner count, it clears the
	/// animation and touch flags so a new press can be taken.
	/// </summary>
	public void swaipMoveNow()
	{
		m_callCount++;
		bool  isRun = false;

		if(m_callCount >= m_bannerList.Count)
		{
			isRun = true;
		}

		if(isRun == false)
		{
			return;
		}

		m_callCount = 0;
		m_isAnimStart = false;
		m_touchStart = false;
	}


	/// <summary>
	/// onupdate handler for auto moves, and its argument is not used. The first time the tally
	/// reaches the banner count, m_isAutoCheck lets it advance the cursor and page icon only once
	/// per move.
	/// </summary>
	public void autoMoveNow(float in_value)
	{
		m_callCount++;
		bool isRun = false;
		
		if(m_callCount >= m_bannerList.Count)
		{
			isRun = true;
		}
		
		if(isRun == false)
		{
			return;
		}

		m_callCount = 0;

		if(m_isAutoCheck == false)
		{
			m_isAutoCheck = true;
			m_cursol.advanceCursol();
			m_navigationController.changeNavigationIconActive(m_cursol.Index);
		}
	}

	/// <summary>
	/// Set once the cursor has been advanced for the current auto move. autoMoveEnd clears it, and
	/// so does a touch that interrupts the move.
	/// </summary>
	bool m_isAutoCheck;
	/// <summary>
	/// oncomplete handler for swipes. After all banners report, it rotates rest positions to match
	/// the new cursor, snaps banners to them and restarts the timer.
	/// </summary>
	public void swaipMoveEnd()
	{
		m_callCount++;
		bool  isRun = false;
		
		if(m_callCount >= m_bannerList.Count)
		{
			isRun = true;
		}
		
		if(isRun == false)
		{
			return;
		}
		
		m_callCount = 0;
		m_isAnimStart = false;
		
		float[] oldbannerPosArray = new float[m_bannerList.Count];
		
		for(int i = 0; i < m_bannerList.Count; i++)
		{
			oldbannerPosArray[i] = m_posXArray[i];
			
		}
	
		// A copy of the cursor is stepped once per banner in the direction of the last move, so
		// the real cursor is left alone.
		CursolController copyCursol = m_cursol.copy();

		for(sbyte i = 0; i < m_bannerList.Count; i++)
		{

			if(m_cursol.m_eCursolMove == ECursolMove.SUB_MOVE)
			{
				copyCursol.prevCursol();
			}
			else
			{
				copyCursol.advanceCursol();
			}

			// Suppose advanceCursol steps the index up by one with wrap and keeps the old index in
			// m_prevIndex. With rest x [170, 553, -213] and the cursor at 1 after a left swipe,
			// the steps fill slot 2 from 1, then 0 from 2, then 1 from 0, giving [-213, 170, 553],
			// so banner 1 rests at 170.
			m_posXArray[copyCursol.m_index] = oldbannerPosArray[copyCursol.m_prevIndex];
		}
		
		for(int i = 0 ; i < m_bannerList.Count ; i++)
		{
			// Snapping to exact rest x removes any drift left by the tween.
			m_bannerList[i].transform.localPosition	= new Vector3(m_posXArray[i],
			                                                      m_bannerList[i].transform.localPosition.y,
			                                                      m_bannerList[i].transform.localPosition.z);
		}

		copyCursol = null;

		m_isCountStart = true;//開始
		eITweenType = EITWEEN_TYPE.END;
		m_touchStart = false;
	}

	/// <summary>
	/// oncomplete handler for auto moves. After all banners report, each slot takes the previous
	/// slot's rest x, wrapping at 0.
	/// </summary>
	public void autoMoveEnd()
	{
		m_callCount++;
		bool  isRun = false;
		
		if(m_callCount >= m_bannerList.Count)
		{
			isRun = true;
		}
		
		if(isRun == false)
		{
			return;
		}

		m_isAnimStart = false;

		int index = 0;

		// A copy is needed because slots are overwritten in place. Example: [170, 553, -213]
		// becomes [-213, 170, 553], so the next banner rests at 170.
		List<float> oldbannerPosArray = new List<float>(m_posXArray);
		for(sbyte i = 0; i < m_bannerList.Count; i++)
		{
			index = i - 1;

			if(index < 0)
			{
				index = (m_bannerList.Count - 1);
			}

			m_posXArray[i] = oldbannerPosArray[index];

			m_bannerList[i].transform.localPosition	= new Vector3(m_posXArray[i],
			                                                      m_bannerList[i].transform.localPosition.y,
			                                                      m_bannerList[i].transform.localPosition.z);
		}

		m_isAutoCheck = false;
		eITweenType = EITWEEN_TYPE.END;
		m_isCountStart = true;//開始

		m_callCount = 0;
	}

	/// <summary>
	/// Only acts when an auto move is running. It stops every tween and applies the same rotation
	/// as swaipMoveEnd, following the cursor's last move direction.
	/// </summary>
	public void bannerMoveNowTouchAction()
	{
		if(eITweenType == EITWEEN_TYPE.MOVE)
		{
			for(int i = 0; i < m_bannerList.Count; i++)
			{
				if(m_bannerList[i] != null)
				{
					iTween.Stop(m_bannerList[i]);
				}
			}

			// Clearing these lets the next auto move advance the cursor and count its callbacks
			// from zero.
			m_isAutoCheck = false;
			m_callCount = 0;

			float[] oldbannerPosArray = new float[m_bannerList.Count];
			
			for(int i = 0; i < m_bannerList.Count; i++)
			{
				oldbannerPosArray[i] = m_posXArray[i];

			}
			
			CursolController copyCursol = m_cursol.copy();

			for(sbyte i = 0; i < m_bannerList.Count; i++)
			{
				
				if(m_cursol.m_eCursolMove == ECursolMove.SUB_MOVE)
				{
					copyCursol.prevCursol();
				}
				else
				{
					copyCursol.advanceCursol();
				}
				
				m_posXArray[copyCursol.m_index] = oldbannerPosArray[copyCursol.m_prevIndex];
			}
			
			for(int i = 0 ; i < m_bannerList.Count ; i++)
			{
				m_bannerList[i].transform.localPosition	= new Vector3(m_posXArray[i],
				                                                      m_bannerList[i].transform.localPosition.y,
				                                                      m_bannerList[i].transform.localPosition.z);
			}
			

		}
	}

	/// <summary>
	/// Returns the pointer's x offset from the press point. Once it reaches 10 with several
	/// banners, each banner is drawn at its rest x plus that offset.
	/// </summary>
	public float getfMoveValue()
	{
		Vector3 pos = Input.mousePosition;
		float fMoveX = (pos.x - m_pos.x);

		if(Math.Abs(fMoveX) >= 10.0f &&
		  m_isPluralityBanner == true)
		{
			for(sbyte i = 0 ; i < m_bannerList.Count ; i++)
			{
				m_bannerList[i].transform.localPosition	= new Vector3(m_posXArray[i] + fMoveX ,
				                                                      m_bannerList[i].transform.localPosition.y,
				                                                      m_bannerList[i].transform.localPosition.z);
			}

			// With two banners, the one behind the front banner is placed 383 to the right when
			// dragging left and 383 to the left when dragging right, so a neighbour shows on the
			// side being revealed. Example: front at 170 dragged right by 50 puts it at 220 and
			// the other at -163.
			if(m_bannerList.Count == 2)
			{
				float offsetX = 383.0f;

				if(fMoveX > 0)
				{
					offsetX *= -1.0f;
				}

				m_bannerList[m_cursol.m_prevIndex].transform.localPosition = 
					new Vector3(m_bannerList[m_cursol.Index].transform.localPosition.x + offsetX,
					            m_bannerList[m_cursol.Index].transform.localPosition.y,
					            m_bannerList[m_cursol.Index].transform.localPosition.z);
			}
		}

		return fMoveX;
	}
	
	public void swaipStart(float in_fMoveX)
	{
		eITweenType = EITWEEN_TYPE.MOVE;
		
		// The step distance comes from the first banner's x scale.
		float moveDist = m_bannerList[0].transform.localScale.x;
		
		//左にいったならば値を反転
		if(in_fMoveX < 0.0f)
		{
			// The distance already dragged is subtracted. With a scale of 383 and a drag of -100,
			// the banners move a further -283; a drag of +100 gives +283.
			moveDist += in_fMoveX;
			moveDist *= -1.0f;

			m_cursol.advanceCursol();
		}
		else
		{
			moveDist -= in_fMoveX;

			m_cursol.prevCursol();
		}

		m_navigationController.changeNavigationIconActive(m_cursol.Index);
		m_isAnimStart = true;
		for(sbyte i = 0 ; i < m_bannerList.Count ; i++)
		{
			// Callbacks go to swaipMoveNow and swaipMoveEnd, and positions are local, unlike the
			// auto move.
			iTween.MoveTo(m_bannerList[i],
			              iTween.Hash("x",(m_bannerList[i].transform.localPosition.x + moveDist),
			            "onupdate", "swaipMoveNow", 
			            "onupdatetarget", gameObject,
			            "oncomplete", "swaipMoveEnd",
			            "oncompletetarget", gameObject,
			            "islocal", true));
		}


		m_touchStart = false;
	}
	
	/// <summary>
	/// Tweens every banner back to its rest x with no callbacks, then restarts the auto advance
	/// timer.
	/// </summary>
	public void swaipReset()
	{
		for(sbyte i = 0 ; i < m_bannerList.Count ; i++)
		{
			iTween.MoveTo(m_bannerList[i],
			              iTween.Hash("x" , m_posXArray[i],
						"islocal", true));
		}

		m_isCountStart = true;
		m_touchStart = false;
	}

	public void touchBanner()
	{
		// A cursor slot with no recorded banner id just ends the touch.
		if (m_bannerIdDictionary.ContainsKey(m_cursol.Index) == false)
		{
			m_touchStart = false;
			return;
		}

		// Looks up the banner by the id stored for the front slot and dispatches on its type.
		var bannerData = BannerTypesDataManager.GetBannerData(m_bannerIdDictionary[m_cursol.Index]);

		if(bannerData != null)
		{
			bannerType(bannerData);
		}

		// The timer restarts after a tap even if the tap changed scenes.
		m_isCountStart = true;
		m_touchStart = false;
	}
}
