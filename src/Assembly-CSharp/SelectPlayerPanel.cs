/*
 * Unity panel for one owned footballer row. It shows name, year, level, total, rarity stars and a
 * position icon, plus info and select buttons whose state depends on the footballer and an
 * optional item. SetData stores the index, item and callback, points the buttons at this script,
 * then calls SetupParam, which fills the labels, rebuilds the stars and calls SetupButton.
 * SetupButton also runs on enable, and every frame while an item is set. The click handlers pass
 * the stored index and data to the callback with an info or select state.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectPlayerPanel : MonoBehaviour {

	
	/// <summary>
	/// Receives the row index, the footballer shown and which button was clicked.
	/// </summary>
	public delegate void Callback(int _index,OwnedFootballerData _data,SelectPlayerState _result);
	
	/// <summary>
	/// Starts at -1 so the first SetupParam call loads an icon for any non-negative position id.
	/// </summary>
	private int position_id = -1;	
		
	public GameObject	prefabStar;
	public GameObject	iconPosition;
	public Label		labelName;
	public Label		labelLevel;
	public Label		labelPower;
	public Label		labelYear;
	public LabelButton[]	buttonInfo;
	public LabelButton	buttonSelect;
	
	int index;
	OwnedFootballerData footballerData;
	ItemData useItemData;
	/// <summary>
	/// Count of star objects shown, kept in step with the stars list.
	/// </summary>
	int 	starNum;
	List<GameObject> stars = new List<GameObject>();
	/// <summary>
	/// Holds the select button's own label while it shows the not-usable text; null means the label
	/// is not replaced.
	/// </summary>
	string	selectText;
	Callback callback;
	
	void Awake(){
	}
	void Start () {
	}
	void Update () {
		// With an item set, usability is checked every frame; without one, button state changes
		// only on enable or SetupParam.
		if(useItemData!=null){
			SetupButton();
		}
	
	}
	
	public void OnEnable(){
		SetupButton();
	}
	
	public void SetData(int _index,OwnedFootballerData _data,ItemData _item,Callback _callback){
		// Null data returns before anything is stored, so the previous callback, index and item
		// stay in place.
		if(_data==null) return;
		
		callback = _callback;
		buttonInfo[0].scriptWithMethodToInvoke = this;
		buttonInfo[1].scriptWithMethodToInvoke = this;
		buttonSelect.scriptWithMethodToInvoke = this;

		index = _index;
		useItemData = _item;
		SetupParam(_data);
	}

	
	public void SetupParam(OwnedFootballerData _data){
		
		footballerData = _data;
		
		
		
		if(footballerData!=null){
			labelName.Text = footballerData.commonData.name;
			labelYear.Text  = footballerData.commonData.playing_year;
			labelLevel.Text = string.Format("Lv.{0}",footballerData.level);
			labelPower.Text = footballerData.GetTotal().ToString();
			
			// position も
			RarityData rarity = RarityDataManager.Get(footballerData.commonData.rarity_id);
			// The rarity id is used directly as the star count. For example, rarity 3 with 5 stars
			// shown removes the last two; with 1 star shown it adds two.
			int			neddStar =rarity.id;
			while(starNum>neddStar && stars.Count>0){
				starNum--;
				Destroy(stars[stars.Count-1]);
				stars.RemoveAt(stars.Count-1);
			}
			while(starNum<neddStar){
				GameObject star = Instantiate(prefabStar) as GameObject;
				stars.Add(star);
				star.transform.parent = transform;
				// Stars sit 24 units apart from x-310: the first at -310, the third at -262.
				star.transform.position = transform.position + new Vector3(-310+(starNum*24),-15,-1);
				star.layer = gameObject.layer;
				starNum++;
			}
			
		
			// The icon texture is reloaded only when the position differs from the last one
			// loaded.
			if(position_id!=(int)footballerData.commonData.position_id){
			
				position_id = (int)footballerData.commonData.position_id;
				iconPosition.renderer.material.mainTexture = Resources.Load(
					PlayerPositionIcon.GetIconPath(position_id,true),
					typeof(Texture2D)
				) as Texture2D;
			
			}
			
		}
		SetupButton();

	}
	
	void SetupButton(){
		
		bool bLevelUpFlag =false;
		bool bUseFlag = false;
		bool bUseNatural = false;
		
		
		if(footballerData!=null){
			// Zero or fewer bonus points shows buttonInfo[0], otherwise buttonInfo[1], so exactly
			// one info button is visible.
			bLevelUpFlag=(footballerData.bonus_point<=0);
			GameStateManager.DeactivateChildren(buttonInfo[0].gameObject,bLevelUpFlag);
			GameStateManager.DeactivateChildren(buttonInfo[1].gameObject,!bLevelUpFlag);
			buttonInfo[0].gameObject.SetActiveRecursively(bLevelUpFlag);
			buttonInfo[1].gameObject.SetActiveRecursively(!bLevelUpFlag);
			
			// item使用不能チェック
			bUseFlag = false;
			if(useItemData!=null){
				if(useItemData.category_id==ItemCategoryId.LEVEL_UP || useItemData.category_id==ItemCategoryId.COACH){
					// レベルアップ系
					bUseFlag = (footballerData.level<footballerData.levelMax);
				}else if(useItemData.category_id==ItemCategoryId.STATUS_RESET || useItemData.category_id==ItemCategoryId.STATUS_RESET6 || useItemData.category_id==ItemCategoryId.STATUS_RESET5 || useItemData.category_id==ItemCategoryId.STATUS_RESET4){
					// パラメータリセット系
					bUseFlag = footballerData.GetParamTotal()>0;
				}else if(useItemData.category_id==ItemCategoryId.SKILL_BALL){
					// スキルボール
					// 振れる枠があるか?
					int[] 	useSkillIds = new int[3]{ footballerData.skill_id1,footballerData.skill_id2,footballerData.skill_id3};
					SkillData neoSkillData = SkillDataManager.GetFormSkillBallItemId(useItemData.id);
					// An empty slot (id 0) allows the skill ball. The same skill, or the same
					// logic skill, at an equal or higher level blocks it, sets bUseNatural and
					// ends the loop. For example, slots {0, lv3 match, …} against a level 2 ball
					// end false, even though slot one set true.
					for(sbyte i=0;i<3;i++){
						if(useSkillIds[i]==0){
							bUseFlag=true;
						}else{
							SkillData skillData = SkillDataManager.Get(useSkillIds[i]);
							// スキル同じか？
							if(skillData.skill_id == neoSkillData.skill_id){
								if(skillData.level >=neoSkillData.level){
									bUseFlag=false;
									bUseNatural = true;
									break;
								}else{
									bUseFlag = true;
								}
							}else if(skillData.logic_skill_id == neoSkillData.logic_skill_id){
								if(skillData.level >=neoSkillData.level){
									bUseFlag=false;
									bUseNatural = true;
									break;
								}else{
									bUseFlag = true;
								}
							}else{
								bUseFlag = true;
							}
						}
					}
					// If still usable, the footballer's base skill at skill_slot_number is
					// compared the same way and can still block the item.
					if(bUseFlag){
						if(footballerData.skill_slot_number>0){
							int usedSkillId=0;
							switch(footballerData.skill_slot_number){
							case 1:usedSkillId=footballerData.commonData.skill_id1;break;
							case 2:usedSkillId=footballerData.commonData.skill_id2;break;
							case 3:usedSkillId=footballerData.commonData.skill_id3;break;
							}
							if(usedSkillId>0){
								SkillData	useSkill = SkillDataManager.Get(usedSkillId);
								if(useSkill.skill_id == neoSkillData.skill_id){
									if(useSkill.level >=neoSkillData.level){
										bUseFlag=false;
										bUseNatural = true;
									}else{
										bUseFlag = true;
									}
								}else if(useSkill.logic_skill_id == neoSkillData.logic_skill_id){
									if(useSkill.level >=neoSkillData.level){
										bUseFlag=false;
										bUseNatural = true;
									}else{
										bUseFlag = true;
									}
								}else{
									bUseFlag = true;
								}
							}
						}
					}
					
				}else if(useItemData.category_id==ItemCategoryId.SKILL_ERASER || useItemData.category_id==ItemCategoryId.SKILL_SPOIT){
					// スキル削除系
					//　置き換わる枠があるか？
					bUseFlag = footballerData.skill_slot_number >0;
				}
				
				

			}
			// The select button stays visible but disabled, with the not-usable text; its original
			// label is saved once.
			if(bUseNatural){
				// スキルボールでスキルが同じ、レベルが同じか低い
				buttonSelect.GetComponent<LabelButton>().enabled = false;
				buttonSelect.GetComponent< MeshRenderer >().enabled = false;
				if(selectText==null){
					selectText = buttonSelect.transform.FindChild("View").GetComponent<Label>().Text;
				}
				buttonSelect.transform.FindChild("View").GetComponent<Label>().Text = LegendTextDataManager.Change("ITEM_NOT_USE");
			}else{
				// Re-enables and restores the label only if it was replaced earlier.
				if(selectText!=null){
					buttonSelect.GetComponent<LabelButton>().enabled = true;
					buttonSelect.GetComponent< MeshRenderer >().enabled = true;
					buttonSelect.transform.FindChild("View").GetComponent<Label>().Text = selectText;
					selectText = null;
				}
				GameStateManager.DeactivateChildren(buttonSelect.gameObject,bUseFlag);
				buttonSelect.gameObject.SetActiveRecursively(bUseFlag);
			}
		}else{
		
			// データ無し カラ
			GameStateManager.DeactivateChildren(buttonInfo[0].gameObject,false);
			GameStateManager.DeactivateChildren(buttonInfo[1].gameObject,false);
			GameStateManager.DeactivateChildren(buttonSelect.gameObject,false);
			buttonInfo[0].gameObject.SetActiveRecursively(false);
			buttonInfo[1].gameObject.SetActiveRecursively(false);
			buttonSelect.gameObject.SetActiveRecursively(false);
		}
	}
	
	
	/// <summary>
	/// Does nothing when no callback has been set through SetData.
	/// </summary>
	void ClickInfoButton(){
		if(callback!=null){
			callback( index,footballerData,SelectPlayerState.StateInfo);
		}
	}
	void ClickSelectButton(){
		if(callback!=null){
			callback( index,footballerData,SelectPlayerState.StateSelect);
		}
	}
}
