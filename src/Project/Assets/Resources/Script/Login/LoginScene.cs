using UnityEngine;
using System;
using System.Collections;
using Network;
using PlayerAvatar;

public class LoginScene : MonoBehaviour
{
	public Label						labelDebugBuildVersion;
	public Label						labelDebugMasterDataVersion;
	public Label						labelDebugDeviceToken;
	public GameObject					debugButtonsRoot;
	public LabelButtonWrapper			buttonTest				= null;
	public LabelButtonWrapper			buttonResetUiid			= null;
	public UIButton						buttonStart				= null;
	public NewsView						newsView				= null;
	public LabelButton					buttonStrategyGuide		= null;
	public LabelButton					buttonNews				= null;
	public LabelButton					buttonDeviceChange		= null;
	public Login_DeviceChangeView		loginDeviceChangeView	= null;


	private static String NEWS_URL = DomainDefine.HTTP_news_barcodefootballer_com + "idx/i";							///< ニュース表示用URLの初期値
	private static String NEWS_URL_STA = DomainDefine.HTTP_t_news_am_barcodefootballer_com + "idx/i";
	private static String NEWS_URL_DEV = DomainDefine.HTTP_t_news_am_barcodefootballer_com + "idx/i";

	bool											isSetupMaster		= false;	// マスターデータセットアップ中か
	bool											isGetServerURL		= false;	// サーバURL取得済みか
	bool											isFirstCheck		= true;		// 初回かどうか
	bool											isPushButton        = false;	// メニュー移動ボタン押したか
	bool											enableAutoNews		= false;	///< 自動でニュースを表示するかどうか
	bool											newsCheckFlag = true;
	private const string							TITLE_BG_ASSET_BUNDLE_FILE_NAME = "title_bg_4_5";
	private const string							TITLE_BG_FILE_NAME = "title_bg_1";
	string											new_url   = null;
	string											tmp_new_url = null;

	AndroidJavaObject								launcherObject		= null;
	static AndroidJavaObject						activity			= null;
	static AndroidJavaClass							gcmClass			= null;

	const float										WAITTIME		= 4;
	const float										SPEED			= 0.2f;
	const float										CIRCLE_SPEED	= 0.7f;
	const float										BACKBG_W		= 914;
	const float										BACKBG_H		= 571;
	const float										DESCRIPTION_W	= 900;
	const float										DESCRIPTION_H	= 556;
	const int										MAX_TEX	= 7;
	Network.MessageLogin							msgLogin;
	UserData										userData;
	bool											isSTABDownloading;
	public GameObject								pBackBg;
	public GameObject								pDescriptionBg;
	public GameObject								pTachArea;
	public GameObject								pDataLoadBar;
	public GameObject								pPageBg;
	public GameObject								pPageNum;
	public GameObject								pGrayBall;
	public GameObject								pLoadCircle;
	public PackedSprite								pGreenBall;
	public Label									pLoadProgress;
	public Texture[]								pTexBg;
	public Texture[]								pTexPageNum;
	public GameObject								BGImageObject;
	float											bg_z = 1;
	int												texnum;
	float											wait_time;
	float											back_x;
	float											back_y;
	float											desc_x;
	float											desc_y;
	float											circle_z;
	BGSTEP											step;
	bool											fDescription;
	private bool									isOpenDialogNotFoundOwner = true;
	public enum BGSTEP
	{
		START	= 0,
		IN,
		WAIT,
		OUT,
		QUIT,
	};

	public static AndroidJavaObject getActivity()
	{
		return activity;
	}

	public static AndroidJavaClass getGcmClass()
	{
		return gcmClass;
	}

	public void Awake()
	{
		GameStateManager.SetUseFullScreen(true);

		SetUpUrl();

		InitializeDynamicButtons();

		if (DebugMenuScene.isEnabled)
		{
			if (DebugMenuScene.requiresClearMasterData)
			{
				GameTotalDataManager.Instance.ClearAll();
				TextDataManager.Instance.LocalSetup();
			}
		}
		
		if (!Debug.isDebugBuild)
		{
			// リリース版ビルド
			UnityEngine.Object.Destroy(labelDebugBuildVersion.gameObject);
			UnityEngine.Object.Destroy(labelDebugMasterDataVersion.gameObject);
			UnityEngine.Object.Destroy(labelDebugDeviceToken.gameObject);
			UnityEngine.Object.Destroy(buttonTest.gameObject);
			UnityEngine.Object.Destroy(buttonResetUiid.gameObject);
			if(debugButtonsRoot != null)
			{
				UnityEngine.Object.Destroy(debugButtonsRoot);
			}
			tmp_new_url = NEWS_URL;
		}
		else
		{
			// デバッグ版ビルド
			if (DebugMenuScene.isEnabled)
			{
				if (debugButtonsRoot != null)
				{
					debugButtonsRoot.SetActive(true);
				}
				labelDebugBuildVersion.Text = string.Format("v{0} {1}", NetworkDefine.CLIENT_VERSION, NetworkDefine.URL_SERVER);
				tmp_new_url = NEWS_URL_DEV;
			}
			else
			{
				//1.1.105+3としてCV情報、アプリバージョン情報を出すスタイルに変更
				labelDebugBuildVersion.Text = string.Format("v1.0.{0}+1 ({1})", NetworkDefine.CLIENT_VERSION, NetworkDefine.IS_STAGE_SERVER ? "STA" : "DEV");
				if (NetworkDefine.IS_STAGE_SERVER)
				{
					tmp_new_url = NEWS_URL_STA;
				}
				else
				{
					tmp_new_url = NEWS_URL_DEV;
				}
			}

			labelDebugBuildVersion.textColor = Color.cyan;
			var clone = Instantiate(labelDebugBuildVersion.gameObject) as GameObject;
			var cloneLabel = clone.GetComponent<Label>();
			cloneLabel.textColor = Color.black;
			
			TimeUtility.FrameToCallback(
				this,
				1,
				() => {
					Transform t = labelDebugBuildVersion.gameObject.transform;
					clone.transform.parent = t.parent;
					clone.transform.localPosition = t.localPosition;
					clone.transform.Translate(-2.0f,-2.0f,0.0f);
					clone.transform.localRotation = t.localRotation;
					
				}
			);

			labelDebugMasterDataVersion.Text = "DataVer:" + TextDataManager.Instance.MasterVersion;

		}

		new_url = GameStateManager.getNewsUrlDummy();
		GameStateManager.ExitGame(false);

		if(NetworkManager.Instance.IsSession)
		{
			NetworkManager.Instance.EndSession();
		}

		//初期化

		pBackBg.gameObject.transform.localScale = new Vector3(back_x, back_y, bg_z);
		pDescriptionBg.gameObject.transform.localScale = new Vector3(desc_x, desc_y, bg_z);
		pTachArea.SetActive(false);
		pLoadProgress.text = "00";
		pLoadProgress.SetVisible(false);

		{
			AssetBundleDownloader downloader = AssetBundleDownloader.Instance();

			if (downloader.IsExistFile(TITLE_BG_ASSET_BUNDLE_FILE_NAME) == true)
			{
				AssetBundle bundle = downloader.LoadAssetBundleFromLocal(TITLE_BG_ASSET_BUNDLE_FILE_NAME);
				
				if (bundle != null)
				{
					BGImageObject.renderer.material.mainTexture = AssetBundleDownloader.Load(bundle, TITLE_BG_FILE_NAME, typeof(Texture2D)) as Texture2D;
				}
			}
		}
	}

	public void Start()
	{
		// プッシュが来てもバッジが表示されないように
		Utility.ResetPushBadge();

		isFirstCheck = true;
		StartGame();
		
		// カメラの向き設定
		CameraUtility.setupCamera();

		// Android では新UIID発行ボタンを表示させない
		if(Application.platform == RuntimePlatform.Android && buttonResetUiid != null)
		{
			buttonResetUiid.gameObject.SetActive(false);
		}

		// ここでGCM関連の初期化を行う
		if(Application.platform == RuntimePlatform.Android)
		{
			if(activity == null || gcmClass == null)
			{
				initGcmClass();
			}
		}
		

		// サポートランチャー用のライフサイクル連携
		if (Application.platform == RuntimePlatform.Android)
		{
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				AndroidJavaObject joActivity = jc.GetStatic<AndroidJavaObject>("currentActivity");
				launcherObject = new AndroidJavaObject("jp.co.miladex.app.android.lib.applauncher.FennoDor", joActivity);
			}
		}

	}



	private void initGcmClass()
	{
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			activity = jc.GetStatic<AndroidJavaObject>("currentActivity");
			// クラスはここで生成する
			gcmClass = new AndroidJavaClass("jp.co.miladex.android.lib.gcm.GCMUtilities");           
			if(gcmClass == null)
			{
				Debug.LogError("LoginScene.initGcmClass: gcmClass initialization failed");
				return;
			}

			if (DebugMenuScene.resetNotificationAgreement == true)
			{
				SaveDataManager.Data.notificationAgreement = 0;
			}
		    
		    // UIスレッド内での実行保証
		    NativeUtility.RunOnUIThread(
				() => {
		            // GCMの初期化を行う
		            gcmClass.CallStatic("runGCM", activity);
		        }
			);
		}
	}

	// グーグルの規約対策で起動前URL表示の為、本番サーバーで取得したURLを読込みセットアップ
	public void SetUpUrl()
	{
		String url 		= UrlWebViewDataManager.GetLoginBefore(false);
		String url_sta 	= UrlWebViewDataManager.GetLoginBefore(true);
		String url_dev 	= UrlWebViewDataManager.GetLoginBefore(true);
		if (url.Length > 0)
		{
			NEWS_URL = url;
		}
		if (url_sta.Length > 0)
		{
			NEWS_URL_STA = url_sta;
		}
		if (url_dev.Length > 0)
		{
			NEWS_URL_DEV = url_dev;
		}
	}

	public void OnDestroy()
	{
		ScreenCover s = ScreenCover.GetInstance();
		if(s != null)
		{
			s.SetVisible(true);
		}
	}

	public void Update()
	{
		float time = Time.deltaTime;

		if(this.isSetupMaster == true)
		{
			if(GameTotalDataManager.Instance.IsSetuping == false)
			{
				this.isSetupMaster = false;
				DialogManager.Instance.SubNetworkAccess();
				NetworkDefine.SetupTimeOutValue();
				if (CheatAppDataManager.CheckInstalledCheatApp())
				{
					DialogManager.Instance.CallSystemDialog(
						string.Format(TextDataManager.Change("C_NETWORK_MESSGE_ERROR_ETC"), 14000, string.Empty, string.Empty),
						SystemDialog.AppearanceType.Error,
						SystemDialog.ButtonType.Ok,
						(debris, result) => {
							Application.Quit();
						}
					);
				}
				else
				{
					new Network.MessageLogin(Network_CallbackMessage).Send(); 
				}
			}
		}else{
			if (newsCheckFlag == true && enableAutoNews == true)
			{
				if (SaveDataManager.Data.makeUserData == true)
				{
					newsView.Open(new_url); //Tips表示演出
				}
				newsCheckFlag = false;
			}
		}
		
		if(newsView != null)
		{
			if(newsView.IsOpen())
			{
				if(ScreenCover.GetInstance().IsVisible() == false)
				{
					ScreenCover.GetInstance().SetVisible(true);
				}
			}
			else
			{
				if(ScreenCover.GetInstance().IsVisible() == true)
				{
					ScreenCover.GetInstance().SetVisible(false);
				}
			}
		}

		if(fDescription)
		{
			ExplanationUpdate();
		}

		if (isSTABDownloading)
		{
			AssetBundleDownloader downloader = AssetBundleDownloader.Instance();

			if (downloader.IsExistFile(AssetBundleDownloader.TUTORIAL_ASSET_BUNDLE))
			{
				isSTABDownloading = false;
				ToNextScene();
			}
			else if (downloader.GetRemainingDownload() == 0)
			{
				downloader.ClearDownloadTotal();
				downloader.DownloadAssetBundle(AssetBundleDownloader.TUTORIAL_ASSET_BUNDLE, new AssetBundleLoader.DownloadCallback(STABDownloadCompleteCallback));
			}
		}
	}

	public static void ShowUserPolicy()
	{
		string msg = TextDataManager.Change("C_LOGIN_USER_POLICY_DIALOG_WARNING");
		UserPolicyManager.GetInstance().Show(CallbackUserPolicyResult, msg);
	}

	private static void CallbackUserPolicyResult(Login_UserPolicyWindow.CallbackResult _result)
	{
		if (_result == Login_UserPolicyWindow.CallbackResult.YES)
		{
			UserPolicyManager userPolicyManager = UserPolicyManager.GetInstance();
			userPolicyManager.Close();
			userPolicyManager.SaveFlag(CallbackSaveUseAgreement);
		}
		else
		{
			// NOP
		}
	}

	private static bool CallbackSaveUseAgreement(Network.Message message)
	{
		if (!message.IsSuccess)
		{
			return false;
		}

		UserPolicyManager.GetInstance().StartFoxPluginForAndroid();

		GameStateManager.gameStartFromUserPolicy();

		return true;
	}

	private void openRootBreakDialog()
	{
		DialogManager.Instance.CallSystemDialog(
			TextDataManager.Change("C_ROOT_BREAK_ERROR_MESSAGE"),
			SystemDialog.AppearanceType.Error,
			SystemDialog.ButtonType.Ok
		);
	}

	//--------------------------------------------------------
	// ▲ ダイアログ周りの処理
	//--------------------------------------------------------

	
	// push game start
	public void OnButtonClickStart()
	{
		if(GameTotalDataManager.Instance.getRootBreak() == true)
		{
			openRootBreakDialog();
			return;
		}

		if(true == newsView.IsOpen())
		{
			return;
		}
		
		if(true == this.isPushButton)
		{
			return;
		} 
		this.isPushButton = true;
		
		this.StartGame();
	}

	public void OnButtonClickDeviceChange()
	{
		if(GameTotalDataManager.Instance.getRootBreak() == true)
		{
			openRootBreakDialog();
			return;
		}

		if(true == newsView.IsOpen())
		{
			return;
		}
		
		if(true == this.isPushButton)
		{
			return;
		} 
		this.isPushButton = true;

		if(loginDeviceChangeView != null)
		{
			loginDeviceChangeView.OpendWindow(CallbackCloseWindow);
		}
	}

	public void CallbackCloseWindow(int _result)
	{
		this.isPushButton = false;
	}

	public void OnButtonClickOption()
	{
		if(true == newsView.IsOpen())
		{
			return;
		}
		
		if(true == this.isPushButton)
		{
			return;
		} 
		this.isPushButton = true;

		GameStateManager.LoadLevelAndEffect("Option");
	}
	
	// push test ( 効果テスト用 )
	public void OnButtonClickTest()
	{
	}
	
	
	public void OnButtonClickResetUiid(){
		
		DialogManager.Instance.CallAppliDialog("UIID[" + NetworkManager.Instance.Uiid + "]。\n削除しますか？" ,
								SystemDialog.AppearanceType.Confirm,
								SystemDialog.ButtonType.YesNo,
								delegate( Dialog dialog , int result)
								{
									if(result == (int)SystemDialog.Result.Yes)
									{
										UiidUtility.Reset();
										NetworkManager.Instance.UpdateUiid();
										DialogManager.Instance.CallAppliDialog("リセットしました。\nUIID[" + NetworkManager.Instance.Uiid + "]。",
											SystemDialog.AppearanceType.Infomation,
											SystemDialog.ButtonType.Ok,
											null);
									}
								}
							);
	}
	
	// news
	public void OnButtonClickNews()
	{
		if(GameTotalDataManager.Instance.getRootBreak() == true)
		{
			openRootBreakDialog();
			return;
		}

		if(this.isPushButton == true)
		{
			return;
		}

		if(true == newsView.IsOpen())
		{
			return;
		}
		
		newsView.Open(this.new_url);
	}

	// サポートランチャーを立ち上げる
	public void OnButtonClickPushLauncher()
	{
		if(GameTotalDataManager.Instance.getRootBreak() == true)
		{
			openRootBreakDialog();
			return;
		}

		if (Application.platform == RuntimePlatform.Android)
		{
			if(launcherObject != null)
			{
				launcherObject.Call("showLauncher");
			}
		}
	}

	// 攻略本
	public void OnButtonClickStrategyGuide()
	{
		if (GameStateManager.isLinkedKrkGuide == false)
		{
			string msg = TextDataManager.Change("C_TOP_MESSAGE_CONFIRM_LINK_KRK_IOS");
			msg = TextDataManager.Change("C_TOP_MESSAGE_CONFIRM_LINK_KRK_ANDROID");
			DialogManager.Instance.CallAppliDialog(
				msg,
				SystemDialog.AppearanceType.Confirm,
				SystemDialog.ButtonType.YesNo,
				delegate (Dialog dialog, int result) {
					if (result == (int)SystemDialog.Result.Yes)
					{
						GameStateManager.isLinkedKrkGuide = true;
						LinkStartKrkGuide();
					}
				}
			);
		}
		else
		{
			LinkStartKrkGuide();
		}
	}
	private void LinkStartKrkGuide()
	{
		LinkKrkGuide link = new LinkKrkGuide();
		if (link.isInstalledPackage() == true)
		{
			link.execApplication();
		}
		else
		{
			link.openStore();
		}
	}

	/// アプリケーションのアクティブ・非アクティブの切り替え時に呼び出される
    private void OnApplicationFocus(bool focus)
    {
		if (focus && Application.platform == RuntimePlatform.Android) // on resume
        {
			// ここでGCM関連の初期化を行う
			if(activity == null || gcmClass == null)
			{
				initGcmClass();
			}
			
			if(launcherObject != null)
			{
				launcherObject.Call("onResume");
			}
		}
	}
	private void OnApplicationPause(bool pause)
	{
		if (pause && Application.platform == RuntimePlatform.Android) // on pause
        {
			if(launcherObject != null)
			{
				launcherObject.Call("onPause");
			}
		}
	}

	static bool IsBuiltForStoreRelease()
	{
		bool isRelease = false;
		isRelease = ShopScene.hasPublicKeyForStoreRelease();
		return isRelease;
	}

	private void StartGame()
	{
		if (NetworkDefine.IsRequiringGetUrlRedirect && this.isGetServerURL == false)
		{
			new Network.MessageGetURLRedirect(NetworkDefine.CLIENT_VERSION, IsBuiltForStoreRelease(), Network_CallbackMessage)
				.Send();
		}
		else
		{
			new Network.MessageGetApplicationStatus(Network_CallbackMessage).Send(); 
		}
	}
	
	private bool Network_CallbackMessage(Network.Message message)
	{
		// 通信APIクラスの取得
		NetworkManager api = NetworkManager.Instance;
		
		// 戻り値用 true:エラー有
		bool result = false;

		this.isPushButton = false;
		
		switch (message.Command)
		{
			// データベース バージョン チェック処理
			case Command.GetApplicationStatus:
			{
				MessageGetApplicationStatus msg = (MessageGetApplicationStatus)message;
				bool isFirst = this.isFirstCheck;
				this.isFirstCheck = false;

				if(message.IsSuccess == true)
				{
					bool isShowDeviceChange = this.UpdateDynamicButtons(msg);

					GameStateManager.IsEnableInvite	= msg.IsEnableInvite;
					isOpenDialogNotFoundOwner		= msg.IsOpenDialogNotFoundOwner;

					// サーバー時刻取得
					GameStateManager.IsServerBasedTime = msg.IsServerBasedTime;
					GameStateManager.IsPending = msg.IsPending;

					if (false == msg.IsPending)
					{
						new_url = tmp_new_url;
					}

					// 初回起動処理ならば、初回起動処理保存
					if(isFirst)
					{
						//えーあーるのgoogle規約による起動前urlに吐き出す対応。起動時にダウンロードしていない時は場合わけでゲームの為のurlにしている。
						if (SaveDataManager.Data.firstBootKpiSaved == true)
						{
							this.EnableAutoNews();
						}
						else
						{
							new Network.MessageSaveFirstBoot(Network_CallbackMessage).Send();
						}

					}
					else
					{
						if (isShowDeviceChange) { return true; }

						// マスターデータバージョン取得
						new Network.MessageGetMasterVersions(Network_CallbackMessage).Send(); 
					}
					return true;
				}
				
				// メンテ又はサーバー内部エラー実行した場合
				if(msg.ResultCode == MessageGetApplicationStatus.Result.ErrorMaintenance)
				{
					UpdateDynamicButtons(msg, true);
					ShowDeviceChangeButton(false);
					new_url = tmp_new_url;
				}
				else if(msg.ResultCode == MessageGetApplicationStatus.Result.ErrorVersion)
				{
					string key				= null;
					
					#if UNITY_IPHONE
					key						= "C_NETWORK_MESSGE_ERROR_VERSION_IOS";
					#else // UNITY_ANDROID and any other player (NetworkDefine.CLIENT_TYPE counts it as Android)
					key						= "C_NETWORK_MESSGE_ERROR_VERSION_ANDROID";
					#endif
					
					SystemDialog dialog		= DialogManager.Instance.CallSystemDialog(
						TextDataManager.Change(key) ,
						SystemDialog.AppearanceType.Error,
						SystemDialog.ButtonType.Ok ,
						delegate( Dialog dialogParam , int dialogResult ) {
							Application.OpenURL(msg.UpdateLocation);
						});
					dialog.SetButtonLabel(SystemDialog.Result.Ok, TextDataManager.Change("C_NETWORK_BUTTON_UPDATE_VERSION"));
					result					= true;
				}
				break;
			}

			// マスターデータ バージョン チェック処理
			case Command.GetMasterVersions:
			{
				MessageGetMasterVersions msg = (MessageGetMasterVersions)message;
				
				if(message.IsSuccess == true)
				{
					bool updated = GameTotalDataManager.Instance.CheckUpdateAll(msg.Versions);

					if(updated == true)
					{
						new Network.MessageGetMasters(Network_CallbackMessage).Send(); 
					}
					else
					{
						NetworkDefine.SetupTimeOutValue();
					
						if (CheatAppDataManager.CheckInstalledCheatApp())
						{
							DialogManager.Instance.CallSystemDialog(
								string.Format(TextDataManager.Change("C_NETWORK_MESSGE_ERROR_ETC"), 14000, string.Empty, string.Empty),
								SystemDialog.AppearanceType.Error,
								SystemDialog.ButtonType.Ok,
								(debris, dialogResult) => {
									Application.Quit();
								}
							);
						}
						else
						{
							new Network.MessageLogin(Network_CallbackMessage).Send(); 
						}
					}
					return true;
				}
				break;
			}

			// データベース取得処理
			case Command.GetMasters:
			{
				MessageGetMasters msg = (MessageGetMasters)message;
				
				if(message.IsSuccess == true)
				{
					GameTotalDataManager.Instance.SetupAll(msg.Versions , msg.Datas);
					DialogManager.Instance.AddNetworkAccess();

					this.isSetupMaster = true;
					
					return true;
				}
				break;
			}

			#region count_dl
			// ログイン処理
			case Command.Login:
			{
				MessageLogin msg = (MessageLogin)message;

				if(message.IsSuccess == true)
				{
					GameStateManager.PaymentTransactionType = msg.PaymentTransactionType;
					if (DebugMenuScene.isEnabled && DebugMenuScene.paymentTransactionType != PaymentTransactionType.Invalid)
					{
						GameStateManager.PaymentTransactionType = DebugMenuScene.paymentTransactionType;
					}
					BFBGoogleIABEventListener.Instance.gameObject.SetActive(!GameStateManager.EnabledProperPaymentTransaction);

					msgLogin = msg;

					NetworkManager.Instance.StartSession(msg.SessionId);
					GameStateManager.SetRealtimeMatchRoomSessionId(string.IsNullOrEmpty(msg.RoomSessionID) ? null : msg.RoomSessionID);
					new Network.MessageGetUser( Network_CallbackMessage , null ).Send(); 
					return true;
				}
				else
				{
					if (msg.IsUserLoginNg == true)
					{
						string key = string.Empty;
						key = "C_BLACK_LIST_LOGIN_NG_USER";
				
						DialogManager.Instance.CallAppliDialog(
							TextDataManager.Change(key) ,
							SystemDialog.AppearanceType.Warning,
							SystemDialog.ButtonType.Ok,
							(dialog, dialogResult) => { }
						);
						return true;
					}
					else if(msg.IsOwnerNotFound && isOpenDialogNotFoundOwner && GameStateManager.IsEnableInvite)
					{
						string key = string.Empty;
						key = "C_LOGIN_DEVICE_CHANGE_CONFIRM_DIALOG";

						SystemDialog system = DialogManager.Instance.CallAppliDialog(
							TextDataManager.Change(key) ,
							SystemDialog.AppearanceType.Confirm,
							SystemDialog.ButtonType.YesNo,
							(debris, dialogResult) => {
								if(dialogResult == (int)SystemDialog.Result.Yes)
								{
									OnButtonClickDeviceChange();
								}
								else
								{
									StartCoroutine(GotoTutorial(msg));
								}
							}
						);
						system.SetButtonLabel(SystemDialog.Result.Yes, TextDataManager.Change("C_LOGIN_DEVICE_CHANGE_CONFIRM_DIALOG_YES_BUTTON"));
						system.SetButtonLabel(SystemDialog.Result.No, TextDataManager.Change("C_LOGIN_DEVICE_CHANGE_CONFIRM_DIALOG_NO_BUTTON"));
						
						return true;
					}
					else if(msg.IsOwnerNotFound || msg.IsUserNotFound)
					{
						StartCoroutine(GotoTutorial(msg));
						return true;
					}
				}
				break;
			}
			#endregion count_dl


			// プレイヤーデータ 取得処理
			case Command.GetUser:
			{
				MessageGetUser msg = (MessageGetUser)message;
				
				if(message.IsSuccess == true)
				{
					userData = msg.UserData;

					if(userData != null)
					{
						if(false == userData.IsCompletedTutorial())
						{
							CheckShortTutorialAssetBundleDownload();
						}
						else
						{
							AssetBundleDownloader downloader = AssetBundleDownloader.Instance();

							if(0 < downloader.GetRemainingDownload())
							{
								SaveDataManager.Data.tutorialAssetBundleVersion = 12;
								SaveDataManager.Save();
								AssetBundleLoader.Instance.Abort();
							}

							DialogManager.Instance.AddNetworkAccess();
							DialogManager.Instance.SetObjectMarkNetworkAccessActive(false);

							fDescription = true ;
							//一時的
							MemoryUtility.SetDeviceSleep(false);

							CheckEnableBarcode();
							AssetBundleLoader.Instance.CheckAssetBundles(this.CallbackAssetBundle);
						}
					}
					else
					{
						CheckShortTutorialAssetBundleDownload();
					}
					
					return true;
				}
				break;
			}

			case Command.GetURLRedirect:
			{
				MessageGetURLRedirect msg = (MessageGetURLRedirect)message;

				if (message.IsSuccess == true)
				{
					NetworkDefine.SetServerURL(msg.URL);
					this.isGetServerURL = true;
					new Network.MessageGetApplicationStatus(Network_CallbackMessage).Send();
					return true;
				}
				break;
			}
            
            case Command.SaveFirstBoot:
			{
				MessageSaveFirstBoot msg = (MessageSaveFirstBoot)message;
				
				if(message.IsSuccess == true)
				{
					SaveDataManager.Data.firstBootKpiSaved = true;
                    SaveDataManager.Save();
                    EnableAutoNews();
                    
					return true;
				}
				break;
			}
		}
		
		// セッション終了
		if(api.IsSession)
			api.EndSession();

		return result;
	}

	private IEnumerator GotoTutorial(Network.MessageLogin msg)
	{
		yield return false;
		
		this.msgLogin = msg;

		yield return false;
		
		CheckShortTutorialAssetBundleDownload();
	}

	private void CheckShortTutorialAssetBundleDownload()
	{
		AssetBundleDownloader downloader = AssetBundleDownloader.Instance();

		if (downloader.IsExistFile(AssetBundleDownloader.TUTORIAL_ASSET_BUNDLE))
		{
			ToNextScene();
		}
		else
		{
			if (downloader.GetRemainingDownload() == 0)
			{
				downloader.ClearDownloadTotal();
				downloader.DownloadAssetBundle(AssetBundleDownloader.TUTORIAL_ASSET_BUNDLE, new AssetBundleLoader.DownloadCallback(STABDownloadCompleteCallback));
			}

			DownloadProgress.OpenDownloadingDialog(200.0f);
			this.isSTABDownloading = true;
		}
	}

	private void STABDownloadCompleteCallback(int _result, string _error)
	{
		AssetBundleDownloader downloader = AssetBundleDownloader.Instance();

		if ((_result == 1) && (_error == null))
		{
			SaveDataManager.Data.tutorialAssetBundleVersion = 12;
			SaveDataManager.Save();

			if (DownloadProgress.IsOpenDownloadingDialog() == true)
			{
				DownloadProgress.CloseDownloadingDialog();
			}
		}
		else if (DownloadProgress.IsOpenDownloadingDialog() == false)
		{
			downloader.RestartDownload();
		}
		else
		{
			DialogManager.Instance.CallSystemDialog(
				TextDataManager.Change("C_ASSETBUNDLE_MESSGE_ERROR_CONNECT"),
				SystemDialog.AppearanceType.Error,
				SystemDialog.ButtonType.Ok,
				this.STABDownloadErrorOKCallback
			);
		}
	}

	private void STABDownloadErrorOKCallback(Dialog _dialog, int _result)
	{
		AssetBundleDownloader downloader = AssetBundleDownloader.Instance();
		downloader.RestartDownload();
	}

	private void ToNextScene()
	{
		AssetBundleDownloader downloader = AssetBundleDownloader.Instance();
		downloader.ClearDownloadTotal();
		AssetBundleLoader.Instance.CheckAssetBundles(UABDownloadCompleteCallback);
		GameStateManager.UABDownloadStatusFlag = GameStateManager.DownloadStatus.DOWNLOADING;

		StartCoroutine(LoadSoundData());

		if (this.msgLogin.IsSuccess && userData != null)
		{
			GameStateManager.StartGame(this.msgLogin.SessionId, this.msgLogin.DomainId, this.msgLogin.UserId, this.msgLogin.ServerTime, this.msgLogin.BonusData, msgLogin.BlackListType);
		}
		else
		{
			TemporaryClubCreate();
		}
	}
	
	private IEnumerator LoadSoundData()
	{
		if (Sound.IsSoundLoad == false)
		{
			AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleDownloader.TUTORIAL_ASSET_BUNDLE);
			yield return StartCoroutine(Sound.GetInstance().SetupSound(bundle));
			
			if (bundle != null)
			{
				bundle.Unload(false);
				Destroy(bundle);
				bundle = null;
                MemoryUtility.SystemGC();
			}
		}
		
		Resources.UnloadUnusedAssets();
		
		yield return false;
	}

	private void SendAssetBundleCompleted()
	{
		NetManager.WWWParam param = new NetManager.WWWParam ();
		param.strApiName = "log_assets_download_completed";
		
		param.pList.Add(new NetManager.KeyValue("dummy", "dummy", 0));
		
		param.callback = AssetsDownloadCompletedCallback;
		NetManager.getInstance ().connect (param);
	}

	private void AssetsDownloadCompletedCallback(int nErrorID,string strText){
		if( GameStateManager.UABDownloadStatusFlag == GameStateManager.DownloadStatus.DOWNLOADED_TO_TOP )
		{
			// 規約表示
			ShortTutorialManager.GetInstance().ShowUserPolicy();
		}
	}
	
	private void UABDownloadCompleteCallback(int _result, string _error)
	{
		if ((_result == 1) && (_error == null))
		{
			SendAssetBundleCompleted();
			if (DownloadProgress.IsOpenDownloadingDialog() == true)
			{
				DownloadProgress.CloseDownloadingDialog();
			}
		}
		else if (DownloadProgress.IsOpenDownloadingDialog() == false)
		{
			AssetBundleLoader.Instance.CheckAssetBundles(UABDownloadCompleteCallback);
		}
		else
		{
			DialogManager.Instance.CallSystemDialog(
				TextDataManager.Change("C_ASSETBUNDLE_MESSGE_ERROR_CONNECT"),
				SystemDialog.AppearanceType.Error,
				SystemDialog.ButtonType.Ok,
				UABDownloadErrorOKCallback
			);
		}
	}

	private void UABDownloadErrorOKCallback(Dialog _dialog, int _result)
	{
		AssetBundleLoader.Instance.CheckAssetBundles(UABDownloadCompleteCallback);
	}

	private void CallbackAssetBundle(int _result, string _error)
	{
		if (_result != 0)
		{
			MemoryUtility.SystemGC();
			StartCoroutine(SetupData());
			step = BGSTEP.QUIT;
		}
		else
		{
			string msg = null;
			
			int statusCode = AssetBundleLoader.Instance.statusCode;
			if (statusCode == 21000)
			{
				msg = TextDataManager.Change("C_ASSETBUNDLE_MESSGE_ERROR_CONNECT");
			}
			else
			{
			    string sUserId = "-";
    			string sSessionId = "-";

    			if( GameStateManager.UserData.Value != null ){
    				sUserId = GameStateManager.UserData.Value.id.ToString();
    			}
    			if (string.IsNullOrEmpty(NetworkManager.Instance.SessionId) == false)
    			{
    				sSessionId = NetworkManager.Instance.SessionId;
    			}
    			
				msg = string.Format(TextDataManager.Change("C_ASSETBUNDLE__MESSGE_ERROR_ETC"), statusCode, sUserId, sSessionId);
			}
			
			DialogManager.Instance.CallSystemDialog(msg, SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok);			

			DialogManager.Instance.SubNetworkAccess();
			
			step = BGSTEP.QUIT;
		}
	}
	
	public IEnumerator SetupData()
	{
		AvatarController.InitialCheck();

		yield return false;
		
		// [Title]では画像と音、[RootBreakプラグイン]ではサウンドをダウンロードしている
		if(AssetBundleLoader.Instance.IsDownloadSound == true)
		{
			AssetBundleLoader.Instance.IsDownloadSound = false;

			if(Sound.IsSoundLoad == true)
			{
				Sound.StopBgm();
				Sound.StopJingle();
				Sound.StopSe();
				Sound.IsSoundLoad = false;
			}
		}
		
		if(Sound.IsSoundLoad == false)
		{
			AssetBundle bundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal(AssetBundleData.Type.SOUND.GetLabel());
			yield return StartCoroutine(Sound.GetInstance().SetupSound(bundle));
			AssetBundleLoader.UnLoadCurrentAssetBundle();
			bundle = null;
			MemoryUtility.SystemGC();
		}

		Resources.UnloadUnusedAssets();
		yield return false;
		
		if(AssetBundleLoader.Instance.IsDownloadAssetBundle == true)
		{
			AssetBundleLoader.Instance.IsDownloadAssetBundle = false;
			SaveDataManager.Save();
		}
	
		DialogManager.Instance.SubNetworkAccess();

		GameStateManager.StartGame(msgLogin.SessionId, msgLogin.DomainId, msgLogin.UserId, msgLogin.ServerTime, msgLogin.BonusData, msgLogin.BlackListType);
	}

	public void TemporaryClubCreate()
	{
		UserData data = new UserData();
		data.club_name = "BFB";
		data.emblem_id = 1;
		data.hometown_id = 38;

		if(UniformSetDataManager.Count == 0)
		{
			UniformSetDataManager.Instance.Load();
		}

		UniformSetData setData = UniformSetDataManager.Get(1);
		data.field_uniform_items = setData.field_uniform_items;
		data.keeper_uniform_items = setData.keeper_uniform_items;

		data.invitation_id = null;
		data.facebook_id = null;
		data.twitter_id = null;
		new Network.MessageSignUpDummy(TemporaryCallbackMessage, data).Send();
	}

	private bool TemporaryCallbackMessage(Network.Message message)
	{
		switch (message.Command)
		{
			case Command.SignUpDummy:
					var msg = (MessageSignUpDummy)message;
					if (message.IsSuccess)
					{
						GameStateManager.StartGame(msg.SessionId ,msg.DomainId ,msg.UserId, msg.ServerTime);
						return true;
					}

					String errorMessage = null;
					Dialog.Callback callback = null;
					if (msg.IsNotSupportedCharacter)
					{
						errorMessage = TextDataManager.Change("C_NAME_ERROR_SIGNUP");
						callback = (dialog,result) => { GameStateManager.GotoLogin(); };
					}
					if (msg.IsUsedOutDeviceToken)
					{
						errorMessage = TextDataManager.Change("C_DEVICE_TOKEN_ERROR_SIGNUP");
						callback = (dialog,result) => { GameStateManager.GotoLogin(); };
					}
					if (errorMessage != null)
					{
						var dialogManager = DialogManager.Instance;
						dialogManager.CallAppliDialog(errorMessage, SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok, callback);
						return true;
					}
					break;
		}

		return false;
	}
	
	
	// 説明解説
	public void ExplanationUpdate()
	{
		float ftime = Time.deltaTime;
		LoadCircleRotate();
		GreenBallGage();
		int progress = (int)LoadProgress();
		pLoadProgress.text = progress.ToString() + "%";
		switch(step)
		{
			case BGSTEP.START:
				if(pBackBg.activeSelf == false)
				{
					pBackBg.SetActive(true);
				}

				if(pDescriptionBg.activeSelf == false)
				{
					pDescriptionBg.SetActive(true);
				}
				if(BackBgINorOut(pBackBg, BACKBG_W, BACKBG_H, true)&&
					DescriptionINorOut(pDescriptionBg, DESCRIPTION_W, DESCRIPTION_H, true))
				{
					AccessoriesSetActive(true);
					step	= BGSTEP.WAIT;
				}
				break;

			case BGSTEP.IN:
				if(DescriptionINorOut(pDescriptionBg, DESCRIPTION_W, DESCRIPTION_H, true))
				{
					pTachArea.SetActive(true);
					step	= BGSTEP.WAIT;
				}

				break;

			case BGSTEP.WAIT:
				wait_time += ftime * 1;
				if(wait_time >= WAITTIME)
				{
					wait_time	= 0;
					pTachArea.SetActive(false);
					step	= BGSTEP.OUT;
				}
				break;

			case BGSTEP.OUT:
				if(DescriptionINorOut(pDescriptionBg, 0, 0, false))
				{
					texnum++;
					if (texnum > MAX_TEX)
					{
						texnum = 0;
					}
					pDescriptionBg.renderer.material.mainTexture = pTexBg[texnum];
					pPageNum.renderer.material.mainTexture = pTexPageNum[texnum];
					step	= BGSTEP.IN;
				}
				break;

			case BGSTEP.QUIT:

				AccessoriesSetActive(false);
				DescriptionINorOut(pDescriptionBg, 0, 0, false);
				if(BackBgINorOut(pBackBg, 0, 0, false))
				{
					pBackBg.SetActive(false);
					pDescriptionBg.SetActive(false);
					pTachArea.SetActive(false);
					fDescription = false ;
					texnum = 0;
					pDescriptionBg.renderer.material.mainTexture = pTexBg[texnum];
					pPageNum.renderer.material.mainTexture = pTexPageNum[texnum];
					DialogManager.Instance.SetObjectMarkNetworkAccessActive(true);
					step	= BGSTEP.START;
					//一時的
					MemoryUtility.SetDeviceSleep(true);
				}
				break;

			default:
				break;
		}
	}
		
	public bool DescriptionINorOut(GameObject bg, float rx, float ry, bool fio)
	{
		float ftime = Time.deltaTime;

		if(bg.gameObject.transform.localScale.x == rx &&
			bg.gameObject.transform.localScale.y == ry)
		{
			return true;
		}

		if(fio == true)
		{
			desc_x += ftime * (DESCRIPTION_W / SPEED);
			desc_y += ftime * (DESCRIPTION_H / SPEED);
			if(desc_x >= rx)
			{
				desc_x = rx;
			}
			if(desc_y >= ry)
			{
				desc_y = ry;
			}
		}
		else
		{
			desc_x -= ftime * (DESCRIPTION_W / SPEED);
			desc_y -= ftime * (DESCRIPTION_H / SPEED);
			if(desc_x <= rx)
			{
				desc_x = rx;
			}
			if(desc_y <= ry)
			{
				desc_y = ry;
			}
		}

		bg.gameObject.transform.localScale = new Vector3(desc_x, desc_y, bg_z);
		
		return false;
	}

	public bool BackBgINorOut(GameObject bg, float rx, float ry, bool fio)
	{
		float ftime = Time.deltaTime;

		if(bg.gameObject.transform.localScale.x == rx &&
			bg.gameObject.transform.localScale.y == ry)
		{
			return true;
		}

		if(fio == true)
		{
			back_x += ftime * (BACKBG_W / SPEED);
			back_y += ftime * (BACKBG_H / SPEED);
			if(back_x >= rx)
			{
				back_x = rx;
			}
			if(back_y >= ry)
			{
				back_y = ry;
			}
		}
		else
		{
			back_x -= ftime * (BACKBG_W / SPEED);
			back_y -= ftime * (BACKBG_H / SPEED);
			if(back_x <= rx)
			{
				back_x = rx;
			}
			if(back_y <= ry)
			{
				back_y = ry;
			}
		}

		bg.gameObject.transform.localScale = new Vector3(back_x, back_y, bg_z);
		
		return false;
	}

	public void LoadCircleRotate()
	{
		float ftime = Time.deltaTime;

		if(pLoadCircle.activeSelf == true)
		{
			circle_z -= ftime * (360 / CIRCLE_SPEED);

			if(circle_z <= -360)
			{
				circle_z = 0;
			}
			pLoadCircle.gameObject.transform.eulerAngles = new Vector3(0, 180, circle_z);
		}
	}

	public void GreenBallGage()
	{
		if (pGreenBall != null)
		{
		    AssetBundleLoader downloader = AssetBundleLoader.Instance;
		    
		    pGreenBall.SetUVs(new Rect(0, 0, 1, 1*downloader.meter.progress));
		    pGreenBall.UpdateUVs();
		    pGreenBall.SetSize(74, 74*downloader.meter.progress);
		    pGreenBall.SetOffset(new Vector3(0, 58*downloader.meter.progress, 0));
		}
	}

	public void OnButtonClickArea()
	{
		pTachArea.SetActive(false);
		wait_time	= 0;
		step 		= BGSTEP.OUT;
	}
	
	public float LoadProgress()
	{
	    AssetBundleLoader downloader = AssetBundleLoader.Instance;
	    return (downloader.meter.progress * 100);
	}
	
	public void AccessoriesSetActive(bool f_active)
	{
		pTachArea.SetActive(f_active);
		pDataLoadBar.SetActive(f_active);
		pPageBg.SetActive(f_active);
		pPageNum.SetActive(f_active);
		pGrayBall.SetActive(f_active);
		pLoadCircle.SetActive(f_active);
		pGreenBall.gameObject.SetActive(f_active);
		pLoadProgress.SetVisible(f_active);
	}
    
    #region ニュース表示演出
    //-------------------------------------
    /// 自動的にニュースを表示する
    //-------------------------------------
    private void EnableAutoNews()
    {
        enableAutoNews = true;
    }
    #endregion

	#region パッケージサイズ制限直後仕様
	public void NotPurchaseDialog()
	{
		var message = string.Empty;

		message = "C_GOOGLE_ACCOUNT_MESSAGE";

		DialogManager.Instance.CallAppliDialog(
			TextDataManager.Change(message),
			SystemDialog.AppearanceType.Warning,
			SystemDialog.ButtonType.Ok,
			(dialog, result) => { }
		);
	}
	#endregion

	#region デバッグ機能
	public void OnClickDLDataClearButton()
	{
		DialogManager.Instance.CallAppliDialog(
			TextDataManager.Change("C_LOGIN_MESSAGE_CONFIRM_DATA_CLEAR"),
			SystemDialog.AppearanceType.Confirm,
			SystemDialog.ButtonType.YesNo,
			(dialog, result) => {
				if(result == (int)SystemDialog.Result.Yes)
				{
					DLDataClear();
					DialogManager.Instance.CallAppliDialog(
						TextDataManager.Change("C_LOGIN_MESSAGE_SUCCESS_DATA_CLEAR"));
				}
			});
	}
	
	
	private void DLDataClear()
	{
		AssetBundleDownloader downloader = AssetBundleDownloader.Instance();

		if(0 < downloader.GetRemainingDownload())
		{
			AssetBundleLoader.Instance.Abort();
		}

		GameTotalDataManager.Instance.ClearAll();

		var path = Utility.GetCachePath();
		System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(path);
		if(di.Exists)
		{
			System.IO.FileInfo[] fiArr = di.GetFiles();
			foreach(System.IO.FileInfo fi in fiArr)
			{
				System.IO.File.Delete(path + fi.Name);
			}
		}
		
		// Text local data
		TextDataManager.Instance.LocalSetup();
	}
	#endregion

// ************************************************************************
// 動的ボタン
// ************************************************************************
	private void InitializeDynamicButtons()
	{
		GameStateManager.DeactivateChildren(buttonStrategyGuide.gameObject, already:false);
		buttonStrategyGuide.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren(buttonNews.gameObject, already:false);
		buttonNews.gameObject.SetActiveRecursively(false);

		GameStateManager.DeactivateChildren(buttonDeviceChange.gameObject, already:false);
		buttonDeviceChange.gameObject.SetActiveRecursively(false);
	}

	private bool UpdateDynamicButtons(MessageGetApplicationStatus msg, bool forceUpdate = false)
	{
		if (false == msg.IsSuccess && false == forceUpdate) { return false; }

		// 以前の状態を保存
		bool isActiveDeviceChangeOld = this.buttonDeviceChange.gameObject.activeSelf;
		bool isActiveStrategyGuideOld = this.buttonStrategyGuide.gameObject.activeSelf;
		bool isActiveNewsOld = this.buttonNews.gameObject.activeSelf;

		bool areEnabled = !msg.IsPending;

		GameStateManager.DeactivateChildren(buttonStrategyGuide.gameObject, already:areEnabled);
		this.buttonStrategyGuide.gameObject.SetActiveRecursively(areEnabled);

		GameStateManager.DeactivateChildren(buttonDeviceChange.gameObject, already:areEnabled);
		this.buttonDeviceChange.gameObject.SetActiveRecursively(areEnabled);

		GameStateManager.DeactivateChildren(buttonNews.gameObject, already:areEnabled);
		this.buttonNews.gameObject.SetActiveRecursively(areEnabled);

		// 状態が変化したかチェック
		if (isActiveDeviceChangeOld == false && this.buttonDeviceChange.gameObject.activeSelf == true) { return true; }
		if (isActiveStrategyGuideOld == false && this.buttonStrategyGuide.gameObject.activeSelf == true) { return true; }
		if (isActiveNewsOld == false && this.buttonNews.gameObject.activeSelf == true) { return true; }

		return false;
	}

	public static void ShowDeviceChangeButton(bool isShow)
	{
		LoginScene loginScene = FindObjectOfType<LoginScene>();
		if (loginScene != null)
		{
			GameStateManager.DeactivateChildren(loginScene.buttonDeviceChange.gameObject, already:isShow);
			loginScene.buttonDeviceChange.gameObject.SetActiveRecursively(isShow);
		}
	}
    
    private void CheckEnableBarcode()
    {
        var gameConstantData = GameConstantDataManager.Get("MENU_ENABLE_BARCODE");
        
        int enableBarcode = gameConstantData.intValue;
        pDescriptionBg.renderer.material.mainTexture = pTexBg[texnum];
    }

}
