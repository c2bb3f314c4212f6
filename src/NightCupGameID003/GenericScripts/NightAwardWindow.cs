/*
 * Shows one top-left prize for a night cup: either an item icon, or a 3D footballer avatar with a
 * name label and rarity stars. startChange makes sure both award tables are loaded and checks
 * whether the cup has any displayed award. It then calls setData, which takes the first
 * LEFT-positioned award from the cup's own awards, or else from its base award group. setupAward
 * keeps the objects for that kind of prize and destroys those of the other kind, so no later call
 * here can bring them back. m_cupNumber records the cup already shown.
 */
using UnityEngine;
using PlayerAvatar;
using DataBase;

public class NightAwardWindow : MonoBehaviour {

	public GameObject m_imageAward;
    public GameObject m_imagePosition;
	public AvatarController m_avatar_Award;
    public GuiCameraClipController m_clipCamera;
    public Label m_labelName;
    /// <summary>
    /// setupAward indexes seven star slots without checking, so this array needs at least seven
    /// entries.
    /// </summary>
    public GameObject[] posStar;

	/// <summary>
	/// Cup currently shown; 0 means none, and only then does startChange accept a new cup.
	/// </summary>
	private int m_cupNumber;
	
	/// <summary>
	/// Schedule row found by startChange; setData looks the schedule up again on its own.
	/// </summary>
	private NightCupScheduleData nigntSchedule;

	// Use this for initialization
	void Start () {

		// The icon stays hidden until setupAward loads an item texture into it.
		m_imageAward.SetActive( false );
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// Bit 0 of count records that a LEFT award has been shown, so only the first match across both
	/// award lists is displayed. If nothing matches, or the cup number is 0 or unknown,
	/// setupAward(0, 0) clears the window.
	/// </summary>
	public void setData(int in_cupNumber) {
	    if(in_cupNumber == 0){ setupAward(0, 0); return; }
	    
		int count = 0;
		NightCupScheduleData cupSchedule = NightCupScheduleDataManager.GetData( in_cupNumber );// マスターで一致する大会日程データを引っ張ってくる
		if(cupSchedule != null){
		    NightCupAwardData[] awards = NightCupAwardDataManager.GetAwards(cupSchedule.id, 1);
		    if(awards != null){ // 表示対象の大会賞品がある場合
		        for(int ii = 0; ii < awards.Length; ii++) {  // 大会賞品の数だけループ
					if(awards[ii].show_top == NightCupAwardData.SHOW_TOP.LEFT && ((count & 0x01) == 0)){ // 表示位置の指定が左の場合
						// The clip camera is centred before setupAward runs, because the item
						// branch of setupAward destroys the camera.
						m_clipCamera.UpdateSetting( new GuiCameraClipController.CenterPosition(-46f, -298f, 599f) );
				    	m_clipCamera.setUpdateSetting(true);
                        setupAward(awards[ii].item_id, awards[ii].footballer_id);
				    	count |= 0x01;
				  	}
		        }
		    }
			// Base awards of the schedule's group are used only when the cup's own awards had no
			// LEFT entry.
			if((count & 0x01) == 0){
				NightCupBaseAwardData[] baseAwards = NightCupBaseAwardDataManager.GetAwards( cupSchedule.night_cup_base_award_group_id, 1 );
				if(baseAwards != null){
					for(int ii = 0; ii < baseAwards.Length; ii++) {  // 季節別：大会全体賞品（１から５）の数だけループ
						if(baseAwards[ii].show_top == CupAwardData.SHOW_TOP.LEFT && ((count & 0x01) == 0)){
							m_clipCamera.UpdateSetting( new GuiCameraClipController.CenterPosition(-46f, -298f, 599f) );
				    		m_clipCamera.setUpdateSetting(true);
						    setupAward(baseAwards[ii].item_id, baseAwards[ii].footballer_id);
				    		count |= 0x01;
						}
					}
				}
		    }
		}
		
		if((count & 0x01) == 0){
		    setupAward(0, 0);
		}
		
	}
	
	// サッカーボール、芝生、サポーター、看板、コーチ　表示処理
	private void setupAward(int in_itemId, int in_footballerId) {
	    // When both ids are nonzero, the item id wins over the footballer id.
	    if(in_itemId != 0){
	        // The avatar, clip camera, name label and position image are destroyed and nulled; the
	        // null check on m_avatar_Award makes a second item call skip this block.
	        if(m_avatar_Award != null){
	            GameObject.Destroy(m_avatar_Award.gameObject);
	            m_avatar_Award = null;
	            GameObject.Destroy(m_clipCamera.gameObject);
	            m_clipCamera = null;
	            GameObject.Destroy(m_labelName.gameObject);
	            m_labelName = null;
	            GameObject.Destroy(m_imagePosition.gameObject);
	            m_imagePosition = null;
	            for (sbyte i = 0; i < 7; i++) {				// 【スター】
					if (posStar[i].activeSelf) {			// 該当する位置のオブジェクトが表示状態の場合
			        	posStar[i].SetActive(false);			// 該当する位置のスターを非表示に。
			        }
			    }
	        }
	    
		    ItemData itemData = ManagerBase<ItemDataManager, ItemData>.Get( in_itemId );
		    if(itemData != null){
		    	m_imageAward.renderer.material.mainTexture = itemData.LoadIcon();
		    	m_imageAward.SetActive( true );
		    }
		} else if(in_footballerId != 0){
	        if(m_imageAward != null){
	            GameObject.Destroy(m_imageAward);
	            m_imageAward = null;
	        }
			
			// ユーザーデータの取得
            var userData = GameStateManager.UserData.Value;
	        PcFootballerData pcFootballerData = ManagerBase<PcFootballerDataManager,PcFootballerData>.Get( in_footballerId );
	        if(pcFootballerData != null && userData != null){
							
				//　GKなら、GKのユニフォーム。　GK以外なら、FPのユニフォームを使って、３Ｄアバターを生成する
				UniformAvatarInfomation _uniform;
				Texture[] _texture = null;
				// Goalkeepers get the keeper uniform and body textures; every other position gets
				// the field ones.
				if (pcFootballerData.position_id != FootballerPositionType.GK) {
					_uniform = userData.field_uniform;
					_texture = GameStateManager.Instance.GetFeildPlayerBodyTexture( );
                } else {
                	_uniform =userData.keeper_uniform;
                	_texture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
                }
                
                m_avatar_Award.Infomation.SetInfomation(pcFootballerData.person);
                m_avatar_Award.Infomation.SetInfomation(_uniform, _texture);
                m_avatar_Award.Generate();
                m_avatar_Award.PlayAnimation(AnimationId.C_Select, PlayMode.StopSameLayer);
                
                m_labelName.Text = pcFootballerData.name;
                
                if(m_clipCamera != null){
					m_clipCamera.camera.orthographicSize = 45f;
					m_clipCamera.camera.clearFlags = CameraClearFlags.Depth;
				}
				
				// Stars below the rarity are lit: rarity 3 shows slots 0 to 2 and hides 3 to 6,
				// and rarity 0 hides all seven.
				int _rarity_id = pcFootballerData.rarity_id;				// レアリティ
				for (sbyte _l = 0; _l < 7; _l++) {
					if (_l < _rarity_id) {							// スター表示位置が、選手のレアリティ順位より小さい場合
						posStar[_l].SetActive(true);					// 該当する位置のスターを表示する
					} else {										// スター表示位置が、選手のレアリティ順位より大きい場合
						posStar[_l].SetActive(false);					// 該当する位置のスターを非表示にする
					}
                }
	        }
		} else {
			// With neither id set, both the avatar side and the icon are removed, leaving the
			// window empty.
			if(m_avatar_Award != null){
	            GameObject.Destroy(m_avatar_Award.gameObject);
	            m_avatar_Award = null;
	            GameObject.Destroy(m_clipCamera.gameObject);
	            m_clipCamera = null;
	            for (sbyte _i = 0; _i < 7; _i++) {				// 【スター】
					if (posStar[_i].activeSelf) {			// 該当する位置のオブジェクトが表示状態の場合
			        	posStar[_i].SetActive(false);			// 該当する位置のスターを非表示に。
			        }
			    }
	        }
	        if(m_imageAward != null){
	            GameObject.Destroy(m_imageAward);
	            m_imageAward = null;
	        }
		}
	}
	
	// 大会表示変更
	public void startChange(int in_cupNumber) {
		// Award tables are loaded on first use, since the lookups below and in setData read from
		// them.
		if(ManagerBase<NightCupAwardDataManager, NightCupAwardData>.Count == 0){
	    	ManagerBase<NightCupAwardDataManager, NightCupAwardData>.Instance.Load();
		}
		if(ManagerBase<NightCupBaseAwardDataManager, NightCupBaseAwardData>.Count == 0){
	    	ManagerBase<NightCupBaseAwardDataManager, NightCupBaseAwardData>.Instance.Load();
		}
		
		// 表示対象が新しく開始した場合、更新する
		if(in_cupNumber > 0 && m_cupNumber == 0){
		    bool display = false;
		    nigntSchedule = NightCupScheduleDataManager.GetData( in_cupNumber );
		    if(nigntSchedule != null){
		        NightCupAwardData[] awards = NightCupAwardDataManager.GetAwards( nigntSchedule.id, 1 );
		        for(short ii = 0; ii < awards.Length; ii++) {  // 大会賞品の数だけループ
					// Any award with a show position other than NONE makes the cup worth
					// displaying; base awards are checked only if none is found.
					if(awards[ii].show_top != NightCupAwardData.SHOW_TOP.NONE){
						display = true;
						break;
					}
		        }
				
				if(!display){
					NightCupBaseAwardData[] baseAwards = NightCupBaseAwardDataManager.GetAwards( nigntSchedule.night_cup_base_award_group_id, 1 );
					for(short ii = 0; ii < baseAwards.Length; ii++) {  // 季節別：大会全体賞品（１から５）の数だけループ
						if(baseAwards[ii].show_top != CupAwardData.SHOW_TOP.NONE){
							display = true;
							break;
						}
					}
				}
		    }

		    if(display){
		        m_cupNumber = in_cupNumber;
		        setData( m_cupNumber );
		    } else {
		        // m_cupNumber stays 0 here, so a later call may try again.
		        setData( 0 );	// 初期化
		    }
		} else if(in_cupNumber == 0){
		    // A cup number of 0 clears the display but leaves m_cupNumber unchanged.
		    setData( in_cupNumber );	// 終了時、初期化
		}
	}
}
