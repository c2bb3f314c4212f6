/*
 * Runs every master-data manager found by reflection: each concrete MonoBehaviour type in this
 * assembly that implements IManagerBase, in type-name order. LoadAll reads device copies and falls
 * back to built-in data. SetupAll applies server text and saves it. Both finish with
 * AfterSetupAll, so links between tables are resolved only after every table is filled. Managers
 * are reached only through their static GetInstance, IsExistInstance, Count and AllData members.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using DataBase;

/// <summary>
/// 全マスターデータの管理
/// 端末からのロード、サーバーから受け取ったデータのセットアップ
/// </summary>
public class GameTotalDataManager : MonoBehaviour
{
	static GameTotalDataManager instance = null;

	public static GameTotalDataManager Instance { get { return GetInstance(); } }

	public static GameTotalDataManager GetInstance()
	{
		// Awake assigns instance while AddComponent runs on the new active object, so the field is
		// set by the time this line returns.
		if (instance == null)
		{
			var go = new GameObject("GameTotalDataManager");
			go.AddComponent<GameTotalDataManager>();
		}
		return instance;
	}

	// 言語地域
	public static Region Region = Region.JP;

	public bool IsLoading { get; private set; }
	public bool IsSetuping { get; private set; }

	bool rootBreak = false;

	public void Awake()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public bool getRootBreak() { return rootBreak; }
	public void setRootBreak(bool value) { rootBreak = value; }

	// ゲーム内の全マネージャの型
	static IEnumerable<Type> ManagerTypes
	{
		get
		{
			return typeof(GameTotalDataManager).Assembly.GetTypes().Where(type =>
				!type.IsAbstract && !type.IsGenericTypeDefinition && typeof(IManagerBase).IsAssignableFrom(type) && typeof(MonoBehaviour).IsAssignableFrom(type))
				.OrderBy(type => type.Name);
		}
	}

	static object GetStatic(Type type, string name)
	{
		// Looks for a parameterless static method first and falls back to a static property of the
		// same name; FlattenHierarchy also finds static members declared on base classes.
		var flags = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
		var method = type.GetMethod(name, flags, null, Type.EmptyTypes, null);
		return method != null ? method.Invoke(null, null) : type.GetProperty(name, flags).GetValue(null);
	}

	static IEnumerable<IManagerBase> AllManagers
	{
		get { return ManagerTypes.Select(type => (IManagerBase)GetStatic(type, "GetInstance")); }
	}

	// 作成済みのマネージャをクリア
	public void ClearAll()
	{
		foreach (var type in ManagerTypes)
		{
			if ((bool)GetStatic(type, "IsExistInstance"))
			{
				((IManagerBase)GetStatic(type, "GetInstance")).Clear();
			}
		}
	}

	// 端末に保存されたデータをロード
	public void LoadAll()
	{
		IsLoading = true;
		// The list is built once, so AfterSetupAll gets the same instances and the reflection
		// query does not run again.
		var managers = AllManagers.ToList();
		foreach (var manager in managers)
		{
			// 端末に無いテーブルはゲーム内のコピー(バージョン0なのでログイン時にサーバーから取得される)
			if (!manager.Load())
			{
				manager.LocalSetup();
			}
		}
		AfterSetupAll(managers);
		IsLoading = false;
	}

	// サーバーのバージョンと比べて更新が必要か
	public bool CheckUpdateAll(Dictionary<string, int> versions)
	{
		foreach (var manager in AllManagers)
		{
			int version;
			// Tables missing from the server list do not count as stale; a single version mismatch
			// is enough to return true.
			if (versions.TryGetValue(manager.DatabaseName, out version) && version != manager.MasterVersion)
			{
				return true;
			}
		}
		return false;
	}

	// サーバーから受け取ったデータでセットアップして端末に保存
	public void SetupAll(Dictionary<string, int> versions, Dictionary<string, string> datas)
	{
		IsSetuping = true;
		var managers = AllManagers.ToList();
		foreach (var manager in managers)
		{
			string text;
			int version;
			// A table is set up only when both its text and its version arrived; a failed Setup is
			// logged and not saved.
			if (datas.TryGetValue(manager.DatabaseName, out text) && versions.TryGetValue(manager.DatabaseName, out version))
			{
				if (manager.Setup(text, version))
				{
					manager.Save();
				}
				else
				{
					Debug.LogError("master setup fail " + manager.DatabaseName);
				}
			}
		}
		AfterSetupAll(managers);
		IsSetuping = false;
	}

	// 全テーブルが揃ってから各データのAfterSetup(他のテーブルを参照するため)
	static void AfterSetupAll(IEnumerable<IManagerBase> managers)
	{
		foreach (var manager in managers)
		{
			// ロビーで破棄(Reset)されたテーブルは使うシーンが再ロードするまでデータを持たない
			if ((long)GetStatic(manager.GetType(), "Count") == 0)
			{
				continue;
			}
			foreach (DataBasis data in (IEnumerable)GetStatic(manager.GetType(), "AllData"))
			{
				// Errors are caught per record, so one bad record does not stop the remaining
				// records or managers.
				try
				{
					data.AfterSetup();
				}
				catch (Exception e)
				{
					Debug.LogError(string.Concat(manager.DatabaseName, " after-setup fail ", data, " e=", e));
				}
			}
		}
	}
}
