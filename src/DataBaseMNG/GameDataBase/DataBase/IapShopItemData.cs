/*
 * One in-app purchase product with its price, quantity, display order, payment platform and
 * division, plus an icon loaded from a local shop asset bundle.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class IapShopItemData : DataBasis
{
	public enum Target
	{
		Any, AppStore, GooglePlay, AuEasyPay, 
	}

	public readonly int id;
	public readonly string product_id;
	public readonly int item_id;
	public readonly string name;
	public readonly string description;
	public readonly int price_tier;
	public readonly int price;
	public readonly int quantity;
	public readonly int seq;
	public readonly string image_id;
	public readonly int payment_platform;
	public readonly int division_id;
	public readonly int assetbundle_id;
	private IapShopItemData() { }
	
	protected IapShopItemData(SerializationInfo info, StreamingContext context) {
		SerializeHelper.Constructor(this, info, context);
	}

	public Texture LoadIcon()
	{
		AssetBundle bundle = null;
		Texture texture = null;
		// The bundle name is ShopItemData.SHOP_BUNDLE_NAME formatted with assetbundle_id. If no
		// bundle is returned, null is returned without trying image_id.
		bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(String.Format(ShopItemData.SHOP_BUNDLE_NAME, assetbundle_id));
		if(bundle != null) texture = AssetBundleDownloader.Load(bundle, image_id, typeof(Texture)) as Texture;

		return(texture);
	}
}
