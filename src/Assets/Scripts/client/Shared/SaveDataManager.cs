/*
 * Keeps one SaveData in a lazily created singleton. The first access to Data or GetInstance loads
 * it from persistentDataPath, and Save writes it back through Utility.EasySave as a marker string
 * followed by the object. Load falls back to a default SaveData when the file is missing,
 * unreadable or starts with another marker, so Data is non-null after creation. Field changes stay
 * in memory until Save is called.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// 端末に保存するデータの管理
/// </summary>
public class SaveDataManager
{
	private static readonly string SAVE_NAME = "savedata.dat";
	/// <summary>
	/// Written first and checked first on load; changing it makes existing files load as defaults.
	/// </summary>
	private static readonly string SAVE_MAGIC = "SaveDataManager";

	/// <summary>
	/// 端末に保存するデータ
	/// </summary>
	[Serializable]
	public class SaveData
	{
		/// <summary>ダウンロード済みのチュートリアル用アセットバンドルのバージョン</summary>
		public int tutorialAssetBundleVersion = 0;
		/// <summary>初回起動のKPIを送信済みか</summary>
		public bool firstBootKpiSaved = false;
		/// <summary>ユーザーデータを作成済みか</summary>
		public bool makeUserData = false;

		/// <summary>プッシュ通知の許可(NotificationManager.USER_AGREEMENT_*)</summary>
		public int notificationAgreement = 0;
		/// <summary>ローカル通知の設定(LocalNotificationManager.FLAG_*)</summary>
		public int localNotificationFlag = 0;
		/// <summary>ローカル通知を受け取る開始時刻</summary>
		public int localNotificationStartHour = 0;
		public int localNotificationStartMinute = 0;
		/// <summary>ローカル通知を受け取る終了時刻</summary>
		public int localNotificationEndHour = 23;
		/// <summary>
		/// The defaults span 0:00 to 23:59.
		/// </summary>
		public int localNotificationEndMinute = 59;

		/// <summary>フレームレート</summary>
		public int frame_rate = 60;
		/// <summary>BGMを鳴らすか</summary>
		public bool soundBgmEnable = true;
		/// <summary>SEを鳴らすか</summary>
		public bool soundSeEnable = true;

		/// <summary>送信前の購入レシート</summary>
		public int purchase_user_id = 0;
		public string shop_signature = null;
		public string shop_package_name = null;
		public string shop_order_id = null;
		public string shop_product_id = null;
		public string shop_developer_payload = null;
		public string shop_purchase_time = null;
		public string shop_purchase_state = null;
		public string shop_purchase_token = null;

		/// <summary>ダウンロード済みのアセットバンドルのバージョン(アセットバンドルID毎)</summary>
		public Dictionary<int, int> bundleVersions = new Dictionary<int, int>();

		/// <summary>
		/// ダウンロード済みのアセットバンドルのバージョン(無ければ0)
		/// </summary>
		public int GetBundleVersion(int id, AssetBundleData data)
		{
			// An id with no entry reads as version 0.
			int version;
			if (bundleVersions.TryGetValue(id, out version))
			{
				return version;
			}
			return 0;
		}

		/// <summary>
		/// ダウンロードしたアセットバンドルのバージョンを記録する
		/// </summary>
		public void UpdateBundleVersion(int id, int version, AssetBundleData data)
		{
			// Overwrites an existing entry or adds a new one.
			bundleVersions[id] = version;
		}
	}

	private static SaveDataManager instance = null;

	private SaveData data = null;

	/// <summary>
	/// 保存データ
	/// </summary>
	public static SaveData Data { get { return GetInstance().data; } }

	public static SaveDataManager GetInstance()
	{
		if (instance == null)
		{
			instance = new SaveDataManager();
			// Runs once, on the first call only.
			instance.Load();
		}
		return instance;
	}

	/// <summary>
	/// 端末に保存する
	/// </summary>
	public static void Save()
	{
		SaveData saveData = Data;
		bool result = Utility.EasySave(Application.persistentDataPath, SAVE_NAME, true, stream =>
			{
				var formatter = new BinaryFormatter();
				// Load reads the two objects back in this same order.
				formatter.Serialize(stream, SAVE_MAGIC);
				formatter.Serialize(stream, saveData);
				return true;
			});
		if (!result)
		{
			// EasySave has already deleted the half-written file, so the next fresh load starts
			// from defaults.
			Debug.LogError("SaveDataManager#Save failed");
		}
	}

	/// <summary>
	/// 端末から読み込む. 無い時や読めない時は初期値
	/// </summary>
	private void Load()
	{
		SaveData loadData = null;
		Utility.EasyLoad(Application.persistentDataPath, SAVE_NAME, false, stream =>
			{
				var formatter = new BinaryFormatter();
				// A first object that is not a string becomes null here and also fails the check.
				if ((formatter.Deserialize(stream) as string) != SAVE_MAGIC)
				{
					return false;
				}
				loadData = formatter.Deserialize(stream) as SaveData;
				return loadData != null;
			});
		data = loadData ?? new SaveData();
	}
}
