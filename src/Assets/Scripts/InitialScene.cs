/*
 * Boots the game. Awake sets up logging, networking, push notifications, text data and the
 * persistent billing listener. Start restores saved sound and frame-rate settings, removes stale
 * tutorial bundles, starts the tutorial download when needed, records the root check and swaps in
 * a cached loading background. Update then runs a frame-counted sequence that loads all game data,
 * creates the manager singletons and finally loads nextScene. The download callback saves the
 * tutorial version only on success; on failure it restarts the download, either directly or after
 * an error dialog.
 */
using UnityEngine;
using System;
using System.IO;
using DataBase;
using Network;

public class InitialScene : MonoBehaviour
{
    private const string LOADING_BG_ASSET_BUNDLE_FILE_NAME = "loading_bg_4_5";
    private const string LOADING_BG_FILE_NAME = "loading_bg_1";

	private int step;
	public string nextScene = "Login";
	public GameObject BGImageObject;

	public BFBGoogleIABEventListener IabEventListener;

	public void Awake()
	{
		FennoDor.CaptureCustomValueTransition(FennoDor.CustomValueType.SCENE_NAME, Application.loadedLevelName);

		Debug.SetUp();

		// Start overwrites this with the saved frame rate, so the value holds only until then.
		Application.targetFrameRate = 30;

		Network.NetworkDefine.Setup();

		// プッシュ通知開始
		Utility.StartPushNotification();
		// いらない通知を削除
		Utility.ResetPushBadge();

		GameTotalDataManager.GetInstance();
		TextDataManager.Instance.LocalSetup();
		
		CameraUtility.setupCamera();

		// The listener must be inactive in the scene; otherwise it is kept across scene loads and
		// published as the static Instance.
		if (IabEventListener.gameObject.activeSelf)
			Debug.BreakOrThrow("BFBGoogleIABEventListener must be inactive in Initial.unity");
		else
		{
			DontDestroyOnLoad(IabEventListener.gameObject);
			BFBGoogleIABEventListener.Instance = IabEventListener;
		}
	}

    /// <summary>
    /// On Android, returns the boolean from a static JNI method of that class, called with the
    /// current activity as its Context; every other platform returns false.
    /// </summary>
    public static bool isRooted()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject andro_obj = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");

                //javaClassの取得
                IntPtr claJAUA = AndroidJNI.FindClass("jp/co/miladex/app/android/lib/utils/a");
                
                //javaのisRooted(Context context)を呼び出すようにする
                IntPtr issRMid = AndroidJNI.GetStaticMethodID(claJAUA, "b", "(Landroid/content/Context;)Z");

                jvalue[] args = AndroidJNIHelper.CreateJNIArgArray((new AndroidJavaObject[] { andro_obj }));

                return AndroidJNI.CallStaticBooleanMethod(claJAUA, issRMid, args);
            }
        }
        return false;

    }

	public void Start()
	{
		Sound sound = Sound.GetInstance();
		SaveDataManager manager = SaveDataManager.GetInstance();

		// オプションで保存した設定を戻す
		Sound.EnableBgm = SaveDataManager.Data.soundBgmEnable;
		Sound.EnableSe = SaveDataManager.Data.soundSeEnable;
		Application.targetFrameRate = SaveDataManager.Data.frame_rate;

        AssetBundleDownloader inst = AssetBundleDownloader.Instance();
        {
            // Deletes each cached file matching short_tutorial* whose name without extension
            // differs from TUTORIAL_ASSET_BUNDLE.
            DirectoryInfo di = new DirectoryInfo(Utility.GetCachePath());
            if (di.Exists)
            {
                string delBundleName = "short_tutorial*" + AssetBundleLoader.EXTENSION_SAVE;
                var files = di.GetFiles(delBundleName);
                foreach(var file in files)
                {
                    string fileName = Path.GetFileNameWithoutExtension(file.Name);
                    if (AssetBundleDownloader.TUTORIAL_ASSET_BUNDLE != fileName)
                    {
                        inst.DeleteFile(fileName);
                    }
                }
            }
        }

        // Only STABDownloadCompleteCallback sets this saved value to 12, and only on success, so
        // this block is skipped once a download has succeeded; before that, the bundle is
        // downloaded only if its file is missing.
        if (SaveDataManager.Data.tutorialAssetBundleVersion != 12)
        {
		    if (!inst.IsExistFile(AssetBundleDownloader.TUTORIAL_ASSET_BUNDLE))
		    {
                inst.ClearDownloadTotal();
			    inst.DownloadAssetBundle(AssetBundleDownloader.TUTORIAL_ASSET_BUNDLE, STABDownloadCompleteCallback);
		    }
        }

		CameraUtility.setupCamera();

        if (InitialScene.isRooted())
        {
            GameTotalDataManager.Instance.setRootBreak(true);
        }
        else
        {
            GameTotalDataManager.Instance.setRootBreak(false);
        }

        // The scene's own background stays unless the cached bundle exists and loads.
        if (inst.IsExistFile(LOADING_BG_ASSET_BUNDLE_FILE_NAME))
        {
            AssetBundle loadingAssetBundle = inst.LoadAssetBundleFromLocal(LOADING_BG_ASSET_BUNDLE_FILE_NAME);
            if (null != loadingAssetBundle)
            {
                this.BGImageObject.renderer.material.mainTexture = (AssetBundleDownloader.Load(loadingAssetBundle, LOADING_BG_FILE_NAME, typeof(Texture2D)) as Texture2D);
            }
        }
	}

	public void Update()
	{
		// step is post-incremented, so frames where step is 1 to 9 match no case and act as a
		// short delay before loading starts.
		switch (step++)
		{
		case 0:
			break;
		case 10:
			if (!DataDefine.IsUseLocal)
			{
				GameTotalDataManager.Instance.LoadAll();
			}
			break;
		case 11:
			if (GameTotalDataManager.Instance.IsLoading)
			{
				// Undoes this frame's increment so case 11 runs again next frame until LoadAll has
				// finished.
				step--;
				break;
			}

			DialogManager.GetInstance();
			NetworkManager.GetInstance();
			GameStateManager.GetInstance();
			break;

		case 12:
			// Afterwards step keeps growing with no matching case, so the load is requested only
			// once.
			Application.LoadLevel( nextScene );
            FennoDor.CaptureCustomValueTransition(FennoDor.CustomValueType.SCENE_NAME, nextScene);
			break;
		}
	}

	private void STABDownloadCompleteCallback(int _result, string _error)
	{
        AssetBundleDownloader inst = AssetBundleDownloader.Instance();

        // Success needs both result 1 and no error; anything else is treated as a failure.
        if ( _result == 1 && _error == null )
        {
            SaveDataManager.Data.tutorialAssetBundleVersion = 12;
            SaveDataManager.Save();

            if (DownloadProgress.IsOpenDownloadingDialog())
            {
                DownloadProgress.CloseDownloadingDialog();
            }
        }
        else
        {
            // Without the progress dialog the download restarts at once; with it, an error dialog
            // appears and its OK button restarts the download.
            if (!DownloadProgress.IsOpenDownloadingDialog())
            {
                inst.RestartDownload();
            }
            else
            {
                // エラーダイアログ 再接続確認
                DialogManager.Instance.CallSystemDialog(TextDataManager.Change("C_ASSETBUNDLE_MESSGE_ERROR_CONNECT"),
                    SystemDialog.AppearanceType.Error, SystemDialog.ButtonType.Ok, STABDownloadErrorOKCallback);
            }
        }   
	}

	private void STABDownloadErrorOKCallback(Dialog _dialog, int _result)
	{
		AssetBundleDownloader inst = AssetBundleDownloader.Instance();

		inst.RestartDownload();
	}
}
