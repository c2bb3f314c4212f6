/*
 * Runs the skill slot scene. Awake requests the won skill and nickname for the flagged legend
 * circle, builds one slot item per known skill and hands them, with the won index, to SlotMachine.
 * When SlotMachine completes, a nickname dialog opens. Its OK button refetches legend info and
 * moves to the Legend scene. Awake also shows the captain's avatar or a manager image, with a
 * mission label. A flagged circle in the previous schedule takes priority over the current
 * schedule.
 */
using UnityEngine;
using Network;

using System;
using System.Collections.Generic;

using PlayerAvatar;

public class SkillSlotScene : MonoBehaviour
{
	public SlotMachine SkillSlotMachine = null;
	public AvatarController PlayerAvatar;
	public GameObject PlayerImagePrefab;
	public GameObject PlayerImageAnchor;
	public Label LabelMission;
	
	private int mGotSkillId = 0;
	private string mGotNickname;

	private void Awake()
	{
		MemoryUtility.SystemGC();
		
		CameraUtility.setupCamera();
        GameStateManager.SetUseFullScreen(true);

		// This runs only when the response succeeds, circle data exists and the returned skill is
		// one of the circle's three ids. gotSkillIndex is that skill's position among them.
		MsgGetSkillSlot((int[] skillIds, int gotSkillIndex, string gotNickname) => {
			this.mGotSkillId = skillIds[gotSkillIndex];
			this.mGotNickname = gotNickname;
			
			List<SlotItem.Content> itemContents = new List<SlotItem.Content>();
			foreach (int skillId in skillIds)
			{
				SkillData skillData = SkillDataManager.Get(skillId);
				// Skill ids without SkillData produce no item, so itemContents can be shorter than
				// skillIds.
				if(skillData == null)
				{
					continue;
				}
				
				SlotItem.Content content = new SlotItem.Content();
				content.Name = skillData.name;
				content.Icon = null;
				content.IsUnloadIcon = false;
				
				itemContents.Add(content);
			}
			
			SkillSlotMachine.Setup(itemContents, gotSkillIndex, 2, () => {
				ShowDialogToExit();
			});
		});

		LegendScheduleData legendScheduleData = null;
		// Only the out schedule data is used here. It is null when no schedule id was found, and
		// CreateAvatar then returns early.
		int legendScheduleId = GetLegendScheduleId(out legendScheduleData);

		CreateAvatar(legendScheduleData);
	}
	
	private void OnDestroy()
	{		
		// Frees assets that are no longer referenced once the scene object is destroyed.
		Resources.UnloadUnusedAssets();
	}

	private void ShowDialogToExit()
	{
		GameObject dilogPrefab = Resources.Load ("LegendMission/LegendDialog") as GameObject;
		GameObject dialogObj = Instantiate(dilogPrefab) as GameObject;
		LegendDialog dialog = dialogObj.GetComponent<LegendDialog>();
		// The localized format string is filled with mGotNickname, which the slot response sets
		// before the slot is set up.
		string text = string.Format(LegendTextDataManager.Change("C_LEGEND_GET_NICKNAME"), mGotNickname);
		dialog.setTextLabel(text);
		dialog.ELegendDialogButtonType = eLegendDialogButtonType.OK;
		dialog.ELegendDialogCallBackType = eLegendDialogCallBackType.SKILLSLOT;
		// OK first refreshes LegendInfo from the server. The scene changes only after that request
		// succeeds.
		dialog.setCallBack(() => {
			this.MsgGetLegendInfo(() => {
				GameStateManager.GotoScene(GameScene.Legend);
			});
		});
	}
	
	private void CreateAvatar(LegendScheduleData scheduleData)
	{
		if (scheduleData == null)
		{
			return;
		}

		string playerName = string.Empty;
		// A manager_flg of 0 shows the captain as a 3D avatar: in the keeper uniform for a GK,
		// otherwise in the field uniform. Any other value instantiates the manager prefab under
		// PlayerImageAnchor.
		if (scheduleData.manager_flg == 0)
		{
			PcFootballerData footballerData = PcFootballerDataManager.Get(scheduleData.captain_id);
			UniformAvatarInfomation uniformAvatarInfo = (footballerData.position_id != FootballerPositionType.GK) ? scheduleData.field_uniform : scheduleData.keeper_uniform;
			PlayerAvatar.Infomation.SetInfomation(footballerData.person);
			PlayerAvatar.Infomation.SetInfomation(uniformAvatarInfo, null);
			PlayerAvatar.Generate();
			PlayerAvatar.PlayAnimation(AnimationId.C_Select, PlayMode.StopSameLayer);
			playerName = footballerData.name;
		}
		else
		{
			GameObject managerObj = Instantiate(PlayerImagePrefab) as GameObject;
			Utility.SetParent(PlayerImageAnchor, managerObj);
			playerName = scheduleData.manager_name;
		}
		
		LabelMission.Text = string.Format (LegendTextDataManager.Change("C_LEGEND_SKILLSLOT_NAME"), playerName);
	}
	
	private int GetLegendScheduleId(out LegendScheduleData scheduleData)
	{
		LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
		int legendScheduleId = 0;
		
		// The previous schedule is chosen only when one of its circle results, at keys 1 through
		// Count, has sloat_flag 1. Otherwise the current schedule id is used, and 0 means none.
		if(legendInfo.previous_legend_schedule_id != 0 && legendInfo.previous_legend_circle_result != null){
			for (int i = 1; i < (legendInfo.previous_legend_circle_result.Count + 1); ++i) {
				if (legendInfo.previous_legend_circle_result[i].sloat_flag == 1) {
					legendScheduleId = (int)legendInfo.previous_legend_schedule_id;
					break;
				}
			}
		}
		
		if (legendScheduleId == 0 && legendInfo.legend_schedule_id != 0) {
			legendScheduleId = (int)legendInfo.legend_schedule_id;
		}
		
		scheduleData = null;
		if (legendScheduleId != 0)
		{
			scheduleData = LegendScheduleDataManager.GetData (legendScheduleId);
		}
		
		return legendScheduleId;
	}
	
	private int GetLegendCircleId(out LegendCirclesData circleData)
	{
		LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
		int legendCircleId = 0;
		
		// The first flagged circle in the previous schedule wins. If none is flagged, the current
		// schedule's results are scanned. An id of 0 leaves circleData null.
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
		
		circleData = null;
		if (legendCircleId != 0)
		{
			circleData = LegendCirclesDataManager.GetData(legendCircleId);
		}
		
		return legendCircleId;
	}

	private void MsgGetSkillSlot(Action<int[], int, string> callback)
	{
		LegendCirclesData circleData;
		int legendCircleId = GetLegendCircleId(out circleData);
		new MessageGetLegendSkillSlot((Message message) => {
			MessageGetLegendSkillSlot getSkillSlotMessage = (MessageGetLegendSkillSlot)message;
			// circleData is resolved before sending, so the returned skill_id is matched against
			// the three ids from request time.
			if(getSkillSlotMessage.IsSuccess && circleData != null)
			{
				int[] skillIds = {circleData.skill_id1, circleData.skill_id2, circleData.skill_id3};
				for(int skillIndex = 0; skillIndex < skillIds.Length; ++skillIndex)
				{
					if(getSkillSlotMessage.skill_id == skillIds[skillIndex])
					{
						callback(skillIds, skillIndex, getSkillSlotMessage.nickname);
						return true;
					}
				}
			}
			// On failure, missing circle data or a skill outside the three, the handler returns
			// false and the callback never runs, so the slot is never set up.
			return false;
		}, legendCircleId, (Message message, ErrorType error, StatusCode status) => {
			switch (error)
			{
			case ErrorType.Connect:
				GameStateManager.GotoScene(GameScene.Top);
				return true;
			default:
				return false;
			}
		}).Send();
	}

	private void MsgGetLegendInfo(Action callback)
	{
		new MessageGetLegendInfo((Message message) => {
			MessageGetLegendInfo getLegendInfo = (MessageGetLegendInfo)message;
			if(getLegendInfo.IsSuccess)
			{
				// The info is stored before the callback so the Legend scene reads the refreshed
				// data.
				GameStateManager.LegendInfo.UpdateData(getLegendInfo.InfoData);
				callback();
				return true;
			}
			return false;
		}, (Message message, ErrorType error, StatusCode status) => {
			switch (error)
			{
			case ErrorType.Connect:
				GameStateManager.GotoScene(GameScene.Top);
				return true;
			default:
				return false;
			}
		}).Send();
	}
}
