/// <summary>
/// スキルスロットカメラ.
/// </summary>
using UnityEngine;

using System;
using System.Collections.Generic;

public class SkillSlotCamera : MonoBehaviour {
	
	/// <summary>
	/// The m_slot camera.
	/// </summary>
	public Camera m_slotCamera;
	
	/// <summary>
	/// The m_slot panel list.
	/// </summary>
	public SlotPanel[] m_slotPanelList;

	public CResultSlotGUI m_resultSlot;
	
	/// <summary>
	/// テスト用
	/// </summary>
	public int[] _D_TestSkikllList;
	
	/// <summary>
	/// 取得特殊スキルインデックス .
	/// </summary>
	public int m_stopSkillIndex;
	
	/// <summary>
	/// 回るスピードのマックス値
	/// </summary>
	public float m_acceleMax = 15f;
	
	/// <summary>
	/// The m_is dir flag.
	/// </summary>
	private bool m_isDirFlag = true;
	
	/// <summary>
	/// The m_screen camera rect.
	/// </summary>
	private Rect m_ScrrenCameraRect;
	
	/// <summary>
	/// スロット全体が回転開始したかどうか
	/// </summary>
	private bool m_isPushStart = false;
	
	/// <summary>
	/// スロット全体の回転を止めるかどうか.
	/// </summary>
	private bool m_isAcceleSub = false;
	
	/// <summary>
	/// The m_is reflush.
	/// </summary>
	private bool m_isReflush = false;
	
	/// <summary>
	/// The m_pos y array.
	/// </summary>
	private float[] m_posYArray;
	
	/// <summary>
	/// The m_get skill list.
	/// </summary>
	private int[] m_getSkillList;
	
	/// <summary>
	/// The m_skill list index.
	/// </summary>
	private SByte[] m_skillListIndex;
	
	/// <summary>
	/// The m_center index.
	/// </summary>
	private SByte m_centerIndex;
	
	/// <summary>
	/// The m_label list.
	/// </summary>
	private Label[] m_labelList;

	/// <summary>
	/// 上下の移動量.
	/// </summary>
	private float m_movePos;

	/// <summary>
	/// スキルスロットの項目数.
	/// </summary>
	public int SKILL_SLOT_LENGTH = 3;

	/// <summary>
	/// The m_accele.
	/// </summary>
	private float m_accele = 0.1f;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake (){
		// The camera is hidden here and shown again in Start, after the panel labels have been
		// found.
		if(m_slotCamera.gameObject.activeSelf){
			m_slotCamera.gameObject.SetActive(false);	
		}
		float heightRatio = ((float)Screen.height) / 640;
		// This is the gap kept between panels when one wraps around. It scales with screen height
		// against 640, so a 1280-pixel screen gives 110.
		m_movePos = 55 * heightRatio;

		CameraUtility.setupCamera ();
		GameStateManager.SetUseFullScreen (true);
		
		//スロットポジションのインデックス0が一番上
		m_posYArray = new float[m_slotPanelList.Length];
		
		//スキルリストのインデックスだから何もしなければ, 0〜length-1の順番で生成される
		m_getSkillList = new Int32[SKILL_SLOT_LENGTH];
		
		//スキルリストの表示順
		m_skillListIndex = new SByte[m_slotPanelList.Length];
		
		m_labelList = new Label[m_slotPanelList.Length];
	}
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	private void Start (){
		m_slotCamera.gameObject.SetActive(true);
		m_slotCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("GUI-Standard"));
		// Clearing the bit and then setting it leaves the GUI-Standard layer visible, whatever the
		// mask held before.
		m_slotCamera.cullingMask |= 1 << LayerMask.NameToLayer("GUI-Standard");
		
		// The cached rect's center y is the stop line, and its yMin and yMax bound the wrap and
		// stop checks in moveObject and StopUpdate.
		m_ScrrenCameraRect = m_slotCamera.pixelRect;
		
		//取得スキルスロット番号チェック, 以上の範囲なら機能しない.
		if(m_stopSkillIndex < 0 || m_stopSkillIndex >= m_getSkillList.Length){
			// An index outside m_getSkillList falls back to 0.
			m_stopSkillIndex = 0;
		}
		
		for(SByte i = 0; i < m_slotPanelList.Length; i++){
			// Panel i must have a child named SkillSlotPanel followed by i, so panel 0 needs
			// SkillSlotPanel0, or GetComponent is reached on a missing child.
			m_labelList[i] = m_slotPanelList[i].transform.FindChild(("SkillSlotPanel" + i)).GetComponent<Label>();
		}

		// The request is sent only after m_labelList is filled, because the success callback
		// writes into those labels.
		getSkillSlotApi();
	}

	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy(){
		m_posYArray = null;
		m_getSkillList = null;
		m_skillListIndex = null;
		m_labelList = null;
	}

	/// <summary>
	/// Looks for a previous circle first, but only if a previous schedule exists and has results,
	/// reading keys 1 through Count for the first sloat_flag of 1. If none is found it scans the
	/// current schedule the same way. The request is sent even when the id stays 0.
	/// </summary>
	private void getSkillSlotApi(){
		LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
		int legendCircleId = 0;
		if(legendInfo.previous_legend_schedule_id != 0 && legendInfo.previous_legend_circle_result != null){
			for (int i = 1; i < (legendInfo.previous_legend_circle_result.Count + 1); ++i) {
				if (legendInfo.previous_legend_circle_result[i].sloat_flag == 1) {
					legendCircleId = (int)legendInfo.previous_legend_circle_result[i].legend_circle_id;
					break;
				}
			}
		}
		
		if (legendCircleId == 0 && legendInfo.legend_schedule_id != 0) {
			for (int i = 1; i < (legendInfo.legend_circle_result.Count + 1); ++i) {
				if (legendInfo.legend_circle_result[i].sloat_flag == 1) {
					legendCircleId = (int)legendInfo.legend_circle_result[i].legend_circle_id;
					break;
				}
			}
		}
		
		new Network.MessageGetLegendSkillSlot (CallBackGetSkillSlot, legendCircleId, OnCallbackSlotErrorDialog).Send ();
	}
	
	/// <summary>
	/// Repeats the circle search to load LegendCirclesData. It returns false on failure or when no
	/// circle data is found. The circle's three skill ids become the list, and the returned
	/// skill_id picks m_stopSkillIndex.
	/// </summary>
	public bool CallBackGetSkillSlot(Network.Message _message){
		if(!_message.IsSuccess) {
			return false;
		}
		Network.MessageGetLegendSkillSlot message = (Network.MessageGetLegendSkillSlot)_message;
		
		LegendCirclesData circlesData = null;
		LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
		if(legendInfo.previous_legend_schedule_id != 0 && legendInfo.previous_legend_circle_result != null){
			for (int i = 1; i < (legendInfo.previous_legend_circle_result.Count + 1); ++i) {
				if (legendInfo.previous_legend_circle_result[i].sloat_flag == 1) {
					circlesData = LegendCirclesDataManager.GetData(legendInfo.previous_legend_circle_result[i].legend_circle_id);
					break;
				}
			}
		}
		
		if (circlesData == null && legendInfo.legend_schedule_id != 0) {
			for (int i = 1; i < (legendInfo.legend_circle_result.Count + 1); ++i) {
				if (legendInfo.legend_circle_result[i].sloat_flag == 1) {
					circlesData = LegendCirclesDataManager.GetData(legendInfo.legend_circle_result[i].legend_circle_id);
					break;
				}
			}
		}
		
		if(circlesData == null){
			return false;
		}
		
		setSkillList(new int[]{circlesData.skill_id1, circlesData.skill_id2, circlesData.skill_id3}, message.skill_id);
		
		m_resultSlot.setNicName(message.nickname);
		
		for(SByte i = 0; i < m_slotPanelList.Length; i++){
			// Each label shows the skill at its panel's list slot, so five panels over three
			// skills show skills 0, 1, 2, 0 and 1.
			m_labelList[i].textId = SkillDataManager.Get(m_getSkillList[m_skillListIndex[i]]).name;
			UpdateSlotText(i);
		}
		return true;
	}
	
	/// <summary>
	/// Connection errors send the player to the Top scene and report handled. Any other error
	/// returns false.
	/// </summary>
	private bool OnCallbackSlotErrorDialog(Network.Message message, Network.ErrorType error, Network.StatusCode status) {
		switch (error)
		{
		case Network.ErrorType.Connect:
			GameStateManager.GotoScene(GameScene.Top);
			return true;
		default:
			return false;
		}
	}
	
	/// <summary>
	/// 各スロットのスキルリストを設定
	/// </summary>
	/// <param name='in_skillArray'>
	/// In_skill array.
	/// </param>
	public void setSkillList(int[] in_skillArray, int in_presentSkillId = 100){
		// SKILL_SLOT_LENGTH only shrinks, to the input length, and never grows back. It sizes
		// m_getSkillList and every later wraparound.
		if(in_skillArray.Length < SKILL_SLOT_LENGTH){
			SKILL_SLOT_LENGTH = in_skillArray.Length;
		}
		
		if(m_getSkillList != null){
			m_getSkillList = null;
		}
		m_getSkillList = new int[SKILL_SLOT_LENGTH];
		in_skillArray.CopyTo(m_getSkillList,0);
		SByte count = 0;
		for(SByte i = 0; i < m_slotPanelList.Length; i++){
			// Panels cycle through skill slots: with three skills, panels 0 to 4 get 0, 1, 2, 0
			// and 1.
			m_skillListIndex[i] = count;
			count++;
			if(count >= SKILL_SLOT_LENGTH){
				count = 0;
			}
		}
		
		//モンスターが取得したスロット, 最終的には最後に止まるスロット
		for(SByte i = 0; i < m_getSkillList.Length; i++){
			// The first match sets the stop index. If nothing matches, m_stopSkillIndex keeps its
			// previous value.
			if(m_getSkillList[(int)i] == in_presentSkillId){
				m_stopSkillIndex = i;
				break;
			}
		}
	}
	
	public void posSetup(List<SByte> in_hitList){
		//1箇所だけだったら即座に更新
		if (in_hitList.Count == 1){
			reflushPos(in_hitList[0]);
			return;
		}

		//検出位置リストが複数だったら一番真ん中に近い物を検出
		float _val = 0;
		SByte _i = 0;
		for (SByte i = 0; i < in_hitList.Count; ++i){
			// Distance from this panel to the camera's center line. The loop keeps the hit that
			// compares closer than the first hit's distance.
			float oldVal = Math.Abs(m_slotPanelList[in_hitList[i]].ScrrenPosY - m_ScrrenCameraRect.center.y);
			if (i == 0){
				_val = oldVal;
				_i = in_hitList[i];
				continue;
			}
			if (_val > oldVal){
				_i = in_hitList[i];
			}
		}
		reflushPos(_i);
	}
	
	private void reflushPos(SByte in_index){
		// Whatever index arrives, it is replaced by 1 and _len is 0. So every call gives the same
		// targets: each panel's original screen y, with panel 1 at the camera center. The above
		// and below branches then add or subtract nothing.
		float _len = Math.Abs(m_slotPanelList[in_index].ScrrenPosY - m_ScrrenCameraRect.center.y);
		_len = 0f;
		//上から２番目がセンターである〜
		in_index = 1;
		
		m_isReflush = true;
		for(SByte i = 0; i < m_slotPanelList.Length; i++){
			//全体的に止まっているスロットが中心にくるように移動
			m_posYArray[i] = m_slotPanelList[i].OrgScrrenPosY;
			if(in_index == i){
				continue;
			}
			if(m_slotPanelList[in_index].ScrrenPosY > m_ScrrenCameraRect.center.y){
				m_posYArray[i] = m_posYArray[i] - _len;
			}
			else
			if(m_slotPanelList[in_index].ScrrenPosY < m_ScrrenCameraRect.center.y){
				m_posYArray[i] = m_posYArray[i] + _len;
			}
		}
		
		//センター位置は明示的に入れておく
		m_posYArray[in_index] = m_ScrrenCameraRect.center.y;
		
		// The acceleration is reset to 0.05, and the center panel is stored for UpdateHandler to
		// label.
		m_accele = 0.05f;
		m_centerIndex = in_index;
	}
	
	private void UpdateHandler(){
		if (m_isReflush) {
			// While snapping, the acceleration decays by 0.2% each frame. For example, 0.05
			// becomes 0.0499.
			m_accele = m_accele - m_accele * 2/ 1000f;
			
			Byte count = 0;
			for(SByte i = 0; i < m_slotPanelList.Length; i++){
				if(m_isDirFlag){
						// Both direction branches set each panel straight to its target, so the
						// snap completes in one frame.
						m_slotPanelList[i].ScrrenPosY = m_posYArray[i];
						count++;	
				}else{
						m_slotPanelList[i].ScrrenPosY = m_posYArray[i];
						count++;	
				}
			}	
			
			// count equals the panel count, so the finish step runs only when there are at least
			// five panels.
			if(count >= 5){
				m_isReflush = false;
				//ピタッと場所が止まったらスキル名表示
				m_labelList[m_centerIndex].textId = SkillDataManager.Get(m_getSkillList[m_stopSkillIndex]).name;
				UpdateSlotText(m_centerIndex);
				SByte index = (SByte)(m_centerIndex -1);
				if(index < 0){
					index = (SByte)(m_slotPanelList.Length - 1);	
				}
				SByte skillIndex = (SByte)(m_stopSkillIndex -1);
				if(skillIndex < 0){
					skillIndex = (SByte)(SKILL_SLOT_LENGTH - 1);
				}
				m_labelList[index].textId = SkillDataManager.Get(m_getSkillList[skillIndex]).name;
				UpdateSlotText(index);

				index = (SByte)(m_centerIndex +1);
				if(index >= m_slotPanelList.Length){
					index = 0;
				}
				skillIndex = (SByte)(m_stopSkillIndex + 1);
				if(skillIndex >= SKILL_SLOT_LENGTH){
					skillIndex = 0;
				}
				m_labelList[index].textId = SkillDataManager.Get(m_getSkillList[skillIndex]).name;
				UpdateSlotText(index);
			}
		}
	}
	
	/// <summary>
	/// スロットストップ.
	/// </summary>
	public void StopUpdate(){
		// The flag is cleared first, so each stop request is processed once. When m_isDirFlag is
		// true, only panels inside the camera rect and below the center line count as candidates;
		// otherwise only those above it count.
		m_isAcceleSub = false;
		
		//停止させた位置近いスロットを取得
		List<SByte> rlist = new List<SByte>(); 
		for(SByte i = 0; i < m_slotPanelList.Length; i++){
			if(m_ScrrenCameraRect.yMin <= m_slotPanelList[i].ScrrenPosY && 
				m_ScrrenCameraRect.yMax >= m_slotPanelList[i].ScrrenPosY)
			{
				if(m_isDirFlag && m_ScrrenCameraRect.center.y > m_slotPanelList[i].ScrrenPosY){
					rlist.Add(i);
					continue;
				}
				
				if(!m_isDirFlag && m_ScrrenCameraRect.center.y < m_slotPanelList[i].ScrrenPosY){
					rlist.Add(i);
				}
			}
		}
		posSetup(rlist);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	private void Update () {
		// Per frame, the order is: finish any snap, move the panels while spinning, then run a
		// pending stop.
		UpdateHandler();
		
		if(m_isPushStart){
			moveObject(true, m_acceleMax, m_isDirFlag);
		}
		
		if(m_isAcceleSub){
			StopUpdate();
		}
	}
	
	public void startRoulette(){
		// Starting cancels any pending stop. Stopping ends the spin and queues StopUpdate for the
		// next Update.
		m_isPushStart = true;
		m_isAcceleSub = false;
	}
	
	public void stopRoulette(){
		m_isPushStart = false;
		m_isAcceleSub = true;
	}
	
	/// <summary>
	/// スロットの各オブジェクトの動きを制御している関数.
	/// </summary>
	/// <param name='in_isStartStopFlag'>
	/// In_is start stop flag.
	/// </param>
	/// <param name='in_limitValue'>
	/// スピードの最高速度
	/// </param>
	/// <param name='in_isDirUpDown'>
	/// 上下どちらにその影響を与えるか
	/// </param>
	public void moveObject(bool in_isStartStopFlag, float in_limitValue, bool in_isDirUpDown = true){
		
		for(SByte i = 0; i < m_slotPanelList.Length; i++){
			if(i == 0){
				// The acceleration changes once per call, at panel 0. While starting, it grows 20%
				// per call until it exceeds the limit: from 0.1 it passes 15 after 28 calls. While
				// stopping, it shrinks by 2/17.5 per call until it falls below the limit.
				bool isCheckFlag = false;
				if(in_isStartStopFlag){
					isCheckFlag = m_accele > in_limitValue? true : false;
				}else{
					isCheckFlag = m_accele < in_limitValue? true : false;
				}
				if(!isCheckFlag){
					if(in_isStartStopFlag){
						m_accele = m_accele + m_accele * 2 / 10f;
					}else{
						m_accele = m_accele - (m_accele * 2) / 17.5f;
					}
				}else
				if(!in_isStartStopFlag){
					// This line leaves m_isPushStart unchanged. The next line flips m_isAcceleSub,
					// and then StopUpdate runs.
					m_isPushStart = !m_isPushStart ? false : true;
					m_isAcceleSub =  !m_isAcceleSub ? true : false;
					StopUpdate();
				}
			}
			
			if(in_isDirUpDown){
				// Each panel moves 1 + m_accele pixels per call, upward when in_isDirUpDown is
				// true.
				m_slotPanelList[i].ScrrenPosY += 1 + m_accele;
			}else{
				m_slotPanelList[i].ScrrenPosY -= 1 + m_accele;
			}
			
			bool flag = false;
			// A panel that passes the rect edge by more than m_movePos wraps around.
			if(m_slotPanelList[i].ScrrenPosY > m_ScrrenCameraRect.yMax + m_movePos){
				flag = true;
			}
			else if(m_slotPanelList[i].ScrrenPosY < m_ScrrenCameraRect.yMin - m_movePos){
				flag = true;
			}
			
			if(flag){
				SByte targetIndex = 0;
				// A wrapped panel is placed one m_movePos behind its neighbour. Moving up, panel 0
				// goes below the last panel (index -1 wraps to Length-1); moving down, the last
				// panel goes above panel 0.
				targetIndex = in_isDirUpDown ? (SByte)(i-1) : (SByte)(i+1);
				if(targetIndex >= m_slotPanelList.Length){
					targetIndex = 0;
				}else
				if(targetIndex < 0){
					targetIndex = (SByte)(m_slotPanelList.Length - 1);
				}
				
				if(in_isDirUpDown){
					m_slotPanelList[i].ScrrenPosY = m_slotPanelList[targetIndex].ScrrenPosY - m_movePos;
				}else{
					m_slotPanelList[i].ScrrenPosY = m_slotPanelList[targetIndex].ScrrenPosY + m_movePos;
				}
			}
		}
	}
	
	/// <summary>
	/// 上下方向にずれた時のインデックス
	/// </summary>
	/// <param name='in_isUpDown'>
	/// In_is up down.
	/// </param>
	/// <param name='in_index1'>
	/// In_index1.
	/// </param>
	/// <param name='in_index2'>
	/// In_index2.
	/// </param>
	private void updateSkillIndex(bool in_isUpDown, SByte in_index1, SByte in_index2){
		// Rotates every entry of m_skillListIndex one step forward or back, modulo
		// SKILL_SLOT_LENGTH. With three skills, 2 steps forward to 0 and 0 steps back to 2.
		SByte index = m_isDirFlag ? (SByte)(in_index1 + 1) : (SByte)(in_index1 - 1);
		for(SByte i = 0; i < m_slotPanelList.Length; i++){

				if(index >= m_slotPanelList.Length){
					index = 0;
				}else
				if(index < 0){
					index = (SByte)(m_slotPanelList.Length - 1);
				}
				
				if(in_isUpDown){
					m_skillListIndex[i]++;	
					if(m_skillListIndex[i] >= SKILL_SLOT_LENGTH){
						m_skillListIndex[i] = 0;
					}
				}else{
					m_skillListIndex[i]--;
					if(m_skillListIndex[i] < 0){
						m_skillListIndex[i] = (SByte)(SKILL_SLOT_LENGTH - 1);
					}
				}
		}
	}
	
	private void UpdateSlotText(int index){
		// Passes the label's current textId to the panel's LabelTextScaler, if it has one, with
		// centered alignment and a countdown of 2.
		LabelTextScaler textScaler = m_slotPanelList[index].GetComponent<LabelTextScaler>();
		if(textScaler != null){
			textScaler.Scaling(m_labelList[index].textId);
		}
	}
}
