/*
 * Keeps a screen mask up while pending purchases are recovered, then switches to a chosen scene.
 * When GameStateManager.EnabledProperPaymentTransaction is false, the Google listener query runs
 * and recovery ends once isRecovery reports false. Otherwise Start waits for the IAP initializer,
 * hooks ShopScene's purchase handlers, waits for products and sets m_isRecovered. Update polls
 * waitRecovery every frame.
 */
using UnityEngine;
using System.Collections;
using Miladex.Bfb.InAppPurchase;

public class PurchaseRecoveryScene : MonoBehaviour
{
	public GameObject prefabScreenMask = null;
	GameObject objectScreenMask = null;

	/// <summary>
	/// The fields are static, so setNextScene can be called before this scene loads. m_isRecovered
	/// is only ever set to true here.
	/// </summary>
	static GameScene m_eNextScene = GameScene.Home;
	static bool m_bChangeScene = false;
	static bool m_isRecovered = false;

	public static void setNextScene( GameScene eScene )
	{
		m_eNextScene = eScene;
	}

	void Awake()
	{
		objectScreenMask = Instantiate( prefabScreenMask ) as GameObject;
		objectScreenMask.transform.parent = this.transform;
		objectScreenMask.transform.position = this.transform.position;

		CameraUtility.setupCamera();
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		m_bChangeScene = false;
		if( GameStateManager.EnabledProperPaymentTransaction == false )
		{
			BFBGoogleIABEventListener.queryInventory();
		}
		else
		{
			yield return ShopScene.IapInitializer;
			
			// These handlers are attached before transaction events are enabled, so recovered
			// transactions reach ShopScene's handlers.
			IapManager.Instance.Purchased += ShopScene.OnPurchased;
			IapManager.Instance.PurchaseFailed += ShopScene.OnPurchaseFailed;
			IapManager.Instance.PurchaseDeferred += ShopScene.OnPurchaseDeferred;
			IapManager.Instance.EnableTransactionEvents();
			IapManager.IapErrorCallback onError = (error) =>
			{
				//  This fuction support retry only.
			};
			
			yield return StartCoroutine( IapManager.Instance.WaitForProducts( onError ) );	// リスナーの登録を待つ

			m_isRecovered = true;
		}
	}

	void OnDestroy()
	{
		// Unsubscribes only on the path where Start subscribed. The flag is read again here rather
		// than stored.
		if( GameStateManager.EnabledProperPaymentTransaction == true )
		{
			IapManager.Instance.DisableTransactionEvents();
	        IapManager.Instance.Purchased -= ShopScene.OnPurchased;
	        IapManager.Instance.PurchaseFailed -= ShopScene.OnPurchaseFailed;
	        IapManager.Instance.PurchaseDeferred -= ShopScene.OnPurchaseDeferred;
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		bool waiting = waitRecovery();
		if( waiting == false )
		{
			if( objectScreenMask != null )
			{
				Destroy( objectScreenMask );
				objectScreenMask = null;
			}
		}
	}

	bool waitRecovery()
	{
		if( (GameStateManager.EnabledProperPaymentTransaction == false && BFBGoogleIABEventListener.isRecovery() == false) ||
			(GameStateManager.EnabledProperPaymentTransaction == true && m_isRecovered == true ) )
		{
			// m_bChangeScene keeps GotoScene from being called every frame. The method returns
			// false only on the frame of the switch, and that is when Update destroys the mask.
			if( m_bChangeScene == false )
			{
				GameStateManager.GotoScene( m_eNextScene, true );
				m_bChangeScene = true;
				return false;
			}
		}
		return true;
	}
}
