/*
 * Shows one friend row in the trade friend list and, when a callback is given, adds a status icon
 * and an action button. SetData fills name, level, last play date, friend count, emblem and domain
 * icon from the friend's UserData. With no callback it stops there. Otherwise it checks that the
 * two domains may trade, maps alive to an icon, and picks the button label from the TradeScene
 * found in Awake. Both click handlers report index, friend and chosen button type back through the
 * callback.
 */
using UnityEngine;
using System;

using DataBase;

public class TradePanel : MonoBehaviour
{
		public enum BUTTON_TYPE
		{
				REQUEST = 0,
				CONFIRM,
				/// <summary>
				/// DETAIL shares the value 0 with REQUEST, so the two compare equal.
				/// </summary>
				DETAIL = REQUEST	// 選手選択(依頼)
		}

		public enum ICON_TYPE
		{
				NONE = -1,
				NOW,
				OK,
				LOGIN_NOT
		}

		public delegate void Callback (int _index, TradeFriendData _data, BUTTON_TYPE stype);
		int index;
		TradeFriendData friendData;

		public Label labelName;
		public Label labelLevel;
		public Label labelLastPlay;
		public Label labelTime;
		public Label labelFriendNumber;
		public Label labelNotTrade;
		public GameObject imageEmblem;

		public DomainIcon domainIcon;

		public LabelButton buttonBluePrefab;

		public GameObject iconNow;
		public GameObject iconOk;

		public Transform positionButton2;

		private LabelButton button2;
		Callback callback;
		TradeScene scene;
		BUTTON_TYPE buttonType;

		private void Awake ()
		{
				scene = FindObjectOfType (typeof(TradeScene)) as TradeScene;
		}

		private void Start ()
		{

		}

		private void Update ()
		{

		}

		public void SetData (int _index, TradeFriendData _data, Callback _callback)
		{
				index = _index;
				friendData = _data;

				if (friendData != null) {
						UserData ud = friendData.UserData;
						if (ud != null) {
								labelName.Text = ud.club_name;
								labelLevel.Text = "Lv." + ud.level;
								

								labelTime.Text = string.Empty;
								if (!string.IsNullOrEmpty (ud.played_at)) {
										labelLastPlay.Text = TextDataManager.Change ("C_FRIEND_LABEL_TIME_LASTPLAY");
										// played_at is parsed with DateTime.Parse and shown as
										// year, then zero-padded month and day.
										DateTime dt = DateTime.Parse (ud.played_at);	
										string datestr = string.Format ("{0}-{1:D2}-{2:D2}", dt.Year, dt.Month, dt.Day);
										labelTime.Text = datestr;
								}

								
								ClubLevelData levelData = ClubLevelDataManager.Get (ud.level);
								// The shown count adds friends and both invite counts, compared
								// against the club level's max_friend_cnt.
								int friendCount = ud.friend_count + ud.friend_invited_count + ud.friend_inviting_count;
								labelFriendNumber.Text = string.Format (TextDataManager.Change ("C_FRIEND_LABEL_FRIEND_NUM"), friendCount, levelData.max_friend_cnt);
								
								// An emblem id of 0 or below leaves the emblem texture as it was.
								if (ud.emblem_id > 0) {
										EmblemData ed = EmblemDataManager.Get (ud.emblem_id);
										imageEmblem.renderer.material.mainTexture = ed.LoadIcon ();
								}

							  // ドメインアイコン表示
								domainIcon.SetIcon(ud.domain_id);
						}
				}

				callback = _callback;

				if (callback == null)
						return;

				bool tradeEnable = DomainAccessibilityDataManager.IsTrade(GameStateManager.DomainId, friendData.UserData.domain_id);

				if (tradeEnable == false)
						return;
			
				GameObject objIcon = null;
				string strName = string.Empty;

				ICON_TYPE dp = ICON_TYPE.NONE;
				// alive maps 0 to OK, 1 to NOW and 2 to LOGIN_NOT. Any other value leaves NONE,
				// and no icon is created.
				if (friendData.alive == 0) {
						dp = ICON_TYPE.OK;
				} else if (friendData.alive == 1) {
						dp = ICON_TYPE.NOW;
				} else if (friendData.alive == 2) {
						dp = ICON_TYPE.LOGIN_NOT;
				}

				labelNotTrade.textId = string.Empty;
				bool baddButton2 = false;
				if (dp == ICON_TYPE.NOW) {
						objIcon = Instantiate (iconNow) as GameObject;
				} else if (dp == ICON_TYPE.OK) {
						objIcon = Instantiate (iconOk) as GameObject;
						baddButton2 = true;
				} else if (dp == ICON_TYPE.LOGIN_NOT) {
						int loginDay = GameConstantDataManager.Get ("PRESENT_LIMIT_LOGIN_DAY").intValue;
						int clubLevel = GameConstantDataManager.Get ("PRESENT_LIMIT_CLUB_LEVEL").intValue;
						string strMassage = string.Format (TextDataManager.Change ("C_TRADE_LABEL_RECEPTION_LIMIT_MESSAGE"), loginDay, clubLevel);
						labelNotTrade.Text = strMassage;
				}

				// NON and REQUEST give a request button; every other confirm type gives a confirm
				// button.
				switch (scene.currentConfirmType) {
				case TradeScene.CONFIRM_TYPE.NON:
				case TradeScene.CONFIRM_TYPE.REQUEST:
						buttonType = BUTTON_TYPE.REQUEST;
						break;
				default:
						buttonType = BUTTON_TYPE.CONFIRM;
						break;
				}

				if (buttonType == BUTTON_TYPE.REQUEST)
						strName = TextDataManager.Change ("C_TRADE_REQUEST_BUTTON");
				else
						strName = TextDataManager.Change ("C_TRADE_CONFIRM_BUTTON");

				// Any confirm type other than NON adds the button even when the friend's state is
				// not OK.
				if (scene.currentConfirmType != TradeScene.CONFIRM_TYPE.NON) {
						baddButton2 = true;
				}

				if (baddButton2) {
						button2 = Instantiate (buttonBluePrefab) as LabelButton;
						if (button2 != null) {
								Transform tr = this.transform;
								button2.transform.parent = tr;
								button2.transform.position = positionButton2.position;
								Utility.SetActiveAndLayerRecursively (button2.gameObject, this.gameObject);
								button2.Text = strName;
								//TradePanelScriptキャッシュを作るのが処理が重い
								button2.scriptWithMethodToInvoke = this;
								button2.methodToInvoke = "OnClickButton2";
						}
				}

				if (objIcon != null) {
						objIcon.transform.parent = this.gameObject.transform;
						// Places the status icon 32 units above the emblem and slightly forward on
						// z.
						objIcon.transform.position = imageEmblem.transform.position + new Vector3(0f, 32f, -0.1f);
						Utility.SetActiveAndLayerRecursively (objIcon.gameObject, this.gameObject);
				}
		}

		/// <summary>
		/// Both handlers send the same buttonType chosen in SetData.
		/// </summary>
		public void OnClickButton ()
		{
				if (callback != null)
						callback (index, friendData, buttonType);
		}

		public void OnClickButton2 ()
		{
				if (callback != null)
						callback (index, friendData, buttonType);
		}
}
