/*
 * Does the HTTP side of asset bundles: it fetches a URL with WWW, writes the bytes under the cache
 * path and reports through a DownloadCallback. One instance is kept across scenes, and Update
 * watches the active request, drives the progress meter from index and downloadNum, and cancels
 * the request if progress stalls for WAIT_LIMIT seconds. CheckAssetBundles walks every table entry
 * through DownloadData and CallbackCheckAssetBundles, fetching only missing or out-of-date files
 * and recording each version in save data. It also keeps one cached bundle open at a time,
 * replacing it with the tutorial bundle while the tutorial is incomplete, and supports split
 * downloads and Unity's versioned cache.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class AssetBundleLoader : MonoBehaviour
{
	// プラットフォームのパス
	private static readonly string BASE_URL = DomainDefine.HTTP_cf_bfb_gl_com + "assetbundles/";
	private static readonly string PLATFORM_URL = "android/";

	// サーバー選択パス
	private static readonly string MANAGE_SERVER_PATH = "manage/";
	private static readonly string DEV_SERVER_PATH = "dev/";
	private static readonly string STA_SERVER_PATH = "sta/";
	private static readonly string APPLE_SERVER_PATH = "apple/";

	/// <summary>
	/// Remote files take the URL extension and cached files take the save extension, so one base
	/// name gets two suffixes.
	/// </summary>
	public static readonly string EXTENSION_URL	= ".and.unity3d";
	public static readonly string EXTENSION_SAVE = ".ast";
	
	// クロージャー補足用
	private static string download_file = string.Empty;
	private static int version = 0;
	
	#region public定義
	
	public delegate void Callback( AssetBundle _bundle, string _error );
	/// <summary>
	/// In this class _result is 1 on success and 0 on failure, cancel or timeout.
	/// </summary>
	public delegate void DownloadCallback( int _result, string _error );
	public delegate void SetupCallback( int _result, string _error );
	
	#endregion
	
	/// <summary>
	/// The first instance to wake becomes the singleton and persists across scenes, and any later
	/// copy destroys itself; Instance stays null until this has run.
	/// </summary>
	public void Awake()
	{
		if( instance != null )
		{
			Destroy( gameObject );
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
			// meter must already be assigned here, because it is used without a null check.
			meter.SetVisible( false );
		}
	}

	public void OnDestroy()
	{
		if( instance == this )
		{
			// Disposing the live request ends any transfer the singleton still owns.
			if( www != null )
			{
				www.Dispose();
				www = null;
			}
			instance = null;
		}
	}

	public void Update()
	{
		if( isDownload == true && www != null )
		{
			float progress = www.progress;
			// A finished request that has an error is shown as zero progress.
			if( www.isDone == true && string.IsNullOrEmpty( www.error ) == false )
			{
				progress = 0.0f;
			}
			
			// Any change in progress resets the stall timer, which counts down only while progress
			// stays the same between frames.
			if( progress != this.progress_old )
			{
				waitTime = WAIT_LIMIT;
				
				if( meter != null )
				{
					// Each file gets an equal share of the bar; for example, downloadNum 4, index
					// 1 and progress 0.5 give 0.25 + 0.125 = 0.375.
					float rate = 1.0f / downloadNum;
					meter.Progress = rate*index + rate*progress;
				}
			}
			else
			{
				// If progress is unchanged for WAIT_LIMIT seconds, the request is dropped,
				// isTimeout is set for CallbackCheckAssetBundles, and the callback gets result 0
				// with no error text.
				waitTime -= Time.deltaTime;
				if( waitTime <= 0.0f )
				{
					www.Dispose();
					www = null;
					
					// ダウンロード失敗(タイムアウト)
					isDownload = false;
					isTimeout = true;
					
					if( dcallback != null )
					{
						dcallback( 0, null );
					}
				}
			}
			
			this.progress_old = progress;
		}
		
		// Shows the meter only while a download is in flight, and switches it only when its active
		// state differs from isDownload.
		if( meter != null && meter.gameObject.active != isDownload )
		{
			GameStateManager.DeactivateChildren( meter.gameObject, isDownload );
			meter.gameObject.SetActiveRecursively( isDownload );
		}
	}
	
	// ベースURLを作成する
	public string GetURL()
	{
		// For example, a production server gives BASE_URL + "android/" + "manage/".
		return BASE_URL + PLATFORM_URL + GetServerPath();
	}

	// ローカルからアセットバンドル取得
	public AssetBundle LoadAssetBundleFromLocal(string _filename)
	{
		// While the tutorial is incomplete, every request opens the tutorial bundle instead of the
		// named one.
		if( AssetBundleDownloader.Instance().IsTutorial() )
		{
			// チュートリアル差し込み
			_filename = AssetBundleDownloader.TUTORIAL_ASSET_BUNDLE;
		}
		
		// ループ防止
		bool same_flag = false;
		// When the same name is requested again, the open bundle is returned rather than reading
		// the file a second time.
		if( !string.IsNullOrEmpty( currentBundleName ) && currentBundle != null )
		{
			if( currentBundleName == _filename )
			{
				same_flag = true;
			}
		}
		
		if( !same_flag )
		{
			// Only one bundle is open at a time, so any other open bundle is unloaded before the
			// new file is read.
			UnLoadCurrentAssetBundle();

			string full_path = Utility.GetCachePath();
			full_path += _filename + EXTENSION_SAVE;
			// If the file cannot be opened the name is still recorded, but since currentBundle is
			// null the next call for that name tries again.
			currentBundle = AssetBundle.CreateFromFile( full_path );
			currentBundleName = _filename;
		}
		return currentBundle;
	}

	private AssetBundle currentBundle = null;
	private string currentBundleName = null;

	// アセットバンドルを開放する
	public static void UnLoadCurrentAssetBundle()
	{
		// The static helpers do nothing before an instance exists.
		if( instance != null )
		{
			instance.UnLoadAssetBundle( false );
		}
	}
	
	// アセットバンドルを開放する
	public static void UnLoadCurrentAssetBundle( bool gc )
	{
		if( instance != null )
		{
			instance.UnLoadAssetBundle( gc );
		}
	}

	public void UnLoadAssetBundle()
	{
		this.UnLoadAssetBundle( false );
	}

	public void UnLoadAssetBundle( bool gc )
	{
		currentBundleName = null;
		if ( currentBundle != null )
		{
			// Unload(false) keeps objects already loaded from the bundle alive; with gc set,
			// unused assets are also freed and a collection runs.
			currentBundle.Unload(false);
			
			Destroy( currentBundle );
			
			if( gc )
			{
				Resources.UnloadUnusedAssets();
				MemoryUtility.SystemGC();
			}
		}
		currentBundle = null;
	}

	// サーバーパスを取得する
	public string GetServerPath()
	{
		string server = null;

		// Production and staging share the manage path, and any unlisted server type falls to dev.
		switch (Network.NetworkDefine.ServerType)
		{
		case Network.SERVER_TYPE.PRODUCTION:
		case Network.SERVER_TYPE.STAGING:
			server = MANAGE_SERVER_PATH;
			break;
		case Network.SERVER_TYPE.PRE_PRODUCTION:
			server = APPLE_SERVER_PATH;
			break;
		case Network.SERVER_TYPE.OLD_STA:
			server = STA_SERVER_PATH;
			break;
		case Network.SERVER_TYPE.OLD_DEV:
		default:
			server = DEV_SERVER_PATH;
			break;
		}

		return server;
	}
	
	public bool IsExistFile( string _filename )
	{
		// _filename must already carry its extension; the callers in this code append
		// EXTENSION_SAVE.
		string base_url = Utility.GetCachePath();
		
		base_url += _filename;
		
		return File.Exists( base_url );
	}

	public void DeleteFile(string _filename)
	{
		string base_url = Utility.GetCachePath();
		
		base_url += _filename;
		
		// File.Delete does not throw when the file is absent.
		File.Delete(base_url);
	}
	
	// ダウンロード ダウンロード用URL、保存名、終了後コールバック
	public void DownloadFile( string _download_url, string _save_name, DownloadCallback _callback )
	{
		// Only one transfer is tracked at a time, because this replaces the pending callback and,
		// below, the request.
		dcallback = _callback;
		
		isTimeout = false;

		// チュートリアルフラグ
		bool tutorial_flag = AssetBundleDownloader.Instance().IsTutorial();
		
		UserData user_data = GameStateManager.UserData.Value;
		
		// The timeout is 60 seconds during the tutorial or before user data loads; otherwise it
		// comes from the table value read as milliseconds, so 30000 gives 30 seconds.
		if( user_data == null || tutorial_flag )
		{
			WAIT_LIMIT = 60.0f;
		}
		else
		{
			WAIT_LIMIT = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get( "TIMEOUT_READ_WRITE" ).floatValue / 1000.0f;
		}
		
		waitTime = WAIT_LIMIT;
		
		if( meter != null )
		{
			meter.Progress = 0.0f;
		}

		// 日本語名での対応として
		www = new WWW( Uri.EscapeUriString( _download_url ) );
		isDownload = true;

		// The coroutine writes the file and calls the callback once the request ends.
		StartCoroutine( DownloadCoroutine( _save_name ) );
		
	}
	
	// ダウンロード終了
	public void Abort()
	{
		// Disposes the request and clears isDownload, which hides the meter on the next Update; no
		// callback is called here.
		if( www != null )
		{
			www.Dispose();
			www = null;
			isDownload = false;
		}
	}
	
	// 中断
	public void Suspend()
	{
		// bundleData must have been set by CheckAssetBundles; the flag only stops the next
		// DownloadData step and leaves the current transfer running.
		if(bundleData.Length == 0)
		{
			return;
		}
		
		if( index >= bundleData.Length )
		{
			return;
		}
		
		suspendFlag = true;
	}
	
	// 再開
	public void Resume()
	{
		if( bundleData.Length == 0 )
		{
			return;
		}

		if( index >= bundleData.Length )
		{
			return;
		}
		
		suspendFlag = false;
		
		// The walk restarts here only if no request is in flight; otherwise the pending callback
		// continues it.
		if ( www == null )
		{
			DownloadData();
		}			
	}
	
	// 中断中か?
	public bool IsSuspend()
	{
		return suspendFlag;
	}
	
	// ダウンロードコルーチン
	private IEnumerator DownloadCoroutine( string _save_name )
	{
		// Abort or a timeout may have cleared www while this waited.
		yield return www;
		
		// Result
		int result = 0;
		// エラー
		string error = null;
		
		// A cleared request reports result 0 with no error text, the same shape as a timeout.
		if( www == null )
		{
			// ダウンロード失敗(キャンセル)
			isDownload = false;
			
			if (dcallback != null)
			{
				dcallback (result, error);
			}
			
			yield break;
		}
		else if( www.error != null )
		{
			error = www.error;
			
			isDownload = false;
			www.Dispose();
			www = null;
			
			if( dcallback != null )
			{
				dcallback( result, error );
			}
		}
		else
		{
			// ファイル書き込み
			string path = Utility.GetCachePath();
			// Creates the cache directory on first use, then saves the whole response under
			// _save_name.
			if( !Directory.Exists( path ) )
			{
				Directory.CreateDirectory( path );
			}
			
			path += _save_name;
			File.WriteAllBytes( path, www.bytes );
			
		    result = 1;
			
			isDownload = false;
			www.Dispose();
			www = null;
			
			if( dcallback != null )
			{
				dcallback( result, error );
			}
		}
	}

	public void DownloadAssetBundle(string _filename, DownloadCallback _callback)
	{
		// The meter covers just this one file, and the file is saved under _filename exactly as
		// given, with no extension added.
		downloadNum = 1;

		string download_url = GetURL() + _filename + EXTENSION_URL;

		DownloadFile( download_url, _filename, _callback );
	}
	
	// 分割ファイルをダウンロードする
	public void DownloadSplitFile( string _download_url, string _save_name, DownloadCallback _callback )
	{
		dcallback = _callback;
		isTimeout = false;		
		WAIT_LIMIT = DataBase.ManagerBase<GameConstantDataManager,GameConstantData>.Get( "TIMEOUT_READ_WRITE" ).floatValue / 1000.0f;

		waitTime = WAIT_LIMIT;
		
		if( meter != null )
		{
			meter.Progress = 0.0f;
		}
		
		// Parts are fetched as url.N, where N is split_offset, and the current time is added as a
		// query so each request URL differs; for example, part 2 of "x" is "x.2?time=...".
		www = new WWW ( _download_url + "." + split_offset + "?time=" + System.DateTime.Now.ToString() );

		isDownload = true;

		// コルーチンを登録
		StartCoroutine( SplitDownloadCoroutine( _download_url, _save_name ) );
	}
	
	// 分割用ダウンロードコルーチン
	private IEnumerator SplitDownloadCoroutine( string _download_name, string _save_name )
	{
		yield return www;
				
		// Result
		int result = 0;
		isDownload = false;
		bool end = true;
		
		// エラー
		string error = null;
		
		if( www != null )
		{
			if( www.error != null )
			{
				error = www.error;
			}
			else
			{
				// 結合
				if( splitBytes == null )
				{
					splitBytes = new List<byte>();
				}
				// Each part's bytes are appended in order, and nothing is written to disk before
				// the last part.
				splitBytes.AddRange( www.bytes );

				// 終了チェック
				split_offset ++;
				// For example, with 3 parts, offsets 0, 1 and 2 are fetched and the file is
				// written when the offset reaches 3.
				if( split_offset == split_download_num )
				{
					// ファイル書き込み
					string path = Utility.GetCachePath();
					if( !Directory.Exists( path ) )
					{
						Directory.CreateDirectory( path );
					}
					
					path += _save_name;
					File.WriteAllBytes( path, splitBytes.ToArray() );
					
				    result = 1;
				}
				else
				{
					end = false;
				}
			}

			// ダウンロード終了
			www.Dispose();
			www = null;
		}
		
		// On error, on a cleared request or after the last part, the buffer and offset are reset
		// and the callback runs; otherwise the next part is requested with the same callback.
		if( end )
		{
			splitBytes = null;	
			split_offset = 0;
			
			if( dcallback != null )
			{
				dcallback( result, error );
			}
		}
		else
		{
			DownloadSplitFile( _download_name, _save_name, dcallback );
		}
	}
	
	// アセットバンドルをダウンロードする
	public void CheckAssetBundles( SetupCallback _callback )
	{
		// Starts again from the first entry with status and flags cleared; a null table reports
		// failure at once.
		this.scallback = _callback;
		
		statusCode = 0;
		index = 0;
		mIsDownloadSound = false;
		mIsDownloadAssetBundle = false;
		
		bundleData = AssetBundleDataManager.AllDataToArray;
		
		if( bundleData != null )
		{
			// Every entry counts toward the meter, including entries that turn out to need no
			// download.
			downloadNum = bundleData.Length;
			
			// ダウンロード開始
			DownloadData();
		}
		else
		{
			if( scallback != null )
			{
				scallback( 0, null );
			}
		}
	}
	
	// DownloadCallback として渡す形
	public void CallbackCheckAssetBundles( int _result, string _error )
	{
		CallbackCheckAssetBundles( _result, _error, true );
	}
	
	/// <summary>
	/// On success, records the entry's version for the active server, saves when _save is set, and
	/// moves on to the next entry; skipped entries pass false, so only fetched files cause a save.
	/// </summary>
	public void CallbackCheckAssetBundles( int _result, string _error, bool _save = true )
	{
		if( _result != 0 )
		{
			int asset_bundle_version = 0 ;
			asset_bundle_version = GetVersionId ( bundleData[ index ] ) ;
			
			SaveDataManager.Data.UpdateBundleVersion( bundleData[ index ].id, asset_bundle_version, bundleData[ index ] );
			
			IsDownloadAssetBundle = true;
			
			if( _save )
			{
				SaveDataManager.Save();
			}

			// ダウンロード開始
			this.index ++;
			DownloadData();
		}
		else
		{
			// A failure stops the walk at the current index; after a timeout statusCode is 21000,
			// otherwise it is 20000 plus the entry id, so id 15 gives 20015.
			if( isTimeout )
			{
				statusCode = 21000;
			}
			else
			{
				statusCode = 20000 + bundleData[ index ].id;
			}
			
			if( scallback != null )
			{
				scallback( 0, _error );
			}
		}
	}
	
	// サーバー切り替えながらダウンロード用のファイル名を取得する
	public string GetDownloadFileName( AssetBundleData data )
	{
		// The server path picks one of four name columns, and any path that matches none, such as
		// manage, uses manage_download_file.
		string link_server_path = GetServerPath ( );
		string download_file_name = null;
		
		if ( link_server_path == DEV_SERVER_PATH )
		{
			download_file_name = data.dev_download_file;
		}
		else if ( link_server_path == STA_SERVER_PATH )
		{
			download_file_name = data.sta_download_file;
		}
		else if ( link_server_path == APPLE_SERVER_PATH )
		{
			download_file_name = data.apple_download_file;
		}
		else
		{
			download_file_name = data.manage_download_file;
		}

		return download_file_name;
	}
	
	// サーバー切り替えながらダウンロード用のバージョンを取得する
	public int GetVersionId( AssetBundleData data )
	{
		// Uses the same column choice as GetDownloadFileName.
		string link_server_path = GetServerPath ( );
		int asset_bundle_version = 0;
		
		if ( link_server_path == DEV_SERVER_PATH )
		{
			asset_bundle_version = data.dev_version;
		}
		else if ( link_server_path == STA_SERVER_PATH )
		{
			asset_bundle_version = data.sta_version;
		}
		else if ( link_server_path == APPLE_SERVER_PATH )
		{
			asset_bundle_version = data.apple_version;
		}
		else
		{
			asset_bundle_version = data.manage_version;
		}

		return asset_bundle_version;
	}

	/// <summary>
	/// Handles the entry at index; with CallbackCheckAssetBundles it walks the table, calling
	/// straight back for skipped entries and waiting for the download callback for fetched ones.
	/// </summary>
	public void DownloadData()
	{
		if( index < bundleData.Length )
		{
			AssetBundleData data = bundleData[ index ];
			if( data != null )
			{
				// Suspend takes effect here, before the next entry starts, and Resume calls back
				// in.
				if( suspendFlag )
				{
					return;
				}
				
				download_file = GetDownloadFileName ( data );
				version = GetVersionId ( data );
				bool isDownloadFile = false;
				int saveVersion = SaveDataManager.Data.GetBundleVersion( data.id, data );

				// A missing file is fetched unless its version is -1, an existing file at version
				// -1 is deleted, and otherwise the file is fetched when the saved and current
				// versions differ, for example 3 against 4.
				if( !IsExistFile( data.file_name + EXTENSION_SAVE ) )
				{
					isDownloadFile = ( version != -1 );
				}
				else if ( version == -1 )
				{
					// The deletion then counts as success, so -1 is recorded as the entry's
					// version.
					DeleteFile( data.file_name + EXTENSION_SAVE );
				}
				else if( saveVersion != version )
				{
					isDownloadFile = true;
				}
				
				if( isDownloadFile )
				{
					string download_url = GetURL() + download_file + EXTENSION_URL;
					DownloadFile( download_url, data.file_name + EXTENSION_SAVE, CallbackCheckAssetBundles );
					
					// The sound flag is set when the entry's file_name equals the SOUND type
					// label.
					if( data.file_name == AssetBundleData.Type.SOUND.GetLabel() )
					{
						IsDownloadSound = true;
					}
				}
				else
				{
					CallbackCheckAssetBundles( 1, null, false );
				}
			}
			else
			{
				// A null entry ends the walk with failure and leaves statusCode at 0.
				if( scallback != null )
				{
					scallback( 0, null );
				}
			}
		}
		else
		{
			// Past the last entry the meter is filled and success reported, but the meter is set
			// only when a setup callback exists.
			if( scallback != null )
			{
				if( meter != null )
				{
					meter.Progress = 1.0f;
				}
				scallback( 1, null );
			}
		}
	}
	
	
	public bool IsDownloadSound
	{
		get
		{
			return mIsDownloadSound;
		}
		set
		{
			mIsDownloadSound = value;
		}
	}
	public bool IsDownloadAssetBundle
	{
		get
		{
			return mIsDownloadAssetBundle;
		}
		set
		{
			mIsDownloadAssetBundle = value;
		}
	}

	// -----------------------------
	// new
	public void LoadAssetBundle(string _url, int _version, Callback _callback) 
	{
		callback = _callback;

		string url = GetURL() + _url + EXTENSION_URL;

		// Uses Unity's versioned cache, so a cached copy with the same _version is loaded instead
		// of downloaded.
		www = WWW.LoadFromCacheOrDownload(url, _version);

		StartCoroutine (LoadCoroutine ());
	}
	
	private IEnumerator LoadCoroutine()
	{
		yield return www;
		
		// Bundle
		AssetBundle asset_bundle = null;		
		// Error
		string error = null;
		
		if( www.error == null )
		{
			asset_bundle = www.assetBundle;
		}
		else
		{
			error = www.error;
			// On error the whole Unity cache is cleared, not just this entry.
			Caching.CleanCache();
		}
		
		// The callback runs before the request is disposed.
		if( callback != null )
		{
			callback( asset_bundle, error );
		}
		
		www.Dispose(  );
		www = null;
	}
	
	public void UnloadAssetBundle( bool _flag )
	{
		// Acts only while the request from LoadAssetBundle is still held.
		if( www != null )
		{
			www.assetBundle.Unload( _flag );
			Resources.UnloadUnusedAssets();
			www.Dispose();
			www = null;		
		}
	}
	// -----------------------------
	
	public void CleanChache()
	{
		Caching.CleanCache();
	}
	
	/// <summary>
	/// AssetBundleDownloader overwrites this after each file to move the meter.
	/// </summary>
	public int Index
	{
		get { return index; }
		set { index = value; }
	}
	
	/// <summary>
	/// Divides the meter into equal shares in Update, and AssetBundleDownloader adds to it as it
	/// queues files.
	/// </summary>
	public int DownloadNum
	{
		get { return downloadNum; }
		set { downloadNum = value; }
	}
	
	#region プロパティ

	// WWWクラス
	private WWW www = null;
	
	// コールバック
	private Callback callback = null;
	
	/// <summary>
	/// Called both by the download coroutines and by the timeout in Update.
	/// </summary>
	private DownloadCallback dcallback = null;
	
	private SetupCallback scallback = null;
	
	// インデックス
	private int index = 0;
	
	// アセットバンドルデータ
	private AssetBundleData[] bundleData = null;
	
	// ステータスコード
	public int statusCode = 0;
	
	// ダウンロード中か?
	private bool isDownload = false;
	
	// ダウンロード数
	private int downloadNum = 0;

	// プログレスバー
	private float progress_old = 0.0f;

	// タイムアウト用待機時間
	private float waitTime = 0.0f;
	/// <summary>
	/// Seconds without progress before a timeout; each transfer resets it.
	/// </summary>
	private float WAIT_LIMIT = 60.0f;
	
	/// <summary>
	/// Set by the Update timeout and cleared when a transfer starts; CallbackCheckAssetBundles
	/// reads it to choose the status code.
	/// </summary>
	private bool isTimeout = false;
	
	// プログレスバー
	public ProgressMeter meter = null;
	
	// 中断フラグ
	private bool suspendFlag = false;
	
	// サウンドをダウンロードしたか
	private bool mIsDownloadSound = false;
	
	private bool mIsDownloadAssetBundle = false;
	
	// 分割ダウンロード用の配列
	private int split_offset = 0;
	private int split_download_num = 0;
	/// <summary>
	/// Collects part bytes, and is reset to null when a split download ends.
	/// </summary>
	private List<byte> splitBytes = null;

	#endregion

	#region 変数

	private static AssetBundleLoader instance = null;
	
	public static AssetBundleLoader Instance
	{
		get { return GetInstance ( ); }
	}

	/// <summary>
	/// Returns null until an instance has run Awake.
	/// </summary>
	public static AssetBundleLoader GetInstance()
	{
		return instance;
	}

	#endregion
}
