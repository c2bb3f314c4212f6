/*-====================================================================-*/
/// <summary>
/// ルームブラウザ
/// </summary>
/*-====================================================================-*/
using UnityEngine;
using System;
using System.Collections.Generic;
using Miladex.Bfb.Network;


/// <summary>
/// Panel that asks the server for the room list under one of three filters and shows the
/// network-access dialog while it waits. Once the reply has arrived and the configured delay since
/// the last reload has passed, Update hands the stored rooms to the scroll list's generator.
/// </summary>
public class RtmPanelRoomBrowser : MonoBehaviour
{
	public ScrollList scrollList;

	/// <summary>
	/// Shows the bet item's icon; Awake loads the texture once.
	/// </summary>
	public Renderer ImageBetItemIcon;

	/// <summary>
	/// Each of the three buttons has a child named "..._Selected" whose scale visibleButtonSelected
	/// sets to 1 to show it or 0 to hide it.
	/// </summary>
	public LabelButton buttonAllRoom;
	public LabelButton buttonBetCoin;
	public LabelButton buttonNoBetCoin;

	[NonSerialized]
	public int requireItemId;


	/// <summary>
	/// Replaced as a whole by the server's public_rooms on a successful reply; after a failed reply
	/// the earlier list stays and is what Update shows.
	/// </summary>
	private List<BrowsableRoom>			browsableRoom = new List<BrowsableRoom>();

	/// <summary>
	/// Set while a click handler runs and cleared before it returns, so it only turns away a
	/// handler entered again while another is still running.
	/// </summary>
	private bool isPushButton = false;
	/// <summary>
	/// True from the moment a request is sent until its response lambda runs; Update waits for it
	/// to be false.
	/// </summary>
	private bool isMessaging = false;

	private RealtimeMatchScene mRealtimeMatchScene;

	/// <summary>
	/// 1 = all rooms, 2 = no-bet rooms, 3 = bet rooms; the same number is sent as the request's
	/// filter type.
	/// </summary>
	public int selectedRoomBrowserButtonId;

	/// <summary>
	/// Time of the latest reload; each reload resets it, so the delay counts from the last click.
	/// </summary>
	DateTime reloadTime;
	TimeSpan pastTime;
	/// <summary>
	/// Minimum time the dialog stays up, read in seconds from game constants; it stays zero if
	/// Awake finds no bet item.
	/// </summary>
	TimeSpan allowTime;
	/// <summary>
	/// True from the reload that added the network-access dialog until Update removes it, so each
	/// Add is paired with exactly one Sub.
	/// </summary>
	private bool isCountVisibleDialog = false;



	/*-------------------------------------------------------*/
	/// <summary>
	/// コンポーネント初期化(必須)
	/// </summary>
	/*-------------------------------------------------------*/
	void Awake()
	{
		// The parent GameObject must carry RealtimeMatchScene, or the next line throws.
		mRealtimeMatchScene = this.gameObject.transform.parent.gameObject.GetComponent<RealtimeMatchScene>();

		// Each time the scene brings this panel in, SetUpPanel reloads the all-rooms list.
		mRealtimeMatchScene.SetBringCallback(RealtimeMatchScene.PanelId.Panel_RoomBrowser, new Action<UIPanelBase> (SetUpPanel));

		ItemData item = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(RealtimeMatchScene.BetItemID);
		// Without the item, allowTime stays a zero TimeSpan, so the list appears on the first
		// frame after the reply.
		if (item != null)
		{
			ImageBetItemIcon.material.mainTexture = item.LoadIcon();
			// ロードしたアセットバンドルをアンロード
			AssetBundleLoader.UnLoadCurrentAssetBundle();

			GameConstantData constant = DataBase.ManagerBase<GameConstantDataManager, GameConstantData>.Get("REALTIME_MATCH_ROOMBROWSER_PUSH_BUTTON_LIMIT_TIME");
			// An intValue of 3 gives a TimeSpan of 3 seconds.
			allowTime = new TimeSpan(0, 0, constant.intValue);
		}
	}

	void Update()
	{
		// Counting only starts to matter once the reply is handled; until then the dialog stays
		// regardless of time.
		if (isCountVisibleDialog && !isMessaging)
		{
			// Example: allowTime 3 s, reply after 1 s: the list appears on the first frame after 3
			// s; reply after 5 s: it appears on the next frame after the reply.
			pastTime = DateTime.Now - reloadTime;
			if (pastTime > allowTime)
			{
				// Cleared before SubNetworkAccess so this block runs once per dialog.
				isCountVisibleDialog = false;
				DialogManager.Instance.SubNetworkAccess();

				RtmRoomBrowserListGenerator listGenerator = scrollList.GetComponent<RtmRoomBrowserListGenerator>();
				// ToArray gives the generator its own array, independent of later reassignments of
				// browsableRoom.
				listGenerator.SetItemList(mRealtimeMatchScene, this, browsableRoom.ToArray());		// リストにデータを渡す
			}
		}
	}


	private void SetUpPanel(UIPanelBase panel)
	{
		// The panel argument is not used; entering the panel always selects the all-rooms filter.
		OnClickAllRoom();
	}

	/*-------------------------------------------------------*/
	/// <summary>
	/// 全ての参加者
	/// </summary>
	/*-------------------------------------------------------*/
	public void OnClickAllRoom()
	{
		if(isPushButton)
		{
			return;
		}
		isPushButton = true;

		// All rooms is filter type 1.
		reloadListItems(1);

		// The radio state changes at once, before the reply arrives.
		selectedRoomBrowserButtonId = 1;
		visibleButtonSelected(selectedRoomBrowserButtonId);

		isPushButton = false;
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// Bet Coin参加者
	/// </summary>
	/*-------------------------------------------------------*/
	public void OnClickBetCoin()
	{
		if(isPushButton)
		{
			return;
		}
		isPushButton = true;

		// Bet-coin rooms are type 3, not 2, even though the button sits second; the number is both
		// the request filter and the radio case.
		reloadListItems(3);

		selectedRoomBrowserButtonId = 3;
		visibleButtonSelected(selectedRoomBrowserButtonId);

		isPushButton = false;
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// No Bet Coin参加者
	/// </summary>
	/*-------------------------------------------------------*/
	public void OnClickNoBetCoin()
	{
		if(isPushButton)
		{
			return;
		}
		isPushButton = true;

		// No-bet rooms are type 2.
		reloadListItems(2);

		selectedRoomBrowserButtonId = 2;
		visibleButtonSelected(selectedRoomBrowserButtonId);

		isPushButton = false;
	}

	/*-------------------------------------------------------*/
	/// <summary>
	/// 戻るボタン
	/// </summary>
	/*-------------------------------------------------------*/
	public void OnClickBack()
	{
		if(isPushButton)
		{
			return;
		}
		isPushButton = true;
		// 部屋番号入力画面を表示する

		mRealtimeMatchScene.BringIn(RealtimeMatchScene.PanelId.Panel_KeyInput);

		isPushButton = false;
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// ラジオボタンを切り替えるメソッド
	/// </summary>
	/*-------------------------------------------------------*/
	private void visibleButtonSelected(int selectedButtonId)
	{
		// Each case shows the chosen button's "_Selected" child at scale 1 and hides the other two
		// at scale 0; a missing child name throws at the .gameObject access.
		switch (selectedButtonId)
		{
			case 1:
			{
				// AllRoomをselectedに
				Transform buttonForVisiblePtr1 = this.buttonAllRoom.gameObject.transform.FindChild("AllRoomButton_Selected");
				GameObject buttonForVisible1 = buttonForVisiblePtr1.gameObject;
				buttonForVisible1.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				// BetCoinをnot Selectedに
				Transform buttonForVisiblePtr2 = this.buttonBetCoin.gameObject.transform.FindChild("BetCoinRoomButton_Selected");
				GameObject buttonForVisible2 = buttonForVisiblePtr2.gameObject;
				buttonForVisible2.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
				// NoBetCountをnot Selectedに
				Transform buttonForVisiblePtr3 = this.buttonNoBetCoin.gameObject.transform.FindChild("NoBetCoinButton_Selected");
				GameObject buttonForVisible3 = buttonForVisiblePtr3.gameObject;
				buttonForVisible3.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
				break;
			}
			case 2:
			{
				// AllRoomをnot Selectedに
				Transform buttonForVisiblePtr1 = this.buttonAllRoom.gameObject.transform.FindChild("AllRoomButton_Selected");
				GameObject buttonForVisible1 = buttonForVisiblePtr1.gameObject;
				buttonForVisible1.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
				// BetCoinをnot Selectedに
				Transform buttonForVisiblePtr2 = this.buttonBetCoin.gameObject.transform.FindChild("BetCoinRoomButton_Selected");
				GameObject buttonForVisible2 = buttonForVisiblePtr2.gameObject;
				buttonForVisible2.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
				// NoBetCountをselectedに
				Transform buttonForVisiblePtr3 = this.buttonNoBetCoin.gameObject.transform.FindChild("NoBetCoinButton_Selected");
				GameObject buttonForVisible3 = buttonForVisiblePtr3.gameObject;
				buttonForVisible3.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				break;
			}
			case 3:
			{
				// AllRoomをnot Selectedに
				Transform buttonForVisiblePtr1 = this.buttonAllRoom.gameObject.transform.FindChild("AllRoomButton_Selected");
				GameObject buttonForVisible1 = buttonForVisiblePtr1.gameObject;
				buttonForVisible1.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
				// BetCoinをSelectedに
				Transform buttonForVisiblePtr2 = this.buttonBetCoin.gameObject.transform.FindChild("BetCoinRoomButton_Selected");
				GameObject buttonForVisible2 = buttonForVisiblePtr2.gameObject;
				buttonForVisible2.gameObject.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				// NoBetCountをnot Selectedに
				Transform buttonForVisiblePtr3 = this.buttonNoBetCoin.gameObject.transform.FindChild("NoBetCoinButton_Selected");
				GameObject buttonForVisible3 = buttonForVisiblePtr3.gameObject;
				buttonForVisible3.gameObject.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
				break;
			}
			// An unknown id leaves all three buttons unchanged.
			default:
			{
				Console.WriteLine("Default case");
				break;
			}
		}
	}



	/*-------------------------------------------------------*/
	/// <summary>
	/// 再表示のための入り口メソッド
	/// </summary>
	/*-------------------------------------------------------*/
	public void reloadListItems(int tergetTypeId)
	{
		// Repeated reloads before the list appears add the dialog only once, matching the single
		// Sub in Update.
		if (!isCountVisibleDialog)
		{
			DialogManager.Instance.AddNetworkAccess();
		}
		isCountVisibleDialog = true;
		reloadTime = DateTime.Now;

		// The reply is also routed to callbackMessageGetAllRoomList; the stored list itself is
		// updated inside MsgGetRoomList.
		MsgGetRoomList(callbackMessageGetAllRoomList, tergetTypeId);
	}

	/*-------------------------------------------------------*/
	/// <summary>
	/// 再表示のコールバックメソッド
	/// </summary>
	/*-------------------------------------------------------*/
	private void callbackMessageGetAllRoomList(Network.Message message, bool isSuccess)
	{
		var msg = (MessageBrowseRealtimeMatchRooms)message;
		if (isSuccess)
		{
			if (msg.ResultCode == MessageBrowseRealtimeMatchRooms.Result.Success)
			{
			}
		}
	}

	/*-------------------------------------------------------*/
	/// <summary>
	/// 再表示の重要メソッド
	/// </summary>
	/*-------------------------------------------------------*/
	public void MsgGetRoomList(Action<Network.Message, bool> callback, int tergetTypeId)
	{
		// Must be set before Send so Update cannot hide the dialog while this request is pending.
		isMessaging = true;

		// The message is built with the response lambda and filter type and sent at once; the
		// lambda runs when the reply comes back.
		new MessageBrowseRealtimeMatchRooms(
				(Network.Message message) =>
				{
					var msg = (MessageBrowseRealtimeMatchRooms)message;
					// This success flag is passed to the caller's callback and is also the
					// lambda's return value.
					var param = msg.IsSuccess;

					// 取得結果
					if (message.IsSuccess)
					{
						isMessaging = false;

						// 取得成功時はルーム一覧を保持
						if (msg.ResultCode == MessageBrowseRealtimeMatchRooms.Result.Success)
						{
							// Only a transport success with result code Success replaces the list;
							// every other outcome keeps the previous rooms.
							browsableRoom = msg.Response.public_rooms;
						}
						
					}
					else
					{
						// エラー
						isMessaging = false;
					}

					// コールバック来たので
					callback(message, param);

					// メッセージ消去
					return(param);
				},
				tergetTypeId
			).Send();
	}
}
