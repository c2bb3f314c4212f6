/*
 * Keeps one persistent sound manager that plays music, sound effects and jingles through three
 * audio sources. Static calls go through GetInstance, which loads and instantiates the manager
 * prefab on first use. The prefab's Awake stores the instance in player and keeps it across scene
 * loads. Clips are looked up by index or by name, and a name that matches no clip gives -1, which
 * every play method ignores. While a jingle plays, new sound effects are not started, and Update
 * clears the jingle id when the jingle ends.
 */
using System.Collections;

using UnityEngine;

//-------------------------------------------------------------------
// サウンドクラス
//  BGM、SE、ジングルを管理する
//-------------------------------------------------------------------

public class Sound : MonoBehaviour
{
	public bool m_isAutoAudioListner;// AudioListenerの設定を自動で行うか?
	public AudioListener m_AutoAudioListner;//自動でAudioListenerを行う際のAudioListenerを登録する。
	public AudioClip[] bgmList;//Music
	public AudioSource bgmAudio;//Musicで使うAudioSource
	public AudioClip[] seList;//SE
	public string[] bgmnameList;// Musicの名前リスト
	public string[] senameList;// SEの名前リスト
	public AudioSource seAudio;//SEで使うAudioSource
	public AudioSource jingleAudio;//Jingleで使うAudioSource
	public static Sound player = null;
	public static bool IsSoundLoad;//サウンドがDLロードされたか
	public int curBgmId = -1;// 次にPlayMusicで再生するのに担当するID、同時に今どれが流れているかわかる。
	public int curSeId = -1;// 次にPlaySEで再生するのに担当するID、同時に今どれが流れているかわかる。
	public int curJingleId = -1;//次にPlayJingleで再生するのに担当するID、同時に今どれが流れているかわかる


	static bool s_bEnableBgm = true;// BGM On/off
	public static bool EnableBgm {
		get { return s_bEnableBgm; }
		set {
			// Turning music off also stops the current track; turning it back on starts nothing
			// until the next play call.
			s_bEnableBgm = value;
			if (!s_bEnableBgm) {
				StopBgm();
			}
		}
	}

	static bool s_bEnableSe = true;// SEのOn/off
	public static bool EnableSe {
		get { return s_bEnableSe; }
		set {
			s_bEnableSe = value;
			if (!s_bEnableSe) {
				StopSe();
			}
		}
	}
	
	public static bool AudioListner {
		get { 
			GetInstance();
			return player.m_isAutoAudioListner; }
		// Setting the flag also enables or disables the registered listener to match.
		set {
			GetInstance();
			player.m_isAutoAudioListner = value;
			player.m_AutoAudioListner.enabled = value;
		}
	}

	static readonly string MANAGER_PREFAB = "Sound/SoundManager";//管理プレハブ
	//--------------------------------------
	// 取得
	public static Sound GetInstance()
	{
		// The new instance's Awake sets player during Instantiate, so player is non-null by the
		// time Init is called.
		if (player == null){//なかったら作る
			Object prefab = Resources.Load(MANAGER_PREFAB);
			Instantiate(prefab);
			player.Init();
		}
		return player;
	}

	// GL 初期化
	void Awake (){
		player = this;
		DontDestroyOnLoad(this);
	}
	void Start(){
		// An id set in the inspector plays as soon as the manager starts.
		if ( curBgmId >= 0 ) {
			PlayBgm(curBgmId);
		}
		
		if ( curSeId >= 0 ) {
			PlaySe(curSeId);
		}
	}
	void Update (){
		// Resetting the id to -1 when the jingle ends is what lets PlaySeCore start effects again.
		if(curJingleId >= 0){
			if(!IsPlayJingle()){
				curJingleId = -1;
			}
		}
	}
	
		public IEnumerator SetupSound (AssetBundle _bundle)
		{
			// Builds both clip arrays in the order of the name lists and yields after each load,
			// so loading is spread over frames. IsSoundLoad is set only after every clip is
			// loaded, and a null bundle changes nothing.
			if (_bundle != null) {
				bgmList = new AudioClip[bgmnameList.Length];
				for (int i = 0; i < bgmList.Length; i++) {
					bgmList[i] = AssetBundleDownloader.Load(_bundle,bgmnameList[i],typeof(AudioClip)) as AudioClip;
					yield return (false);
				}
				seList = new AudioClip[senameList.Length];
				for (int i = 0; i < seList.Length; i++) {
					seList[i] = AssetBundleDownloader.Load(_bundle,senameList[i],typeof(AudioClip)) as AudioClip;
					yield return (false);
				}
				IsSoundLoad = true;

			} 
	}
	//--------------------------------------
	// 初期化
	void Init()
	{

	}
	
	// BGM 開始
	public static void PlayBgm(int nId)
	{
		GetInstance();
		player.PlayBgmCore(nId, true);
	}

	// BGM 1回だけ
	public static void PlayBgmOnce(int nId)
	{
		GetInstance();
		player.PlayBgmCore(nId, false);
	}

	// BGM 開始(ネームbgmnameList)
	public static void PlayBgm(string strName)
	{
		GetInstance();
		player.PlayBgmCore(strName, true);
	}

	// BGM 1回だけ(ネームbgmnameList)
	public static void PlayBgmOnce(string strName)
	{
		GetInstance();
		player.PlayBgmCore(strName, false);
	}

	// BGM 停止
	public static void StopBgm()
	{
		GetInstance();
		player.StopBgmCore();
	}

	// BGM 再生中か調べる
	public static bool IsPlayBgm()
	{
		GetInstance();
		return player.IsPlayBgmCore();
	}

	//--------------------------------------
	// SE 再生
	public static void PlaySe(int nId)
	{
		GetInstance();
		player.PlaySeCore(nId);
	}

	// SE 再生(ネームsenameList)
	public static void PlaySe(string strName)
	{
		GetInstance();
		player.PlaySeCore(strName);
	}

	// SE 停止
	public static void StopSe()
	{
		GetInstance();
		player.StopSeCore();
	}

	// SE 再生中か調べる
	public static bool IsPlaySe()
	{
		GetInstance();
		return player.IsPlaySeCore();
	}

	//--------------------------------------
	// ジングル 再生
	public static void PlayJingle(int nId)
	{
		GetInstance();
		player.PlayJingleCore(nId);
	}

	// ジングル 再生(ネームsenameList)
	public static void PlayJingle(string strName)
	{
		GetInstance();
		player.PlayJingleCore(strName);
	}

	// ジングル 停止
	public static void StopJingle()
	{
		GetInstance();
		player.StopJingleCore();
	}

	// ジングル 再生中か調べる
	public static bool IsPlayJingle()
	{
		GetInstance();
		return player.IsPlayJingleCore();
	}

	//--------------------------------------

	// BGM 再生
	void PlayBgmCore(int nId, bool bLoop)
	{
		// When music is disabled, the call returns before curBgmId is updated.
		if (!s_bEnableBgm) return;

		if (nId >= 0) {
			curBgmId = nId;// セットしとく
			// Assigning the clip replaces any track that is already playing.
			bgmAudio.clip = bgmList[nId];
			bgmAudio.loop = bLoop;
			bgmAudio.Play();
		}
	}

	// BGM 再生(ネーム)
	void PlayBgmCore(string strName, bool bLoop)
	{
		int nId = SearchId(strName, bgmList);
		PlayBgmCore(nId, bLoop);
	}

	// BGM 停止
	void StopBgmCore()
	{
		bgmAudio.Stop();
	}

	// BGM 再生中か調べる
	bool IsPlayBgmCore()
	{
		return bgmAudio.isPlaying;
	}

	//--------------------------------------
	// SE 再生
	void PlaySeCore(int nId)
	{
		if (!s_bEnableSe) return;

		// Any jingle id of 0 or more blocks effects until Update or StopJingle sets it back to -1.
		if (curJingleId >= 0) return;	// Jingle再生時はSEの再生は抑制する

		if (nId >= 0) {
			curSeId = nId;// セットしとく
			// PlayOneShot lets several effects overlap on the one source.
			seAudio.PlayOneShot(seList[nId]);
		}
	}

	// SE 再生(ネーム)
	void PlaySeCore(string strName)
	{
		int nId = SearchId(strName, seList);
		PlaySeCore(nId);
	}

	// SE 停止
	void StopSeCore()
	{
		seAudio.Stop();
	}

	// SE 再生中か調べる
	bool IsPlaySeCore()
	{
		return seAudio.isPlaying;
	}

	//--------------------------------------
	// Jingle 再生
	void PlayJingleCore(int nId)
	{
		// Jingles follow the SE switch and take their clips from seList, so jingle ids and names
		// are SE ids and names.
		if (!s_bEnableSe) return;

		if (nId >= 0) {
			curJingleId = nId;// セットしとく
			jingleAudio.PlayOneShot(seList[nId]);
		}
	}

	// Jingle 再生(ネーム)
	void PlayJingleCore(string strName)
	{
		int nId = SearchId(strName, seList);
		PlayJingleCore(nId);
	}

	// Jingle 停止
	void StopJingleCore()
	{
		jingleAudio.Stop();
		// Clearing the id here lifts the SE block at once instead of waiting for Update.
		curJingleId = -1;
	}

	// Jingle 再生中か調べる
	bool IsPlayJingleCore()
	{
		return jingleAudio.isPlaying;
	}

	//--------------------------------------
	// サウンド名からIDを探す
	int SearchId(string strName, AudioClip[] audioClip)
	{
		for (int i = 0; i < audioClip.Length; i++) {
			// Returns the first clip whose name compares equal: looking up "b" in clips a, b, c
			// gives 1, and a name that is not there gives -1.
			if (strName.CompareTo(audioClip[i].name) == 0) {
				return i;
			}
		}

		return -1;
	}
}
