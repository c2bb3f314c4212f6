/*
 * Drives the gacha candidate panel: price and remaining-count texts, payment, rarity, position and
 * nationality icons, a two-holder avatar slider for browsing the group's players, and the award
 * window or a fallback banner. initialize must run before setup. setup builds the player list,
 * fills texts through setText, resets the slide state, shows the first player, then passes the
 * group's award data and history to GachaAwardWindow.Setup; Resetup repeats the award part later.
 * selectPlayer moves between players by an offset, creating or reusing avatars on two holders and
 * sliding their parent with an ease-out coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// -----------------------------------
// ガチャ：候補スロットパネル
// -----------------------------------
public class GachaCandidatePanel : MonoBehaviour
{
	/// <summary> 有効なレイヤー </summary>
	private const int GUI_STANDERD_LAYER = 8;
	/// <summary> 無効なレイヤー </summary>
	private const int INVISIBLE_LAYER = 28;

	// ウィジェット
	public Label mCandDescription;
	public Label mCandPriceComment;
	public Label mCandRestComment;
	/// <summary>
	/// Second remaining-count label, filled only for gold gachas with the held ticket count;
	/// mImageRest2 is shown only while it has text.
	/// </summary>
	public Label mCandRestComment2;
	public GameObject mImageRest;
	public GameObject mImageRest2;


	/// <summary>
	/// Reparented under one of the two anchors below by category and set up again on every setup
	/// and Resetup.
	/// </summary>
	public GachaAwardWindow							mGachaAwardWindow;
	public GameObject								mPositionAwardWindow;
	public GameObject								mPositionAwardWindow_Mixer;

	public UIButton									buttonBanner;
	public GameObject								imageBanner;

	// Avatar
	public float mAvatarCtrlVoffset = -32.0f;
	/// <summary>
	/// Parent of both avatar holders; slideAvatar moves only its x, and an unchanged selection puts
	/// it back at x 0 with y at mAvatarCtrlVoffset.
	/// </summary>
	public Transform mAvatarCtrlTranse;
	public GameObject mLeftAvatarTrans;
	public GameObject mRightAvatarTrans;
	public Camera mAvatarCamera;
	// アバターの手前に表示されているプレイヤー画像
	public Renderer mBannerIcon;
	public float mAvatarCameraOrthSize = 96.0f;
	/// <summary>
	/// Slide length in seconds, counted by slideAvatar in Time.fixedDeltaTime steps per frame.
	/// </summary>
	public float mSlideDuration = 0.35f;

	// キャプション
	public Label mCandCaption;
	// アテンション
	public Label mCandAttention;

	// ガチャチケットマーク
	public GameObject[] mPaymentIcons;

	// レア度アイコン
	public GameObject[] mRarityIcons;

	// ポジションアイコン
	public GameObject[] mPositionIcons;

	// 国籍アイコン
	public GameObject mNationaltyIcon;

	protected GachaScene mGachaScene;
	private GachaGroupData mGachaGroupData;
	/// <summary>
	/// Players of the group in display order; selectPlayer clamps its index into this array.
	/// </summary>
	private GachaData[] mGachaDatas;
	private int mSelectedPlayerNo = 0;

	// ←→で要素が逆になりますので、それを明示的に示すシーケンスカウンター
	private int mSlideCount = 0;

	// 要素が入れ替わるかどうか
	private bool mIsLeftSlided = false;

	/// <summary>
	/// Index 0 is the arrow hidden on the first player and index 1 the one hidden on the last, as
	/// selectPlayer's arrow loop shows.
	/// </summary>
	public GameObject[]	mButtonArrows = new GameObject[2];

	/// <summary>
	/// Objects hidden on each setup and Resetup.
	/// </summary>
	public GameObject[] HideObjects = new GameObject[]{};

	/// <summary>
	/// 初期化する
	/// </summary>
	/// <param name="gachaScene">ガチャシーンのインスタンス参照</param>
	public void initialize(GachaScene gachaScene)
	{
		mGachaScene = gachaScene;
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="groupData">ガチャグループデータ</param>
	virtual public void setup(GachaGroupData groupData)
	{
		// Without a scene from initialize, setup does nothing and leaves the previous group data
		// in place.
		if (mGachaScene == null) {
			return;
		}
		mGachaGroupData = groupData;
		// ガチャ用カメラはUpdateがコールされる仕組みがないため自前で更新
		if (mAvatarCamera != null) {
			// The clip controller gets its fixed center only when not already configured, then is
			// switched to updating.
			GuiCameraClipController ctrl = mAvatarCamera.GetComponent<GuiCameraClipController>();
			if (ctrl != null) {
				if (!ctrl.getUpdateSetting()) {
					ctrl.UpdateSetting( new GuiCameraClipController.CenterPosition( -250, -440, 400 ) );
				}
				ctrl.setUpdateSetting( true );
			}
		}
		mAvatarCamera.orthographicSize = mAvatarCameraOrthSize;
		mAvatarCamera.clearFlags = CameraClearFlags.Depth;

		// 11連ガチャは上位・下位グループからリストを作る
		if (groupData.gacha_eleven_id > 0) {
			// Eleven-play groups merge the players of the high and low groups named by the eleven
			// data.
			GachaElevensData data = GachaElevensDataManager.GetGachaElevensData(groupData.gacha_eleven_id);
			mGachaDatas = GachaDataManager.MakeList2(data.gacha_group_id_high, data.gacha_group_id_low, true);
		}
		else {
			mGachaDatas = GachaDataManager.MakeList(groupData.id, true);
		}

		// 入手割合が変わるタイプかどうか判定
		bool isSpecialPrice = mGachaScene.judgeSpecialPrice(groupData.id);
		// Both flags decide which price text setText shows.
		bool isSpecialPriceCampaigns = mGachaScene.judgeSpecialPriceCampaigns(groupData.id);
		setText(groupData, isSpecialPrice, isSpecialPriceCampaigns);

		mBannerIcon.material.mainTexture = mGachaScene.GetPanelTexture(groupData.id);

		// プレイヤーアイコンのアバター生成スライド処理を初期化する
		mSlideCount = 0;
		mIsLeftSlided = false;
		// With mSelectedPlayerNo at 0, selectPlayer(0) takes the unchanged-index path, which
		// builds the avatar on the left holder without sliding.
		mSelectedPlayerNo = 0;
		selectPlayer (0);	// 先に一つ目のプレイヤーを表示する。２つ目はスライドを経由して表示される

		mAvatarCamera.transform.position = new Vector3 (-230, -65, -400);
		
		foreach( GameObject obj in HideObjects )
		{
			obj.SetActive( false );
		}
		
		GachaAwardData	gachaAwardData	= mGachaScene.GetCurrentGachaAwardData( mGachaGroupData.id );
	
		// Cleared first so the scene's current award ID is 0 whenever this group has no award.
		mGachaScene.mCurrentGachaAwardID = 0;
		Network.MessageGetGachaPlayHistories.GachaAwardsHistory	gachaAwardHistory = null;
		if( gachaAwardData is GachaAwardData )
		{
			/*	報酬配置		*/
			mGachaScene.mCurrentGachaAwardID = gachaAwardData.id;
			gachaAwardHistory = mGachaScene.GetGachaAwardHistory( mGachaScene.mCurrentGachaAwardID );
	
			// Category 202 groups use the Mixer anchor, others the normal one; the local position
			// is zeroed afterward so the window sits on the anchor.
			if( mGachaGroupData.category_id != 202 )
			{
				mGachaAwardWindow.transform.parent = mPositionAwardWindow.transform;
			}
			else
			{
				mGachaAwardWindow.transform.parent = mPositionAwardWindow_Mixer.transform;
			}
			mGachaAwardWindow.transform.localPosition = Vector3.zero;
			mGachaAwardWindow.gameObject.SetActive( true );
			GameStateManager.DeactivateChildren( mGachaAwardWindow.gameObject, true);

			// The banner and the award window are alternatives; only one of them is turned on
			// here.
			buttonBanner.gameObject.SetActive( false );
		}
		else
		{
			/*	バナー表示	*/
			buttonBanner.gameObject.SetActive( true );
			
			// The banner texture is loaded from the bundle once and kept on the material, so later
			// calls skip the load.
			if( imageBanner.renderer.material.mainTexture == null )
			{
				AssetBundle assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( "gachaaward" );
	
				if( assetBundle != null )
				{
					imageBanner.renderer.material.mainTexture = assetBundle.Load( "gachaawardbanner" ) as Texture;
					AssetBundleLoader.UnLoadCurrentAssetBundle();
					assetBundle										= null;
				}
			}
		}
		
		// Called even when gachaAwardData is null; GachaAwardWindow.ReSetup then deactivates the
		// window.
		mGachaAwardWindow.Setup( mGachaScene, mGachaGroupData, gachaAwardData, gachaAwardHistory, false );
	}

	/// <summary>
	/// 再セットアップする
	/// </summary>
	/// <param name="arg">Argument.</param>
	virtual public void Resetup(System.Object arg = null)
	{
		foreach( GameObject obj in HideObjects )
		{
			obj.SetActive( false );
		}

		// Hides the left arrow on the first player, otherwise the right arrow on the last; the
		// other arrow keeps its current state.
		if (mGachaDatas != null){
			if (mSelectedPlayerNo == 0){
				mButtonArrows[0].SetActive( false );
			}else if (mSelectedPlayerNo  == mGachaDatas.Length - 1){
				mButtonArrows[1].SetActive( false );
			}
		}

		mGachaScene.PlayAvatarAnim(mLeftAvatarTrans );
		mGachaScene.PlayAvatarAnim(mRightAvatarTrans);

		GachaAwardData	gachaAwardData	= mGachaScene.GetCurrentGachaAwardData( mGachaGroupData.id );
		
		mGachaScene.mCurrentGachaAwardID = 0;
		Network.MessageGetGachaPlayHistories.GachaAwardsHistory	gachaAwardHistory = null;
		if( gachaAwardData is GachaAwardData )
		{
			mGachaScene.mCurrentGachaAwardID = gachaAwardData.id;
			gachaAwardHistory = mGachaScene.GetGachaAwardHistory( mGachaScene.mCurrentGachaAwardID );
	
			if( mGachaGroupData.category_id != 202 )
			{
				mGachaAwardWindow.transform.parent = mPositionAwardWindow.transform;
			}
			else
			{
				mGachaAwardWindow.transform.parent = mPositionAwardWindow_Mixer.transform;
			}
			mGachaAwardWindow.transform.localPosition = Vector3.zero;
			mGachaAwardWindow.gameObject.SetActive( true );
			GameStateManager.DeactivateChildren( mGachaAwardWindow.gameObject, true);

			buttonBanner.gameObject.SetActive( false );
		}
		else
		{
			buttonBanner.gameObject.SetActive( true );
			
			if( imageBanner.renderer.material.mainTexture == null )
			{
				AssetBundle assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( "gachaaward" );
	
				if( assetBundle != null )
				{
					imageBanner.renderer.material.mainTexture = assetBundle.Load( "gachaawardbanner" ) as Texture;
					AssetBundleLoader.UnLoadCurrentAssetBundle();
					assetBundle										= null;
				}
			}
		}
	
		// Same award-window flow as in setup, using the group data stored there.
		mGachaAwardWindow.Setup( mGachaScene, mGachaGroupData, gachaAwardData, gachaAwardHistory, false );
	}

	/// <summary>
	/// プレイヤータブが変更になった際に呼ばれる処理
	/// </summary>
	/// <returns>プレイヤーNo.</returns>
	/// <param name="offset">移動数</param>
	public int selectPlayer(int offset){
		// Returns 0 before setup has built the list.
		if (mGachaDatas == null) {
			return 0;
		}
		int maxPlayerNo = mGachaDatas.Length - 1;
		// Example: three players with mSelectedPlayerNo 2 and offset +1 clamp to 2, equal to the
		// current index, so no slide happens.
		int index = Mathf.Clamp (mSelectedPlayerNo + offset, 0, maxPlayerNo);
		PcFootballerData data = PcFootballerDataManager.Get (mGachaDatas [index].pc_footballer_id);
		/* 各要素の表示処理 */
		mGachaScene.setPlayerDisplayInfo (0,data);

		// レア度アイコン
		if (mRarityIcons != null) {
			// The first rarity_id icons are shown: rarity 3 makes icons 0 to 2 visible.
			int rarity = data.rarity_id;
			for (int i = 0; i < mRarityIcons.Length; i++) {
				if (mRarityIcons [i] != null) {
					mRarityIcons [i].layer = (i < rarity ? GUI_STANDERD_LAYER : INVISIBLE_LAYER);
				}
			}
		}

		// ポジションアイコン
		if (mPositionIcons != null) {
			// position_id is 1-based; only the icon at position_id - 1 is shown, so an id outside
			// the array hides them all.
			int position = (int)data.position_id - 1;
			for (int i = 0; i < mPositionIcons.Length; i++) {
				if (mPositionIcons [i] != null) {
					mPositionIcons[i].layer = (i == position ? GUI_STANDERD_LAYER : INVISIBLE_LAYER);
				}
			}
		}

		// 国籍アイコン
		mNationaltyIcon.renderer.material.mainTexture = data.nationalityData.LoadIcon();

		// スライドさせるGameObject
		GameObject prevAvatar = null;
		GameObject currAvatar = null;

		// GameObjectの位置から算出した"もともと正しい状態だったか"
		// 要素の位置からはどのように遷移してきたは示すことが出来ないので注意
		if (index == mSelectedPlayerNo)
		{
			// index変化なしの場合はスライド処理を与えず、単純にアバター生成する
			prevAvatar = mLeftAvatarTrans;
			mAvatarCtrlTranse.localPosition = new Vector3(0.0f, mAvatarCtrlVoffset, 0.0f);

			// 左アバターの位置がおかしかったら入れ替える
			Transform leftAvatarTrans = mLeftAvatarTrans.transform;
			Transform rightAvatarTrans = mRightAvatarTrans.transform;
			if (leftAvatarTrans.localPosition.x > rightAvatarTrans.localPosition.x)
			{
				swapPosition(leftAvatarTrans, rightAvatarTrans);
			}
			
			// スライドカウント初期化
			mSlideCount = 0;
			mIsLeftSlided = false;
		}
		else
		{
			prevAvatar = mLeftAvatarTrans;
			currAvatar = mRightAvatarTrans;

			// mSlideCountはアバターが生成された回数
			// Leftが最後に生成された物だったかどうかの確認処理
			bool isLeftLastCreated = !(0 == mSlideCount);
			// Taken before the increment: isLeftLastCreated is true after any slide since the last
			// reset, isRightLastCreated when that count is odd.
			bool isRightLastCreated = !(0 == (mSlideCount & 0x01));
			bool isSkip = false;

			mSlideCount ++;
			if (index < mSelectedPlayerNo)
			{
				// 左スライドさせるべきか？
				if (mIsLeftSlided)
				{
					// スライド不必要
					mIsLeftSlided = false;
					// Going back right after a forward slide skips avatar creation and only slides
					// back to the holder shown before.
					isSkip = true;

					// 小さい数値側の新規オブジェクトがRight扱い物だったら入れ替え
					if (isRightLastCreated)
					{
						prevAvatar = mRightAvatarTrans;
						currAvatar = mLeftAvatarTrans;
					}
				}
			}
			else
			{
				// 右スライドさせるべきか？
				if (!mIsLeftSlided)
				{
					// 必要
					mIsLeftSlided = true;
					isSkip = true;

					// 最後に作ったアバターが右に来てなかったら入れ替え
					if (isLeftLastCreated && isRightLastCreated)
					{
						prevAvatar = mRightAvatarTrans;
						currAvatar = mLeftAvatarTrans;
					}
				}

				// Example from reset: count 0 makes both flags false; moving right sets
				// mIsLeftSlided and isSkip, this clears isSkip, no swap happens, and the avatar is
				// built on the right holder that the slide moves to.
				if (!isLeftLastCreated)
				{
					// 初期状態の時はスライド省略しないようにする
					isSkip = false;
				}
			}
			
			Transform prevTrans = prevAvatar.transform;
			Transform currTrans = currAvatar.transform;
			
			// Skipping keeps the existing avatar by nulling prevAvatar, but the slide below still
			// runs.
			if (isSkip)
			{
				// スライドしない場合
				prevAvatar = null;
			}
			else
			{
				// スライド開始行う場合
				// 必要に応じて左右入れ替えて
				if (isLeftLastCreated)
				{
					// After any earlier slide the two holders trade local positions before the new
					// slide starts.
					swapPosition(prevTrans, currTrans);
				}
				
				
				// With an odd count the slide runs from currTrans back to prevTrans; otherwise the
				// avatar is built on currAvatar.
				if (isRightLastCreated)
				{
					Transform temp = prevTrans;
					prevTrans = currTrans;
					currTrans = temp;
				}
				else
				{
					prevAvatar = currAvatar;
				}
			}
				
			// Whenever the index changed a slide runs, whether or not a new avatar is built.
			startSlideAvatar(mAvatarCtrlTranse, prevTrans, currTrans);
		}
		
		// アバター生成が必要か？
		if(prevAvatar != null)
		{
			// Builds on the holder chosen above; for an unchanged index that is always the left
			// one.
			mGachaScene.createAvatar (prevAvatar, data);
		}

		// 先頭と最後のプレイヤーで矢印を消す
		for (int i = 0; i < 2; i++) {
			bool show = true;
			// The first arrow hides at the first player and the second at the last.
			if (i == 0 && index == 0) {
				show = false;
			}
			else if (i == 1 && index >= maxPlayerNo) {
				show = false;
			}
			GameStateManager.DeactivateChildren( mButtonArrows[i], show );
			mButtonArrows [ i ].SetActiveRecursively (show);
		}
		
		// Stores and returns the clamped index.
		return mSelectedPlayerNo = index;
	}

	virtual protected void setText(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns)
	{
		string price_comment = null, ticket_item_uniqueid = null;
		int price = groupData.price;
		bool isPriceCampaign = false;
		// The campaign price replaces the normal one and marks isPriceCampaign for the premium and
		// silver texts.
		if( CampaginSchedulesDataManager.IsCampaignGachaPrice(groupData.id) == true )
		{
			price = groupData.price_campaign;
			isPriceCampaign = true;
		}

		if( CampaginSchedulesDataManager.IsCampaignGachaInitPrice(groupData.id) == true )
		{
			// The initial campaign price applies only when the regular initial price does not;
			// outside that campaign the campaigns flag is cleared so later branches ignore it.
			if (!isSpecialPrice && isSpecialPriceCampaigns)
			{
				price = groupData.init_price_campaign;
			}
		}
		else
		{
			isSpecialPriceCampaigns = false;
		}

		int paymentIconNo = -1;

		// Uses the possibly cleared campaigns flag, so the count matches the price chosen above.
		int rest = GachaScene.getRest(groupData,isSpecialPrice, isSpecialPriceCampaigns);
		mCandRestComment.Text = rest.ToString();
		mCandRestComment2.Text = string.Empty;
		switch ((GachaScene.Category)groupData.category_id) {
		case GachaScene.Category.FRIEND:		// ポイントガチャ
			// 文言設定
			if (isSpecialPrice)
			{
				price_comment = TextDataManager.Change("C_GACHA_LABEL_FRIEND_GACHA_PRICE_INIT");
			}
			else
			{
				price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_FRIEND_GACHA_PRICE"), price);
			}
			// paymentIconNo picks the one mPaymentIcons entry shown at the end; categories not
			// listed keep -1 and hide them all.
			paymentIconNo = 2;
			break;
		case GachaScene.Category.PREMIUM:		// プレミアムガチャ
		case GachaScene.Category.ELEVEN:		// 11連ガチャ
		case GachaScene.Category.OLYMPIC:		// オリンピック夢枠ガチャ
			if (isSpecialPrice)	// 特別価格
			{
				// The initial price takes precedence over both campaign prices.
				price = groupData.init_price;
				price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_PREMIUM_GACHA_PRICE_INIT"), price);
			}
			else if (isSpecialPriceCampaigns)	// キャンペーン期間中は、特殊価格
			{
				price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_PREMIUM_GACHA_PRICE_INIT_CPN"), price);
			}
			else if (isPriceCampaign)
			{
				price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_PREMIUM_GACHA_PRICE_CPN"), price);
			}
			else
			{
				price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_PREMIUM_GACHA_PRICE"), price);
			}
			paymentIconNo = 0;
			break;
		case GachaScene.Category.SILVER:		// シルバーガチャ
			if (isSpecialPrice)	// 特別価格
			{
				price = groupData.init_price;
				price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_SILVER_GACHA_PRICE_INIT"), price);
			}
			else if (isSpecialPriceCampaigns)
			{
				price = groupData.init_price_campaign;
				price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_SILVER_GACHA_PRICE_INIT_CPN"), price);
			}
			else if (isPriceCampaign)	// キャンペーン特別価格
			{
				price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_SILVER_GACHA_PRICE_CPN"), price);
			}
			else
			{
				price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_SILVER_GACHA_PRICE"), price);
			}
			paymentIconNo = 1;
			break;
		case GachaScene.Category.BRONZE:		// ブロンズガチャ
		case GachaScene.Category.GOLD:			// ゴールドガチャ
		case GachaScene.Category.CAMPAIGN:		// キャンペーンガチャ
			int ticketImageResourceID = 0;
			// 所持ゴールドチケットを差し引いて表示するか
			bool isMyGoldTicket = false;
			// Bronze and campaign use icon 4, and gold switches to icon 3 below.
			paymentIconNo = 4;
			switch ((GachaScene.Category)groupData.category_id){
				case GachaScene.Category.BRONZE:
					ticket_item_uniqueid = GachaScene.BRONZE_GACHA_TICKET_ITEM_ID;
					break;
				case GachaScene.Category.GOLD:
					ticket_item_uniqueid = GachaScene.GOLD_GACHA_TICKET_ITEM_ID;
					isMyGoldTicket = true;
					paymentIconNo = 3;
					break;
				case GachaScene.Category.CAMPAIGN:
					ticket_item_uniqueid = string.Empty;
					// Campaign gachas take the ticket item ID from the group directly, skipping
					// the constant lookup.
					ticketImageResourceID = groupData.payment_item_id;
					break;
			}
			if (ticket_item_uniqueid != null) {
				if (ticketImageResourceID == 0) {
					// Bronze and gold look up their ticket item ID through a game constant named
					// by the ticket ID string.
					ticketImageResourceID = GameConstantDataManager.Get(ticket_item_uniqueid).intValue;
				}
				
				ItemData item = ItemDataManager.Get(ticketImageResourceID);
				if (item != null) {
					if (isMyGoldTicket) {
						// Gold subtracts the player's own gold tickets from the shown count.
						// Example: rest 10 with 3 held shows 7 and 3; with none held the second
						// label stays empty.
						ticketImageResourceID = GameConstantDataManager.Get(GachaScene.MY_GOLD_GACHA_TICKET_ITEM_ID).intValue;
						int haveTicketNum = GameStateManager.HaveItemStack(ticketImageResourceID);
						mCandRestComment.Text = (rest - haveTicketNum).ToString();
						mCandRestComment2.Text = haveTicketNum > 0 ? haveTicketNum.ToString() : string.Empty;
					}
					else {
						// アイコン設定
						mPaymentIcons[paymentIconNo].renderer.material.mainTexture = item.LoadIcon();
					}
					// 文言設定
					price_comment = string.Format(TextDataManager.Change("C_GACHA_LABEL_TICKET_GACHA_PRICE"), item.name, price);
				}
			}
			break;
		}

		if (string.IsNullOrEmpty( mCandRestComment2.Text ) == true)
		{
			mImageRest2.SetActive(false);
		}
		else
		{
			mImageRest2.SetActive(true);
		}
		
        // A campaign schedule may override the description for the current time; the group's own
        // description is the fallback.
        string descriptionComment = CampaginSchedulesDataManager.GetChangeGachaDescription(
                                                            groupData.id,
                                                            GameStateManager.GetCurrentTime());
        if (string.IsNullOrEmpty(descriptionComment))
        {
            descriptionComment = groupData.description;
        }

		// キャプション
		string caption = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_CAND_CAPTION, 0);

		// アテンション
		string attention = GachaScene.getFormatedText<int>(GachaScene.GACHA_LABEL_CAND_ATTENTION, 0);

		// レイアウトに反映させる
		mCandDescription.Text = descriptionComment;
		mCandPriceComment.Text = price_comment;
		mCandCaption.Text = caption;
		mCandAttention.Text = attention;

		// 支払いアイコン表示切替
		if (mPaymentIcons != null) {
			for (int i = 0; i < mPaymentIcons.Length; i++) {
				if (mPaymentIcons [i] != null) {
					mPaymentIcons [i].layer = (paymentIconNo == i ? GUI_STANDERD_LAYER : INVISIBLE_LAYER);
				}
			}
		}
	}
	
	private void swapPosition(Transform currTrans, Transform nextTrans)
	{
		// Swaps only local positions, so each holder keeps its avatar and parent.
		Vector3 temp = currTrans.localPosition;
		currTrans.localPosition = nextTrans.localPosition;
		nextTrans.localPosition = temp;
	}
	
	private void startSlideAvatar(Transform ctrlTrans, Transform currTrans, Transform nextTrans)
	{
		StopCoroutine( "slideAvatar" );
		// Each call starts a new slide coroutine from currTrans toward nextTrans.
		StartCoroutine( slideAvatar( ctrlTrans, currTrans, nextTrans ) );
	}
	
	private IEnumerator slideAvatar(Transform ctrlTrans, Transform currTrans, Transform nextTrans)
	{
		// Arrows stay in the disabled control state for the whole slide and return to normal after
		// it.
		buttonArrowsEnabled(false);
		
		Vector3 from = currTrans.localPosition;
		// The parent's x moves between the negated holder x values. Example: a holder at x 200
		// gives a target of -200.
		float startValue = -from.x;
		Vector3 to = nextTrans.localPosition;
		float targetValue = -to.x;
		float currentTime = 0.0f;

		Vector3 position = ctrlTrans.localPosition;
		while (currentTime < mSlideDuration)
		{
			// Time advances by Time.fixedDeltaTime per yielded frame, and the step that reaches or
			// passes the duration lands exactly on targetValue.
			position.x = easeOut( startValue, targetValue, mSlideDuration, currentTime += Time.fixedDeltaTime );
			ctrlTrans.localPosition = position;
			yield return 0;
		}
		Resources.UnloadUnusedAssets();
		
		buttonArrowsEnabled(true);
	}
	
	private void buttonArrowsEnabled(bool isEnabled)
	{
		UIButton.CONTROL_STATE state = (isEnabled) ? UIButton.CONTROL_STATE.NORMAL : UIButton.CONTROL_STATE.DISABLE;
		
		foreach (GameObject obj in mButtonArrows)
		{
			UIButton button = (UIButton)obj.GetComponent(typeof(UIButton));
			button.SetControlState(state);
		}
	}
	
	// イーズアウト（Easing.js 準拠）
	private static float easeOut(float startValue, float targetValue, float duration, float timeSinceStart)
	{
		// Returns startValue at or before time 0 and targetValue at or after the duration.
		float ret = startValue;
		
		if (timeSinceStart > 0.0f && timeSinceStart < duration)
		{
			float distance = targetValue - startValue;
			float ratio = timeSinceStart / duration;
			// With factor 1 this is a quadratic ease-out: at half the duration 1 - 0.25 = 0.75 of
			// the distance is covered.
			ret = calcEaseOut(ratio, 1.0f) * distance + startValue;
		}
		else if( timeSinceStart >= duration )
		{
			ret = targetValue;
		}
		
		return ret;
	}
	
	private static float calcEaseOut(float ratio, float factor)
	{
		if (factor == 1.0f)
		{
			return  1.0f - (1.0f - ratio) * (1.0f - ratio);
		}
		
		// Other factors raise (1 - ratio) to factor * 2.
		return 1.0f - Mathf.Pow((1.0f - ratio), factor * 2);
	}
	
	/// <summary>
	/// ショートチュートリアル用に固定文言で上書きする
	/// </summary>
	public void OverwriteTextAtShortTutorial()
	{
		// Outside the short tutorial the texts from setText remain.
		if (ShortTutorialManager.IsExec() == false)
		{
			return;
		}
		
		// ショートチュートリアル用にテキスト上書き
		mCandPriceComment.Text = TextDataManager.Change("C_SHORT_TUTORIAL_MESSAGE_GACHA_PRICE_EXPLAIN");
		
		// ショートチュートリアルの進行状況を判定して、抽選回数を上書き
		int gachaCount = ShortTutorialManager.GetGachaRestCountForProgressStatus();
		// Replaces the remaining count written by setText with the tutorial's count.
		mCandRestComment.Text = gachaCount.ToString();
		
	}
}
