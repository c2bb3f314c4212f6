/*
 * Keeps one manager that survives scene loads, opens message dialogs and tracks what blocks input.
 * CallAppliDialog and CallSystemDialog both build a SystemDialog from a resource prefab (or from
 * an empty object when the prefab is missing) and record it in one of two lists. The dialog
 * reports back through OnCloseDialog when it closes or is destroyed. IsModal is true while either
 * list holds a live dialog or while the AddModal/SubModal counter is above zero. A separate
 * counter drives the network-access mark, and one stored object is the only control meant to be
 * usable during a UI limit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ダイアログ管理
/// アプリのダイアログ(CallAppliDialog)とシステムのダイアログ(CallSystemDialog:通信エラー等)を開き、
/// モーダル状態・通信中表示・チュートリアルの操作制限を管理する
/// </summary>
public class DialogManager : MonoBehaviour
{
	private static readonly string	PREFAB_SYSTEM_DIALOG	= "Dialog/SystemDialog";	// ダイアログのプレハブ

	/// <summary>
	/// Set by Awake or by GetInstance and cleared in OnDestroy, so IsExistInstance turns false once
	/// the manager is gone.
	/// </summary>
	private static DialogManager	instance	= null;

	public GameObject	objectMarkNetworkAccess;		// 通信中表示

	/// <summary>
	/// Dialogs opened by CallAppliDialog; DestroyAppliDialog empties only this list.
	/// </summary>
	private List<SystemDialog>	appliDialogs		= new List<SystemDialog>();
	/// <summary>
	/// Dialogs opened by CallSystemDialog; they are kept apart so that DestroyAppliDialog leaves
	/// them open.
	/// </summary>
	private List<SystemDialog>	systemDialogs		= new List<SystemDialog>();
	/// <summary>
	/// Count of nested modal requests; SubModal never lets it go below zero.
	/// </summary>
	private int					modalCount			= 0;
	private int					networkAccessCount	= 0;
	private GameObject			uiLimitObject		= null;
	private Vector3				forceOffset			= Vector3.zero;

	public static DialogManager Instance { get { return GetInstance(); } }
	public static bool IsExistInstance { get { return (instance != null); } }

	/// <summary>
	/// 取得(無ければ作る)
	/// </summary>
	public static DialogManager GetInstance()
	{
		if (instance == null)
		{
			// A manager already in the scene is used before a new object is created, for example
			// one that has objectMarkNetworkAccess assigned.
			instance = FindObjectOfType(typeof(DialogManager)) as DialogManager;
			if (instance == null)
			{
				// A manager created here has no network mark, so the mark calls do nothing on it.
				GameObject go = new GameObject("DialogManager");
				instance = go.AddComponent<DialogManager>();
			}
		}
		return instance;
	}

	void Awake()
	{
		// A second manager, for example from loading a scene that also holds one, destroys itself
		// so that all state stays in the first one.
		if (instance != null && instance != this)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		// Open dialogs are children of this object, so they and the counters survive scene changes
		// along with it.
		DontDestroyOnLoad(gameObject);
		if (objectMarkNetworkAccess != null)
		{
			objectMarkNetworkAccess.SetActive(false);
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// モーダル中か(ダイアログ表示中など)
	/// </summary>
	public bool IsModal
	{
		get
		{
			// Destroyed dialogs compare equal to null in Unity, so they are dropped here before
			// the lists are counted.
			CleanUp();
			return (modalCount > 0) || (appliDialogs.Count > 0) || (systemDialogs.Count > 0);
		}
	}

	/// <summary>
	/// 通信中か
	/// </summary>
	public bool IsNetworkAccess { get { return (networkAccessCount > 0); } }

	/// <summary>
	/// 操作制限中か
	/// </summary>
	public bool IsUiLimit { get { return (uiLimitObject != null); } }

	/// <summary>
	/// 操作制限中に押せるオブジェクト
	/// </summary>
	public GameObject UiLimitObject { get { return uiLimitObject; } }

	/// <summary>
	/// ダイアログの表示位置
	/// </summary>
	public Vector3 ForceOffset
	{
		get { return forceOffset; }
		set { forceOffset = value; }
	}

	/// <summary>
	/// 開いているダイアログ(古い順、システムのダイアログが後)
	/// </summary>
	public SystemDialog[] GetOpenDialogs()
	{
		CleanUp();
		// Application dialogs come first, then system dialogs, each group in the order it was
		// opened.
		List<SystemDialog> dialogs = new List<SystemDialog>(appliDialogs);
		dialogs.AddRange(systemDialogs);
		return dialogs.ToArray();
	}

	public void AddModal()
	{
		++modalCount;
	}

	public void SubModal()
	{
		if (modalCount > 0)
		{
			--modalCount;
		}
	}

	public void AddNetworkAccess()
	{
		++networkAccessCount;
		SetObjectMarkNetworkAccessActive(true);
	}

	public void SubNetworkAccess()
	{
		// Guarded so extra Sub calls can't push the count below zero; for example Add, Sub, Sub
		// leaves 0 and the mark hidden.
		if (networkAccessCount > 0)
		{
			--networkAccessCount;
		}
		// The mark hides only after every Add has been matched; two Adds and one Sub keep it
		// shown.
		if (networkAccessCount == 0)
		{
			SetObjectMarkNetworkAccessActive(false);
		}
	}

	/// <summary>
	/// 通信中表示の表示・非表示
	/// </summary>
	public void SetObjectMarkNetworkAccessActive(bool active)
	{
		if (objectMarkNetworkAccess != null)
		{
			objectMarkNetworkAccess.SetActive(active);
		}
	}

	/// <summary>
	/// 操作制限の開始(名前のオブジェクトだけ押せるようにする)
	/// </summary>
	/// <returns>押せるオブジェクト</returns>
	public GameObject StartUiLimit(string objectName)
	{
		// When nothing matches, a warning is logged and the limit is still set with null, which
		// leaves IsUiLimit false.
		GameObject target = GameObject.Find(objectName);
		if (target == null)
		{
			Debug.LogWarning("DialogManager#StartUiLimit not found object. " + objectName);
		}
		return StartUiLimit(target);
	}

	/// <summary>
	/// 操作制限の開始(そのオブジェクトだけ押せるようにする)
	/// </summary>
	public GameObject StartUiLimit(GameObject target)
	{
		uiLimitObject = target;
		return target;
	}

	/// <summary>
	/// 操作制限の終了
	/// </summary>
	public void EndUiLimit()
	{
		uiLimitObject = null;
	}

	/// <summary>
	/// アプリのダイアログを開く
	/// </summary>
	public SystemDialog CallAppliDialog(string message, SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType buttonType = SystemDialog.ButtonType.Ok, Dialog.Callback callback = null, float delay = 0f)
	{
		SystemDialog dialog = CreateDialog(message, appearanceType, buttonType, callback, delay);
		appliDialogs.Add(dialog);
		return dialog;
	}

	/// <summary>
	/// システムのダイアログ(通信エラー等)を開く
	/// </summary>
	public SystemDialog CallSystemDialog(string message, SystemDialog.AppearanceType appearanceType = SystemDialog.AppearanceType.Error, SystemDialog.ButtonType buttonType = SystemDialog.ButtonType.Ok, Dialog.Callback callback = null, float delay = 0f)
	{
		SystemDialog dialog = CreateDialog(message, appearanceType, buttonType, callback, delay);
		systemDialogs.Add(dialog);
		return dialog;
	}

	/// <summary>
	/// アプリのダイアログを全て閉じる(コールバックは呼ばない)
	/// </summary>
	public void DestroyAppliDialog()
	{
		// Destroying directly skips Dialog.Close, so no callback runs; the later OnCloseDialog
		// call from SystemDialog.OnDestroy finds nothing left to remove.
		foreach (SystemDialog dialog in appliDialogs)
		{
			if (dialog != null)
			{
				Destroy(dialog.gameObject);
			}
		}
		appliDialogs.Clear();
	}

	/// <summary>
	/// ダイアログが閉じた(SystemDialog から呼ばれる)
	/// </summary>
	public void OnCloseDialog(SystemDialog dialog)
	{
		// The dialog is removed from both lists because it does not record which list holds it.
		appliDialogs.Remove(dialog);
		systemDialogs.Remove(dialog);
	}

	private SystemDialog CreateDialog(string message, SystemDialog.AppearanceType appearanceType, SystemDialog.ButtonType buttonType, Dialog.Callback callback, float delay)
	{
		GameObject go = null;
		GameObject prefab = Resources.Load(PREFAB_SYSTEM_DIALOG) as GameObject;
		if (prefab != null)
		{
			// If the prefab is missing, a bare object is used instead, and SystemDialog.Setup then
			// builds its labels and buttons as children.
			go = Instantiate(prefab) as GameObject;
		}
		if (go == null)
		{
			go = new GameObject("SystemDialog");
		}
		go.name = "SystemDialog";
		// Parented under the manager so the dialog outlives scene loads with it; forceOffset sets
		// its local position.
		go.transform.parent = transform;
		go.transform.localPosition = forceOffset;

		SystemDialog dialog = go.GetComponent<SystemDialog>();
		if (dialog == null)
		{
			dialog = go.AddComponent<SystemDialog>();
		}
		dialog.Setup(message, appearanceType, buttonType, callback);

		// With a delay the dialog stays inactive and appears later, but the caller adds it to a
		// list at once, so IsModal is already true during the wait.
		if (delay > 0f)
		{
			go.SetActive(false);
			StartCoroutine(ShowDelay(dialog, delay));
		}
		else
		{
			LogOpen(dialog);
		}
		return dialog;
	}

	private IEnumerator ShowDelay(SystemDialog dialog, float delay)
	{
		yield return new WaitForSeconds(delay);
		// A dialog that was closed or destroyed during the wait is never shown.
		if (dialog != null && !dialog.IsClosed)
		{
			dialog.gameObject.SetActive(true);
			LogOpen(dialog);
		}
	}

	private static void LogOpen(SystemDialog dialog)
	{
		Debug.Log("[dialog] " + dialog.Appearance + " (" + dialog.Buttons + "): " + dialog.Message);
	}

	private void CleanUp()
	{
		// Unity's overloaded null check also matches dialogs that have been destroyed.
		appliDialogs.RemoveAll(d => d == null);
		systemDialogs.RemoveAll(d => d == null);
	}
}
