/*
 * Sub-panel for choosing which of a footballer's three skill slots a skill ball applies to.
 * setSkillData checks whether an equipped skill matches the ball by exact skill id or by logic
 * skill id, then sets up the checkboxes, labels, colours and initial choice. checkBoxRadioButton
 * keeps the selection to one box. OnClickSetSkill reports the slot in DONE state through
 * m_callBack, and onCloseButton reports -1; both detach the checkbox callbacks and destroy the
 * panel. m_callBack must be set before either button is used, since both invoke it directly.
 */
using UnityEngine;


/** スキルボール使用選択用サブパネル　*/
public class ItemTabPanelChildItemSkillBallUse : MonoBehaviour {
	/** チェックボックスコントローラー */
	public CheckBoxController[]		m_checkBoxController		= null;

	/** スキル名 */
	public Label[]	m_skillName	= null;

	/** コールバックデリゲート */
	public delegate void		_CallBack( int in_index );

	/**	コールバック */
	public _CallBack		m_callBack		= null;
	
	/// <summary>
	/// Set by setSkillData; OnClickSetSkill reads its skill_slot_number to keep that slot's label
	/// red.
	/// </summary>
	private OwnedFootballerData ownedPlayer;
	
	/// <summary>
	/// The fixed per-slot code and the loops index the arrays up to 2, so both arrays need at least
	/// three entries.
	/// </summary>
	private static int SKILL_SLOT_MAX = 3;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	
	/**
 * コールバックの設定
 * @param	in_callBack:コールバック
 */
	public void setCallBack( _CallBack in_callBack )
	{
		m_callBack	= in_callBack;
	}
	
	/**
 * スキルデータの設定
 * @param	in_skillBallId：スキルボールのプレイヤーからスキル参照アイテムID
 */
	public void setSkillData( OwnedFootballerData in_ownedPlayer, int in_skillBallId ) {
		// If the ball maps to no skill, the method returns and the panel is left unchanged.
		SkillData skillBallData = SkillDataManager.GetFormSkillBallItemId(in_skillBallId);
		if ( skillBallData == null ) {
			return;
		}
		int skillId = skillBallData.skill_id;
		int level = skillBallData.level;
		//現在のスキルボールに指定されているスキルのスロット番号
		int skillSlotNumber = -1;

		this.ownedPlayer = in_ownedPlayer;
		CommonFootballerData footballerMaster = ownedPlayer.commonData;
		int i=0;
		int id=0;
		//チェックOKのスキルスロット番号を格納する
		int checkOKRowslot=0;		
		
		SkillData skillMaster = null;

		//現在この選手が装備しているスキルのスロット番号を割り出す
		if ( footballerMaster != null ) {
			// Slots are checked in order 1 to 3, and a later match overwrites an earlier one, so
			// the highest matching slot wins. A match is the same skill id or the same logic skill
			// id.
			id = footballerMaster.skill_id1;
			if ( id > 0 ) {
				skillMaster = SkillDataManager.Get( id );
				if ( skillMaster != null ) {
					if ( skillId == skillMaster.skill_id ) {
					skillSlotNumber = 0;
					} else if ( skillBallData.logic_skill_id == skillMaster.logic_skill_id ) {
					skillSlotNumber = 0;
					}
				}
			}
			id = footballerMaster.skill_id2;
			if ( id > 0 ) {
				skillMaster = SkillDataManager.Get( id );
				if ( skillMaster != null ) {
					if ( skillId == skillMaster.skill_id ) {
					skillSlotNumber = 1;
					} else if ( skillBallData.logic_skill_id == skillMaster.logic_skill_id ) {
					skillSlotNumber = 1;
					}
				}
			}
			id = footballerMaster.skill_id3;
			if ( id > 0 ) {
				skillMaster = SkillDataManager.Get( id );
				if ( skillMaster != null ) {
					if ( skillId == skillMaster.skill_id ) {
					skillSlotNumber = 2;
					} else if ( skillBallData.logic_skill_id == skillMaster.logic_skill_id ) {
					skillSlotNumber = 2;
					}
				}
			}
		}
		
		//スキルボタンの初期表示
		i=0;
		// A filled slot is shown. With no match it is selectable (CHECK) and counted; the matching
		// slot is disabled until the final preselect. An empty slot is disabled with a blank name.
		id = footballerMaster.skill_id1;
		if ( id > 0 ) {
			skillMaster = SkillDataManager.Get( id );
			if ( skillMaster != null ) {
				m_checkBoxController[i].gameObject.SetActive( true );
				if ( skillSlotNumber == -1 ) {
					m_checkBoxController[i].ECheckState = ECheckBoxState.CHECK;
					checkOKRowslot++;
				} else if ( skillSlotNumber == i ) {
					m_checkBoxController[i].ECheckState = ECheckBoxState.DISABLE;
				}
				m_skillName[i].Text					= skillMaster.name;
			}
		} else {
			m_checkBoxController[i].ECheckState = ECheckBoxState.DISABLE;
			m_skillName[i].Text					= string.Empty;
		}
		
		// skill_slot_number is 1-based, so a value of 1 marks index 0 red. Otherwise the label is
		// white when there is no match or this is the matching slot, and gray when another slot
		// matched.
		if(i == ownedPlayer.skill_slot_number-1){
			m_skillName[i].textColor	= Color.red ;
		}else if( skillSlotNumber == -1 || skillSlotNumber == i ){
			m_skillName[i].textColor	= Color.white ;
		}else if( skillSlotNumber != i ){
			m_skillName[i].textColor	= Color.gray ;
		}

		// Every box reports touches to checkBoxRadioButton.
		m_checkBoxController[i].setCallBack( checkBoxRadioButton );

		i=1;
		id = footballerMaster.skill_id2;
		if ( id > 0 ) {
			skillMaster = SkillDataManager.Get( id );
			if ( skillMaster != null ) {
				m_checkBoxController[i].gameObject.SetActive( true );
				if ( skillSlotNumber == -1 ) {
					m_checkBoxController[i].ECheckState = ECheckBoxState.CHECK;
					checkOKRowslot++;
				} else if ( skillSlotNumber == i ) {
					m_checkBoxController[i].ECheckState = ECheckBoxState.DISABLE;
				}
				m_skillName[i].Text					= skillMaster.name;
			}
		} else {
			m_checkBoxController[i].ECheckState = ECheckBoxState.DISABLE;
			m_skillName[i].Text					= string.Empty;
		}
		
		if(i == ownedPlayer.skill_slot_number-1){
			m_skillName[i].textColor	= Color.red ;
		}else if( skillSlotNumber == -1 || skillSlotNumber == i ){
			m_skillName[i].textColor	= Color.white ;
		}else if( skillSlotNumber != i ){
			m_skillName[i].textColor	= Color.gray ;
		}		

		m_checkBoxController[i].setCallBack( checkBoxRadioButton );

		i=2;
		id = footballerMaster.skill_id3;
		if ( id > 0 ) {
			skillMaster = SkillDataManager.Get( id );
			if ( skillMaster != null ) {
				m_checkBoxController[i].gameObject.SetActive( true );
				if ( skillSlotNumber == -1 ) {
					m_checkBoxController[i].ECheckState = ECheckBoxState.CHECK;
					checkOKRowslot++;
				} else if ( skillSlotNumber == i ) {
					m_checkBoxController[i].ECheckState = ECheckBoxState.DISABLE;
				}
				m_skillName[i].Text					= skillMaster.name;
			}
		} else {
			m_checkBoxController[i].ECheckState = ECheckBoxState.DISABLE;
			m_skillName[i].Text					= string.Empty;
		}
		
		if(i == ownedPlayer.skill_slot_number-1){
			m_skillName[i].textColor	= Color.red ;
		}else if( skillSlotNumber == -1 || skillSlotNumber == i ){
			m_skillName[i].textColor	= Color.white ;
		}else if( skillSlotNumber != i ){
			m_skillName[i].textColor	= Color.gray ;
		}
		
		m_checkBoxController[i].setCallBack( checkBoxRadioButton );
		
		//表示できるボタンが定数より下なら、追加スキルボタンを表示する
		if ( checkOKRowslot < SKILL_SLOT_MAX && skillSlotNumber == -1) {
			m_checkBoxController[checkOKRowslot].gameObject.SetActive(true);
			m_skillName[checkOKRowslot].Text = LegendTextDataManager.Change( "ADD_SKILL" );
			m_checkBoxController[checkOKRowslot].ECheckState = ECheckBoxState.CHECK;
		}


		//初期選択状態になる物を設定する
		if ( skillSlotNumber == -1) {
			// With no match, slot 0 starts selected. With a match, only the matching slot is
			// selected and all others are disabled.
			m_checkBoxController[0].ECheckState = ECheckBoxState.DONE ;
		} else {
			for ( int cnt = 0; cnt < SKILL_SLOT_MAX; cnt++ ) {
				if( skillSlotNumber == cnt ){
					m_checkBoxController[cnt].ECheckState = ECheckBoxState.DONE ;
				} else {
					m_checkBoxController[cnt].ECheckState = ECheckBoxState.DISABLE ;
				}
			}
		}

	}
	
	/**
 * チェックボックスコントロールラジオボタン版
 * @param	in_index:タッチしたインデックス
 */
	public void checkBoxRadioButton( int in_index )
	{
		// in_index is 1-based, so the touched box is in_index-1. Example: touching 2 keeps index 1
		// and resets indexes 0 and 2 to CHECK, unless the touched box or the other box is
		// disabled.
		for( int i=0; i<m_checkBoxController.Length; i++ )
		{
			if( i == in_index-1 )
			{
				continue;
			}
	
			if( 	m_checkBoxController[in_index-1].ECheckState	!= ECheckBoxState.DISABLE &&
				m_checkBoxController[i].ECheckState				!= ECheckBoxState.DISABLE )
			m_checkBoxController[i].ECheckState	=	ECheckBoxState.CHECK;
		}
	}
	
	/**
 * セットボタン押した時の処理
 */
	public void OnClickSetSkill () {
		//押されたスキルスロット(ボタン)のインデックス番号
		sbyte slotIndex = -1;
		//スキルのラベルの色を変更する
		for ( sbyte cnt = 0; cnt < m_checkBoxController.Length; cnt++ ) {
			//タッチされたボックスのインデックス番号を割り出す
			if ( m_checkBoxController[cnt].ECheckState == ECheckBoxState.DONE ) {
				// The last box in DONE state sets slotIndex and gets the green label; slotIndex
				// stays -1 if no box is DONE.
				m_skillName[cnt].textColor = new Color ( 0.50f, 1.00f, 0.00f, 1.00f ) ;
				slotIndex = cnt;
			} else if( cnt ==	ownedPlayer.skill_slot_number-1 ) {
				m_skillName[cnt].textColor = Color.red ;
			} else {
				m_skillName[cnt].textColor = Color.white ;
			}
		}

		m_callBack( slotIndex );
		
		// Callbacks are detached before Destroy so the checkboxes no longer call into this panel.
		for ( sbyte cnt = 0; cnt < SKILL_SLOT_MAX; cnt++ ) {
			m_checkBoxController[cnt].setCallBack( null );
		}
		m_callBack = null;

		Destroy( gameObject );
	}
	
	/**
 * Closeボタン押した時の処理
 */
	public void onCloseButton(){
		for ( sbyte cnt = 0; cnt < SKILL_SLOT_MAX; cnt++ ) {
			m_checkBoxController[cnt].setCallBack( null );
		}
		
		// -1 tells the caller that no slot was chosen.
		m_callBack( -1 );
		m_callBack = null;

		Destroy( gameObject );
	}
}
