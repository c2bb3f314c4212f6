/*
 * Keeps one UserPolicyManager, found in the scene or created on demand. It lazily builds the terms
 * window from a Resources prefab as its child and forwards Show and Close to that window. It also
 * sends the two agreement save requests to the server, and has a start hook that returns at once
 * on platforms other than Android.
 */
using System;
using UnityEngine;

/// <summary>
/// 利用規約の表示と同意フラグの保存
/// </summary>
public class UserPolicyManager : MonoBehaviour {

	private static readonly string PREFAB_WINDOW = "Login/UserPolicyWindow";	// 利用規約ウインドウのプレハブ

	private static UserPolicyManager instance = null;
	private Login_UserPolicyWindow window = null;

	/// <summary>
	/// 取得(無ければ作る)
	/// </summary>
	public static UserPolicyManager GetInstance()
	{
		// The scene is searched before a new GameObject is made, so an existing manager is reused.
		if( instance == null ){
			instance = FindObjectOfType( typeof( UserPolicyManager ) ) as UserPolicyManager;
			if( instance == null ){
				GameObject go = new GameObject( "UserPolicyManager" );
				instance = go.AddComponent<UserPolicyManager>();
			}
		}
		return instance;
	}

	private void Awake()
	{
		// A second copy's Awake leaves the existing instance in place; OnDestroy clears the
		// instance only when the destroyed object is that instance.
		if( instance == null ){
			instance = this;
		}
	}

	private void OnDestroy()
	{
		if( instance == this ){
			instance = null;
		}
	}

	/// <summary>
	/// 利用規約ウインドウ
	/// </summary>
	public Login_UserPolicyWindow Window { get { return window; } }

	/// <summary>
	/// 利用規約ウインドウを表示する
	/// </summary>
	/// <param name="_callback">ボタンが押されたときのコールバック</param>
	/// <param name="_message">注意文</param>
	public void Show( Login_UserPolicyWindow.Callback _callback, string _message )
	{
		// The window is created once and reused by later Show calls; as a child of this manager it
		// is destroyed along with it.
		if( window == null ){
			GameObject go = Instantiate( Resources.Load( PREFAB_WINDOW ) ) as GameObject;
			go.name = "Login_UserPolicyWindow";
			go.transform.parent = transform;
			window = go.GetComponent<Login_UserPolicyWindow>();
		}
		window.OpenWindow( _callback, _message );
	}

	/// <summary>
	/// 利用規約ウインドウを閉じる
	/// </summary>
	public void Close()
	{
		if( window != null ){
			window.CloseWindow();
		}
	}

	/// <summary>
	/// 規約同意フラグをサーバーに保存する
	/// </summary>
	/// <param name="_callback">保存結果のコールバック</param>
	/// <param name="_needRetry">通信失敗時に再送するか</param>
	public void SaveFlag( Network.Message.Callback _callback, bool _needRetry = false )
	{
		new Network.MessageSaveUseAgreement( _callback, _needRetry ).Send();
	}

	/// <summary>
	/// 規約同意(年齢確認)の記録をサーバーに保存する
	/// </summary>
	/// <param name="_callback">保存結果のコールバック</param>
	/// <param name="_needRetry">通信失敗時に再送するか</param>
	public void SaveLog( Network.Message.Callback _callback, bool _needRetry = false )
	{
		new Network.MessageSaveUseAgreement2( _callback, _needRetry ).Send();
	}

	/// <summary>
	/// 規約同意後にAndroidの計測(FOX)を開始する
	/// Android以外では何もしない
	/// </summary>
	public void StartFoxPluginForAndroid()
	{
		if( Application.platform != RuntimePlatform.Android ){
			return;
		}
		// FOX SDK の開始はプラグイン側(計測のみ・送信なし)
		Debug.Log( "UserPolicyManager#StartFoxPluginForAndroid" );
	}
}
