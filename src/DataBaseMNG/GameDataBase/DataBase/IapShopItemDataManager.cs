/*
 * Lists the products for one platform and division, sorted by seq.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DataBase;
using isddb;

public class IapShopItemDataManager : ManagerBase<IapShopItemDataManager, IapShopItemData>
{

	public IapShopItemDataManager() : base("iap_shop_items", 2) {
	}

	public static IapShopItemData[] MakeList(IapShopItemData.Target _target, int division_id)
	{
		List<IapShopItemData> list = new List<IapShopItemData>();

		foreach(IapShopItemData data in AllData)
		{
			if(data.division_id != division_id) continue;
			// Rows marked Any are included on every platform. payment_platform is compared with
			// the enum's integer value, so Any is 0, AppStore is 1 and GooglePlay is 2.
			if(data.payment_platform == (int)_target || data.payment_platform == (int)IapShopItemData.Target.Any)
			{
				list.Add(data);
			}
		}

		list.Sort(delegate(IapShopItemData a, IapShopItemData b) {
			return a.seq - b.seq;
		});

		return (list.ToArray());
	}
}
