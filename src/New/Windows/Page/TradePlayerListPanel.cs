/*
 * Fills one row of the trade player list and keeps its check box state. SetData writes the labels,
 * spawns rarity stars and works out the trade rate and whether the player can be traded. It then
 * shows either a reason text with no check box or an unchecked box. Clicking toggles between CHECK
 * and DONE and reports to the callback with code 0, the info button reports with code 1, and
 * Update redraws the check box from currentCheckType every frame.
 */
using UnityEngine;
using DataBase;

/// <summary> トレードに出す選手のリスト項目 </summary>
public class TradePlayerListPanel : MonoBehaviour
{
		/// <summary> チェックボックスの状態 </summary>
		public enum CHECK_TYPE
		{
				NON,		// チェックボックス無し(トレードできない)
				CHECK,		// 未チェック
				DONE,		// チェック済み
				DISABLE,	// チェックできない
		}

		public Label nameLabel;
		public Label levelLabel;
		public Label powerLabel;
		public Label yearLabel;
		public Label stateLabel;		// トレードできない理由
		public GameObject positionIcon;
		public GameObject starPrefab;

		public LabelButton infoButton;
		public LabelButton checkButtonCheck;
		public LabelButton checkButtonDone;
		public LabelButton checkButtonDisble;

		public CHECK_TYPE currentCheckType = CHECK_TYPE.NON;
		public int trade_rate = TradeScene.DEFAULT_TRADE_RATE;
		public OwnedFootballerData data;

		int index;
		TradePlayerListGenerator.Callback callback;

		private void Awake ()
		{
				// Makes this component the script each button invokes, so their click methods are
				// looked up on this panel.
				infoButton.scriptWithMethodToInvoke = this;
				checkButtonCheck.scriptWithMethodToInvoke = this;
				checkButtonDone.scriptWithMethodToInvoke = this;
				checkButtonDisble.scriptWithMethodToInvoke = this;
		}

		private void Update ()
		{
				// Nothing is drawn until SetData supplies data. After that, changes to the public
				// currentCheckType show on the next frame.
				if (data == null)
						return;

				ChengeCheckBox (currentCheckType);
		}

		// データ設定
		public void SetData (int _index, OwnedFootballerData _data, TradePlayerListGenerator.Callback _callback)
		{
				if (_data == null)
						return;

				index = _index;
				data = _data;
				callback = _callback;

				nameLabel.Text = data.commonData.name;
				yearLabel.Text = data.commonData.playing_year;
				levelLabel.Text = "Lv." + data.level.ToString ();
				powerLabel.Text = data.GetTotal ().ToString ();

				//レア度生成
				RarityData rarity = RarityDataManager.Get (data.commonData.rarity_id);
				// The number of stars equals the rarity id, spaced 24 units apart from the row's
				// world position. For example, rarity id 3 places stars at x offsets -310, -286
				// and -262, each at -15 in y and -1 in z.
				for (int i = 0; i < rarity.id; i++) {
						GameObject obj = Instantiate (starPrefab) as GameObject;
						obj.transform.parent = transform;
						obj.transform.position = transform.position + new Vector3 (-310 + 24 * i, -15, -1);
						obj.layer = gameObject.layer;
				}

				// The position id is cast to PositionIcon, whose label serves as the Resources
				// path of the icon texture.
				positionIcon.renderer.material.mainTexture = Resources.Load (LabelAttributeExtensions.GetLabel ((InBoxListItem.PositionIcon)data.commonData.position_id)) as Texture2D;

				// トレードで獲得できるランク(バーコード選手は既定)
				trade_rate = TradeScene.DEFAULT_TRADE_RATE;
				bool canTrade = true;
				// Only PC players read a rate from PcFootballerData, and a rate of 0 marks them
				// untradable; if that record is missing, the default rate stays and trading is
				// allowed.
				if (data.footballer_type == OwnedFootballerType.Pc) {
						PcFootballerData pcData = PcFootballerDataManager.Get (data.footballer_id);
						if (pcData != null) {
								trade_rate = pcData.trade_rate;
								canTrade = (pcData.trade_rate != 0);
						}
				}

				// トレードできない選手は理由を出してチェックボックス無し
				currentCheckType = CHECK_TYPE.NON;
				stateLabel.Text = string.Empty;
				// The first matching state wins, so a player already in a trade shows that reason
				// even if also a starter; only a player matching none of the states gets an
				// unchecked box.
				if (data.commonData.IsState (FootballerInfoType.TRADE)) {
						stateLabel.textId = "C_PRESENT_STATE_TRADE";
				} else if (!canTrade || data.commonData.IsState (FootballerInfoType.PRESENT_NG)) {
						stateLabel.textId = "C_PRESENT_STATE_NOT_TRADE";
				} else if (data.commonData.IsState (FootballerInfoType.INHIBITED_DEST_DOMAIN)) {
						stateLabel.textId = "C_PRESENT_STATE_OTHER_DIVISION";
				} else if (data.commonData.IsState (FootballerInfoType.NORMAL_STAMEN)) {
						stateLabel.textId = "C_PRESENT_STATE_START_MEMBER";
				} else if (data.commonData.IsState (FootballerInfoType.CUP_PLAYER)) {
						stateLabel.textId = "C_PRESENT_STATE_CUP_MEMBER";
				} else if (data.commonData.IsState (FootballerInfoType.NIGHT_CUP_PLAYER)) {
						stateLabel.textId = "C_PRESENT_STATE_NIGHTCUP_MEMBER";
				} else if (data.commonData.IsState (FootballerInfoType.LEGEND_PLAYER)) {
						stateLabel.textId = "C_PRESENT_STATE_LEGEND_MEMBER";
				} else if (data.commonData.IsState (FootballerInfoType.REALTIME_MATCH_PLAYER)) {
						stateLabel.textId = "C_PRESENT_STATE_REALTIME_MATCH_MEMBER";
				} else {
						currentCheckType = CHECK_TYPE.CHECK;
				}
				ChengeCheckBox (currentCheckType);
		}

		// リスト項目を押したとき
		public void onClickCheckBox ()
		{
				// NON and DISABLE rows ignore clicks and send no callback. The state flips before
				// the callback, so the receiver sees the new value.
				if (currentCheckType == CHECK_TYPE.CHECK) {
						currentCheckType = CHECK_TYPE.DONE;
				} else if (currentCheckType == CHECK_TYPE.DONE) {
						currentCheckType = CHECK_TYPE.CHECK;
				} else {
						return;
				}

				if (callback != null)
						callback (index, data, 0);
		}

		// 情報ボタン
		public void OnClickInfoButton ()
		{
				if (callback != null)
						callback (index, data, 1);
		}

		void ChengeCheckBox (CHECK_TYPE type)
		{
				// Shows at most one of the three buttons; NON hides them all.
				ShowButton (checkButtonCheck, type == CHECK_TYPE.CHECK);
				ShowButton (checkButtonDone, type == CHECK_TYPE.DONE);
				ShowButton (checkButtonDisble, type == CHECK_TYPE.DISABLE);
		}

		void ShowButton (LabelButton button, bool flag)
		{
				GameStateManager.DeactivateChildren (button.gameObject, flag);
				button.gameObject.SetActiveRecursively (flag);
		}
}
