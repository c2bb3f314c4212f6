using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// 商品データ
/// </summary>
[Serializable]
public class ShopItemData:
	DataBase.DataBasis
{
	private ShopItemData(){
	}

	/// <summary>
	/// セーブ用のデシリアライズ
	/// </summary>
	/// <param name="info"></param>
	/// <param name="context"></param>
	protected ShopItemData(SerializationInfo info, StreamingContext context)
	{
		SerializeHelper.Constructor(this, info, context);
	}
	
	/// <summary>
	/// ID
	/// </summary>
	public readonly int id;
	/// <summary>
	/// 分類ID
	/// </summary>
	public readonly ShopItemCategoryId category_id;
	/// <summary>
	/// 名前
	/// </summary>
	public readonly string name;
	/// <summary>
	/// 説明
	/// </summary>
	public readonly string description;
	/// <summary>
	/// 現金セール価格
	/// </summary>
	public readonly int sale_money;
	/// <summary>
	/// 現金価格
	/// </summary>
	public readonly int money_price;
	/// <summary>
	/// キャンペーン現金価格
	/// </summary>
	public readonly int money_price_campaign;
	/// <summary>
	/// ゲームポイントセール価格
	/// </summary>
	public readonly int sale_game_point;
	/// <summary>
	/// ゲームポイント価格
	/// </summary>
	public readonly int game_point_price;
	/// <summary>
	/// 招待P交換セール価格
	/// </summary>
	public readonly int sale_invitation_point;
	/// <summary>
	/// 招待P価格
	/// </summary>
	public readonly int invitation_point_price;
	/// <summary>
	/// 並び順
	/// </summary>
	public readonly int seq;
	/// <summary>
	/// アイコンID
	/// </summary>
	public readonly string icon_id;
	/// <summary>
	/// アイコンのアセットバンドルID
	/// </summary>
	public readonly int assetbundle_id;

	/// <summary>
	/// Not serialized. It is filled in AfterSetup from ShopItemContentDataManager.
	/// </summary>
	[NonSerialized]
	[JsonNonSerialized]
	public ShopItemContentData[] content;


	/// <summary>
	/// アセットバンドル一覧のファイル名
	/// </summary>
	public static readonly string SHOP_BUNDLE_NAME = "shop{0}";

	/// <summary>
	/// 初期設定
	/// </summary>
	public override void AfterSetup()
	{
		// ShopItemContentDataManager must already hold its data. Otherwise content ends up as an
		// empty array.
		base.AfterSetup();

		// content を紐付ける
		this.content = ShopItemContentDataManager.MakeList(this.id);
	}

	/// <summary>
	/// アイコンテクスチャを取得する
	/// </summary>
	public UnityEngine.Texture LoadIcon(){

		//リソースを読み込む
		UnityEngine.AssetBundle assetBundle = null;
		// The bundle name comes from SHOP_BUNDLE_NAME, so assetbundle_id 3 gives "shop3". The
		// result is null when the bundle is not loaded locally.
		UnityEngine.Texture texture = null;

		// アセットバンドル読み込み
		assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(string.Format(SHOP_BUNDLE_NAME, assetbundle_id));
		if(assetBundle != null){
			// The "as" cast gives null when the asset is missing or is not a Texture.
			texture = AssetBundleDownloader.Load( assetBundle, icon_id, typeof(UnityEngine.Texture) ) as UnityEngine.Texture;
		}

		return texture;
	}
}
