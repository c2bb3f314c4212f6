/*
 * Plays a step-numbered sequence that presents a newly obtained player: the avatar runs along
 * iTween paths, kicks a ball, the screen fades, and info and message panels slide in before a tap
 * ends it. StartAction sets up the avatar, icons, stars and panels, sets step to 0 and runs
 * StartStep1. GoNextStep maps trigger and tween-completion object names to StartStep2–6 and
 * StartStep8, while Update polls a fade alpha, a panel position or a timer to start steps 7, 9 and
 * 10. Each StartStepN acts only while enableSkip is true and step holds N-1, so duplicate or
 * out-of-order signals are ignored. At END_STEP, OnClickScreenButton calls EndAction, which tears
 * down effects and invokes the caller's callback.
 */
using UnityEngine;
using PlayerAvatar;

public class PlayerGetScene : MonoBehaviour
{
	/// <summary>
	/// This is the result passed to the callback; EndAction passes 0.
	/// </summary>
	public delegate void Callback(PlayerGetScene _scene,int _result);

	/// <summary>
	/// Step 4 uses half of this as the duration of the player and ball tweens, so 2.0 gives 1
	/// second.
	/// </summary>
	private float speed = 2.0f;

	public PlayerAvatarController playerObject = null;

	public GameObject positionIcon = null;
	public GameObject countryIcon = null;

	public GameObject starPos = null;
	public Label labelName = null;
	public Label labelYear = null;
	
	public GameObject ballObject = null;
	
	public GameObject cameraPos1 = null;
	public GameObject cameraPos2 = null;
	
	public ScreenFadeInOut fadeScreen = null;

	public GameObject runEffectObject = null;

	public GameObject playerInfoView = null;
	public GameObject messageView = null;
	public GameObject shineView = null;
	public GameObject maskView = null;
	public PackedSprite starPrefab = null;
	/// <summary>
	/// Holds one star per rarity point; each StartAction call destroys the old stars and builds new
	/// ones.
	/// </summary>
	PackedSprite[] starObject = null;

	public GameObject playerCamera = null;
	
	public GameObject objShakeCamera = null;

	public GameObject touchMessage = null;
	/// <summary>
	/// Accumulates seconds at END_STEP; each full second toggles the touch message.
	/// </summary>
	private float touchTime = 0;

	/// <summary>
	/// Holds the current stage from 0 to END_STEP; StartStepN checks that it equals N-1, and Update
	/// branches on it.
	/// </summary>
	private int step = 0;
	/// <summary>
	/// Countdown in seconds for step 9; StartStep9 sets it to 1.5.
	/// </summary>
	private float wait = 0;
	/// <summary>
	/// Update does nothing until StartAction sets this, and it stops again once EndAction clears
	/// it.
	/// </summary>
	private bool isExecute = false;

	/// <summary>
	/// Once this is false (after StartStep10 or SkipAction), each StartStepN, StartKickEffect and
	/// the main body of SkipAction do nothing.
	/// </summary>
	private bool enableSkip = true;
	PlayerGetScene.Callback callback;

	public LabelButton skipButton = null;

  /// <summary>
  /// Copied from rarity_id. A value of 7 or more enables the run, kick and get effects; 3–6 chooses
  /// the star particles.
  /// </summary>
  private int rarityCnt = 0;
  public GameObject[] particles;
  public LabelButton screenButton ;
  public GameObject prefabRunEffect;
  public GameObject prefabKickEffect;
  public GameObject prefabGetEffect;
  GameObject objectEffect;
  GameObject objectEffect2;
  public GameObject objectEffectScreen;
  /// <summary>
  /// Special mode from StartAction: adds bloom, a faster UV scroll, overlay rotation and the
  /// effects otherwise kept for rarity 7+.
  /// </summary>
  bool spFlag;
  /// <summary>
  /// Texture offset for the objectEffectScreen scroll, kept across frames.
  /// </summary>
  private Vector2 vecUVAnime = new Vector2(0f, 0f);

	public BloomAndLensFlares bloom = null;
	public Texture2D lensFlareVignetteMask;
	public Shader lensFlareShader;
	public Shader vignetteShader;
	public Shader separableBlurShader;
	public Shader addBrightStuffOneOneShader;
	public Shader screenBlendShader;
	public Shader hollywoodFlaresShader;
	public Shader brightPassFilterShader;

  public GameObject objectStadium;
  

  // ポジションアイコンパス
  static string[] POSITION_ICON_PATH = 
  { "GUI/Position/uiTeamForward",
    "GUI/Position/uiTeamFieldMidfielder",
    "GUI/Position/uiTeamPositionDefense",
    "GUI/Position/GKButton" };

  /// <summary>
  /// Final step, reached through StartStep10 or SkipAction; OnClickScreenButton ends the scene only
  /// at this value.
  /// </summary>
  public static int END_STEP = 10;

	// ---------------------------------------------
	// ---------------------------------------------
	public void Awake()
	{
		CameraUtility.setupCamera();
	}

	// ---------------------------------------------
	// ---------------------------------------------
	public void Start()
	{
    PlaneShadow.changeLight();
    // 影のレシーバー配置
    PlaneShadow.setReceiver( "field_ground0" );

    // 星エフェクト初期化
    if( particles != null )
    {
      // Every star particle group starts hidden; StartStep6 and SkipAction turn on a subset chosen
      // by rarity.
      for( int i = 0; i < particles.Length; ++i )
      {
        GameStateManager.DeactivateChildren( particles[i] );
        particles[i].SetActiveRecursively( false );
      }
    }
	}

	// ---------------------------------------------
	// ---------------------------------------------
	public void Update ()
	{
    if( !isExecute )
		{
			return;
		}

		// Seconds per frame, used by the step-9 countdown, the touch blink, the UV scroll and the
		// alpha fades; the bloom change below is per frame instead.
		float frame = Time.deltaTime;
    
		// Step 6 waits until the fade started by StartStep6 is fully opaque before step 7 moves
		// the camera.
		if ( this.step == 6 )
		{
			if ( fadeScreen.gameObject.renderer.material.color.a >= 1.0F )
			{
				this.StartStep7();
			}
		}
		else if ( this.step == 7 )
		{
		}
		else if ( this.step == 8 )
		{
			// Polls the info panel that StartStep8 slides in from x=-700; once it reaches -300,
			// the message panel follows.
			if ( this.playerInfoView.transform.position.x >= -300 )
			{
        this.StartStep9();
			}
		}
		else if ( this.step == 9 )
		{
			// Counts down the 1.5 s set by StartStep9; at 60 fps about 90 frames pass before
			// StartStep10.
			this.wait -= frame;
			if ( this.wait <= 0.0F )
			{
        this.StartStep10();
			}
		}
    else if( this.step == END_STEP )
    {
      this.touchTime += frame;
      float interval = 1.0F;
      if( this.touchTime >= interval )
      {
        // Subtracting the interval keeps the overshoot (1.02 becomes 0.02), so the blink keeps a
        // steady 1-second rhythm.
        this.touchTime -= interval;
        this.touchMessage.SetActive( !this.touchMessage.activeSelf );
        if ( !this.touchMessage.activeSelf )
        {
          // The shine sweep replays each time the message turns off, which is once every two
          // seconds.
          this.MessageShine();
        }
      }
    }

    // The overlay is shown only by StartStep1 (for rarity 7+ or special mode) and is hidden again
    // by steps 4 and 7 or by SkipAction.
    if( objectEffectScreen.activeSelf )
    {
      const float SPEED_RATE_NORMAL = 0.1f;
      const float SPEED_RATE_SPECIAL = 0.6f;
      // The y scroll runs at 0.1 per second normally and 0.6 in special mode, while x scrolls at 1
      // per second.
      float SPEED_RATE = spFlag ? SPEED_RATE_SPECIAL : SPEED_RATE_NORMAL;

			vecUVAnime.x -= frame;
			vecUVAnime.y += frame * SPEED_RATE;

      Material m = objectEffectScreen.renderer.material;
			m.SetTextureOffset( "_MainTex", vecUVAnime );

			
			Color color = m.color;

			// Before step 3, the overlay fades in at 0.15 alpha per second until it reaches 0.5
			// (about 3.3 s from the 0 set in StartStep1). From step 3 on, it fades out at 0.12 per
			// second.
			if ( this.step < 3 )
			{
        if( color.a < 0.5f )
        {
          color.a += frame * 0.15f;
          m.color = color;
        }
      }
      else
      {
        if( 0 < color.a )
        {
				  color.a -= frame * 0.12f;
				  m.color = color;
			  }
      }

      if( spFlag )
      {
        // Rotates 0.1 degree per frame around z, so the spin speed depends on frame rate.
        objectEffectScreen.transform.Rotate( 0f, 0f, 0.1f  );
      }
    }

    // スペシャルエフェクト・bloom
   if( spFlag )
   {
	    if( bloom != null )
	    {
				// The threshold changes by a fixed fraction per frame. After step 6 it grows 2%
				// per frame back toward 1. During steps 1–6 it shrinks 1.7% per frame toward 0.2;
				// from 1.0 it takes about 94 frames to pass below 0.2.
				if ( this.step > 6 )
				{
          if( bloom.bloomThreshhold < 1f )
          {
            bloom.bloomThreshhold += bloom.bloomThreshhold * 0.02f;
          }
        }
	      else if( this.step > 0 )
	      {
	        if( bloom.bloomThreshhold > 0.2f )
	        {
	          bloom.bloomThreshhold -= bloom.bloomThreshhold * 0.017f;
	        }
        }
      }
		}
	}

	// ---------------------------------------------
	// ---------------------------------------------
	public bool StartAction( CommonFootballerData _data, UniformAvatarInfomation _uniform,
                            Texture[] _bodyTextures, Callback _callback, bool isSpEffectFlag = false )
	{
		// Stops all running iTween tweens so that tweens from a previous run do not keep moving
		// objects.
		iTween.Stop();

		// Returns false without touching the scene when the data or uniform is missing.
		if ( _data == null || _uniform == null )  
    {
      return false;
    }

		// プレイヤー設定
		this.playerObject.Infomation.SetInfomation( _data.person );

		this.playerObject.Infomation.SetInfomation( _uniform, _bodyTextures );
    // position_id is 1-based: values 1 to 4 select the four POSITION_ICON_PATH entries, and any
    // other value throws IndexOutOfRangeException.
    this.positionIcon.renderer.material.mainTexture = Resources.Load( POSITION_ICON_PATH[ (int)_data.position_id - 1] ) as Texture2D;
		this.countryIcon.renderer.material.mainTexture = _data.nationalityData.LoadIcon();

		// 名前／年数設定
		this.labelName.Text = _data.name;
		this.labelYear.Text = _data.playing_year;
		
		// レアリティ:星設定
		if ( this.starObject != null )
		{
			// Stars from a previous call are destroyed first, so repeated calls do not pile them
			// up.
			for ( int n=0; n<this.starObject.Length; n++ )
			{
				GameObject.Destroy( this.starObject[n].gameObject );
				this.starObject[n] = null;
			}
			this.starObject = null;
		}

		float width = this.starPrefab.width;
    this.rarityCnt =  _data.rarity_id;
		this.starObject = new PackedSprite[this.rarityCnt];
		for ( int n=0; n<this.rarityCnt; n++ )
		{
			this.starObject[n] = GameObject.Instantiate( this.starPrefab ) as PackedSprite;
			this.starObject[n].gameObject.transform.parent = this.starPos.transform;
			// Stars sit side by side from starPos: with width w and rarity 3, they land at x
			// offsets 0, w and 2w.
			this.starObject[n].gameObject.transform.position = this.starPos.transform.position + new Vector3( width*n, 0.0F, 0.0F );
		}
				
		// 3Dオブジェクト生成
		this.playerObject.Generate();
		// Resets the avatar to the origin before the step-1 path tween starts.
		this.playerObject.gameObject.transform.position = new Vector3(0.0f,0.0f,0.0f);

		PlaneShadow.setCaster( this.playerObject.gameObject, "Underbody" );

		// ボール起動
		GameStateManager.DeactivateChildren( this.ballObject );
		this.ballObject.SetActiveRecursively( false );

		// プレイヤー情報メッセージ
		this.playerInfoView.transform.position = new Vector3(-700.0F, 0.0F, 0.0F );
		// Panels are parked at x=-700 and hidden; steps 8 and 9 and SkipAction slide them in and
		// activate them.
		GameStateManager.DeactivateChildren( this.playerInfoView );
		this.playerInfoView.SetActiveRecursively( false );

		// 入手・新規メッセージ
		this.messageView.transform.position = new Vector3(-700.0F, 0.0F, 0.0F );
		GameStateManager.DeactivateChildren( this.messageView );
		GameStateManager.DeactivateChildren( this.maskView );
		this.messageView.SetActiveRecursively( false );
		this.maskView.SetActiveRecursively( false );

		// 入手タイミング光メッセージ
		this.shineView.transform.position = new Vector3( 0.0F, 640.0F, 0.0F );
		// The shine panel waits at y=640; MessageShine moves it along SPath1, and the
		// GetMessageShine case puts it back here.
		GameStateManager.DeactivateChildren( this.shineView );
		this.shineView.SetActiveRecursively( false );

		// カメラ位置初期化
    playerCamera.gameObject.transform.rotation = Quaternion.Euler( 0, 180, 0 );

		// みんなにお知らせメッセージ
    		GameStateManager.DeactivateChildren( this.touchMessage );
		this.touchMessage.SetActiveRecursively( false );

		// UI
    screenButton.isPlaySeClick = false;
    
		// 実行開始
		this.isExecute = true;
		// Callback, step and wait are reset for each run; StartStep1 below requires step 0.
		this.callback = _callback;
		this.step = 0;
		this.wait = 0.0F;

		// 再生開始
    Sound.PlayBgmOnce( "10_gatya" );
    
		// シーン設定
    this.enableSkip = true;
    // Sets a two-second fade-in for the opening; the same fadeScreen later drives the step-6
    // fade-out.
    fadeScreen.fadeInTime = 2f;
		// フェードイン開始
		this.fadeScreen.FadeIn();

    spFlag = isSpEffectFlag;
    if( spFlag )
    { // Bloom処理(エフェクト リフレクション)追加
			// Each special run adds a new BloomAndLensFlares component and fills in the shaders
			// from the inspector; EndAction destroys it.
			this.playerCamera.gameObject.AddComponent<BloomAndLensFlares>();
			this.bloom = this.playerCamera.gameObject.GetComponent<BloomAndLensFlares>();
			if ( this.bloom != null )
			{
				this.bloom.lensFlareVignetteMask = this.lensFlareVignetteMask;
				this.bloom.lensFlareShader = this.lensFlareShader;
				this.bloom.vignetteShader = this.vignetteShader;
				this.bloom.separableBlurShader = this.separableBlurShader;
				this.bloom.addBrightStuffOneOneShader = this.addBrightStuffOneOneShader;
				this.bloom.screenBlendShader = this.screenBlendShader;
				this.bloom.hollywoodFlaresShader = this.hollywoodFlaresShader;
				this.bloom.brightPassFilterShader = this.brightPassFilterShader;
				// The threshold starts at 1, and Update lowers it during steps 1–6.
				this.bloom.bloomThreshhold = 1.0F;
			}
    }
    

    // 暗幕を消す
    ScreenCover.GetInstance().SetVisible( false );

    // 演出開始
    StartStep1();

		// Returns true once the sequence has started; later steps come from triggers and from
		// Update.
		return true;
	}

	// ---------------------------------------------
	// ---------------------------------------------
	public void EndAction()
	{
    // Undoes what StartAction changed globally (shadow, music, screen cover, bloom component and
    // effect objects), then reports result 0.
    PlaneShadow.terminate();

		this.isExecute = false;
    Sound.PlayBgm(GameStateManager.DEFAULT_BGM_PLAY);
    ScreenCover.GetInstance().SetVisible( true );

		if ( this.bloom != null )
		{
			GameObject.Destroy( this.bloom );
			this.bloom = null;
		}

		if ( this.objectEffect != null )
		{
			GameObject.Destroy( this.objectEffect );
			this.objectEffect = null;
		}

		if ( this.objectEffect2 != null )
		{
			GameObject.Destroy( this.objectEffect2 );
			this.objectEffect2 = null;
		}

		// ゴミ掃除
		System.GC.Collect();

		// コールバック
		if ( this.callback != null )
		{
			// Invoked last, after teardown, so the caller sees the scene already stopped.
			this.callback.Invoke( this, 0 );
		}
	}




	private bool StartStep1()
	{
		// After a skip or the final step, no StartStepN acts, but each still returns true.
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 0 )
		{
			this.playerObject.PlayAnimation( AnimationId.F_Fullspeed, PlayMode.StopSameLayer );

			this.playerCamera.gameObject.transform.rotation = Quaternion.Euler( 0, 180, 0 );
			this.playerCamera.gameObject.transform.parent = this.cameraPos1.transform;
			this.playerCamera.gameObject.transform.position = this.cameraPos1.transform.position;

			// The player runs PPath1 in 1.6 s; later steps begin when ActionTrigger objects named
			// Trigger1 to Trigger5 report their own names through GoNextStep.
			iTween.MoveTo( this.playerObject.gameObject , iTween.Hash( "path", iTweenPath.GetPath("PPath1"), "time", 1.6f
																		  ,"easeType",iTween.EaseType.linear, "movetopath", false, "orienttopath",false) );
			this.step = 1;
      this.objectEffectScreen.SetActive( false );

			// For rarity 7+ or special mode, a run effect travels EPath1 over 4 s and the screen
			// overlay restarts from alpha 0. Special mode also attaches a get effect to the
			// player.
			if ( this.rarityCnt >= 7 || this.spFlag )
			{
				iTween.MoveTo( this.runEffectObject, iTween.Hash( "path", iTweenPath.GetPath("EPath1"), "time", 4.0f
																					, "easeType",iTween.EaseType.linear, "movetopath", false, "orienttopath",false) );
				this.objectEffect = GameObject.Instantiate( this.prefabRunEffect, this.runEffectObject.transform.position, Quaternion.identity ) as GameObject;
				this.objectEffect.transform.parent = this.runEffectObject.transform;
				this.objectEffect.transform.localPosition = new Vector3( -0.6f, 0f, 0f );

				Material m = this.objectEffectScreen.renderer.material;
				Color color = m.color;
				color.a = 0.0f;
				m.color = color;
        this.objectEffectScreen.SetActive( true );

				if ( this.spFlag )
				{
					this.objectEffect2 = GameObject.Instantiate( this.prefabGetEffect, this.playerObject.gameObject.transform.position, Quaternion.identity ) as GameObject;
					this.objectEffect2.transform.parent = this.playerObject.gameObject.transform;
					this.objectEffect2.transform.localPosition = new Vector3( -1f, 0.5f, 1f );
				}
			}

			return true;
		}

		// Reached only when step is not 0; unlike the later steps, it still returns true.
		return true;
	}

	private bool StartStep2()
	{
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 1 )
		{
			// The camera switches between cameraPos1 and cameraPos2 at each trigger while the
			// player continues along the next path segment.
			this.playerCamera.gameObject.transform.parent = this.cameraPos2.transform;
			this.playerCamera.gameObject.transform.position = this.cameraPos2.transform.position;

			// プレイヤーオブジェクトを移動させる
			iTween.MoveTo( this.playerObject.gameObject , iTween.Hash( "path", iTweenPath.GetPath("PPath2"), "time", 1.6f
																		  ,"easeType",iTween.EaseType.linear, "movetopath", false, "orienttopath",false) );
			this.step++;
			return true;
		}

		return false;
	}

	private bool StartStep3()
	{
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 2 )
		{
			this.playerCamera.gameObject.transform.parent = this.cameraPos1.transform;
			this.playerCamera.gameObject.transform.position = this.cameraPos1.transform.position;

			// プレイヤーオブジェクトを移動させる
			iTween.MoveTo( this.playerObject.gameObject , iTween.Hash( "path", iTweenPath.GetPath("PPath3"), "time", 1.6f
																		  ,"easeType",iTween.EaseType.linear, "movetopath", false, "orienttopath",false) );
			this.step++;
			return true;
		}

		return false;
	}

	private bool StartStep4()
	{
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 3 )
		{
      this.objectEffectScreen.SetActive( false );

			// The camera is moved under the scene object so it stays put while the player and ball
			// travel their paths.
			this.playerCamera.gameObject.transform.parent = this.gameObject.transform;
			this.playerCamera.gameObject.transform.position = this.cameraPos1.transform.position;

			// The player and ball tweens both last speed/2 = 1 s, so they move together.
			iTween.MoveTo( this.playerObject.gameObject , iTween.Hash( "path", iTweenPath.GetPath("PPath4"), "time", this.speed/2.0f, "easeType",iTween.EaseType.linear, "movetopath", false, "orienttopath",false) );

			GameStateManager.DeactivateChildren( this.ballObject , true );
			this.ballObject.SetActiveRecursively( true );

			iTween.MoveTo( this.ballObject.gameObject , iTween.Hash( "path", iTweenPath.GetPath("BPath1"), "time", this.speed/2.0f, "easeType",iTween.EaseType.linear, "movetopath", false, "orienttopath",false) );

			this.step++;
			return true;
		}

		return false;
	}

	private bool StartStep5()
	{
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 4 )
		{
			// The run and get effects from step 1 are removed before the kick.
			if ( this.objectEffect2 != null )
			{
				GameObject.Destroy( objectEffect2 );
				objectEffect2 = null;
			}

			if ( this.objectEffect != null )
			{
				GameObject.Destroy( objectEffect );
				objectEffect = null;
			}

			// A time of 0 makes the camera jump straight to CPath4 instead of travelling.
			iTween.MoveTo( this.playerCamera.gameObject , iTween.Hash( "path", iTweenPath.GetPath("CPath4"), "time", 0, "easeType",iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath",false) );
			this.playerCamera.gameObject.transform.rotation = Quaternion.Euler( 0, 270, 0 );

			//ボールを蹴るアニメーを再生する
			this.playerObject.CrossFadeAnimation( AnimationId.F_VolleyshotRight , 0.3f, PlayMode.StopSameLayer );
			this.step++;
      // The kick effect appears 0.6 s after the volley crossfade starts.
      Invoke( "StartKickEffect", 0.6f );

			return true;
		}

		return false;
	}

  void StartKickEffect()
  {
    // Checks enableSkip again because a skip may happen during the 0.6 s delay.
    if ( this.enableSkip == false )
		{
			return;
    }

		if ( this.rarityCnt >= 7 || this.spFlag )
    {
			// Stored in objectEffect, which step 7 and EndAction destroy.
			this.objectEffect = GameObject.Instantiate( this.prefabKickEffect, this.ballObject.gameObject.transform.position, Quaternion.identity ) as GameObject;
    }
  }

	private bool StartStep6()
	{
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 5 )
		{
			// Update watches this fade and starts step 7 once alpha reaches 1.
			this.fadeScreen.FadeOut();
			this.step++;

			if ( !this.spFlag )
			{
				// Without special mode, rarity 3–5 lights particles 1 and 2, and rarity 6 lights 0
				// and 2. Rarity below 3 or 7+ lights none, and the two branches need at least
				// three entries in particles.
				if ( this.rarityCnt >= 3 && this.rarityCnt < 6 )
				{
					GameStateManager.DeactivateChildren( this.particles[1] , true );
					GameStateManager.DeactivateChildren( this.particles[2] , true );
					this.particles[1].SetActiveRecursively( true );
					this.particles[2].SetActiveRecursively( true );
				}
				else if ( this.rarityCnt >= 6 && this.rarityCnt < 7 )
				{
					GameStateManager.DeactivateChildren( this.particles[0] , true );
					GameStateManager.DeactivateChildren( this.particles[2] , true );
					this.particles[0].SetActiveRecursively( true );
					this.particles[2].SetActiveRecursively( true );
				}
			}

			return true;
		}

		return false;
	}

	private bool StartStep7()
	{
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 6 )
		{
			// The camera flies CPath6 over 1.4 s, looking 1.5 units above the player. The
			// OnComplete message goes to the camera object, and the "Main Camera" case of
			// GoNextStep then starts step 8.
			iTween.MoveTo( this.playerCamera.gameObject , iTween.Hash( "path", iTweenPath.GetPath("CPath6"), "time", 1.4f,
																								 		   "looktarget", this.playerObject.gameObject.transform.position + new Vector3( 0, 1.5f, 0),
																										 	 "easeType",iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false, "oncomplete", "OnComplete" ) );


			this.playerObject.PlayAnimation( AnimationId.C_Select, PlayMode.StopSameLayer );
			GameStateManager.DeactivateChildren( this.ballObject , false );
			this.ballObject.SetActiveRecursively( false );
			// Fades back in from the opaque screen reached in step 6.
			this.fadeScreen.FadeIn();

			if ( this.objectEffect != null )
			{
				GameObject.Destroy( objectEffect );
				objectEffect = null;
			}
      this.objectEffectScreen.SetActive( false );

			// For rarity 7+ or special mode, replaces the kick effect with a get effect parented
			// to the player.
			if ( this.rarityCnt >= 7 || this.spFlag )
			{
				this.objectEffect = GameObject.Instantiate( this.prefabGetEffect, this.playerObject.gameObject.transform.position, Quaternion.identity ) as GameObject;
				this.objectEffect.transform.parent = this.playerObject.gameObject.transform;
			}

			step++;
			return true;
		}

		return false;
	}

	private bool StartStep8()
	{
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 7 )
		{
			// プレイヤー情報表示シーン
			iTween.MoveTo( this.playerInfoView, iTween.Hash( "path", iTweenPath.GetPath("WPath1"),
															 				 "time", 0.5F,
																			 "easeType", iTween.EaseType.easeInOutQuad,
                                       "movetopath", false,
                                       "orienttopath", false ) );

			// The panel is activated as its slide starts; Update starts step 9 once its x reaches
			// -300.
			GameStateManager.DeactivateChildren( this.playerInfoView , true );
			this.playerInfoView.SetActiveRecursively( true );

			step++;
			return true;
		}

		return false;
	}

	private bool StartStep9()
	{
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 8 )
		{

			// 新規入手メッセージ表示
			iTween.MoveTo( this.messageView, iTween.Hash( "path", iTweenPath.GetPath("MPath1"),
															 				 "time", 0.5F,
																			 "easeType", iTween.EaseType.easeInOutQuad,
                                       "movetopath", false,
                                       "orienttopath", false ) );

			GameStateManager.DeactivateChildren( this.messageView , true );
			// The mask stays hidden here; MessageShine shows it later.
			GameStateManager.DeactivateChildren( this.maskView , false );
			this.messageView.SetActiveRecursively( true );
			this.maskView.SetActiveRecursively( false );
			// Update counts this down before starting step 10.
			this.wait = 1.5f;

			step++;
			return true;
		}

		return false;
	}

	private bool StartStep10()
	{
		if ( this.enableSkip == false )
		{
			return true;
		}

		if ( this.step == 9 )
		{
			// From here no StartStepN or SkipAction can act, so the sequence is fixed at its end.
			this.enableSkip = false;
			this.skipButton.controlIsEnabled = false;
			GameStateManager.DeactivateChildren( this.skipButton.gameObject, false );
			this.skipButton.gameObject.SetActiveRecursively( false );
    

			// みんなにお知らせ表示
			this.step = END_STEP;
			// The screen button plays its click sound only once a tap can end the scene.
			this.screenButton.isPlaySeClick = true;

			GameStateManager.DeactivateChildren( this.touchMessage , true );
			this.touchMessage.SetActiveRecursively( true );

			// Starts the one-second blink cycle from zero.
			this.touchTime = 0;
			
			return true;
		}

		return false;
	}

	// ---------------------------------------------
	// ---------------------------------------------
	public void MessageShine()
	{
		// Shows the mask and runs the shine sweep; Update calls this each time the touch message
		// turns off.
		if ( maskView != null )
		{
			GameStateManager.DeactivateChildren( maskView, true );
			maskView.SetActiveRecursively( true );
		}

		// 入手タイミング光メッセージ表示
		if ( this.shineView != null )
		{
			GameStateManager.DeactivateChildren( this.shineView , true );
			this.shineView.SetActiveRecursively( true );
		
			// This is a 0.1 s sweep. Its OnComplete message goes to shineView, and the
			// GetMessageShine case of GoNextStep resets and hides the panel.
			iTween.MoveTo( this.shineView, iTween.Hash( "path", iTweenPath.GetPath("SPath1"),
															 				 		"time", 0.1F,
																			 		"easeType", iTween.EaseType.easeInOutQuad,
                                       			"movetopath", false,
                                       			"orienttopath", false,
						   																		"oncomplete", "OnComplete" ) );
		}
	}




	public bool GoNextStep( string _name )
	{
		// Maps an object name to the step it may start. Unknown names are ignored, and the guards
		// in the step methods drop out-of-order calls.
		switch( _name )
		{
			case "Trigger1":  this.StartStep2(); break;
			case "Trigger2":  this.StartStep3(); break;
			case "Trigger3":
				this.StartStep4();
				break;
			case "Trigger4":
				this.StartStep5();
				break;
			case "Trigger5":
				this.StartStep6();
				break;
			// This is the name of the camera object that finishes the step-7 tween.
			case "Main Camera":
				this.StartStep8();
				break;
			case "GetMessageShine":
				if ( this.shineView != null )
				{
					this.shineView.transform.position = new Vector3( 0.0F, 640.0F, 0.0F );
					GameStateManager.DeactivateChildren( this.shineView , false );
					this.shineView.SetActiveRecursively( false );
				}
				break;
		}

		// Always returns false; the results of the step methods are not used.
		return false;
	}
	
	public void OnClickScreenButton()
	{
    // Taps before the end are ignored.
    if ( this.step == END_STEP )
    {
      EndAction();
    }
  }

  private void SkipAction()
  {
    // Everything except the bloom reset and the final enableSkip change runs only while skipping
    // is still allowed.
    if ( this.enableSkip == true )
    {
			this.skipButton.controlIsEnabled = false;
			GameStateManager.DeactivateChildren( this.skipButton.gameObject, false );
			this.skipButton.gameObject.SetActiveRecursively( false );
    
			// All tweens stop, then the player and camera jump to their final spots through time-0
			// tweens.
			iTween.Stop();
			if ( this.playerObject != null ) 
			{
				iTween.MoveTo( this.playerObject.gameObject, iTween.Hash( "path", iTweenPath.GetPath("PPath5"), "time", 0, "easeType",iTween.EaseType.linear, "movetopath", false, "orienttopath",false) );
				this.playerObject.PlayAnimation( AnimationId.C_Select, PlayMode.StopSameLayer );
			}

			if ( this.playerCamera != null ) 
			{
				this.playerCamera.gameObject.transform.parent = this.gameObject.transform;
				iTween.MoveTo( this.playerCamera.gameObject , iTween.Hash( "path", iTweenPath.GetPath("CPath7"), "time", 0,
																								"easeType",iTween.EaseType.easeInOutQuad, "movetopath", false, "orienttopath", false) );

				this.playerCamera.gameObject.transform.rotation = Quaternion.Euler( new Vector3( 0, 275.5F, 0 ) );
			}

			if ( this.ballObject != null ) 
			{
				GameStateManager.DeactivateChildren( this.ballObject, false );
				this.ballObject.SetActiveRecursively( false );
			}

			if ( this.objectEffect2 != null )
			{
				GameObject.Destroy( this.objectEffect2 );
				this.objectEffect2 = null;
			}

			// At step 6 or earlier, step 7 has not created the get effect yet, so it is created
			// here for rarity 7+ or special mode.
			if ( this.step <= 6 )
			{
        this.objectEffectScreen.SetActive( false );

				if ( this.rarityCnt >= 7 || this.spFlag )
				{
					if ( this.objectEffect != null )
					{
						GameObject.Destroy( this.objectEffect );
						this.objectEffect = null;
					}
					
					this.objectEffect = GameObject.Instantiate( this.prefabGetEffect, this.playerObject.gameObject.transform.position, Quaternion.identity ) as GameObject;
					this.objectEffect.transform.parent = this.playerObject.gameObject.transform;
				}
			}

			if ( this.playerInfoView != null )
			{
				// プレイヤー情報表示シーン
				iTween.MoveTo( this.playerInfoView, iTween.Hash( "path", iTweenPath.GetPath("WPath2"),
														"time", 0.5F, "easeType", iTween.EaseType.easeInOutQuad,
                            "movetopath", false,
                            "orienttopath", false ) );

				GameStateManager.DeactivateChildren( this.playerInfoView , true );
				this.playerInfoView.SetActiveRecursively( true );
			}

			// touchMessage stays inactive here; the first toggle in Update, one second later,
			// shows it.
			this.step = END_STEP;
			this.screenButton.isPlaySeClick = true;

			if ( this.messageView != null )
			{
				// 新規入手メッセージ表示
				iTween.MoveTo( this.messageView, iTween.Hash( "path", iTweenPath.GetPath("MPath2"),
																 "time", 0.0F, "easeType", iTween.EaseType.easeInOutQuad,
																"movetopath", false,
																  "orienttopath", false ) );
				GameStateManager.DeactivateChildren( this.messageView , true );
				this.messageView.SetActiveRecursively( true );
			}

			if ( this.messageView != null )
			{
				GameStateManager.DeactivateChildren( this.messageView , true );
				this.messageView.SetActiveRecursively( true );
			}

			this.touchTime = 0;

			if ( this.fadeScreen != null )
			{
				 // Clears the fade overlay immediately, whichever fade was running.
				 iTween.ColorTo( this.fadeScreen.gameObject, new Color( 0.0F, 0.0F, 0.0F, 0.0F ), 0.0F);
			}

			// Uses the same rarity-based particle choice as StartStep6.
			if ( !this.spFlag )
			{
				if ( this.rarityCnt >= 3 && this.rarityCnt < 6 )
				{
					GameStateManager.DeactivateChildren( this.particles[1] , true );
					GameStateManager.DeactivateChildren( this.particles[2] , true );
					this.particles[1].SetActiveRecursively( true );
					this.particles[2].SetActiveRecursively( true );
				}
				else if ( this.rarityCnt >= 6 && this.rarityCnt < 7 )
				{
					GameStateManager.DeactivateChildren( this.particles[0] , true );
					GameStateManager.DeactivateChildren( this.particles[2] , true );
					this.particles[0].SetActiveRecursively( true );
					this.particles[2].SetActiveRecursively( true );
				}
			}
		}

    // Runs even when skipping is no longer allowed, and puts bloom back at the 1 it started from.
    if( spFlag && bloom != null )
    {
      bloom.bloomThreshhold = 1f;
    }

    // スキップ不可にする
		this.enableSkip = false;
  }




}
