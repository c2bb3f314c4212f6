/*
 * Shows one row of trade contents, which is an owned footballer, an inbox player or an item.
 * SetData keeps the row and callbacks, fills the matching section, and works out can_gift for the
 * two player kinds. Each frame, Update activates only the section whose data is set and, for
 * footballers, picks which info button shows. The info buttons call onClickInfo or
 * OnClickInboxPlayerInfo on this panel, which pass can_gift or the footballer id to the callbacks
 * from SetData.
 */
using UnityEngine;
using DataBase;

public class TradePlayerFixListPanel : MonoBehaviour
{
		public delegate void OwnedFootballerCallback (int _index, OwnedFootballerData _data, int _result);

		public delegate void InboxPlayerCallback (int footballerId);

		int index;
		public TradeFixListData data;

		public GameObject footballerContentsParent;
		public GameObject inboxPlayerContentsParent;
		public GameObject itemContentsParent;

		public Label footballerNameLabel;
		public Label footballerYearLabel;
		public GameObject positionIcon;
		public GameObject starPrefab;

		public LabelButton infoButton;
		public LabelButton infoButton2;

		/// <summary>
		/// Gift flag handed to the owned callback on an info tap, set per row by the footballer and
		/// inbox player setters.
		/// </summary>
		private int can_gift = 0;
		private OwnedFootballerCallback ownedCallback;
		private InboxPlayerCallback inboxCallback;

		public Label inboxPlayerNameLabel;
		public Label inboxPlayerYearLabel;
		public GameObject playerIcon;
		public LabelButton inboxPlayerInfoButton;

		public Renderer imageRenderer;
		public Label itemNameLabel;
		public Label itemSendCountLabel;

		private void Awake ()
		{
				// Pointing the buttons' invoke target at this panel lets them reach the click
				// handlers here.
				infoButton.scriptWithMethodToInvoke = this;
				infoButton2.scriptWithMethodToInvoke = this;
				inboxPlayerInfoButton.scriptWithMethodToInvoke = this;
		}

		private void Start ()
		{
		}

		private void Update ()
		{
				if (data == null)
						return;

				UpdateObjectsActivation ();
		}

		/// <summary> ゲームオブジェクトのアクティベート処理 </summary>
		void UpdateObjectsActivation ()
		{
				if (data == null)
						return;

				// A section's children are active only when its data is present; since a row holds
				// one kind, at most one section shows.
				GameStateManager.DeactivateChildren (footballerContentsParent, (data.FootballerData != null));
				GameStateManager.DeactivateChildren (inboxPlayerContentsParent, (data.InboxPlayerData != null));
				GameStateManager.DeactivateChildren (itemContentsParent, (data.ItemData != null));

				UpdateInformationButton ();
		}

		void UpdateInformationButton ()
		{
				OwnedFootballerData ofd = data.FootballerData;

				if (ofd == null)
						return;

				UserData ud = GameStateManager.UserData.Value;
				if (ud == null)
						return;

				// A footballer with bonus points owned by the current user gets infoButton2; all
				// others get infoButton.
				if (ofd.bonus_point > 0 && ud.id == ofd.user_id) {
						GameStateManager.DeactivateChildren (infoButton2.gameObject, true);
						GameStateManager.DeactivateChildren (infoButton.gameObject, false);

						infoButton2.gameObject.SetActiveRecursively (true);
						infoButton.gameObject.SetActiveRecursively (false);
				} else {
						GameStateManager.DeactivateChildren (infoButton2.gameObject, false);
						GameStateManager.DeactivateChildren (infoButton.gameObject, true);

						infoButton2.gameObject.SetActiveRecursively (false);
						infoButton.gameObject.SetActiveRecursively (true);
				}
		}

		private void CreateRarityIndication (int rarityId)
		{
				RarityData data = RarityDataManager.Get (rarityId);
				// Draws one star per step up to the rarity record's id, spaced 24 units apart: id
				// 3 puts stars at x offsets -115, -91 and -67.
				for (int i = 0; i < data.id; i++) {
						GameObject obj = Instantiate (starPrefab) as GameObject;
						obj.transform.parent = this.transform;
						obj.transform.position = this.transform.position + new Vector3 (-115 + i * 24, -15, -1);
						obj.layer = this.gameObject.layer;
				}
		}

		private void SetFootballerData (OwnedFootballerData _data)
		{
				footballerNameLabel.Text = _data.commonData.name;
				footballerYearLabel.Text = _data.commonData.playing_year;

				CreateRarityIndication (_data.commonData.rarity_id);

				// The position id is cast to InBoxListItem.PositionIcon to get the Resources path
				// of the texture.
				positionIcon.renderer.material.mainTexture = Resources.Load (LabelAttributeExtensions.GetLabel ((InBoxListItem.PositionIcon)_data.commonData.position_id), typeof(Texture2D)) as Texture2D;

				// Pc footballers take can_gift from their PcFootballerData, or 0 if none is found;
				// other types get 1.
				if (_data.footballer_type == OwnedFootballerType.Pc) {
						PcFootballerData pfd = PcFootballerDataManager.Get (_data.footballer_id);
						can_gift = 0;
						if (pfd != null) {
								can_gift = pfd.can_gift;
						}
				} else {
						can_gift = 1;
				}
		}

		private void SetInboxPlayerData (TradeInboxPlayerData _data)
		{
				inboxPlayerNameLabel.Text = _data.name;
		
				if (_data.footballer_type == OwnedFootballerType.Pc) {
						PcFootballerData data = PcFootballerDataManager.Get (_data.footballer_id);
						if (data != null) {
								inboxPlayerYearLabel.Text = data.playing_year;
								CreateRarityIndication (data.rarity_id);
								playerIcon.renderer.material.mainTexture = Resources.Load (LabelAttributeExtensions.GetLabel ((InBoxListItem.PositionIcon)data.position_id)) as Texture2D;
								can_gift = data.can_gift;
						} else {
								playerIcon.renderer.material.mainTexture = Resources.Load (InBoxListItem.PLYAER_ICON_PATH) as Texture2D;
								can_gift = 0;
						}
				} else {
						// Non-Pc inbox players lose their info button and show the barcode icon.
						Destroy(inboxPlayerInfoButton.gameObject);
						playerIcon.renderer.material.mainTexture = Resources.Load (InBoxListItem.BARCODE_ICON_PATH) as Texture2D;
						can_gift = 1;
				}
		}

		private void SetItemData (TradeItemData _data)
		{
				ItemData data = ItemDataManager.Get (_data.item_id);

				imageRenderer.material.mainTexture = data.LoadIcon ();
				itemNameLabel.Text = data.name;
				itemSendCountLabel.Text = string.Format (TextDataManager.Change ("C_TRADE_LABEL_ITEM_SEND_COUNT"), _data.item_count);
		}

		// IDで一時検索してセットする
		public void SetData (int _index, TradeFixListData _data, OwnedFootballerCallback ownedCB, InboxPlayerCallback inboxCB)
		{
				if (_data != null) {
						index = _index;
						data = _data;
			
						// A footballer takes priority over an inbox player, and an item is assumed
						// when neither is set.
						if (data.FootballerData != null) {
								SetFootballerData (data.FootballerData);
						} else if (data.InboxPlayerData != null) {
								SetInboxPlayerData (data.InboxPlayerData);
						} else {
								SetItemData (data.ItemData);
						}
				}
				// Callbacks are replaced even when _data is null.
				ownedCallback = ownedCB;
				inboxCallback = inboxCB;
		}

		public void Hide ()
		{
				GameStateManager.DeactivateChildren (this.gameObject, false);
				// Update does not run on an inactive object, so a hidden row does not reactivate
				// its sections.
				gameObject.SetActiveRecursively (false);
		}

		public void onClickInfo ()
		{
				if (ownedCallback != null) {
						ownedCallback (index, data.FootballerData, can_gift);
				}
		}

		/// <summary> INBOXプレイヤーの情報ボタンをタップしたときのコールバック </summary>
		public void OnClickInboxPlayerInfo ()
		{
				if (inboxCallback == null)
						return;

				TradeInboxPlayerData inboxPlayerData = data.InboxPlayerData;
				if (inboxPlayerData == null)
						return;

				// Barcode inbox players never reach the callback.
				if (inboxPlayerData.footballer_type == OwnedFootballerType.Barcode)
						return;

				inboxCallback (inboxPlayerData.footballer_id);
		}
}
