/*
 * Options window that turns step tracking on or off through the shared store and BFBHealthStore.
 * The OK button turns tracking off when it is active, turns it on when the health store is
 * available and already authorized, or shows a notice and then requests authorization; a granted
 * authorization arrives as an event and turns tracking on. Event handlers are attached only while
 * the component is enabled. A help button opens a web page in the news view, picked by server
 * mode.
 */
using UnityEngine;
using DataBase;
using Miladex.Bfb;

public class OP_FitnessView : MonoBehaviour
{
	public delegate void Callback(int _result);
	
	private Callback			callback;

	public NewsView				newsView;

	public GameObject			prefabScreenMask;
	private GameObject			objectScreenMask;

	public LabelButton button;
	public LabelButton debugButton;
	public Label debugLabel;
	
	private bool				isPushButton = false;

	public void Awake()
	{
		// The debug button and label are always hidden at startup.
		bool isShow = false;
		debugButton.gameObject.SetActive(isShow);
		debugLabel.gameObject.SetActive(isShow);
	}

	public void Start()
	{
		// The button label reflects the stored activation state when the component starts.
		button.textId = SharedStore.IsActivated ? "C_OPTION_BUTTON_LABEL_FITNESS_ENABLED" : "C_OPTION_BUTTON_LABEL_FITNESS_DISABLED";
		button.UpdateView();
	}

	public void OnEnable() {
		BFBHealthStore.Instance.Events.DidRequestAuthorization += OnAuthorization;
		BFBHealthStore.Instance.Events.DidCompleteQuery += OnQueryCompletion;
		// Handlers are attached before events are enabled; OnDisable stops events first and then
		// detaches, the reverse order.
		BFBHealthStore.Instance.EnableEvents();
	}

	public void OnDisable() {
		BFBHealthStore.Instance.DisableEvents();
		BFBHealthStore.Instance.Events.DidRequestAuthorization -= OnAuthorization;
		BFBHealthStore.Instance.Events.DidCompleteQuery -= OnQueryCompletion;
	}

	private void OnAuthorization(object sender, BFBHealthStore.DidRequestAuthorizationEventArgs e)
	{
		// Only a granted authorization turns tracking on; a refusal leaves the stored state and
		// label unchanged.
		if (e.IsAuthorized) {
			EnableFitness();
		}
	}

	private void OnQueryCompletion(object sender, BFBHealthStore.DidCompleteQueryEventArgs e)
	{
	}

	public void OpendWindow(Callback _callback)
	{
		objectScreenMask = GameObject.Instantiate(prefabScreenMask) as GameObject;
		objectScreenMask.transform.parent = transform;
		objectScreenMask.transform.position = transform.position;	// 位置をあわせる

		gameObject.SetActive(true);

		callback = _callback;
		isPushButton = false;
	}
	
	public void CloseWindow()
	{
		Destroy(objectScreenMask);
		gameObject.SetActive(false);
		
		if (callback != null) {
			callback(0);
		}
	}
	
	#region ボタン

	public void OnButtonClickOK()
	{
		if (isPushButton) {
			return;
		}
		// isPushButton blocks re-entry; every branch clears it again, the authorization branch
		// only after the notice dialog is closed.
		isPushButton = true;

		bool isAvailable = Miladex.Bfb.BFBHealthStore.Instance.IsAvailable;
		bool isAuthorized = Miladex.Bfb.BFBHealthStore.Instance.IsAuthorizedForWalkingAndRunning;

		// An active setting is turned off first, whatever the store's availability; when inactive
		// and the store is unavailable, nothing changes.
		if (SharedStore.IsActivated) {
			DisableFitness();
			isPushButton = false;
		} else if (isAvailable) {
			if (isAuthorized) {
				EnableFitness();
				isPushButton = false;
			} else {
				// HealthKit連動の許可を求める前にポップアップを表示する
				DialogManager.Instance.CallAppliDialog(TextDataManager.Change("C_DIALOG_MESSAGE_FITNESS_PRE_HEALTHKIT_AUTH"),
				                                       SystemDialog.AppearanceType.Infomation,
				                                       SystemDialog.ButtonType.Ok,
				                                       new Dialog.Callback((Dialog _dialog, int _result)=>{
					Miladex.Bfb.BFBHealthStore.Instance.RequestAuthorizationForWalkingAndRunning();
					isPushButton = false;
				}));
			}
		} else {
			isPushButton = false;
		}
	}

	private void EnableFitness() {
		// Ui
		button.textId = "C_OPTION_BUTTON_LABEL_FITNESS_ENABLED";
		button.UpdateView();

		// Copies the current club name into the shared store before marking tracking active.
		UserData userData = GameStateManager.UserData.Value;
		var clubName = userData.club_name;
		Miladex.Bfb.SharedStore.ClubName = clubName;
		Miladex.Bfb.SharedStore.IsActivated = true;
	}

	private void DisableFitness() {
		button.textId = "C_OPTION_BUTTON_LABEL_FITNESS_DISABLED";
		button.UpdateView();

		Miladex.Bfb.SharedStore.IsActivated = false;
	}

	private static string HELP_FITNESS_URL = DomainDefine.HTTP_s3_ap_northeast_1_amazonaws_com
			+ "bfb-integrated-news/news/fitness/fitness_index.html";
	private static string HELP_FITNESS_URL_PRE = DomainDefine.HTTP_s3_ap_northeast_1_amazonaws_com
			+ "bfb-integrated-news/news/fitness/fitness_index_pre.html";
	private static string HELP_FITNESS_URL_STA = DomainDefine.HTTP_s3_ap_northeast_1_amazonaws_com
			+ "bfb-integrated-news/news/fitness/fitness_index_test.html";
	private static string HELP_FITNESS_URL_DEV = DomainDefine.HTTP_s3_ap_northeast_1_amazonaws_com
			+ "bfb-integrated-news/news/fitness/fitness_index_test.html";

	public void OnButtonClickCancel()
	{
		if (isPushButton) {
			return;
		}
		isPushButton = true;

		CloseWindow();
	}

	// =========歩数計のHelpURLをここで取得する=========
	public void OnButtonClickFitnessHelp()
	{
		if (isPushButton) {
			return;
		}
		// インフォメーションWebView表示時は何もしない
		if (newsView.IsOpen()) {
			return;
		}
		isPushButton = true;

		// ＵＲＬを読み取る
		string url = HELP_FITNESS_URL;
		// A pending state takes precedence over the test server flag; on a test server,
		// IS_STAGE_SERVER picks between the stage and dev pages.
		if (GameStateManager.IsPending) {
			url = HELP_FITNESS_URL_PRE;
		} else if (Network.NetworkDefine.IS_TEST_SERVER) {
			url = Network.NetworkDefine.IS_STAGE_SERVER ?HELP_FITNESS_URL_STA : HELP_FITNESS_URL_DEV;
		}
		newsView.Open(url);
		isPushButton = false;
	}
	
	#endregion

}
