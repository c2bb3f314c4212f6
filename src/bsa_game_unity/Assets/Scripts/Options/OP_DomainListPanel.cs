/*
 * One row of the domain list: SetData fills the domain icon, club name, level, last play date and
 * emblem from the user data, or a no-data text when there is none. Its button calls
 * OnClickChangeButton, which hands the row's index, domain id and user data to the callback.
 * OnDestroy clears the emblem and label materials and textures from their renderers.
 */
using UnityEngine;
using System;

// ドメインリストパネル
public class OP_DomainListPanel : MonoBehaviour
{
	public delegate void Callback(int _index, int _domain_id, UserData _data);
	
	private int					index;
	private int					domain_id;
	private UserData			userData;
	private Callback			callback;
	
	public Label				labelName;
	public Label				labelLevel;
	public Label				labelLastPlay;
	public Label				labelTime;
	public GameObject			imageEmblem;
	public DomainIcon			domainIcon;
	
	public LabelButton			button;
	
	void Awake()
	{
	}

	void Start()
	{
		// Routes the button's click to OnClickChangeButton by method name on this component.
		if (button != null) {
			button.scriptWithMethodToInvoke = this;
			button.methodToInvoke = "OnClickChangeButton";
		}
	}
	
	void Update()
	{
	}
	
	void OnDestroy()
	{
		if (imageEmblem != null) {
			if (imageEmblem.renderer != null) {
				if (imageEmblem.renderer.material != null) {
					imageEmblem.renderer.material.mainTexture = null;
				}
				imageEmblem.renderer.material = null;
			}
		}

		LabelDelete (labelName);
		LabelDelete (labelLevel);
		LabelDelete (labelLastPlay);
		LabelDelete (labelTime);
	}

	private void LabelDelete(Label in_label)
	{
		if (in_label != null) {
			if (in_label.renderer != null) {
				if (in_label.renderer.material != null) {
					if (in_label.renderer.material.mainTexture != null) {
						in_label.renderer.material.mainTexture = null;
					}
					in_label.renderer.material = null;
				}
			}
		}
	}

	
	public void SetData(int _index, int _domain_id, UserData _data, Callback _callback)
	{
		index		= _index;
		domain_id	= _domain_id;
		userData	= _data;

		// ドメインアイコン更新
		domainIcon.SetIcon (domain_id);
		
		// UserDataあり
		if (userData != null) {
			// Club Name
			labelName.Text = userData.club_name;

			// Level
			labelLevel.Text = "Lv." + userData.level;
			
			// LastPlay
			labelTime.Text = string.Empty;
			// The last play label and date are set only when played_at is present; otherwise the
			// date text stays empty. Month and day are zero-padded, so month 3 and day 5 show as
			// 03 and 05.
			if (!string.IsNullOrEmpty(userData.played_at)) {
				labelLastPlay.Text = TextDataManager.Change("C_FRIEND_LABEL_TIME_LASTPLAY");
				
				DateTime dateTime = DateTime.Parse(userData.played_at);
				string dateTimeText = string.Format("{0}-{1:D2}-{2:D2}", dateTime.Year, dateTime.Month, dateTime.Day);
				labelTime.Text = dateTimeText;
			}
			
			// Emblem
			if (userData.emblem_id > 0) {
				EmblemData	emblemData = EmblemDataManager.Get(userData.emblem_id);
				imageEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
			}
			
			// ドメイン選択ボタン
			if (button != null) {
				// The row for the domain currently in play has its change button destroyed, so
				// only other domains can be tapped.
				if (GameStateManager.DomainId == userData.domain_id) {
					// 現在位置
					Destroy(button.gameObject);
					button = null;
				}
			}
			
			// UserDataなし
		} else {
			// Club Name
			labelName.Text = TextDataManager.Change ("C_OPTION_LABEL_DOMAIN_NO_DATA");
			
			// Level
			labelLevel.Text = "Lv. --";
			
			// Emblem
			if (imageEmblem != null) {
				// Without user data the emblem object is destroyed and the field cleared, so
				// OnDestroy's null check skips it.
				Destroy (imageEmblem);
				imageEmblem = null;
			}
		}

		// The callback is set last; a tap before SetData finds it null and does nothing.
		callback = _callback;
	}
	
	public void OnClickChangeButton()
	{
		if (callback != null) {
			callback(index, domain_id, userData);	// ここでドメイン切り替え処理をコール
		}
	}
}
