/*
 * Drives a scene that lists items waiting in the user's box, lets the user receive or sell them,
 * and shows a 3D preview of a footballer entry. Awake loads cached data, reads the page size,
 * initializes the list panels and a messenger, and sends the first list request; Start then waits
 * until the messenger holds a list and opens the list panel. Receive, sell and info actions share
 * the isPushButton flag, which blocks a second action while a dialog, request or window from the
 * first is still pending. They also share mClubMoney, a local copy of the user's game_point that
 * is checked, reduced, raised and written back to the global user data. After each result dialog
 * the list is refreshed and a tutorial clear animation may start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// InBox scene logic.
/// </summary>
public class InBoxScene : MonoBehaviour
{
	/// <summary>Panels</summary>
	private enum Panel
	{
		/// <summary>
		/// The numeric values, 0 to 3, are the indices passed to mPanelManager.BringIn and compared
		/// with CurrentPanel.index by the tab handlers.
		/// </summary>
		BOOT = 0,
		LIST,
		HISTORY,
		SENDHISTORY
	}

	public UIPanelManager mPanelManager;
	public Label mListEmptyText;
	private InBoxListPanel mInBoxListPanel;
	private InBoxHistoryListPanel mInBoxHistoryListPanel;
	private InBoxSendHistoryListPanel mInBoxSendHistoryListPanel;
	/// <summary>
	/// Created in Awake with this scene; Start and syncNextInBoxItemList poll its getInBoxItemList
	/// until it returns a non-null list.
	/// </summary>
	private InBoxMessenger               mInBoxMessenger;
	/// <summary>
	/// Read from global user data by getUserData, reduced by checkClubMoney when pay is true,
	/// raised and reconciled by exchangeClubMoney, and copied back to the user data by
	/// updateUserData.
	/// </summary>
	private long                         mClubMoney;
	/// <summary>
	/// Set by receiveStartInBox, receivedFootBallerLevelUp or the sell callback just before
	/// showReceivedDialog displays it.
	/// </summary>
	private string                       mResultMessage;
	/// <summary>
	/// Set to true when a receive, sell or info action starts and cleared when the dialog or window
	/// it opened closes; tab clicks and the help button do nothing while it is true.
	/// </summary>
	public bool isPushButton;
	private Tutorial2Scene objectT2scene;
	/// <summary>
	/// First list row pinned by the login bonus guidance; Update holds its z at t2Pos_z until
	/// FinalizeGuidance sets this back to null.
	/// </summary>
	private GameObject InboxObject;
	private float t2Pos_z;

	// TEXT ID定義
	public static string INBOX_LABEL_DATE_FORMAT = "C_INBOX_LABEL_DATE_FORMAT";
	/// <summary>
	/// Like the one above, these are keys passed to TextDataManager.Change, and the resulting text
	/// is then used as a string.Format template.
	/// </summary>
	public static string INBOX_LABEL_GET_BUTTON = "C_INBOX_LABEL_GET_BUTTON";
	public static string INBOX_LABEL_LIST_EMPTY = "C_INBOX_LABEL_LIST_EMPTY";
	public static string INBOX_MESSAGE_SALE_CONFIRM  = "C_INBOX_MESSAGE_SALE_CONFIRM";
	public static string INBOX_MESSAGE_SALE_CONFIRM_LEVEL_MAX  = "C_INBOX_MESSAGE_SALE_CONFIRM_LEVEL_MAX";
	public static string INBOX_MESSAGE_SALE_CONFIRM_EX  = "C_INBOX_MESSAGE_SALE_CONFIRM_EX";
	public static string INBOX_MESSAGE_SALE_CONPLETED  = "C_INBOX_MESSAGE_SALE_CONPLETED";
	public static string INBOX_MESSAGE_RESULT_RECEIVED  = "C_INBOX_MESSAGE_RESULT_RECEIVED";
	public static string INBOX_MESSAGE_RESULT_RECEIVED2  = "C_INBOX_MESSAGE_RESULT_RECEIVED2";

	/// <summary>遊び方ヘルプのＵＲＬ</summary>
	static string IN_BOX_URL     = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "bfb-information/news/present_box/index.htm";
	/// <summary>
	/// IN_BOX_URL is the default; ClickRetentionPeriodButton switches to the stage or dev constant
	/// only when the test server flag is set.
	/// </summary>
	static string IN_BOX_URL_STA = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/news/present_box/index.htm";
	static string IN_BOX_URL_DEV = DomainDefine.HTTPS_s3_ap_northeast_1_amazonaws_com + "sta-bfb-information/news/present_box/index.htm";

	/// <summary>1リクエストあたりの取得数</summary>
	private int mItemCountPerRequest = 100;

	/// <summary>
	/// The order of steps matters here: the messenger must exist before Start begins polling it,
	/// and the list panel needs the page size before it can be initialized.
	/// </summary>
	public void Awake() {
		// カメラが全画面になっていることを保証する
		CameraUtility.setupCamera();

		// データベース読み込み
		if( InboxNotDeleteItemDataManager.Count == 0 ){
			// The load runs only when the cache is empty, and OnDestroy resets it, so each visit
			// to the scene starts from a fresh load.
			InboxNotDeleteItemDataManager.Instance.Load();
		}
		// Seeds mClubMoney from the global user data, or sets it to 0 when there is none.
		getUserData();

		// データベースから1リクエストあたりの取得数を取得
		try{
			// Any exception from the lookup is swallowed, so the default of 100 stays in place
			// when the constant cannot be read.
			mItemCountPerRequest = GameConstantDataManager.Get("IN_BOX_ITEM_COUNT_PER_REQUEST").intValue;
		}catch( System.Exception ){}

		// 引受リスト、引受履歴リスト初期化
		mInBoxListPanel		= GetComponent(typeof(InBoxListPanel)) as InBoxListPanel;
		// The list and history panels are used without a null check, so they must be components on
		// this GameObject; the send-history panel is optional and is initialized only when
		// present.
		mInBoxListPanel.initialize( this, mItemCountPerRequest );
		mInBoxHistoryListPanel	= GetComponent(typeof(InBoxHistoryListPanel)) as InBoxHistoryListPanel;
		mInBoxHistoryListPanel.initialize( this );
		mInBoxSendHistoryListPanel	= GetComponent(typeof(InBoxSendHistoryListPanel)) as InBoxSendHistoryListPanel;
		if( mInBoxSendHistoryListPanel != null ){
			mInBoxSendHistoryListPanel.initialize( this );
		}

		// The first request, from offset 0 for one page with filter ALL, is sent at the end of
		// Awake, and Start waits for its result.
		mInBoxMessenger	= new InBoxMessenger( this );

		//引受所からでた際に元の設定に戻るように
		GameStateManager.SetUseFullScreen( false );

		// 引受リスト取得
		mInBoxMessenger.sendGetUserBoxItems( 0, mItemCountPerRequest, Network.MessageGetUserBoxItems.Filter.ALL );
	}

	/// <summary>
	/// 破棄処理
	/// </summary>
	private void OnDestroy()
	{
		// データベースのキャッシュを削除
		if( InboxNotDeleteItemDataManager.IsExistInstance ){
			// Clears the cached data loaded in Awake so it does not outlive the scene.
			InboxNotDeleteItemDataManager.Instance.Reset();
		}
		// Frees the preview avatar when the scene ends while the info window is still open.
		if (avaterObjct != null)
		{
			Destroy(avaterObjct.gameObject);
			avaterObjct = null;
		}
	}

	/// <summary>
	/// Runs as a coroutine. The sale price is read before the list can be shown, because
	/// getPresentSaleManey uses it as its starting value, and then the method yields every frame
	/// until the list arrives.
	/// </summary>
	public IEnumerator Start() {
		// プレイヤーリストから受け取る時のポイントを設定
		PlayerInformationText.SetTextData();
		// Default sell price that getPresentSaleManey starts from; PC footballers replace it with
		// their own sell_price.
		barcodePlayerSalePrie = 	GameConstantDataManager.Get("BAR_CODE_PLAYER_SELL_GAME_POINT").intValue;

		// リスト情報取得待ち
		while( mInBoxMessenger.getInBoxItemList() == null ){
			// Each yield waits one frame, and there is no timeout, so Start stays in this loop
			// until the messenger produces a list.
			yield return 0;
		}

		var inBoxItemList	= mInBoxMessenger.getInBoxItemList();
		// リストパネルを開く
		mPanelManager.BringIn( (int)Panel.LIST );
		// 引受リスト表示
		mInBoxListPanel.setup();
		// Hands the panel both the current page and the messenger's userBoxCount.
		mInBoxListPanel.SetupItemList( inBoxItemList, mInBoxMessenger.userBoxCount );
		// リストが空だったらテキストを出す
		if( inBoxItemList.Count == 0 ){
			setListEmptyText();
		}
		// The guidance starts only when the login bonus guidance ID is active and the list has at
		// least one row. It then disables scrolling, masks the screen except row 0, and puts a
		// push icon on that row's button.
		GameStateManager.IsFirstBonus = GameStateManager.IsChallengeGuidanceId(ChallengeGuidanceId.LOGIN_BONUS);
		if (GameStateManager.IsFirstBonus && (mInBoxListPanel.mInBoxScrollList.Count > 0))
		{
			IUIListObject listObj = mInBoxListPanel.mInBoxScrollList.GetItem(0);
			if (listObj != null)
			{
				InBoxListItem listItem = listObj.gameObject.GetComponent<InBoxListItem>();
				if (listItem != null)
				{
					mInBoxListPanel.mInBoxScrollList.touchScroll = false;
					ShortTutorialManager tm = ShortTutorialManager.GetInstance();
					tm.MaskScreen(listItem.gameObject, false);
					tm.SetPushIcon(listItem.mButton.gameObject, false);
					InboxObject = listItem.gameObject;
					// Records the row's z so that Update can hold it in place every frame.
					t2Pos_z = InboxObject.transform.position.z;
				}
			}
		}

		GameStateManager.SetupBlinkGacha();
	}

	/// <summary>
	/// While a row is pinned, this undoes any z movement each frame and leaves x and y free; for
	/// example, a row recorded at z 5 that drifts to 7 is set back to 5.
	/// </summary>
	public void Update()
	{
		if (InboxObject != null)
		{
			Vector3 pos = InboxObject.transform.position;
			pos.z = t2Pos_z;
			InboxObject.transform.position = pos;
		}
	}


	/// <summary>
	/// ほかの引受アイテム一覧定義取得
	/// </summary>
	public void getNextInBoxItemList() {
		StopCoroutine("syncNextInBoxItemList");
		// The restart always reloads from offset 0 rather than from the current scroll position.
		StartCoroutine(syncNextInBoxItemList(0));
	}
	public IEnumerator syncNextInBoxItemList( int offset ) {
		// Sends a request from the given offset with the page size, then waits one frame at a time
		// until getInBoxItemList is non-null before redrawing the panel.
		mInBoxMessenger.sendGetUserBoxItems( offset, mItemCountPerRequest, Network.MessageGetUserBoxItems.Filter.ALL );
		while (mInBoxMessenger.getInBoxItemList() == null) {
			yield return 0;
		}
		var inBoxItemList	= mInBoxMessenger.getInBoxItemList();
		// 引受リスト表示
		mInBoxListPanel.SetupItemList( inBoxItemList, mInBoxMessenger.userBoxCount );
		// リストが空だったらテキストを出す
		if( inBoxItemList.Count == 0 ){
			setListEmptyText();
		}
	}

	/// <summary>
	/// Assigned in Start from BAR_CODE_PLAYER_SELL_GAME_POINT.
	/// </summary>
	public int barcodePlayerSalePrie;

	/// <summary>
	/// 引受リストが空のときのテキストを出す
	/// </summary>
	private void setListEmptyText() {
		// The 0 fills the single format slot of the empty-list text.
		mListEmptyText.Text = getFormatedText( INBOX_LABEL_LIST_EMPTY, 0);
	}


	/// <summary>
	/// 引き受ける
	/// </summary>
	public void receiveInBox( Network.MessageGetUserBoxItems.InBoxItemData itemData ) {
		// Ignores taps while another action is pending; the flag is cleared on every path that
		// ends this action, including the dialog callbacks.
		if (isPushButton == true)
		{
			return;
		}
		
		isPushButton	= true;

		// Any action on a row ends the login bonus guidance first, which unmasks the screen and
		// enables scrolling again.
		if (GameStateManager.IsFirstBonus)
		{
			FinalizeGuidance();
		}

		// A PC footballer the user already owns goes through the level-up confirmation first.
		// ProcessReceiveInBox then runs only if the user answers YES, and the dialog callback
		// clears isPushButton.
		if( itemData.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER ){
			OwnedFootballerData ownedFootballerData = GameStateManager.SearchOwnedFootballerData( OwnedFootballerType.Pc, itemData.target_id );
			if( ownedFootballerData != null ){
				ShowLevelUpConfirmDialog( itemData );
				return;
			}
		}

		ProcessReceiveInBox( itemData );
	}

	/// <summary>
	/// Builds the display name and runs the price or stack-limit check that fits the target type
	/// before calling receiveStartInBox. A non-item with reason PRESENT waits for a cost
	/// confirmation, while other non-items go straight on with the price unused. Items that would
	/// pass their limit show a warning and clear isPushButton.
	/// </summary>
	private void ProcessReceiveInBox( Network.MessageGetUserBoxItems.InBoxItemData itemData )
	{
		string name;
		// アイテム以外の場合、名称を変数にセットしておく
		if( itemData.target_type != Network.MessageSellItem.ItemType.ITEM ){
			name = itemData.name;
			// 引受所で受け取る際にかかる代金
			int price = 0;
			// The receive cost comes from the present cost table by rarity; it stays 0 when either
			// the footballer row or the cost row is missing.
			if( itemData.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER ){
				PcFootballerData pcFootballerData = PcFootballerDataManager.Get( itemData.target_id );
				if( pcFootballerData != null ){
					FootballersPresentCostData presentCostData = FootballersPresentCostDataManager.Get( (int)OwnedFootballerType.Pc, pcFootballerData.rarity_id );
					if( presentCostData != null ){
						price = presentCostData.receive_cost;
					}
				}
			}
			else if( itemData.target_type == Network.MessageSellItem.ItemType.BC_FOOTBALLER ){
				// Barcode footballers always use the barcode cost row with rarity 1.
				FootballersPresentCostData presentCostData = FootballersPresentCostDataManager.Get( (int)OwnedFootballerType.Barcode, 1 );
				if( presentCostData != null ){
					price = presentCostData.receive_cost;
				}
			}

			if (itemData.reason_id == Network.MessageGetUserBoxItems.Reason.PRESENT)
			{
				// プレゼントの場合は費用と、問題がなければ受領OKのダイアログ出す
				string text = string.Format(TextDataManager.Change("C_INBOX_MESSAGE_CONFIRM_CLUB_MONEY"), price);

				var dm = DialogManager.Instance;
				// The callback clears isPushButton on any answer; only YES goes on to the money
				// check and the receive.
				dm.CallAppliDialog( text, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (dialog, result) => {
					isPushButton = false;
					if( result == (int)SystemDialog.Result.YES ){
						// 受領YESならクラブマネーチェック
						if( !checkClubMoney( price, false ) ){
							// 受領不可メッセージ作って表示
							dm.CallAppliDialog( TextDataManager.Change("C_PRESENT_MESSAGE_LESS_CLUB_MONEY"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
							return;
						}
						checkClubMoney( price, true );

						// 問題がなかったら引受開始
						receiveStartInBox( itemData, name );
					}
					else if( result == (int)SystemDialog.Result.NO ){
					}

					return;
				});
				// Returning here keeps control from falling through to the receiveStartInBox call
				// at the end; the dialog callback makes that call instead.
				return;
			}
		}
		else{
			name = itemData.name;
			// The item definition is used without a null check, so target_id must exist in
			// ItemDataManager.
			ItemData wkItemData = ItemDataManager.Get( itemData.target_id );

			// Appends the count to the name: friend points add " 30pt" for a count of 30, and any
			// other item adds " x30". A count of zero or less leaves the name unchanged.
			if( itemData.cnt > 0 ){
				if( wkItemData.category_id == ItemCategoryId.FRIEND_POINT ){
					name = name + " " +itemData.cnt + "pt";
				}
				else{
					name = name + " x" + itemData.cnt;
				}
			}
			if( wkItemData.category_id == ItemCategoryId.FRIEND_POINT ){
				int maxFriendPoint = GameConstantDataManager.Get("MAX_FRIEND_POINT").intValue;
				// Adds the held stack and the incoming count and compares the sum with
				// MAX_FRIEND_POINT. For example, with 990 held, 20 incoming and a limit of 1000,
				// the sum of 1010 triggers the warning.
				int wkItemStack = (int)GameStateManager.HaveItemStack( wkItemData.id ) + itemData.cnt;
				if( wkItemStack > maxFriendPoint ){
					var dm = DialogManager.Instance;
					dm.CallAppliDialog( string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
					isPushButton	= false;
					return;
				}
			}
			else if( wkItemData.category_id == ItemCategoryId.BFB_POINT ){
				UserData userData		= GameStateManager.UserData.Value;
				long maxBfbsPoint		= GameConstantDataManager.Get("MAX_BFB_POINT").intValue;
				// BFB points are measured against the user's money field rather than an item
				// stack.
				long wkItemStack	= userData.money + itemData.cnt;
				if( wkItemStack > maxBfbsPoint ){
					var dm = DialogManager.Instance;
					dm.CallAppliDialog( string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
					isPushButton	= false;
					return;
				}
			}
			else if( wkItemData.category_id == ItemCategoryId.CLUB_MONEY ){
				UserData userData		= GameStateManager.UserData.Value;
				long maxClubPoint		= GameConstantDataManager.Get("MAX_GAME_POINT").intValue;
				// Club money is measured against the user's game_point, the same field that
				// mClubMoney mirrors.
				long wkItemStack	= userData.game_point + itemData.cnt;
				if( wkItemStack > maxClubPoint ){
					var dm = DialogManager.Instance;
					dm.CallAppliDialog( string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
					isPushButton	= false;
					return;
				}
			}
			else if( wkItemData.category_id == ItemCategoryId.RT_COIN ){
				UserData userData		= GameStateManager.UserData.Value;
				long maxRtCoin		= GameConstantDataManager.Get("REALTIME_MATCH_COIN_POSSESSION_LIMIT_CNT").intValue;
				// Realtime match coins use the held item stack and their own possession limit
				// constant.
				long wkItemStack	= GameStateManager.HaveItemStack( wkItemData.id ) + itemData.cnt;
				if( wkItemStack > maxRtCoin ){
					var dm = DialogManager.Instance;
					dm.CallAppliDialog( string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
					isPushButton	= false;
					return;
				}
			}
			else if( wkItemData.category_id == ItemCategoryId.GACHA_LOW || wkItemData.category_id == ItemCategoryId.GACHA_MID || wkItemData.category_id == ItemCategoryId.GACHA_HIG || wkItemData.category_id == ItemCategoryId.GACHA_CAMPAIGN ){
			}
			else{
				// Every other item is limited by MAX_ITEM_STACK on its held stack plus the
				// incoming count.
				int userMaxBoxRecord 	= GameConstantDataManager.Get("MAX_ITEM_STACK").intValue;
				int haveBoxRecord		= (int)GameStateManager.HaveItemStack( wkItemData.id ) + itemData.cnt;
				if( haveBoxRecord > userMaxBoxRecord ){
					var dm = DialogManager.Instance;
					dm.CallAppliDialog( string.Format(TextDataManager.Change("C_INBOX_MESSAGE_ITEM_LIMIT"), itemData.name), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
					isPushButton	= false;
					return;
				}
			}
		}
		// プレゼント以外はここから開始
		receiveStartInBox( itemData, name );
	}

	/// <summary>
	/// 引受開始
	/// </summary>
	public void receiveStartInBox( Network.MessageGetUserBoxItems.InBoxItemData itemData, string name ) {
		// Prepares the result text before sending the request, so it is ready when the server
		// response opens showReceivedDialog; isPushButton stays true until that dialog closes.
		if( itemData.target_type == Network.MessageSellItem.ItemType.ITEM ){
			ItemData wkItemData = ItemDataManager.Get( itemData.target_id );
			long haveNum	 = 0;
			long acquiredNum = itemData.cnt;
			if( wkItemData.category_id == ItemCategoryId.FRIEND_POINT ){
				haveNum = GameStateManager.HaveItemStack( wkItemData.id );
			}
			else if( wkItemData.category_id == ItemCategoryId.BFB_POINT ){
				UserData userData		= GameStateManager.UserData.Value;
				haveNum	= userData.money;
			}
			else if( wkItemData.category_id == ItemCategoryId.CLUB_MONEY ){
				UserData userData		= GameStateManager.UserData.Value;
				haveNum	= userData.game_point;
			}
			else{
				haveNum = GameStateManager.HaveItemStack( wkItemData.id );
			}
			// The message shows the count before and after receiving: holding 5 and receiving 3
			// formats 5 and 8.
			acquiredNum += haveNum;
			mResultMessage = string.Format( TextDataManager.Change( INBOX_MESSAGE_RESULT_RECEIVED2 ), name, haveNum, acquiredNum );
		}
		else{
			mResultMessage = getFormatedText( INBOX_MESSAGE_RESULT_RECEIVED, name );
		}
		// 受領API呼出
		mInBoxMessenger.sendReceiveUserBoxItem( itemData );
	}

	/// <summary>
	/// 引き受けた
	/// </summary>
	public void receivedInBox( Network.MessageGetUserBoxItems.InBoxItemData itemData, UserData _user ) {
		// Copies the server's game_point and money into the global user data and then refreshes
		// mClubMoney from it, which replaces any local deduction made by checkClubMoney. When
		// there is no user data, mClubMoney is left unchanged.
		UserData userData = GameStateManager.UserData.Value;
		if( userData != null ){
			userData.game_point = _user.game_point;
			userData.money		= _user.money;
			getUserData();
		}
        GameStateManager.UpdateUserAndTutorial2Data( _user );
		// 引き受けましたダイアログを出す
		showReceivedDialog( itemData, true );
	}

	/// <summary>
	/// このアイテムを売る
	/// </summary>
	public void saleInBox( Network.MessageGetUserBoxItems.InBoxItemData itemData ) {
		// The guard covers only this method's own steps: isPushButton is cleared at the end, so it
		// is already false while the sell confirmation dialog is open.
		if (isPushButton == true)
		{
			return;
		}
		
		isPushButton	= true;

		if (GameStateManager.IsFirstBonus)
		{
			FinalizeGuidance();
		}

		// メッセージ作成
		int sale_maney = getPresentSaleManey( itemData );
		string tkl = string.Format(TextDataManager.Change("C_INBOX__MESSAGE_CONFIRM_SELL"), itemData.name, sale_maney);


		long maxClubPoint = GameConstantDataManager.Get("MAX_GAME_POINT").longValue;
		UserData userData = GameStateManager.UserData.Value;
		if( userData != null ){
			// The sale is offered only if the result stays within MAX_GAME_POINT. For example,
			// 9950 held plus a sale of 100 gives 10050, which with a limit of 10000 shows the
			// limit warning. When there is no user data, neither dialog appears.
			long userClubPoint = userData.game_point + sale_maney;
			if( userClubPoint <= maxClubPoint ){
				showSaleConfirmDialog( itemData, tkl );
			}
			else{
				var dm = DialogManager.Instance;
				dm.CallAppliDialog( TextDataManager.Change("C_INBOX_MESSAGE_FOOTBALLER_SELL_LIMIT"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
			}
		}
		isPushButton	= false;
	}

	/// <summary>
	/// 選手売却リクエスト
	/// </summary>
	public void requestPlayerSale( Network.MessageGetUserBoxItems.InBoxItemData itemData, Network.MessageReceiveUserBoxItem msg ) {
		// 引受所更新
		getUserData();

		// The server's flags choose the path: a footballer at max level or a duplicate player
		// offers a sale with the matching text, and any other case offers a jump to the player
		// list.
		if( msg.IsFootballerLevelMax ){
			showSaleConfirmDialog( itemData, getFormatedText( INBOX_MESSAGE_SALE_CONFIRM_LEVEL_MAX, 0));
		}else if( msg.IsSamePlayerExist ){
			showSaleConfirmDialog( itemData, getFormatedText( INBOX_MESSAGE_SALE_CONFIRM_EX, 0));
		}else{
			// メッセージボックスから選手一覧に飛ばす
			var dm = DialogManager.Instance;
			dm.CallAppliDialog( TextDataManager.Change("C_INBOX_MESSAGE_JUMP_PLAYERLIST_CONFIRM"), SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (dialog, result) => {
				// プレイヤーリストへ
				if( result == (int)SystemDialog.Result.YES ){
					GameStateManager.GotoScene( GameScene.PlayerList, false );
				}
				return;
			});
		}
		// Cleared right after the dialogs open, without waiting for the user's answer.
		isPushButton	= false;
	}

	/// <summary>
	/// 受領する前に引受制限を超えていた
	/// </summary>
	public void requestReceiveLimitOver( Network.MessageReceiveUserBoxItem msg ) {
		var dm = DialogManager.Instance;
		// The warning's callback does nothing; the guard is released right away on the next line.
		dm.CallAppliDialog( TextDataManager.Change("C_INBOX_MESSAGE_RECEIVE_LIMIT_OVER"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, (dialog, result) => {return;});
		isPushButton	= false;
	}

	/// <summary>
	/// 受け取ったら選手のレベルアップ
	/// </summary>
	public void receivedFootBallerLevelUp( Network.MessageGetUserBoxItems.InBoxItemData itemData, int old_level, int new_level, UserData _user, bool isPresentOk, bool isTradeOk ){
		// Picks one of four text IDs from the two flags, with both flags true taking priority, and
		// formats it with new_level.
		string addMessage = string.Empty;
		if(isPresentOk && isTradeOk){
			addMessage = "C_INBOX_MESSAGE_LEVEL_UP_ENABLE_PRESENT_AND_TRADE";
		}else if(isPresentOk){
			addMessage = "C_INBOX_MESSAGE_LEVEL_UP_ENABLE_PRESENT";
		}else if(isTradeOk){
			addMessage = "C_INBOX_MESSAGE_LEVEL_UP_ENABLE_TRADE";
		}else{
			addMessage = "C_INBOX_MESSAGE_LEVEL_UP";
		}
		mResultMessage = string.Format( TextDataManager.Change( addMessage ), new_level );
		// Only game_point is copied here, not money; the result dialog closes later through a
		// callback, so the list refresh runs after this update.
		showReceivedDialog( itemData, true );

		UserData userData = GameStateManager.UserData.Value;
		if( userData != null ){
			userData.game_point = _user.game_point;
			getUserData();
		}
	}

	/// <summary>
	/// 選手情報を知るボタンが配置しているアイテムを開いたときに呼ばれる
	/// </summary>
	/// <param name="itemData"></param>
	public void footballerInfoInBox( Network.MessageGetUserBoxItems.InBoxItemData itemData ) {
		if (isPushButton == true)
		{
			return;
		}
		// The guard is released on close by CallbackCloseWindow, or at once when no window is
		// opened.
		isPushButton = true;

		if (GameStateManager.IsFirstBonus)
		{
			FinalizeGuidance();
		}

		// 情報画面の生成
		if(itemData != null && itemData.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER && infoView == null){
			// メニューを消す
			if(uiObject != null){
				// Hides the listed menu objects while the preview is shown; CallbackCloseWindow
				// shows them again.
				for(int i = 0; i < uiObject.Length; i++){
					if(uiObject[i] != null){
						uiObject[i].SetActive(false);
					}
				}
			}
			
			// 画像生成
			infoView = Instantiate(infoViewPrefab) as PlayerInformationWindow;
			// Builds a temporary footballer at level 1 with ids 0, then fills its three skills
			// from the common data, so the preview shows the footballer's base form.
			OwnedFootballerData playerData = new OwnedFootballerData(0, 0, OwnedFootballerType.Pc, itemData.target_id);
			playerData.level = 1;
			playerData.SetupOtherTeam(null);
			playerData.skill_id1 = playerData.commonData.skill_id1;
			playerData.skill_id2 = playerData.commonData.skill_id2;
			playerData.skill_id3 = playerData.commonData.skill_id3;
			
			avaterObjct = CreatePlayerData( playerData );
			Player player = avaterObjct.gameObject.GetComponent<Player>();
			if(player != null){
				// 情報を持たせる
				player.footballer_type = playerData.footballer_type;
				player.id = playerData.footballer_id;
			}
			
			// True when the footballer's can_gift is 0 or the item came from a mission clear
			// bonus; this value is passed as the last argument of UpdateTheInformation.
			bool visiblespeedBtn = ( playerData.pcData.can_gift == 0 || itemData.reason_id==Network.MessageGetUserBoxItems.Reason.MISSON_CLEAR_BONUS );
			infoView.UpdateTheInformation( avaterObjct.gameObject, true, CallbackCloseWindow,visiblespeedBtn );
		}
		else{
			isPushButton = false;
		}
	}

	/// <summary>
	/// 情報表示から閉じた時のコールバック
	/// </summary>
	/// <param name="_result"></param>
	private void CallbackCloseWindow(int _result)
	{
		// Reverses footballerInfoInBox: it shows the menus again, destroys the avatar, and
		// releases the guard.
		if (uiObject != null)
		{
			for (int i = 0; i < uiObject.Length; i++)
			{
				if (uiObject[i] != null)
				{
					uiObject[i].SetActive(true);
				}
			}
		}
		
		Destroy(avaterObjct.gameObject);
		avaterObjct = null;
		
		isPushButton = false;
	}

	/// <summary>
	/// 売却確認画面を出す
	/// </summary>
	private void showSaleConfirmDialog( Network.MessageGetUserBoxItems.InBoxItemData itemData, string message ) {
		var dm = DialogManager.Instance;
		dm.CallAppliDialog( message, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (dialog, result) => {
			if( result == (int)SystemDialog.Result.YES ){

				// 問題がなかったら売却開始
				int sale_maney = getPresentSaleManey( itemData );
				long maxClubPoint = GameConstantDataManager.Get("MAX_GAME_POINT").longValue;
				UserData userData = GameStateManager.UserData.Value;
				if( userData != null ){
					long userClubPoint = userData.game_point + sale_maney;
					if( userClubPoint <= maxClubPoint ){
						// The lambda receives the club money value returned by the server for the
						// sell request.
						mInBoxMessenger.sendSellUserBoxItem( itemData, (int clubMoney) => {
							// 売却に対する通信完了イベント。
							exchangeClubMoney( itemData, clubMoney );
							updateUserData();

							mResultMessage = getFormatedText( INBOX_MESSAGE_SALE_CONPLETED, 0);
							showReceivedDialog( itemData, false );
							// Sets this global flag to false after every completed sale.
							GameStateManager.IsGetUserBoxCheckItems	= false;
						} );
					}
					else{
						var dm1 = DialogManager.Instance;
						dm1.CallAppliDialog( TextDataManager.Change("C_INBOX_MESSAGE_FOOTBALLER_SELL_LIMIT"), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok );
					}
				}
			}
			return;
		} );
	}

	/// <summary>
	/// 所持済み選手のレベルアップ確認ダイアログを出す
	/// </summary>
	private void ShowLevelUpConfirmDialog( Network.MessageGetUserBoxItems.InBoxItemData itemData ) {
		var dm = DialogManager.Instance;
		string text = TextDataManager.Change("C_INBOX_MESSAGE_LEVEL_UP_CONFIRM");
		// The callback clears isPushButton before ProcessReceiveInBox, because that method sets no
		// guard of its own and its dialogs clear the flag again.
		dm.CallAppliDialog( text, SystemDialog.AppearanceType.Confirm, SystemDialog.ButtonType.YesNo, (dialog, result) => {
			isPushButton = false;
			if( result == (int)SystemDialog.Result.YES ){
				// 問題がなかったら受領処理
				ProcessReceiveInBox( itemData );
			}
			return;
		});
	}

	/// <summary>
	/// ログインボーナスのガイダンスを終了する
	/// </summary>
	private void FinalizeGuidance()
	{
		// Clearing InboxObject stops Update from pinning the row. This method also removes the
		// mask and enables scrolling again.
		GameStateManager.IsFirstBonus = false;
		InboxObject = null;
		ShortTutorialManager.GetInstance().ResetMask();
		mInBoxListPanel.mInBoxScrollList.touchScroll = true;
		GameStateManager.InitializeChallengeGuidanceId();
	}

	/// <summary>
	/// ユーザーデータ取得
	/// </summary>
	private void getUserData() {
		UserData userData = GameStateManager.UserData.Value;
		if( userData != null ){
			mClubMoney	= userData.game_point;
		}
		else{
			mClubMoney	= 0;
		}
	}

	/// <summary>
	/// ユーザーデータのクラブマネーを更新
	/// </summary>
	public void updateUserData() {
		UserData userData = GameStateManager.UserData.Value;
		if( userData != null ){
			userData.game_point	= mClubMoney;
		}
	}

	/// <summary>
	/// 手持ちの金額が消費クラブマネー以上あるかどうか調べる。pay=trueで消費する
	/// </summary>
	public bool checkClubMoney( int cost, bool _pay ) {
		// The comparison is strict, so a cost equal to the money held passes. For example, 300
		// held and a cost of 300 returns true and, with pay set, leaves 0.
		if( mClubMoney < cost ){
			return false;
		}
		if( _pay ){
			mClubMoney = mClubMoney - cost;
		}
		return true;
	}

	/// <summary>
	/// このアイテムを売却した時にもらえるクラブマネーの値取得
	/// </summary>
	public int getPresentSaleManey( Network.MessageGetUserBoxItems.InBoxItemData itemData ) {
		// Starts from the barcode price, and a PC footballer replaces it with its own sell_price.
		// A PRESENT reason then replaces the value with present_sale_price, which is 0 if no cost
		// row exists. For example, a PC footballer with sell_price 200 and a present price of 50
		// gives 200, or 50 when it is a present.
		int sale_maney		= barcodePlayerSalePrie;
		int present_maney	= 0;
		if( itemData.target_type == Network.MessageSellItem.ItemType.PC_FOOTBALLER ){
			PcFootballerData pcFootballerData = PcFootballerDataManager.Get( itemData.target_id );
			// The footballer row is used without a null check, so target_id must exist.
			sale_maney = pcFootballerData.sell_price;
			FootballersPresentCostData presentCostData = FootballersPresentCostDataManager.Get( (int)OwnedFootballerType.Pc, pcFootballerData.rarity_id );
			if( presentCostData != null ){
				present_maney = presentCostData.present_sale_price;
			}
		}
		else{
			FootballersPresentCostData presentCostData = FootballersPresentCostDataManager.Get( (int)OwnedFootballerType.Barcode, 1 );
			if( presentCostData != null ){
				present_maney = presentCostData.present_sale_price;
			}
		}
		if( itemData.reason_id == Network.MessageGetUserBoxItems.Reason.PRESENT ){
			// プレゼントの場合のみプレゼント用の値を取得する
			sale_maney = present_maney;
		}
		return sale_maney;
	}

	/// <summary>
	/// クラブマネー交換
	/// </summary>
	public void exchangeClubMoney( Network.MessageGetUserBoxItems.InBoxItemData itemData, int gotClubMoney ) {
		// Adds the sale price and caps the total at MAX_GAME_POINT, and the server's value wins if
		// the two differ. For example, 9900 plus 200 gives 10100, which is capped at 10000; if the
		// server also reports 10000, nothing is logged.
		int saleMoney	= getPresentSaleManey( itemData );
		long maxMoney	= GameConstantDataManager.Get("MAX_GAME_POINT").longValue;
		if( ( mClubMoney += saleMoney ) > maxMoney ){
			mClubMoney	= maxMoney;
		}
		// サーバの値とさっきの計算結果が違ったらサーバの値で上書きして怒る
		if( mClubMoney != gotClubMoney ){
			Debug.LogError( "Differential Club Money between client and server! (" + mClubMoney + " != " + gotClubMoney + ")");
			mClubMoney = gotClubMoney;
		}
	}

	/// <summary>
	/// テキストをフォーマットして取得
	/// </summary>
	public static string getFormatedText<T>(string textId, T arg) {
		// Looks up the text ID and formats it with a single argument of any type.
		return string.Format(TextDataManager.Change(textId), arg);
	}

	/// <summary>
	/// 引受、売却結果ダイアログを表示
	/// </summary>
	private void showReceivedDialog( Network.MessageGetUserBoxItems.InBoxItemData itemData, bool _isReceived ) {
		var dm = DialogManager.Instance;
		// Stays empty, so the dialog shows only mResultMessage.
		string addMessage = string.Empty;

		SystemDialog.AppearanceType dialogType = SystemDialog.AppearanceType.Infomation;

		dm.CallAppliDialog( mResultMessage + addMessage, dialogType, SystemDialog.ButtonType.Ok, (dialog, result) => {
			// END
			if( mInBoxListPanel.reSetup( itemData ) ){
				// リストに次のアイテムがあるので、読み込む
				getNextInBoxItemList();
			}else{
				// リストを0起点で読み込み直す
				mInBoxListPanel.getUserBoxItems();
			}
			isPushButton = false;
			StartT2Scene();
			return;
		});
	}

	/// <summary>
	/// Tutorial2 Scene 起動
	/// </summary>
	private void StartT2Scene()
	{
		StartT2MissionClear();
	}

	/// <summary>
	/// チュートリアル２　Remaining progress 表示を開始する
	/// </summary>
	/// <returns>表示を開始しなかった場合にfalseを返す</returns>
	private bool StartT2MissionClear()
	{
		// Starts the clear animation only when tutorial2 progress is 1 and IsClear returns true.
		// The prefab is loaded and instantiated, and the instance is then found by type.
		bool result = false;
		UserData userData = GameStateManager.UserData.Value;
		if( userData != null &&
		    userData.tutorial2.progress == 1 &&
		    userData.tutorial2.IsClear())
		{
			UnityEngine.Object t2scene = Resources.Load(Tutorial2Scene.PREFAB_PATH);
			Instantiate(t2scene);
			
			objectT2scene = FindObjectOfType(typeof(Tutorial2Scene)) as Tutorial2Scene;
			if (objectT2scene != null)
			{
				objectT2scene.StartClearActionWithClearBits(userData.tutorial2.clear_status, CallbackTutorial2, false);
				// The clear status is reset after the animation starts, so the same clear bits do
				// not start it again at the next dialog.
				userData.tutorial2.InitializeClearStatus();
				result = true;
			}
		}
		return result;
	}

	/// <summary>
	/// チュートリアル２　Remaining progress コールバック
	/// </summary>
	/// <param name="_result"></param>
	private void CallbackTutorial2(int _result)
	{
		// Destroys the tutorial object and unloads unused assets, then deactivates the scroll
		// list's children and reactivates the list recursively. If the list ends up empty, it
		// fetches again.
		if (objectT2scene != null)
		{
			// オブジェクトを破棄する
			Destroy(objectT2scene.gameObject);
			objectT2scene = null;
			Resources.UnloadUnusedAssets();
			GameStateManager.DeactivateChildren( mInBoxListPanel.mInBoxScrollList.gameObject );
			mInBoxListPanel.mInBoxScrollList.gameObject.SetActiveRecursively(true);
			if( mInBoxListPanel.GetListNum() == 0 ){
				getNextInBoxItemList();
			}
		}
	}
	// チュートリアル２ END

	/// <summary>
	/// sendHistoryボタンが押されたら呼ばれる
	/// </summary>
	private void ClickSendHistoryTab() {
		// The tab is blocked while an action is pending and does nothing when its panel is already
		// shown.
		if( isPushButton == true ){
			return;
		}

		if( mPanelManager.CurrentPanel.index == (int)Panel.SENDHISTORY ){
			return;
		}
		mPanelManager.BringIn( (int)Panel.SENDHISTORY );
		// The history tabs call setup with true on every switch, so each switch redraws their
		// panel; the list tab only brings its panel back.
		mInBoxSendHistoryListPanel.setup( true );
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}

	/// <summary>
	/// ヒストリボタンが押されたら呼ばれる
	/// </summary>
	private void ClickHistoryTab() {
		if( isPushButton == true ){
			return;
		}

		if( mPanelManager.CurrentPanel.index == (int)Panel.HISTORY ){
			return;
		}
		mPanelManager.BringIn( (int)Panel.HISTORY );
		mInBoxHistoryListPanel.setup( true );
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}

	/// <summary>
	/// 引受所ボタンが押されたら呼ばれる
	/// </summary>
	private void ClickInboxTab() {
		if( isPushButton == true ){
			return;
		}
	
		if( mPanelManager.CurrentPanel.index == (int)Panel.LIST ){
			return;
		}
		mPanelManager.BringIn( (int)Panel.LIST );
		Sound.PlaySe(ItemConstants.SE_ITEM_TAB_CHANGE);
	}

	/// <summary>お知らせを表示するビュー</summary>
	public NewsView newsView;

	/// <summary>遊び方ボタンが押された。</summary>
	public void ClickRetentionPeriodButton() {
		if( isPushButton == true ){
			return;
		}
		//お知らせビューが開いているなら、遊び方ボタンを押下できないようにする
		if( newsView.IsOpen() == true ){
			return;
		}
 
		string url = IN_BOX_URL;
		// The stage constant is used only when both the test and stage flags are set; the test
		// flag alone selects the dev constant.
		if( Network.NetworkDefine.IS_TEST_SERVER == true ){
			if( Network.NetworkDefine.IS_STAGE_SERVER == true ){
				url = IN_BOX_URL_STA;
			}
			else{
				url = IN_BOX_URL_DEV;
			}
		}

		newsView.Open(url);
	}

	//プレイヤー情報用
	/// <summary>情報を表示するオブジェクト</summary>
	public PlayerInformationWindow infoViewPrefab;
	/// <summary>情報を表示するオブジェクト</summary>
	private PlayerInformationWindow infoView;
	/// <summary>表示する選手</summary>
	private PlayerAvatar.AvatarController avaterObjct;
	/// <summary>操作不能にする対象</summary>
	public GameObject[] uiObject;

	/// <summary>
	/// 出力する選手の情報を生成する
	/// </summary>
	/// <param name="_data">設定する選手情報</param>
	/// <returns>生成した選手モデル</returns>
	private PlayerAvatar.AvatarController CreatePlayerData(OwnedFootballerData _data)
	{
		PlayerAvatar.AvatarController avatarController = null;
		if (_data != null)
		{
			UserData userData = GameStateManager.UserData.Value;
			if(userData != null)
			{
				UniformAvatarInfomation uniform = null;
				Texture[] uniformtexture = null;
				// Goalkeepers get the keeper uniform and body textures, and every other position
				// gets the field ones.
				if(_data.commonData.position_id != FootballerPositionType.GK){
					uniform = userData.field_uniform;
					uniformtexture = GameStateManager.Instance.GetFeildPlayerBodyTexture();
				}
				else{
					uniform = userData.keeper_uniform;
					uniformtexture = GameStateManager.Instance.GetGoalKeeperBodyTexture();
				}

				avatarController = CreatePlayerAvatar(1, _data, uniform, uniformtexture);
				avatarController.name = _data.commonData.name;
				// Scales the avatar by 75, turns it 200 degrees around y, and places it at z 600,
				// below center, for the info window.
				avatarController.gameObject.transform.localScale = new Vector3(75f, 75f, 75f);
				avatarController.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 200f, 0));
				avatarController.PlayAnimation(PlayerAvatar.AnimationId.C_Select, PlayMode.StopSameLayer);
				avatarController.gameObject.transform.localPosition = new Vector3(0, -45f, 600f);
			}
		}
		return avatarController;
	}


	/// <summary>
	/// UnityのLayerを設定する
	/// </summary>
	/// <param name="target">対象のTransform</param>
	/// <param name="layerName">変更したいLayer名</param>
	private void ChangeTargetLayer(Transform target, string layerName)
	{
		// Sets the layer on the target and then recurses into each child, so every descendant bone
		// ends up on the named layer.
		target.gameObject.layer = LayerMask.NameToLayer(layerName);
		foreach(Transform bone in target)
		{
			bone.gameObject.layer = LayerMask.NameToLayer(layerName);
			ChangeTargetLayer(bone, layerName);
		}
	}

	/// <summary>
	/// 指定した選手をプレゼン用として生成する
	/// </summary>
	/// <param name="_no">設定する背面数字</param>
	/// <param name="pData">表示したい選手データ</param>
	/// <returns>生成した操作対象の選手</returns>
	private PlayerAvatar.AvatarController CreatePlayerAvatar(int _no, OwnedFootballerData pData, UniformAvatarInfomation playerUniform, Texture[] _bodyTextures)
	{
		PlayerAvatarInfomation playerdata = new PlayerAvatarInfomation();
		PlayerAvatar.AvatarInfomation pAvatarInfomation = new PlayerAvatar.AvatarInfomation();
		PlayerAvatar.AvatarController avatarController = null;
		
		// Appearance and id come from the PC data or the barcode data, depending on the footballer
		// type.
		if(pData.footballer_type == OwnedFootballerType.Pc)
		{
			PcFootballerData temp = pData.pcData;
			playerdata.person = temp.person;
			playerdata.footballer_id = temp.id;
		}
		else
		{
			
			BarcodeFootballerData temp = pData.barcodeData;
			playerdata.person = temp.appearance;
			playerdata.footballer_id = temp.id;
		}

		playerdata.uniform = playerUniform;
		// Back numbers of 12 or more are not set; the only caller passes 1.
		if (_no < 12) playerdata.number = _no;
		
		pAvatarInfomation.SetInfomation(playerdata, _bodyTextures);
		avatarController = PlayerAvatar.AvatarController.Create(pAvatarInfomation);

		if( avatarController == null ){
			return null;
		}

		// Tags the avatar and sets its layer by role, then adds the matching player component. The
		// coroutine runs synchronously up to its single yield, so all stats are filled in before
		// StartCoroutine returns.
		if(pData.commonData.position_id == FootballerPositionType.GK){
			avatarController.gameObject.tag = "Goal Keeper";
			ChangeTargetLayer(avatarController.gameObject.transform, "Goal Keeper");
			GoalKeeper goalKeeper = avatarController.gameObject.AddComponent<GoalKeeper>();
			StartCoroutine(GetGoalKeeperPrameter(goalKeeper, pData));
			
			goalKeeper.positionID = _no;
			goalKeeper.NumberInTheClub = pData.id;
		}
		else{
			avatarController.gameObject.tag = "Field Player";
			ChangeTargetLayer(avatarController.gameObject.transform, "Field Player");
			FieldPlayer player = avatarController.gameObject.AddComponent<FieldPlayer>();
			StartCoroutine(GetFieldPlayerPrameter(player, pData));
			
			player.NumberInTheClub = pData.id;
			// The formation_id minus 1 is stored as a zero-based index.
			player.formationID = GameStateManager.TeamData.Value.formation_id - 1;		// フォーメーションID

			//ここで、チーム内位置を見る
			player.isNoGame = true;
			// Defaults to 12 when the footballer is not found in the team's field players;
			// otherwise it is set to the index of that footballer in the array.
			player.positionID = 12;
			if (GameStateManager.TeamData.Value != null)
			{
				long[] teamPlayers = GameStateManager.TeamData.Value.fieldPlayers;
				if(teamPlayers != null){
					for(int i = 0; i < teamPlayers.Length; i++){
						if(pData.id == teamPlayers[i]){
							player.positionID = i;
							break;
						}
					}
				}
			}
		}

		return avatarController;
	}
	#region 選手生成時に必要になる命令


	/// <summary>
	/// 選手を生成する
	/// </summary>
	/// <param name="player">プレイヤー</param>
	/// <param name="playerData">データ</param>
	private IEnumerator GetFieldPlayerPrameter(FieldPlayer player, OwnedFootballerData playerData)
	{
		// Copies the name, age, stats, level, experience and points from the footballer data onto
		// the FieldPlayer.
		player.Name = playerData.commonData.name;						// 名前
		player.PlayingYear = playerData.commonData.playing_year;		// 実年齢
		player.NumberInTheClub = playerData.id;							// 背番号
		player.positionCategory = (int)playerData.commonData.position_id;	// ポジションカテゴリ
		player.ShotPower = playerData.dynamicData.kick;					// シュートパワー
		player.Header = playerData.dynamicData.heading;					// ヘディング
		player.Agility = playerData.dynamicData.finish;					// 決定力
		player.Assist = playerData.dynamicData.assist;					// アシスト精度
		player.Control = playerData.dynamicData.control;					// コントロール
		player.Defense = playerData.dynamicData.defense;					// ディフェンス
		player.Tactics = playerData.dynamicData.strategy;				// 戦術理解力
		player.Speed = playerData.dynamicData.speed;					// 加速力
		player.Toughness = playerData.dynamicData.toughness;			// 強さ
		player.Stamina = playerData.dynamicData.stamina;				// スタミナ
		player.CurrentLevel = playerData.level;							// レベル
		player.MaxLevel = playerData.levelMax;							// マックスレベル
		player.CurrentEXP = playerData.level_experience;				// 経験値
		player.NeededEXP = playerData.levelData.experience;				// 必要経験値
		player.AllocatablePt = playerData.bonus_point;					// 割り振りpt
		
		// Only skill ids above 0 are copied, into slots 0 to 2 in order; an empty slot keeps
		// whatever the component already had.
		int skillID = 0;
		
		skillID = playerData.skill_id1;
		if (skillID > 0) CopySkillData(0, player, skillID);	// スキル1
		
		skillID = playerData.skill_id2;
		if (skillID > 0) CopySkillData(1, player, skillID);	// スキル2
		
		skillID = playerData.skill_id3;
		if (skillID > 0) CopySkillData(2, player, skillID);	// スキル3
		
		RarityData rarity = RarityDataManager.Get(playerData.commonData.rarity_id);	//レアリティ
		// rarityCount gets the id of the rarity row, and that row is assumed to exist.
		player.rarityCount = rarity.id;													// レアリティ（数字）
		player.nationalityID = playerData.commonData.nationality_id;					// 国籍
		
		yield return true;
	}
	
	/// <summary>
	/// キーパーを生成する
	/// </summary>
	/// <param name="goalKeeper">キーパー</param>
	/// <param name="keeperData">データ</param>
	private IEnumerator GetGoalKeeperPrameter(GoalKeeper goalKeeper, OwnedFootballerData keeperData)
	{

		
		goalKeeper.Name = keeperData.commonData.name;						// 名前
		goalKeeper.PlayingYear = keeperData.commonData.playing_year;			// 実年齢
		goalKeeper.NumberInTheClub = keeperData.id;						// 背番号
		// Keepers always get position category 4 instead of reading it from the data.
		goalKeeper.positionCategory = 4;										// ポジションカテゴリ
		goalKeeper.Jump = keeperData.dynamicData.jump;						// ジャンプ力
		goalKeeper.Defense = keeperData.dynamicData.defense;					// ディフェンス力
		goalKeeper.Saving = keeperData.dynamicData.saving;					// セービング
		goalKeeper.Toughness = keeperData.dynamicData.toughness;				// 強さ
		goalKeeper.Stamina = keeperData.dynamicData.stamina;					// スタミナ
		goalKeeper.CurrentLevel = keeperData.level;							// レベル
		goalKeeper.MaxLevel = keeperData.levelMax;							// マックスレベル
		goalKeeper.CurrentEXP = keeperData.level_experience;					// 経験値
		goalKeeper.NeededEXP = keeperData.levelData.experience;				// 必要経験値
		goalKeeper.AllocatablePt = keeperData.bonus_point;					// 割り振りpt

		
		int skillID = 0;
		
		skillID = keeperData.skill_id1;
		if (skillID > 0) CopySkillData(0, goalKeeper, skillID);	// スキル1
		
		skillID = keeperData.skill_id2;
		if (skillID > 0) CopySkillData(1, goalKeeper, skillID);	// スキル2
		
		skillID = keeperData.skill_id3;
		if (skillID > 0) CopySkillData(2, goalKeeper, skillID);	// スキル3


		// The rarity lookup is used without a null check, the same as in the field player version.
		RarityData rarity = RarityDataManager.Get(keeperData.commonData.rarity_id);	//レアリティ
		goalKeeper.rarityCount = rarity.id;													// レアリティ（数字）
		goalKeeper.nationalityID = keeperData.commonData.nationality_id;						// 国籍
		yield return true;
	}
	
	/// <summary>
	/// スキルデータコピー
	/// </summary>
	/// <param name="i">数</param>
	/// <param name="player">選手</param>
	/// <param name="skillID">スキルID</param>
	private void CopySkillData(int i, Player player, int skillID)
	{
		SkillData skill;
		skill = SkillDataManager.Get(skillID);
		// Fills row i of ownedSkill with the skill's id, level and logic id from the skill table;
		// the skill must exist there.
		player.ownedSkill[i, (int)Player.OWNED_SKILL.ID] = skill.skill_id;
		player.ownedSkill[i, (int)Player.OWNED_SKILL.LEVEL] = skill.level;
		player.ownedSkill[i, (int)Player.OWNED_SKILL.LOGIC] = skill.logic_skill_id;
	}
	
	#endregion
}
