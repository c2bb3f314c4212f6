/*
 * Shows an IMGUI debug menu before the game starts and stores each choice in static fields that
 * other code reads through the public static getters. Awake builds the server list from
 * NetworkDefine.SERVER_ENVS minus the pro hosts and sets defaults for the first server. OnGUI
 * redraws every option each frame and writes the selections straight back into those statics.
 * Picking another server resets the request hash and URL-redirect defaults for it. Launch sets
 * _done, which hides the menu and lets Update start loading the next scene once. The IAP helpers
 * enable product and transaction events on demand, and Update tears them down before leaving.
 */
using UnityEngine;

using System;
using System.Linq;
using Network;
using Miladex.Bfb.InAppPurchase;

public class DebugMenuScene : MonoBehaviour
{
	/// <summary>
	/// Instance field reset in Awake, while the selections live in statics and keep their values
	/// across scene loads.
	/// </summary>
	private bool _done = false;
	/// <summary>
	/// Guards Update so the async load and IAP teardown happen only in the first frame after
	/// Launch, not in every later frame.
	/// </summary>
	private bool _isLoading;

	/// <summary>
	/// Each option array holds the labels shown by GUILayoutStringSelector; element 0 is the
	/// initial value of the matching static field below.
	/// </summary>
	private static readonly string[] NEWS_URLS = new string[] {
		DomainDefine.HTTP_news_barcodefootballer_com + "idx/a",
		DomainDefine.HTTP_t_news_am_barcodefootballer_com + "idx/a",
	};
	private static readonly string[] REQUEST_HASHES = new string[] {
		REQUEST_HASH_DEFAULT,
		REQUEST_HASH_DEV,
	};
	private static readonly string[] ENABLE_TOGGLE_LABELS = new string[] {
		LABEL_ENABLED,
		LABEL_DISABLED,
	};
	private static readonly string[] PAYMENT_TRANSACTION_TYPES = new string[] {
		PAYMENT_TRANSACTION_TYPE_DEFAULT,
		PAYMENT_TRANSACTION_TYPE_IMPROPER,
		PAYMENT_TRANSACTION_TYPE_PROPER,
		PAYMENT_TRANSACTION_TYPE_PROPER_DEBUG,
	};
	private static readonly string[] IN_APP_BILLING_ENVS = new string[] {
		IN_APP_BILLING_ENV_PRODUCTION,
		IN_APP_BILLING_ENV_SANDBOX,
	};
	private static readonly string[] OVERRIDING_UUIDS = new string[] {
		OVERRIDING_UUID_DEFAULT,
		OVERRIDING_UUID_DEBUG_USER1,
		OVERRIDING_UUID_DEBUG_USER2,
		OVERRIDING_UUID_DEBUG_USER3,
	};

	/// <summary>
	/// Several groups start with the sentinel "Default"; getters such as keyNetwork and
	/// overridingUuid turn it into null.
	/// </summary>
	private const string REQUEST_HASH_DEFAULT = "Default";
	private const string REQUEST_HASH_DEV = "1234567890";
	private const string LABEL_ENABLED = "Enabled";
	private const string LABEL_DISABLED = "Disabled";
	private const string PAYMENT_TRANSACTION_TYPE_DEFAULT = "Default";
	private const string PAYMENT_TRANSACTION_TYPE_IMPROPER = "IMPROPER";
	private const string PAYMENT_TRANSACTION_TYPE_PROPER = "PROPER";
	private const string PAYMENT_TRANSACTION_TYPE_PROPER_DEBUG = "PROPER_DEBUG";
	private const string PAYMENT_TRANSACTION_TYPE_PROPER_APP_USER_NAME = "PROPER_APP_USER_NAME";
	private const string PAYMENT_TRANSACTION_TYPE_PROPER_APP_USER_NAME_DEBUG = "PROPER_APP_USER_NAME_DEBUG";
	private const string IN_APP_BILLING_ENV_PRODUCTION = "PRODUCTION";
	private const string IN_APP_BILLING_ENV_SANDBOX = "SANDBOX";
	private const string OVERRIDING_UUID_DEFAULT = "Default";
	private const string OVERRIDING_UUID_DEBUG_USER1 = "debug-user1";
	private const string OVERRIDING_UUID_DEBUG_USER2 = "debug-user2";
	private const string OVERRIDING_UUID_DEBUG_USER3 = "debug-user3";

	private static bool _isEnabled = false;
	public static bool isEnabled
	{
		get { return _isEnabled; }
	}

	private static bool _resetNotificationAgreement = false;
	public static bool resetNotificationAgreement
	{
		get { return _resetNotificationAgreement; }
	}

	private static string _nextScene = "Initial";

	private static ServerEnv _serverEnv;
	public static ServerEnv serverEnv
	{
		// Builds a new ServerEnv from the selected one instead of returning the stored instance.
		get { return new ServerEnv(_serverEnv); }
	}
	/// <summary>
	/// Holds the selector's current value, whereas urlServer reads the URL from _serverEnv; OnGUI
	/// keeps the two in step when the selection changes.
	/// </summary>
	private static string _urlServer;
	public static string urlServer
	{
		get { return string.Copy(_serverEnv.urlServer); }
	}
	public static string urlNews
	{
		get { return string.Copy(_urlNews); }
	}
	public static string keyNetwork
	{
		// Null means the "Default" hash is selected; any other label is returned as a string copy.
		get { return _keyNetwork != REQUEST_HASH_DEFAULT       ? string.Copy(_keyNetwork) : null; }
	}

	/// <summary>
	/// Upper bound passed to the digit selector, so the client version stays within 0..2000000.
	/// </summary>
	private const int CLIENT_VERSION_MAX = 2000000;
	private static int _clientVersion = 20034;
	public static int clientVersion
	{
		get { return _clientVersion; }
	}

	private static string _urlNews = NEWS_URLS[0];
	private static string _keyNetwork = REQUEST_HASHES[0];
	private static string _urlRedirect = ENABLE_TOGGLE_LABELS[0];
	/// <summary>
	/// Both toggles start at "Enabled"; Awake then replaces _urlRedirect with the default for the
	/// chosen server.
	/// </summary>
	private static string _clearMasterData = ENABLE_TOGGLE_LABELS[0];
	private static string _overridingUuid = OVERRIDING_UUIDS[0];

	public static bool requiresClearMasterData
	{
		get { return _clearMasterData == LABEL_ENABLED; }
	}

	private static string _paymentTransactionType = PAYMENT_TRANSACTION_TYPES[0];
	public static PaymentTransactionType paymentTransactionType
	{
		get {
			// Maps the selected label to the enum; "Default" and any label without a case fall
			// through to Invalid.
			switch (_paymentTransactionType) {
			case PAYMENT_TRANSACTION_TYPE_IMPROPER:
				return PaymentTransactionType.Improper;
			case PAYMENT_TRANSACTION_TYPE_PROPER:
				return PaymentTransactionType.Proper;
			case PAYMENT_TRANSACTION_TYPE_PROPER_DEBUG:
				return PaymentTransactionType.ProperDebug;
			case PAYMENT_TRANSACTION_TYPE_PROPER_APP_USER_NAME:
				return PaymentTransactionType.ProperAppUserName;
			case PAYMENT_TRANSACTION_TYPE_PROPER_APP_USER_NAME_DEBUG:
				return PaymentTransactionType.ProperAppUserNameDebug;
			case PAYMENT_TRANSACTION_TYPE_DEFAULT:
			default:
				return PaymentTransactionType.Invalid;
			}
		}

	}

	private static string _inAppBillingEnv = IN_APP_BILLING_ENVS[0];
	public static bool enabledSandboxIapEnv
	{
		// True only when "SANDBOX" is selected; the initial "PRODUCTION" gives false.
		get { return _inAppBillingEnv == IN_APP_BILLING_ENV_SANDBOX; }
	}

	public static string overridingUuid
	{
		// Null for "Default", otherwise one of the fixed debug user ids.
		get { return _overridingUuid != OVERRIDING_UUID_DEFAULT ? _overridingUuid : null; }
	}

	private static bool IsReleaseEnv(ServerEnv env)
	{
		return env.serverType == SERVER_TYPE.PRODUCTION;
	}

	private static string SelectDefaultRequestHash(ServerEnv env)
	{
		// Servers that need the production key get "Default", which makes keyNetwork null; all
		// others get the fixed development hash.
		string requestHash = env.RequiresKeyNetworkForProduction  ? REQUEST_HASH_DEFAULT : REQUEST_HASH_DEV;
		return requestHash;
	}

	private static string SelectDefaultURLRedirectionActivity(ServerEnv env)
	{
		string name = env.requiresUrlRedirect ? LABEL_ENABLED : LABEL_DISABLED;
		return name;
	}

	private static bool IsReleaseServerUrl(string url)
	{
		// Searches the filtered SERVER_ENVS, so Awake must have run first; URLs dropped by
		// IsProServerUrl never match.
		return SERVER_ENVS.Any(s => s.serverType == SERVER_TYPE.PRODUCTION && s.urlServer == url);
	}

	private static bool IsProServerUrl(string url)
	{
		// Plain suffix match that includes the trailing slash, so a URL without that slash is not
		// excluded.
		return url.EndsWith("//pro-ios.am.game.example/") ||
			url.EndsWith("//pro-android.am.game.example/") ||
			url.EndsWith("//pro-mirror-ios.am.game.example/") ||
			url.EndsWith("//pro-mirror-android.am.game.example/");
	}

	private static ServerEnv[] SERVER_ENVS;
	private static string[] SERVER_URLS;

	public void Awake()
	{
		Debug.SetUp();

		// SERVER_URLS is projected from SERVER_ENVS in the same order, so entry i in both refers
		// to the same server.
		SERVER_ENVS = NetworkDefine.SERVER_ENVS.Where(s => !IsProServerUrl(s.urlServer)).ToArray();
		SERVER_URLS = SERVER_ENVS.Select(s => s.urlServer).ToArray();

		// The first remaining server is the default; if the filter left none, this index throws.
		_serverEnv = new ServerEnv(SERVER_ENVS[0]);
		_urlServer = _serverEnv.urlServer;

		_isEnabled = true;
		_done = false;

		// Defaults are derived from the initial server in the same way OnGUI derives them when the
		// server changes.
		_keyNetwork = SelectDefaultRequestHash(_serverEnv);
		_urlRedirect = SelectDefaultURLRedirectionActivity(_serverEnv);
	}

	public void Update()
	{
		if (_done && !_isLoading) {
			_isLoading = true;
			Camera.main.backgroundColor = Color.black;

			// Product events are enabled only through EnableIap, so this detaches this menu's
			// handlers before the scene is replaced.
			if (IapManager.Instance.EnabledProductEvents) {
				DisableIap();
			}

			Application.LoadLevelAsync(_nextScene);
		}
	}

	public void GUILayoutTitle(string text, bool alignCenter = false)
	{
		var style = new GUIStyle();
		style.normal.textColor = Color.white;
		style.fontSize = 12;
		style.fontStyle = FontStyle.Bold;

		GUILayout.BeginVertical();
		{
			GUILayout.BeginHorizontal();
			{
				// Left-aligned by default; the extra leading flexible space centres the label when
				// alignCenter is set.
				if (alignCenter)
					GUILayout.FlexibleSpace();
				GUILayout.Label(text, style);
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();
	}

	public bool GUILayoutActionButton(string text)
	{
		// Copies the skin's button style so the bigger font and padding affect only this button.
		var style = new GUIStyle(GUI.skin.button);
		style.fontSize = 12;
		style.fontStyle = FontStyle.Bold;
		style.padding = new RectOffset(10, 10, 10, 10);

		bool pushedButton = false;

		GUILayout.BeginVertical();
		{
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();
				pushedButton = GUILayout.Button(text, style);
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();

		return pushedButton;
	}

	public bool GUILayoutLeftAlignedActionButton(string text)
	{
		bool pushedButton = false;

		GUILayout.BeginVertical();
		{
			GUILayout.BeginHorizontal();
			{
				pushedButton = GUILayout.Button(text);
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();

		return pushedButton;
	}

	public int GUILayoutIntSelector(int val, int min, int max)
	{
		float space = 16.0f;

		GUILayout.BeginVertical();
		{
			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();
				bool pushedUpButton = GUILayout.Button("↑");
				GUILayout.Space(space);
				GUILayout.Label("" + val);
				GUILayout.Space(space);
				bool pushedDownButton = GUILayout.Button("↓");
				GUILayout.FlexibleSpace();

				// Example: val 5 with range 0..5 and up pressed gives 6, which the clamp below
				// brings back to 5.
				if (pushedUpButton)	  { val += 1; }
				if (pushedDownButton) { val -= 1; }
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();

		val = Mathf.Clamp(val, min, max);
		return val;
	}

	public int GUILayoutIntDigitsSelector(int val, int min, int max, int numDigits)
	{
		// only supporting less than 8
		numDigits = Mathf.Clamp(numDigits, 1, 7);

		GUILayout.BeginVertical();
		{
			GUILayout.BeginHorizontal();
			{
				GUILayout.Label("" + val);
				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical();
		{
			GUILayout.BeginHorizontal();
			{
				for (int i = 0; i < numDigits; ++i)
				{
					bool pushedUpButton = GUILayout.Button("↑");
					if (pushedUpButton)
					{
						// The leftmost column is the highest digit: with numDigits 5, column 0
						// adds 10^4, so 20034 becomes 30034, and column 4 adds 1.
						int digit = numDigits - i - 1;
						val += (int) Mathf.Pow(10, digit);
					}
					GUILayout.Space(8);
				}
			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();

		GUILayout.BeginVertical();
		{
			GUILayout.BeginHorizontal();
			{
				for (int i = 0; i < numDigits; ++i)
				{
					bool pushedDownButton = GUILayout.Button("↓");
					if (pushedDownButton)
					{
						int digit = numDigits - i - 1;
						// Same column mapping as the up row; at 34, pressing column 0 gives -9966,
						// which the final clamp raises to 0 when min is 0.
						val -= (int) Mathf.Pow(10, digit);
					}
					GUILayout.Space(8);
				}

			}
			GUILayout.FlexibleSpace();
			GUILayout.EndHorizontal();
		}
		GUILayout.EndVertical();

		val = Mathf.Clamp(val, min, max);
		return val;
	}

	public string GUILayoutStringSelector(string[] list, string focusedString)
	{
		foreach (var s in list)
		{
			if (s != null)
			{
				// Acts like a radio group: the toggle for the current value is drawn on, clicking
				// another one returns true and makes it current, and clicking the current one
				// returns false and leaves it selected. Null entries are skipped, and a value not
				// in the list shows no toggle on.
				bool focused = (s == focusedString);
				bool isSelectedButton = GUILayout.Toggle(focused, s);
				if (isSelectedButton) {
					focusedString = s;
				}
				GUILayout.FlexibleSpace();
			}
		}
		return focusedString;
	}

	public void OnGUI()
	{
		if (_done) {
			return;
		}

		float GUI_VIEW_WIDTH = 96 + (22 * SERVER_ENVS.Length);
		float GUI_WIDTH  = 540;

		var GUI_MIN_SCALE = Screen.height > 440 ? Screen.height/440.0f : 440.0f/(float)Screen.height;
		var _scale = Screen.height / GUI_VIEW_WIDTH;
		var _rate = Screen.width  / GUI_WIDTH;
		// Example: 4 servers on a 1080x880 screen give view 184, GUI_MIN_SCALE 880/440 = 2, height
		// ratio about 4.78 and width ratio 1080/540 = 2, so the scale is 2.
		var scale = Vector2.one * Mathf.Min(GUI_MIN_SCALE, Mathf.Min(_rate, _scale));
		var pivot = Vector2.zero;
		GUIUtility.ScaleAroundPivot(scale, pivot);

		bool isSelectedButton = false;

		// Captured before the server selector runs so each later section can tell whether the
		// server changed in this frame.
		string prevUrlServer = _urlServer;

		GUILayout.BeginVertical();
		{
			GUILayout.FlexibleSpace();

			GUILayoutTitle("Debug Menu", true);
			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			{
				GUILayout.FlexibleSpace();

				GUILayout.BeginVertical();
				{
					GUILayoutTitle("Server URL");
					GUILayout.FlexibleSpace();

					_urlServer = GUILayoutStringSelector(SERVER_URLS, _urlServer);
					if (_urlServer != prevUrlServer) {
						// SERVER_URLS is built from SERVER_ENVS, so First finds a matching entry
						// for any URL picked here.
						_serverEnv = new ServerEnv(SERVER_ENVS.First(s => s.urlServer == _urlServer));
					}
					GUILayout.FlexibleSpace();
				}
				GUILayout.EndVertical();

				GUILayout.BeginVertical();
				{
					GUILayoutTitle("Request Hash");
					GUILayout.FlexibleSpace();

					// Must come after the _serverEnv rebuild above, since the default is read from
					// the newly chosen server.
					if (_urlServer != prevUrlServer) {
						_keyNetwork = SelectDefaultRequestHash(_serverEnv);
					}

					_keyNetwork = GUILayoutStringSelector(REQUEST_HASHES, _keyNetwork);
					GUILayout.FlexibleSpace();

					GUILayoutTitle("URL Redirect");
					GUILayout.FlexibleSpace();

					if (_urlServer != prevUrlServer) {
						_urlRedirect = SelectDefaultURLRedirectionActivity(_serverEnv);
					}

					var prevUrlRedirect = _urlRedirect;
					_urlRedirect = GUILayoutStringSelector(ENABLE_TOGGLE_LABELS, _urlRedirect);
					var enabled = true;
					if (_urlRedirect != prevUrlRedirect && enabled) {
						var enableRedirect = (_urlRedirect == LABEL_ENABLED);
						// Changing only the redirect keeps the URL and server type and builds a
						// new ServerEnv with the new flag.
						_serverEnv = new ServerEnv(_urlServer, enableRedirect, _serverEnv.serverType);
					}
					GUILayout.FlexibleSpace();

					GUILayoutTitle("UUID");
					GUILayout.FlexibleSpace();

					_overridingUuid = GUILayoutStringSelector(OVERRIDING_UUIDS, _overridingUuid);
					GUILayout.FlexibleSpace();

					GUILayoutTitle("Clear Master Data");
					GUILayout.FlexibleSpace();

					_clearMasterData = GUILayoutStringSelector(ENABLE_TOGGLE_LABELS, _clearMasterData);
					GUILayout.FlexibleSpace();

					GUILayoutTitle("Client Version");
					GUILayout.FlexibleSpace();

					_clientVersion = GUILayoutIntDigitsSelector(_clientVersion, 0, CLIENT_VERSION_MAX, 5);
					GUILayout.FlexibleSpace();
				}
				GUILayout.EndVertical();

				GUILayout.BeginVertical();
				{
					GUILayoutTitle("Payment Transaction Type");
					GUILayout.FlexibleSpace();

					_paymentTransactionType = GUILayoutStringSelector(PAYMENT_TRANSACTION_TYPES, _paymentTransactionType);
					GUILayout.FlexibleSpace();

					GUILayoutTitle("In-App Billing Env");
					GUILayout.FlexibleSpace();

					_inAppBillingEnv = GUILayoutStringSelector(IN_APP_BILLING_ENVS, _inAppBillingEnv);
					GUILayout.FlexibleSpace();
				}
				GUILayout.EndVertical();

				GUILayout.FlexibleSpace();
			}
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();

			GUILayout.BeginHorizontal();
			{
				isSelectedButton = GUILayoutActionButton("Launch");
				if (isSelectedButton)
				{
					_nextScene = "Initial";
					_done = true;
				}

				isSelectedButton = GUILayoutActionButton("Reset Notification Agreement");
				if (isSelectedButton) {
					// Only raises the flag read through resetNotificationAgreement; nothing in
					// this class clears it.
					_resetNotificationAgreement = true;
				}

				isSelectedButton = GUILayoutActionButton("Remove All Cookies");
				if (isSelectedButton)
				{
					RemoveAllCookies();
				}
			}
			GUILayout.EndHorizontal();

			GUILayout.FlexibleSpace();
		}
		GUILayout.EndVertical();
	}

	/// <summary>
	/// Goes through the Android WebView cookie classes via JNI: creates the sync manager from the
	/// application context, removes all cookies from the cookie manager, then syncs.
	/// </summary>
	private static void RemoveAllCookies()
	{
		var csmClass  = new AndroidJavaClass("android.webkit.CookieSyncManager");
		var cmClass   = new AndroidJavaClass("android.webkit.CookieManager");
		var cm        = NativeUtility.GetUnityActivity();
		var csm       = cm.Call<AndroidJavaObject>("getApplicationContext");
		var csmObj    = csmClass.CallStatic<AndroidJavaObject>("createInstance", csm);
		var cmInst    = cmClass.CallStatic<AndroidJavaObject>("getInstance");
		cmInst.Call("removeAllCookie");
		csmObj.Call("sync");
	}

	/// <summary>
	/// Subscribes the handlers between enabling product events and enabling transaction events. A
	/// second call would attach each handler twice, so BuyIapProduct calls this only while
	/// EnabledProductEvents is false.
	/// </summary>
	public void EnableIap()
	{
		IapManager.Instance.EnableProductEvents();
		IapManager.Instance.Purchased += OnPurchased;
		IapManager.Instance.PurchaseFailed += OnPurchaseFailed;
		IapManager.Instance.PurchaseDeferred += OnPurchaseDeferred;

		IapManager.Instance.EnableTransactionEvents();

		var prefix = IapManager.Instance.ProductPrefix;
		// Seven fixed point products, each name prefixed with ProductPrefix.
		string[] productIds = {
			prefix + "point_350_1",
			prefix + "point_600_1",
			prefix + "point_1000_1",
			prefix + "point_1500_1",
			prefix + "point_3000_1",
			prefix + "point_4800_1",
			prefix + "point_8500_1",
		};

		IapManager.Instance.PrepareProducts(productIds);
	}

	/// <summary>
	/// Undoes EnableIap in reverse order: transaction events off, then handlers removed, then
	/// product events off.
	/// </summary>
	public void DisableIap()
	{
		IapManager.Instance.DisableTransactionEvents();
		IapManager.Instance.Purchased -= OnPurchased;
		IapManager.Instance.PurchaseFailed -= OnPurchaseFailed;
		IapManager.Instance.PurchaseDeferred -= OnPurchaseDeferred;

		IapManager.Instance.DisableProductEvents();
	}

	public void OnPurchased(System.Object sender, IapManager.PurchasedEventArgs e)
	{
	}

	public void OnPurchaseFailed(System.Object sender, IapManager.PurchaseFailedEventArgs e)
	{
	}

	public void OnPurchaseDeferred(System.Object sender, IapManager.PurchaseDeferredEventArgs e)
	{
	}

	public void BuyIapProduct(string productId)
	{
		// The given id gets ProductPrefix to form appUserName; one unit is bought, with no system
		// user name, extra data or error callback.
		var appUserName = IapManager.Instance.ProductPrefix + productId;
		var purchaseTimes = 1;
		string systemUserName = null;
		byte[] extra = null;
		IapManager.IapErrorCallback errorCallback = null;
		if (!IapManager.Instance.EnabledProductEvents) {
			EnableIap();
		}

		// The coroutine runs on this component, so Unity stops it if the menu's GameObject is
		// destroyed.
		StartCoroutine(IapManager.Instance.WaitForProductsAndRequestPayment(
			appUserName:     appUserName,
			purchaseTimes:   purchaseTimes,
			systemUserName:  systemUserName,
			extra:           extra,
			errorCallback:   errorCallback
		));
	}
}
