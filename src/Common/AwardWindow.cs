/*
 * Shows the awards for one cup in a window with a left and a right slot, each holding either an
 * item icon or a generated footballer avatar with rarity stars. StartChange is the entry point: it
 * loads the award tables when they are empty, resolves the cup's schedule and phase, and checks
 * that some award is meant to be shown before calling setData. setData takes the left-slot award
 * from the individual awards first and the base awards second, then hands each slot to setupAward.
 * setupAward destroys the objects a slot no longer needs and nulls their array entries, so later
 * null checks and SetVisibleAvatar skip them.
 */
using UnityEngine;

public class AwardWindow : MonoBehaviour 
{
	//アイテム スター2つの右側の描画用
	public GameObject[]				image_Award;
	/// <summary>
	/// These per-slot position images are destroyed together with the avatar when a slot switches
	/// to an item.
	/// </summary>
	public GameObject[]				image_Position;

	//Avator アイテム
	public PlayerAvatar.AvatarController[]	avatar_Award;

	//カメラ位置
	public GuiCameraClipController[]		clipCamera;

	//名前ラベル
	public Label[]	label_Name;

	//称号
	public Label	label_Aword;

	//アイテム スター2つの左側の描画用
	public GameObject	award_window_leftItem;

	/// <summary>
	/// Each array holds the seven stars of one slot, and setupAward indexes 0 to 6, so each needs
	/// at least seven entries.
	/// </summary>
	public GameObject[]	posStarLeft;
	public GameObject[]	posStarRight;

	public GameObject ImageBarRight;


	//=========================================================	
	//大会番号
	int		cup_number = 0;

	//キャンペーンプロフィール
	CampaignInfoDialog	campaign;
	/// <summary>
	/// StartChange sets this from the cup regulation; a value of 1 makes the phase lookups use
	/// phase 1, and any other value makes them use phase 4.
	/// </summary>
	int					japan_cup_flag = 0; 

	//スケジュールデータ
	CupScheduleData			scheduleData = null;
	/// <summary>
	/// StartChange fills these fields, while setData declares locals with the same names and does
	/// its own lookup.
	/// </summary>
	CupSchedulePhaseData	phaseData = null;


	/// <summary>
	/// Hides both item icons, the left item object and the right bar at load, so nothing shows
	/// until setupAward turns on what a slot needs.
	/// </summary>
	void Awake()
	{
		//見えなくしておく
		if(image_Award[0] != null)
		{
			image_Award[0].SetActive(false);
		}
		if(image_Award[1] != null)
		{
			image_Award[1].SetActive(false);
		}
		if(award_window_leftItem != null)
		{
			award_window_leftItem.SetActive(false);
		}

		if(ImageBarRight.activeSelf)
		{
			ImageBarRight.SetActive(false);
		}
	}

	//=========================================================
	//情報の保持
	void Start()
	{
		campaign = FindObjectOfType(typeof(CampaignInfoDialog)) as CampaignInfoDialog;
	}

	//=========================================================
	void Update()
	{
		// While Start found no CampaignInfoDialog, this moves the first avatar's whole hierarchy
		// to the cut-scene layer every frame, so children added after an earlier pass are covered
		// too.
		if(campaign == null)
		{
			if(avatar_Award[0] != null)
			{
				ChangeTargetLayer(avatar_Award[0].transform, "(Cut Scene) Initiator");
			}
		}
	}

	//=========================================================
	public void setData(int in_cupNumber)
	{
		// Zero or negative cup numbers change nothing, so setData(0) leaves the slots as they are.
		if(in_cupNumber > 0)
		{
			CupScheduleData 		scheduleData = null;

			CupSchedulePhaseData 	phaseData = null;

			scheduleData = CupScheduleDataManager.GetDataFromCupNumber(in_cupNumber);

			if(japan_cup_flag == 1)
			{
				phaseData = CupSchedulePhaseDataManager.GetData(scheduleData.cup_schedule_phase_group_id, 1);
			}
			else
			{
				phaseData = CupSchedulePhaseDataManager.GetData(scheduleData.cup_schedule_phase_group_id, 4);
			}

			if(phaseData != null)
			{
				//称号を表示
				label_Aword.text = scheduleData.GetAwardName(phaseData.phase_number);

				// Bit 1 marks the left slot as filled and bit 2 the right slot, and a value of 3
				// ends the search loops early.
				int		bit_setup = 0;

				UserData userData  = GameStateManager.UserData.Value;

				// Awards are only looked up once the tutorial is completed; otherwise both slots
				// fall through to the empty setup below.
				if (userData != null &&  userData.IsCompletedTutorial())
				{
					//大会個別賞品
					CupAwardData[]	cupAwardDatas = CupAwardDataManager.GetAwards(scheduleData.id, phaseData.phase_number);
					// Individual cup awards are searched first, and only entries marked LEFT fill
					// slot 0, with the clip camera centred at (46, -320, 599).
					if(cupAwardDatas != null)
					{
						for(int i=0; i<cupAwardDatas.Length; i++)
						{
							if (bit_setup == 3)
							{
								break;
							}
							
							//左
							if(cupAwardDatas[i].show_top == CupAwardData.SHOW_TOP.LEFT)
							{
								if((bit_setup & 1) != 1 )
								{
									clipCamera[0].UpdateSetting(new GuiCameraClipController.CenterPosition(46, -320, 599));
									clipCamera[0].setUpdateSetting(true);

									setupAward(0, cupAwardDatas[i].item_id, cupAwardDatas[i].footballer_id);

									bit_setup += 1;
								}
							}
						}
					}

					// Base awards are consulted only when a slot is still open, and this loop
					// stops after the first LEFT entry it uses.
					if (bit_setup != 3)
					{
						//基礎賞品
						CupBaseAwardData[] baseAwardDatas = CupBaseAwardDataManager.GetAwards(phaseData.cup_base_award_group_id, 1);
						if(baseAwardDatas != null)
						{
							for(int i=0; i<baseAwardDatas.Length; i++)
							{
								if(bit_setup == 3)
								{
									break;
								}
								
								//左
								if(baseAwardDatas[i].show_top == CupAwardData.SHOW_TOP.LEFT)
								{
									if((bit_setup & 1) != 1 )
									{
										clipCamera[0].UpdateSetting(new GuiCameraClipController.CenterPosition(46, -320, 599));
										clipCamera[0].setUpdateSetting(true);
										
										setupAward(0, baseAwardDatas[i].item_id, baseAwardDatas[i].footballer_id);
										
										bit_setup += 1;
										break;
									}
								}
								
							}
						}
					}
				}

				// Any slot whose bit is still clear is set up with ids 0, which takes the empty
				// branch and removes that slot's avatar, camera and item image.
				if( (bit_setup & 1) != 1)
				{
					setupAward(0, 0, 0);
				}
				if( (bit_setup & 2) != 2)
				{
					setupAward(1, 0, 0);
				}
			}
		}
	}

	//=========================================================
	void ChangeTargetLayer(Transform target, string layer_name)
	{
		// Recurses through every descendant, so the whole avatar hierarchy ends up on the same
		// layer.
		target.gameObject.layer = LayerMask.NameToLayer(layer_name);
		foreach (Transform n in target)
		{
			n.gameObject.layer = LayerMask.NameToLayer(layer_name);
			ChangeTargetLayer(n, layer_name);
		}
	}

	//=========================================================
	//アイテムセットアップ
	void setupAward(int in_index, int in_item_id, int in_footballer_id)
	{
		GameObject[]	positionStars = null;
		if(in_index == 0)
		{
			positionStars = posStarLeft;
		}
		else
		{
			positionStars = posStarRight;
		}

		//item
		if(in_item_id != 0)
		{
			//アバタ終了
			if(avatar_Award[in_index] != null)
			{
				// Switching a slot to an item removes its avatar, clip camera, name label and
				// position image and hides all seven stars; nulling the entries keeps this from
				// running twice.
				Destroy(avatar_Award[in_index].gameObject);
				avatar_Award[in_index] = null;

				Destroy(clipCamera[in_index].gameObject);
				clipCamera[in_index] = null;

				Destroy(label_Name[in_index].gameObject);
				label_Name[in_index] = null;

				Destroy(image_Position[in_index].gameObject);
				image_Position[in_index] = null;

				for(sbyte i = 0; i < 7; i++)
				{
					if(positionStars[i].activeSelf == true)
					{
						positionStars[i].SetActive(false);
					}
				}
			}

			//アイテムマスターデータ
			ItemData	itemData;

			itemData = ItemDataManager.Get(in_item_id);
			if(itemData != null)
			{
				//アイテム画像
				if(image_Award[in_index] != null)
				{
					image_Award[in_index].SetActive(true);
					image_Award[in_index].renderer.material.mainTexture = itemData.LoadIcon();
				}

				// The left-side item object is hidden whenever an item is found, whichever slot is
				// being set.
				award_window_leftItem.SetActive(false);
			}
		}
		//選手
		else if(in_footballer_id != 0)
		{
			// A footballer award shows the right bar for slot 1 and destroys any item image in the
			// slot.
			if(in_index == 1)
			{
				ImageBarRight.SetActive(true);
			}

			//アイテム画像が表示されていたら停止
			if(image_Award[in_index] != null)
			{
				Destroy(image_Award[in_index]);
				image_Award[in_index] = null;
			}

			//ユーザデータ再取得
			UserData	userData = GameStateManager.UserData.Value;

			//選手マスターデータ
			PcFootballerData	pcFootballerData = PcFootballerDataManager.Get(in_footballer_id);
			if(pcFootballerData != null && userData != null)
			{
				UniformAvatarInfomation	uniformInfo;
				Texture[] bodyTexture = null;

				// Goalkeepers wear the user's keeper uniform and keeper body texture; every other
				// position uses the field versions.
				if (pcFootballerData.position_id != FootballerPositionType.GK)
				{
					uniformInfo = userData.field_uniform;
					bodyTexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else
				{
					uniformInfo = userData.keeper_uniform;
					bodyTexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}

				// The person and uniform data must be set before Generate builds the avatar, and
				// the select animation starts right after.
				avatar_Award[in_index].Infomation.SetInfomation(pcFootballerData.person);
				avatar_Award[in_index].Infomation.SetInfomation(uniformInfo, bodyTexture);
				avatar_Award[in_index].Generate();
				avatar_Award[in_index].PlayAnimation(PlayerAvatar.AnimationId.C_Select);

				//名前
				label_Name[in_index].Text = pcFootballerData.name;

				//カメラ位置更新
				if(clipCamera != null)
				{
					clipCamera[in_index].camera.orthographicSize = 60;
					clipCamera[in_index].camera.clearFlags = CameraClearFlags.Depth;
				}

				// Rarity gives the star count: rarity 3 turns on stars 0 to 2 and turns off stars
				// 3 to 6, and a value of 7 or more lights all seven.
				int starNumber = (int)pcFootballerData.rarity_id;

				for(sbyte i = 0; i < 7; i++)
				{
					if (i < starNumber)
					{
						positionStars[i].SetActive(true);
					}
					else
					{
						positionStars[i].SetActive(false);
					}
				}
				if(in_index == 0)
				{
					award_window_leftItem.SetActive(false);
				}
			}
		}
		//空
		else
		{
			//アバタ終了
			if(avatar_Award[in_index] != null)
			{
				// An empty slot removes the avatar and camera but leaves the name label and
				// position image in place.
				Destroy (avatar_Award[in_index].gameObject);
				avatar_Award[in_index] = null;

				Destroy (clipCamera[in_index].gameObject);
				clipCamera[in_index] = null;

				for(sbyte i = 0; i < 7; i++)
				{
					if(positionStars[i].activeSelf == true)
					{
						positionStars[i].SetActive(false);
					}
				}
			}

			//アイテム終了
			if(image_Award[in_index] != null)
			{
				Destroy (image_Award[in_index]);
				image_Award[in_index] = null;
			}
		}
	}

	//=========================================================
	//カップ賞品表示開始
	public void StartChange(int _cupNumber)
	{
		//カップ賞品データがあるかチェック
		if(CupAwardDataManager.Count == 0)
		{
			// The award tables are loaded on demand whenever their record count is zero.
			CupAwardDataManager.Instance.Load();
		}
		//カップ基礎賞品データがあるかチェック
		if(CupBaseAwardDataManager.Count == 0)
		{
			CupBaseAwardDataManager.Instance.Load();
		}

		// A positive number is only handled while cup_number is 0, and cup_number is only stored
		// once awards exist, so until then each call repeats the check.
		if( _cupNumber > 0 && cup_number == 0)
		{
			//データチェック
			bool	award_flag = false;

			//カップスケジュールデータ取得
			scheduleData = CupScheduleDataManager.GetDataFromCupNumber(_cupNumber);
			if (scheduleData != null)
			{
				CupRegulationData pCupRegulationData = CupRegulationDataManager.Get(scheduleData.cup_regulation_id);
				// The regulation's JapanCupFlag picks the award phase here, and setData picks it
				// the same way.
				japan_cup_flag = pCupRegulationData.JapanCupFlag;

				if (japan_cup_flag == 1)
				{
					//データがあれば
					phaseData = CupSchedulePhaseDataManager.GetData(scheduleData.cup_schedule_phase_group_id, 1);
				}
				else
				{
					//データがあれば
					phaseData = CupSchedulePhaseDataManager.GetData(scheduleData.cup_schedule_phase_group_id, 4);
				}
			}
			if(scheduleData != null && phaseData != null)
			{
				//カップ賞品（個別）
				award_flag = CupAwardDataManager.IsShowAwards(scheduleData.id, phaseData.phase_number, 1);

				if(award_flag == false )
				{
					//カップ賞品（基礎）
					award_flag = CupBaseAwardDataManager.IsShowAwards(phaseData.cup_base_award_group_id, 1);
				}
			}

			//大会番号を保持＆更新
			if(award_flag == true)
			{
				cup_number = _cupNumber;
				setData(cup_number);
			}
			else
			{
				setData(0);
			}
		}

		else if( _cupNumber == 0)
		{
			// A cup number of 0 reaches setData, which returns without changing anything.
			setData(_cupNumber);
		}
	}

	//=========================================================
	//アバター更新
	public void SetVisibleAvatar(bool flag)
	{
		// Visibility is applied only to slots whose avatar has not been destroyed.
		if(avatar_Award != null)
		{
			for(int i=0; i<avatar_Award.Length; i++)
			{
				if(avatar_Award[i] != null)
				{
					avatar_Award[i].SetVisible(flag);
				}
			}
		}
	}
}
