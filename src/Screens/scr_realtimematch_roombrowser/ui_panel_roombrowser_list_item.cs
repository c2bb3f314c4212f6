/*-====================================================================-*/
/// <summary>
/// ルームブラウザ リストアイテム
/// </summary>
/*-====================================================================-*/
using UnityEngine;
using System;
using Miladex.Bfb.Network;


/// <summary>
/// One row in the room browser showing a room's name, rule set, fill count and bet count.
/// </summary>
public class RtmRoomBrowserListItem : MonoBehaviour
{
	private bool isPushButton = false;

	public Label		roomName;				// TextMesh対任＃ワールドから毎回引かずに管理する
	public Label		regulationName;
	public Label		participantsNumber;
	public Label		betcoinNumber;

	public Renderer		ImageBetItemIcon;

	// 対戦リクエストのために必要な情報
	private RealtimeMatchScene realTimeMatchScene;
	private	BrowsableRoom dataListItem;

	/// <summary>
	/// Public copies of the room key, rule set and names, filled by SetData alongside the labels.
	/// </summary>
	public int roomKey;
	public RegulationType regulationId;
	public string roomNameStr;
	public string regulationNameStr;


	/*-------------------------------------------------------*/
	/// <summary>
	/// コンポーネント初期化(必須)
	/// </summary>
	/*-------------------------------------------------------*/
	void Awake()
	{
		// Same bet-item icon lookup as the panel; without the item the icon keeps its prefab
		// texture.
		ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(RealtimeMatchScene.BetItemID);
		if (item != null)
		{
			ImageBetItemIcon.material.mainTexture = item.LoadIcon();
			// ロードしたアセットバンドルをアンロード
			AssetBundleLoader.UnLoadCurrentAssetBundle();
		}
	}


	public void SetData(RealtimeMatchScene realTimeMatchScene, int index, BrowsableRoom dataListItem)
	{
		this.realTimeMatchScene = realTimeMatchScene;
		this.dataListItem = dataListItem;
		// If any step throws, for example when no regulation data exists for the room's type, the
		// assignments after it are skipped, keep their earlier values, and no error is reported.
		try
		{
			roomName.Text = dataListItem.tournament_name;
			roomNameStr = dataListItem.tournament_name;
			// The regulation is looked up twice, once for the label and once for the stored
			// string.
			regulationName.Text = DataBase.ManagerBase<RealtimeMatchRegulationDataManager, RealtimeMatchRegulationData>.Get((int)dataListItem.regulation_type).name;
			regulationNameStr = DataBase.ManagerBase<RealtimeMatchRegulationDataManager, RealtimeMatchRegulationData>.Get((int)dataListItem.regulation_type).name;
			// Example: entry 3 and capacity 8 display "3/8".
			participantsNumber.Text = dataListItem.entry + "/" + dataListItem.capacity;
			// Example: bet_count 5 displays "×5".
			betcoinNumber.Text = "×" + dataListItem.bet_count;
			roomKey = dataListItem.room_key;
			regulationId = dataListItem.regulation_type;
		}
		catch(Exception)
		{
		}
	}
}
