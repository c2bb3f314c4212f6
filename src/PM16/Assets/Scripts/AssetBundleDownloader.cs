/*
 * Queues asset bundles for download, either by file name or by table index, and fetches them one
 * at a time through the AssetBundleLoader singleton. The loader does the HTTP transfer, writes the
 * cache file and reports back. DownloadAssetBundle fills a queue and RestartDownload starts the
 * file at its head. The completion callback dequeues that file, sets the loader's Index to the
 * number finished, and starts the next file while order_flag is set. The caller's callback runs
 * when the queue empties or a file fails, not after each file, and totals are shared with the
 * loader through its DownloadNum and Index.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class AssetBundleDownloader : MonoBehaviour
{
	/// <summary>
	/// Set by RestartDownload and cleared by StopDownload or by a failed file; while false, a
	/// finished file does not start the next one.
	/// </summary>
	private bool order_flag = false;
	/// <summary>
	/// True while a file is in flight, so RestartDownload will not start a second transfer; both
	/// completion callbacks clear it before anything else.
	/// </summary>
	private bool process_flag = false;
	
	/// <summary>
	/// The name at the head stays queued until its download succeeds.
	/// </summary>
	private Queue<string> download_name_queue = new Queue<string>();	// Name
	/// <summary>
	/// Indexes into AssetBundleDataManager; they are served only once the name queue is empty.
	/// </summary>
	private Queue<int> download_index_queue = new Queue<int>();		// Index
	
	/// <summary>
	/// Each DownloadAssetBundle call replaces this, so only the latest caller hears how the batch
	/// ends.
	/// </summary>
	private AssetBundleLoader.DownloadCallback dcallback = null;
	
	/// <summary>
	/// Cache name the loader opens instead of any requested bundle while the tutorial is not
	/// completed; with VERSION 12 it is "short_tutorial_12".
	/// </summary>
	public readonly static string TUTORIAL_ASSET_BUNDLE = "short_tutorial_" + VERSION;

	private static AssetBundleDownloader instance = null;

	public AssetBundleDownloader()
	{
	}

	/// <summary>
	/// Creates a GameObject carrying this component on first use and keeps it across scene loads,
	/// so every later call returns the same object.
	/// </summary>
	public static AssetBundleDownloader Instance()
	{
		if(instance == null)
		{
			GameObject obj = new GameObject("AssetBundleDownloader");
			instance = obj.AddComponent<AssetBundleDownloader>();
			DontDestroyOnLoad(obj);
		}
		return instance;
	}

	public void Awake()
	{
	}

	// Use this for initialization
	public void Start()
	{
	}

	// Update is called once per frame
	public void Update()
	{
	}

	public void OnDestroy()
	{
		// Clearing the static lets a later Instance() call build a fresh object.
		instance = null;
	}

	// チュートリアル(圧縮版素材)になっているか
	public bool IsTutorial()
	{
		UserData userData = GameStateManager.UserData.Value;
		// With no user data yet, the player is treated as not being in the tutorial.
		if( userData == null )
		{
			return false;
		}
		return !userData.IsCompletedTutorial();
	}

	// ファイル名指定でローカルから読み込む
	public AssetBundle LoadAssetBundleFromLocal( string _name )
	{
		// The loader may swap in the tutorial bundle and reuses a bundle that is already open
		// under the same name.
		return AssetBundleLoader.Instance.LoadAssetBundleFromLocal( _name );
	}

	// インデックス指定でローカルから読み込む
	public AssetBundle LoadAssetBundleFromLocal( int _index )
	{
		// データを取得
		AssetBundleData asset_bundle_data = AssetBundleDataManager.GetData( _index );
		// An unknown index yields null rather than throwing.
		if(asset_bundle_data == null)
		{
			return null;
		}
		
		string file_name = asset_bundle_data.file_name;
		return LoadAssetBundleFromLocal( file_name );
	}
	
	// アセットバンドル含め、ダウンロードしたファイルから読み込む
	public static UnityEngine.Object Load( AssetBundle _bundle, string _name, System.Type _type )
	{
		// _bundle must not be null, so check the result of LoadAssetBundleFromLocal first.
		return _bundle.Load( _name, _type );
	}

	// ダウンロードトータルをクリアしてダウンロードトータルを得る
	public int ClearDownloadTotal()
	{
		AssetBundleLoader loader = AssetBundleLoader.Instance;
		
		// The count is read before zeroing so the caller gets the finished batch's total, and
		// zeroing Index too makes the next batch's meter start from the beginning.
		int download_total = loader.DownloadNum;
		
		loader.Index = 0;
		loader.DownloadNum = 0;
		
		return download_total;
	}

	// ダウンロードトータルを取得
	public int GetDownloadTotal()
	{
		return AssetBundleLoader.Instance.DownloadNum;
	}
	
	// ダウンロードするファイルの残数を取得
	public int GetRemainingDownload()
	{
		// Includes the file currently downloading, because an entry is dequeued only after it
		// succeeds.
		return download_index_queue.Count + download_name_queue.Count;
	}

	// UABで残っているダウンロードファイル数を取得
	public int GetRemainingUABDownload()
	{
		AssetBundleLoader loader = AssetBundleLoader.Instance;
		
		// For example, DownloadNum 5 and Index 2 leave 3.
		return loader.DownloadNum - loader.Index;
	}

	// ダウンロード開始(ネームから)
	public bool DownloadAssetBundle( string[] _name_list, AssetBundleLoader.DownloadCallback _callback )
	{
		// コールバックを設定
		this.dcallback = _callback;
		
		// Returns false only for a null list; an empty list, or one whose files all exist already,
		// still returns true.
		bool flag = SetDownloadQueue( _name_list );
		
		if(flag)
		{
			RestartDownload();
		}
		
		return flag;
	}
	
	// 指定したネームをダウンロード開始
	public bool DownloadAssetBundle(string _name, AssetBundleLoader.DownloadCallback _callback)
	{
		// 指定したネームを配列に代入するだけ 代入するとこが2行はださいので1つの箇所で行っている
		string[] name_list = new string[]{ _name };
		return DownloadAssetBundle( name_list, _callback );
	}
	
	// 常用のインデックスリストを取得する
	public int[] GetUsuallyIndexList()
	{
		// Returns null rather than an empty array when the table is empty.
		if( AssetBundleDataManager.Count <= 0 )
		{
			return null;
		}
		
		int[] index_list = new int[ AssetBundleDataManager.Count ];
		for( int i=0; i<AssetBundleDataManager.Count; i++ )
		{
			// For example, Count 3 gives {0, 1, 2}.
			index_list[ i ] = i;			// 連続して入っているので
		}
		
		return index_list;
	}
	
	// ダウンロード開始(インデックス番号から)
	public bool DownloadAssetBundle( int[] _index_list, AssetBundleLoader.DownloadCallback _callback )
	{
		// コールバックを設定
		this.dcallback = _callback;

		// Returns false for a null list or at the first index with no data; entries queued before
		// that index stay queued and counted, but no download is started.
		bool flag = SetDownloadQueue( _index_list );
		
		if(flag)
		{
			RestartDownload();
		}
		
		return flag;
	}
	
	// 指定したインデックス番号をダウンロード
	public bool DownloadAssetBundle(int _index, AssetBundleLoader.DownloadCallback _callback)
	{
		// 指定したネームを一時的にネームリストに代入する 代入するとこが2行はださいので1つの箇所で行っている
		int[] index_list = new int[]{ _index };
		return DownloadAssetBundle( index_list, _callback );
	}
	
	// ダウンロードキューの設定
	private bool SetDownloadQueue(string[] _name_list)
	{
		if( _name_list != null )
		{
			string downloaded_file = null;
			
			AssetBundleLoader loader = AssetBundleLoader.Instance;
			
			for( int i=0; i<_name_list.Length; i++ )
			{
				// Only names with no cached file are queued and there is no version check, so an
				// existing file is not refetched here; a name given twice while absent is queued
				// twice.
				downloaded_file = _name_list[ i ] + AssetBundleLoader.EXTENSION_SAVE;
				
				// ファイル無い 強制ダウンロードの時もこっち
				if( !loader.IsExistFile( downloaded_file ) )
				{
					download_name_queue.Enqueue( _name_list[ i ] );
					// DownloadNum is the batch total that drives the meter and
					// GetRemainingUABDownload.
					loader.DownloadNum++;
				}
			}
			
			return true;
		}
		return false;
	}

	// ダウンロードキューの設定
	private bool SetDownloadQueue(int[] _index_list)
	{
		if (_index_list != null)
		{
			// データ取得
			AssetBundleData asset_bundle_data = null;
			
			// ファイル名
			string downloaded_file = null;
			
			// バージョン
			int latest_version = 0;
			int finished_version = 0;
			
			AssetBundleLoader loader = AssetBundleLoader.Instance;

			for (int i = 0; i < _index_list.Length; i++)
			{
				// データを取得
				asset_bundle_data = AssetBundleDataManager.GetData(_index_list[i]);
				
				if(asset_bundle_data == null)
				{
					return false;
				}
				
				downloaded_file = asset_bundle_data.file_name + AssetBundleLoader.EXTENSION_SAVE;

				// latest_version is the version for the active server, and finished_version is the
				// one recorded in save data when the file was last fetched.
				latest_version = loader.GetVersionId( asset_bundle_data );
				finished_version = SaveDataManager.Data.GetBundleVersion( _index_list[i], asset_bundle_data );

				// ファイル無い 強制ダウンロードの時もこっち
				if( !loader.IsExistFile( downloaded_file ) )
				{
					// With version -1, a missing file is counted in DownloadNum but not queued.
					if (latest_version != -1)
					{
						download_index_queue.Enqueue(_index_list[i]);
					}
					loader.DownloadNum++;
				}
				// ファイルある
				else
				{
					// v-1
					if( latest_version==-1 )
					{
						// An existing file whose current version is -1 is left as it is.
						continue ;
					}

					// バージョンのチェック
					if( latest_version != finished_version )
					{
						download_index_queue.Enqueue( _index_list[i] );
						loader.DownloadNum++;
					}
				}
			}
			
			return true;
		}
		return false;
	}
	
	// ダウンロードストップ
	public void StopDownload()
	{
		// Stops only the chain: a transfer in flight still finishes and is dequeued, but the next
		// file is not started.
		order_flag = false;
	}
	
	// ダウンロードスタート
	public bool RestartDownload()
	{
		// Setting this first lets the completion callbacks carry on through the rest of the queue.
		order_flag = true;

		int download_total = GetDownloadTotal();
		
		AssetBundleLoader loader = AssetBundleLoader.Instance;
		
		// The name queue is drained completely before any index entry starts.
		if(0 < download_name_queue.Count)	// ネーム指定
		{
			// While a file is in flight this returns false and starts nothing.
			if( !process_flag )
			{
				process_flag = true;
				
				// Peek rather than Dequeue, so a file that fails stays at the head for the next
				// restart.
				string download_file = download_name_queue.Peek();
	
				// Url
				string download_url = loader.GetURL() + download_file + AssetBundleLoader.EXTENSION_URL;
	
				// ファイル保存名
				string save_name = download_file + AssetBundleLoader.EXTENSION_SAVE;
				
				loader.DownloadFile( download_url, save_name, CallbackOneNameComplete );
				
				return true;
			}
		}
		else if( 0 < download_index_queue.Count )		// インデックス指定
		{
			if( !process_flag )
			{
				process_flag = true;
				
				// データを取得
				AssetBundleData asset_bundle_data = AssetBundleDataManager.GetData(download_index_queue.Peek());
				
				if(asset_bundle_data == null)
				{
					return false;
				}
				
				// The remote name depends on the active server, but the file is saved under
				// file_name, so every server's build lands in the same cache file.
				string download_file = loader.GetDownloadFileName( asset_bundle_data );
				
				// Url
				string download_url = loader.GetURL() + download_file + AssetBundleLoader.EXTENSION_URL;
				
				// ファイル保存名
				string save_name = asset_bundle_data.file_name + AssetBundleLoader.EXTENSION_SAVE;
				
				loader.DownloadFile( download_url, save_name, CallbackOneIndexComplete );
				
				return true;
			}
		}
		
		return false;
	}
	
	// ネーム指定の1つの時のコールバック
	private void CallbackOneNameComplete(int _result, string _error)
	{
		process_flag = false;
		// Success needs result 1 and no error text; the loader's timeout reports 0 with a null
		// error.
		if(_result == 1 && _error == null)
		{
			// ループ
			download_name_queue.Dequeue();
			
			AssetBundleLoader loader = AssetBundleLoader.Instance;
			
			// For example, DownloadNum 5 with 2 names still queued gives Index 3.
			loader.Index = loader.DownloadNum - download_name_queue.Count;
			
			if(0 < download_name_queue.Count)
			{
				if(order_flag == true)
				{
					RestartDownload ();
				}
				// コールバック呼び出しは完了後
			}
			else
			{
				// ダウンロード完了
				dcallback(_result, _error);
			}
		}
		else
		{
			// A failure ends the chain and leaves the failed name at the head for a later
			// RestartDownload.
			order_flag = false;
			dcallback(_result, _error);
		}
	}

	// インデックス指定の1つの時のコールバック
	private void CallbackOneIndexComplete(int _result, string _error)
	{
		// Same flow as CallbackOneNameComplete, applied to the index queue.
		process_flag = false;
		if(_result == 1 && _error == null)
		{
			// ループ
			download_index_queue.Dequeue();
			
			AssetBundleLoader loader = AssetBundleLoader.Instance;
			
			loader.Index = loader.DownloadNum - download_index_queue.Count;
			
			if(0 < download_index_queue.Count)
			{
				if(order_flag == true)
				{
					RestartDownload ();
				}
				// コールバック呼び出しは完了後
			}
			else
			{
				// ダウンロード完了
				dcallback(_result, _error);
			}
		}
		else
		{
			order_flag = false;
			dcallback(_result, _error);
		}
	}
	
	// ファイルの存在確認 ファイル名
	public bool IsExistFile(string _name)
	{
		// The cache is checked for the name with EXTENSION_SAVE appended.
		return AssetBundleLoader.Instance.IsExistFile( _name + AssetBundleLoader.EXTENSION_SAVE );
	}
	
	// ファイルの存在確認　インデックス番号
	public bool IsExistFile( int _index )
	{
		// データを取得
		AssetBundleData asset_bundle_data = AssetBundleDataManager.GetData( _index );
		if(asset_bundle_data == null)
		{
			return false;
		}
		
		// Checks by file_name, not by the server-specific download name.
		return IsExistFile( asset_bundle_data.file_name );
	}

	// ファイルの削除 ファイル名
	public void DeleteFile(string _name)
	{
		AssetBundleLoader.Instance.DeleteFile( _name + AssetBundleLoader.EXTENSION_SAVE );
	}
	
	// ファイルの削除 インデックス番号
	public bool DeleteFile( int _index )
	{
		// データを取得
		AssetBundleData asset_bundle_data = AssetBundleDataManager.GetData( _index );
		if(asset_bundle_data == null)
		{
			return false;
		}
		
		// Deletes the cached file_name + EXTENSION_SAVE for that entry.
		DeleteFile( asset_bundle_data.file_name );
		
		return true;
	}
	
	// バージョン定義
	public const int VERSION = 12;
	
	public const string FILE_NAME_COMMON = "short_tutorial";
}
