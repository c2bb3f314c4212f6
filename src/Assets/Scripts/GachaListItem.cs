/*
 * Renders one gacha group as a list entry. SetData loads the group's icon, caches its large panel
 * texture on the scene and calls setText. setText uses the campaign schedules and the current time
 * to choose the price text, price image, remaining-play count, campaign icon, band and button
 * image. Images are shown or hidden by switching object layers, and loaded file names are cached
 * to avoid reloading. Update pulses the campaign light from the category panel's flash alpha and
 * runs a short shrink animation on selection, which then reports the chosen group to the scene.
 */
using UnityEngine;

public class GachaListItem : MonoBehaviour {

	/// <summary>
	/// Format arguments are the group id and a price; id 5 with init price 0 gives
	/// gachaPrice_Init_id5_0.
	/// </summary>
	private const string GACHA_INIT_PRICE_IMAGE_NAME = "gachaPrice_Init_id{0}_{1}";
	private const string GACHA_CPNINIT_PRICE_IMAGE_NAME = "gachaPrice_CpnInit_id{0}_{1}";
	private const string GACHA_CPN_PRICE_IMAGE_NAME = "gachaPrice_Cpn_id{0}_{1}";
	
	// 選択アニメーション用の時間
	private const float ANIMATION_TIMER_SPD = 15.0f;
	private const float ANIMATION_SCALE = 0.05f;
	/// <summary>
	/// The select animation ends when the timer passes π, half a sine cycle. With speed 15 that
	/// takes about π/15 ≈ 0.21 s, during which the scale goes 1 to 0.95 and back to 1.
	/// </summary>
	private const float ANIMATION_MAX_TIME =  3.1415927f; // π
	
	/// <summary>
	/// ボタンパネル
	/// </summary>
	public GameObject imageButton;
	/// <summary>
	/// 帯パネル
	/// </summary>
	public GameObject imageBand;
	/// <summary>
	/// 料金パネル
	/// </summary>
	public GameObject imagePrice;
	/// <summary>
	/// キャンペーンパネル
	/// </summary>
	public GameObject imageCampaign;
	/// <summary>
	/// キャンペーンライトパネル
	/// </summary>
	public GameObject imageCampaignLight;
	/// <summary>
	/// ガチャの残り回数パネル
	/// </summary>
	public GameObject imagePlayCnt;
	/// <summary>
	/// ガチャの残り回数のテキスト
	/// </summary>
	public Label labelPlayCnt;
	/// <summary>
	/// Only its layer is switched, together with labelPlayCnt; its text is not set here.
	/// </summary>
	public Label labelPlayCnt2;

	/// <summary>
	/// 料金テキスト
	/// </summary>
	public Label[] labelPrice;

	private GachaScene gachaScene;
	/// <summary>
	/// Taken from the scene's GameObject in SetData; Update skips the flash while it is null.
	/// </summary>
	private GachaCategoryPanel categoryPanel;
	private int index;
	private GachaGroupData groupData;

	//----

	private static int INVISIBLE_LAYER = 28;
	/// <summary>
	/// Objects are shown by moving them to SCROLL_LIST_LAYER and hidden by moving them to
	/// INVISIBLE_LAYER.
	/// </summary>
	private static int SCROLL_LIST_LAYER = 12;

	/// <summary>
	/// These hold the names of the textures currently applied. setText compares against them to
	/// skip reloading the same asset, and empties them when a texture is removed or fails to load.
	/// </summary>
	private string gachaCampaignIconFileName;
	private string gachaBandFileName;
	private string gachaPriceFileName;
	private string gachaButtonFileName;
	
	/// <summary>
	/// Set by setText only when a campaign icon ends up visible; it enables the light pulse in
	/// Update.
	/// </summary>
	private bool isFlash;
	
	private bool isSelectAction;
	private float actionTimer;
		
	public void Update() {
		if (isFlash && this.categoryPanel != null &&  imageCampaignLight != null)
		{
			
			Color c = imageCampaignLight.renderer.material.color;
			// Alpha is the panel's flash value times 0.8, so it ranges from -0.72 to 0.72. All
			// flashing items read the same panel timer and pulse in step.
			c.a = this.categoryPanel.GetFlashAlpha() * 0.8f;
			imageCampaignLight.renderer.material.color = c;
		}

		if (isSelectAction) {
			this.actionTimer += Time.deltaTime * ANIMATION_TIMER_SPD;
			
			float scale = 1.0f - Mathf.Sin(this.actionTimer) * ANIMATION_SCALE;

			// Past π the scale is forced back to exactly 1 and EndSelectAction runs, so the item
			// does not stay shrunk.
			if (actionTimer >= ANIMATION_MAX_TIME) {
				scale = 1.0f;
				this.EndSelectAction();
			}
			
			Vector3 v = base.gameObject.transform.localScale;
			v.x = scale;
			v.y = scale;
			v.z = scale;
			
			base.gameObject.transform.localScale = v;
		}

	}

	public void SetData(GachaScene scene, int index, GachaGroupData groupData)
	{
		this.gachaScene = scene;
		this.index = index;
		this.groupData = groupData;

		if (this.groupData != null)
		{
			// The category panel is read from the scene's own GameObject; if it is absent the
			// field stays null and no flashing happens.
			this.categoryPanel = gachaScene.GetComponent (typeof (GachaCategoryPanel)) as GachaCategoryPanel;

			base.gameObject.name = "GachaListItem" + groupData.id;

			AssetBundle assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.GACHA.GetLabel());

			imageButton.renderer.material.mainTexture = groupData.LoadIcon(assetBundle);

			// The large icon is loaded once per group id and shared through the scene, so a
			// repeated id reuses the first texture.
			if (!gachaScene.ContainsPanelTexture(groupData.id)) {
				Texture panelTexture = groupData.LoadLargeIcon(assetBundle);
				gachaScene.AddPanelTexture(groupData.id, panelTexture);
			}
			
			setText();

			// For group id 3 the GameObject name set above is handed to the scene, so that naming
			// scheme must be kept.
			if (this.groupData.id == 3) {
				gachaScene.setButtonNameForTutorial(base.gameObject.name);
			}
		}
	} 
	
	/// <summary>
	/// Also called again through ReSetupText to refresh for the current time. isFlash is reset
	/// first so that an ended campaign stops flashing.
	/// </summary>
	public void setText() {
		
		this.isFlash = false;

		// ショートチュートリアルの時かつチュートリアル用のガチャの時は無効にする
		if (ShortTutorialManager.IsExec() && 
			(this.groupData.id == 3 || this.groupData.category_id == 200 || this.groupData.category_id == 2) ) {
				// In the short tutorial these groups lose their count, campaign, band and price
				// objects entirely, and the early return skips all later price logic.
				Destroy(this.labelPlayCnt2.gameObject);
				Destroy(this.labelPlayCnt.gameObject);
				Destroy(this.imagePlayCnt.gameObject);
				Destroy(this.imageCampaign.gameObject);
				Destroy(this.imageCampaignLight.gameObject);
				Destroy(this.imageBand.gameObject);
				Destroy(this.imagePrice.gameObject);
				return;
		}

		// -------------------------------
		// デフォルトの値を設定
		// -------------------------------
		UserData userData = GameStateManager.UserData.Value;

		//パネルに記載するテキストのデータ
		string priceString = null;
		string initPriceString = null;

		//パネルに記載するテキストのデータの有効判定フラグ
		bool priceFlag = false;
		bool priceFlag2 = false;
		
		string fileName = string.Empty;

		Vector3 scale = Vector3.zero;

		int tPrice = groupData.price;
		
		int tInitPrice = groupData.init_price;
		
		bool isSpecialPrice = gachaScene.judgeSpecialPrice(groupData.id);
		
		// isSpecialPrice is checked before the campaign flag in every branch below, so it wins
		// when both are true.
		bool isSpecialPriceCampaigns = gachaScene.judgeSpecialPriceCampaigns(groupData.id);

		bool isChangePrice = false;

		if (CampaginSchedulesDataManager.IsCampaignGachaPrice(groupData.id)) {
			// The campaign price replaces the regular price and sets isChangePrice, which later
			// allows a generated Cpn image name.
			tPrice = groupData.price_campaign;
			isChangePrice = true;
		}
		if (CampaginSchedulesDataManager.IsCampaignGachaInitPrice(groupData.id)) {
			// The campaign init price applies only when the normal special price is not in effect.
			if (!isSpecialPrice && isSpecialPriceCampaigns) {
				tInitPrice = groupData.init_price_campaign;
			}
		} else {
			// Outside the init-price campaign the campaign flag is cleared, so the text, image and
			// count sections all ignore it.
			isSpecialPriceCampaigns = false; //キャンペーン期間外
		}

		// -------------------------------
		// 表示に関する設定（テキストパネルは非表示）
		// -------------------------------
		switch((GachaScene.Category)groupData.category_id)
		{
		// ◆定型ガチャ（フレンドポイントを使用して引くガチャ）
		case GachaScene.Category.FRIEND:
			// 1stdチケット判定成功
			if (isSpecialPrice) {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_FRIEND_POINT, tPrice);
				// The friend category shows localized free-play text on the second line instead of
				// a formatted init price.
				initPriceString = TextDataManager.Change("C_GACHA_LABEL_PLAY_FREE_GACHA");
				priceFlag2 = true;
		
			// 初回無料時間内判定失敗
			} else {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_FRIEND_POINT, tPrice);
			}
			break;

		// ◆定形ガチャ（ 無料１回 BCoinガチャ )
		case GachaScene.Category.ELEVEN:
			// 1stdチケット判定成功
			if (isSpecialPrice) {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_BFB_POINT, tPrice);
				initPriceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_1ST_BFB_POINT, tInitPrice);
				priceFlag2 = true;
			// 1stdチケット判定成功：初回無料キャンペーン期間内
			} else if (isSpecialPriceCampaigns) {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_BFB_POINT, tPrice);
				initPriceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN, tInitPrice);
				priceFlag2 = true;
		
			// 初回無料時間内判定失敗
			} else {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_BFB_POINT, tPrice);
			}
			break;
			
		// ◆定形ガチャ（プレミアムガチャ）
		case GachaScene.Category.PREMIUM:
		// OLYMPIC shares PREMIUM's price text logic.
		case GachaScene.Category.OLYMPIC:
			// 1std試合権判定成功
			if (isSpecialPrice) {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_BFB_POINT, tPrice);
				initPriceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_1ST_BFB_POINT, tInitPrice);
				priceFlag2 = true;
			// 1std試合権判定成功：初回無料キャンペーン期間内
			} else if (isSpecialPriceCampaigns) {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_BFB_POINT, tPrice);
				initPriceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_1ST_BFB_POINT_CAMPAIGN, tInitPrice);
				priceFlag2 = true;
			// 初回無料時間内判定失敗
			} else {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_BFB_POINT, tPrice);
			}
			break;
		case GachaScene.Category.SILVER:
			if (isSpecialPrice) {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_CLUB_MONEY, tPrice);
				initPriceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_CLUB_MONEY_INIT, tInitPrice);
				priceFlag2 = true;
			} else {
				priceString = GachaScene.getFormatedText(GachaScene.GACHA_LABEL_UNIT_CLUB_MONEY, tPrice);
			}
			break;
		case GachaScene.Category.BRONZE:
		case GachaScene.Category.GOLD:
		case GachaScene.Category.CAMPAIGN:
		case GachaScene.Category.ITEM:
			// Ticket categories never use special or campaign pricing. The flags are cleared here
			// because the image and rest-count sections below read them.
			isSpecialPrice = false;
			isSpecialPriceCampaigns = false;
			isChangePrice = false;
			int paymentitemid = 0;
			// The payment item id comes from game constants for categories 100 and 102 and from
			// the group for 200 and 300. The text is set only when that item exists; otherwise
			// priceString stays null.
			if (groupData.category_id == 100) {
				paymentitemid = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GachaScene.BRONZE_GACHA_TICKET_ITEM_ID).intValue;
			} else if (groupData.category_id == 102) {
				paymentitemid = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get(GachaScene.GOLD_GACHA_TICKET_ITEM_ID).intValue;
			} else if (groupData.category_id == 200) {
				paymentitemid = groupData.payment_item_id;
			} else if (groupData.category_id ==  300) {
				paymentitemid = groupData.payment_item_id;
			}
			ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(paymentitemid);
			if (itemData != null) {
				// tPrice is inserted into the localized ticket template as the number of tickets.
				priceString = string.Format(TextDataManager.Change(GachaScene.GACHA_LABEL_GACHA_TICKET), tPrice);
			}
			break;
		}
		
		// ガチャの料金表示（２行取る場合）
		if (priceFlag2)
		{
			// Two-line layout: index 1 holds the regular price and index 2 the first-time price,
			// while index 0 is cleared. labelPrice needs at least three entries.
			this.labelPrice[0].Text=string.Empty;
			this.labelPrice[1].Text=priceString;
			this.labelPrice[2].Text=initPriceString;
		}
		// ガチャの料金表示
		else
		{
			this.labelPrice[0].Text=priceString;
			this.labelPrice[1].Text=string.Empty;
			this.labelPrice[2].Text=string.Empty;
		}
		
		// -------------------------------
		// 料金パネルの表示
		// -------------------------------
		priceFlag = false;
		fileName = string.Empty;
		// 初回料金適用中
		if (isSpecialPrice) {
			// 初回料金キャンペーン
			fileName = string.Format(GachaListItem.GACHA_INIT_PRICE_IMAGE_NAME, groupData.id, tInitPrice);
		// 定常料金キャンペーン中
		} else if (isSpecialPriceCampaigns) {
			// 無料キャンペーン
			fileName = string.Format(GachaListItem.GACHA_CPNINIT_PRICE_IMAGE_NAME, groupData.id, tInitPrice);
		} else {
			// 各期間別の料金表パネル名
			fileName = CampaginSchedulesDataManager.GetGachaPriceFileName(groupData.id, GameStateManager.GetCurrentTime());
			// A generated Cpn name is used only when the schedule gives none and a campaign price
			// applies; id 5 with price 300 gives gachaPrice_Cpn_id5_300.
			if (string.IsNullOrEmpty(fileName) && isChangePrice) {
				// 料金表<数字>パネル名
				fileName=string.Format(GachaListItem.GACHA_CPN_PRICE_IMAGE_NAME, groupData.id, tPrice);
			}
		}
		if (!string.IsNullOrEmpty(fileName))
		{
			priceFlag = true;
			// The image is reloaded only when the name changed; with the same name priceFlag stays
			// true and the current texture is kept.
			if(!fileName.Equals(gachaPriceFileName)){
				AssetBundle assetBundle =AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.GACHA.GetLabel());
				imagePrice.renderer.material.mainTexture = assetBundle.Load(fileName) as Texture2D;
				if (imagePrice.renderer.material.mainTexture != null)
				{
					scale=imagePrice.transform.localScale;
					// The image object is scaled to the texture's pixel width and height.
					scale.x = imagePrice.renderer.material.mainTexture.width;
					scale.y = imagePrice.renderer.material.mainTexture.height;
					imagePrice.transform.localScale = scale;

					gachaPriceFileName = fileName;
				}else{
					// A missing asset clears the cached name, so the next call tries the load
					// again, and the text labels stay visible.
					gachaPriceFileName = string.Empty;
					priceFlag=false;
				}
			}
		}
		else if (!string.IsNullOrEmpty(gachaPriceFileName))
		{
			// With no image wanted any more, the texture and the cached name are both cleared.
			imagePrice.renderer.material.mainTexture = null;
			gachaPriceFileName = string.Empty;
			priceFlag=false;
		}

		// The price image and the price labels are exclusive: when the image shows, all three
		// labels move to the invisible layer, and the reverse.
		imagePrice.layer = priceFlag ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;
		this.labelPrice[0].gameObject.layer = priceFlag == false ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;
		this.labelPrice[1].gameObject.layer = priceFlag == false ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;
		this.labelPrice[2].gameObject.layer = priceFlag == false ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;

		// -------------------------------
		// ガチャ残り回数パネルの表示
		// -------------------------------
		int rest = GachaScene.getRest(this.groupData,isSpecialPrice,isSpecialPriceCampaigns);
		
		// priceFlag is reused as a visibility flag. The count shows only outside the short
		// tutorial, when rest is 0 or more and the category is not 201; a negative rest hides it.
		priceFlag = !ShortTutorialManager.IsExec() && rest >= 0 && this.groupData.category_id != 201;
		if (this.labelPlayCnt2 != null)
		{
			this.labelPlayCnt2.gameObject.layer = priceFlag ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;
		}

		if(this.labelPlayCnt != null)
		{
			this.labelPlayCnt.gameObject.layer = priceFlag ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;
			this.labelPlayCnt.Text = rest.ToString();
		}	
		if(this.imagePlayCnt != null)
		{
			this.imagePlayCnt.gameObject.layer = priceFlag ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;
		}
				
		// -------------------------------
		// キャンペーンアイコンパネルの表示
		// -------------------------------
		priceFlag = false;
		fileName = CampaginSchedulesDataManager.GetGachaCampaignIconFileName(groupData.id,GameStateManager.GetCurrentTime());
		if (!string.IsNullOrEmpty(fileName)) {
			priceFlag=true;
			if (!fileName.Equals(this.gachaCampaignIconFileName)) {
				AssetBundle assetBundle =AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.GACHA.GetLabel());
				imageCampaign.renderer.material.mainTexture = assetBundle.Load(fileName) as Texture2D;	
				if (imageCampaign.renderer.material.mainTexture != null)
				{
					scale=imageCampaign.transform.localScale;
					scale.x = imageCampaign.renderer.material.mainTexture.width ;
					scale.y = imageCampaign.renderer.material.mainTexture.height;
					imageCampaign.transform.localScale = scale;

					this.gachaCampaignIconFileName = fileName;
				} else {
					this.gachaCampaignIconFileName = string.Empty;
					priceFlag = false;
				}
			}
			// The light is reset to alpha 0 whenever the icon is confirmed visible, and Update
			// then drives it.
			if (priceFlag) {
				Color c = imageCampaignLight.renderer.material.color;
				c.a = 0;
				imageCampaignLight.renderer.material.color = c;
			}
		} else if (!string.IsNullOrEmpty(this.gachaCampaignIconFileName)) {
			imageCampaign.renderer.material.mainTexture = null;
			this.gachaCampaignIconFileName = string.Empty;
			priceFlag=false;
		}
		
		imageCampaign.layer = priceFlag ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;
		imageCampaignLight.layer = priceFlag ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;
		// Flashing follows the campaign icon's visibility, and the light shares the icon's layer.
		isFlash = priceFlag;
		
		// -------------------------------
		// 帯パネルの表示
		// -------------------------------
		priceFlag = false;
		// The band uses the same load, cache, scale and layer pattern as the price image.
		fileName = CampaginSchedulesDataManager.GetGachaBandFileName(groupData.id,GameStateManager.GetCurrentTime());
		if (!string.IsNullOrEmpty(fileName))
		{
			priceFlag=true;
			if (!fileName.Equals(this.gachaBandFileName))
			{
				AssetBundle assetBundle =AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.GACHA.GetLabel());
				imageBand.renderer.material.mainTexture = assetBundle.Load(fileName) as Texture2D;
				if (imageBand.renderer.material.mainTexture != null)
				{
					scale=imageBand.transform.localScale;
					scale.x = imageBand.renderer.material.mainTexture.width;
					scale.y = imageBand.renderer.material.mainTexture.height;
					imageBand.transform.localScale = scale;
					
					this.gachaBandFileName = fileName;
				} else {
					this.gachaBandFileName = string.Empty;
					priceFlag = false;
				}
		
			}
		}
		else if (!string.IsNullOrEmpty(this.gachaBandFileName))
		{
			imageBand.renderer.material.mainTexture = null;
			this.gachaBandFileName = string.Empty;
			priceFlag=false;
		}		
		
		imageBand.layer = priceFlag ? SCROLL_LIST_LAYER : INVISIBLE_LAYER;

		// -------------------------------
		// ボタンパネルの表示
		// -------------------------------
		fileName = CampaginSchedulesDataManager.GetChangeGachaButtonFileName(groupData.id,GameStateManager.GetCurrentTime());
		// A scheduled file name replaces the button texture. When the schedule ends, the group's
		// normal icon is loaded again. Unlike the other images, the button gets no rescale or
		// layer change.
		if (!string.IsNullOrEmpty(fileName))
		{
			// 背景パネル
			if(!fileName.Equals(this.gachaButtonFileName))
			{
				AssetBundle assetBundle =AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.GACHA.GetLabel());
				imageButton.renderer.material.mainTexture = assetBundle.Load(fileName) as Texture2D;
				this.gachaButtonFileName = fileName;
			}
		}
		else if (!string.IsNullOrEmpty(this.gachaButtonFileName))
		{
			AssetBundle assetBundle =AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.GACHA.GetLabel());
			imageButton.renderer.material.mainTexture = groupData.LoadIcon(assetBundle);
			this.gachaButtonFileName = string.Empty;
		}
	}
	
	/// <summary>
	/// 選択時のアニメーション開始
	/// </summary>
	public void StartSelectAction()
	{
		// The guard keeps repeated taps during the animation from restarting it or adding another
		// modal. This AddModal is matched by the SubModal in EndSelectAction.
		if (!isSelectAction) {
			isSelectAction = true;
			DialogManager.Instance.AddModal();
			this.actionTimer = 0.0f;		
		}
	}
	
	/// <summary>
	/// 選択時のアニメーション終了
	/// </summary>
	public void EndSelectAction()
	{
		if (isSelectAction) {
			isSelectAction = false;
			
			// The scene is told the chosen group id before the modal is released.
			this.gachaScene.onClick_Category(this.groupData.id);
			DialogManager.Instance.SubModal();
		}
	}
}
