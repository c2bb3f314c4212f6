/*
 * Plays the level-up cut scene as a frame-driven state machine and reports back when the player
 * taps through it. SetStart stores the finish callback and sets step to 0. Each Update then adds
 * the frame time to timer and moves step through three cuts: a spinning ball over scrolling
 * backgrounds, a growing ball with a moving keeper, and a sliding background with a swelling
 * level-up image and falling stars. imageMask fades in between cuts and dims the last frame while
 * a touch prompt blinks. Only OnClickImage, while waiting at step 50, leads to step 51, which
 * hides the screen and invokes the callback.
 */
using UnityEngine;

//--------------------------------------------------------------
//--------------------------------------------------------------
//  ＬｅｖｅｌＵＰ画面
//	・レベルアップした場合の演出画面
//--------------------------------------------------------------
//--------------------------------------------------------------
/*

; 10 : ball
cut 1
0.0
当たって画面を通り抜けておく

cut 2
1.5
ボール大きくなる回転速く
0.5

cut 3
2.0
背景出て

; 31 : back-
; 32 : levelup 出現
; 33 : levelup 拡大
; 34 : levelup 収縮
; 35 : star 初期化
; 36 : star 出現
; 37 : star フェードアウト

*/

public class ImageScreenForLevelUp : MonoBehaviour
{
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//  定数
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	private readonly float SCREEN_W = 960;
	
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//  サイズ
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//  ボール
	private static readonly float BALL_W = 442;
	/// <summary>
	/// The ball image's own size; the sizes below are divided by these to get a scale, so 232 / 442
	/// gives about 0.525.
	/// </summary>
	private static readonly float BALL_H = 443;

	//  カット３←→カット１
	private static readonly float WAIT_TOUCH_BLINK = 1.0f;

	//--------------------------------------------------------------

	//  カット１
	private static readonly float CUT1_DISP_TIME = 1.5f;
	/// <summary>
	/// Units per second that both cut 1 backgrounds move left, wrapping at SCREEN_W.
	/// </summary>
	private static readonly float CUT1_SCROLL_SPEED = 1200;
	private static readonly float CUT1_BALL_SIZE = 232;
	/// <summary>
	/// Degrees per second about z; -1800 is five full turns a second.
	/// </summary>
	private static readonly float CUT1_BALL_ROT_SPEED = -1800;

	//  ボール
	private static readonly float CUT1_BALL_OX = 200;



	//  カット１←→カット２
	private static readonly float CUT1_FADEOUT_TIME = 0.3f;

	//--------------------------------------------------------------
	
	//  カット２
	private static readonly float CUT2_DISP_TIME = 0.5f;

	//  ボール
	private static readonly float CUT2_BALL_INIT_SIZE = 48;
	private static readonly float CUT2_BALL_INIT_X = 64;
	private static readonly float CUT2_BALL_INIT_Y = -64;
	/// <summary>
	/// Scale units added per second, so over cut 2's 0.5 s display and 0.5 s fade the ball's scale
	/// grows by about 1.5 from its 48-unit start.
	/// </summary>
	private static readonly float CUT2_BALL_SCL_SPEED = 1.5f;
	private static readonly float CUT2_BALL_ROT_SPEED = -72;

	//  ＧＫ
	private static readonly float CUT2_GL_INIT_X = -480;
	private static readonly float CUT2_GL_INIT_Y = -270;
	/// <summary>
	/// Keeper velocity per second, 504 across by 336 up, starting from (-480, -270).
	/// </summary>
	private static readonly float CUT2_GL_ADD_X = 336 * 1.5f;
	private static readonly float CUT2_GL_ADD_Y = 224 * 1.5f;
	



	//  カット２←→カット３
	private static readonly float CUT2_FADEOUT_TIME = 0.5f;

	//--------------------------------------------------------------

	//  カット３
	private static readonly float CUT3_BG_INIT_X = 320;
	/// <summary>
	/// The cut 3 background starts 320 to the right and moves 1024 per second, reaching 0 after
	/// about 0.31 s.
	/// </summary>
	private static readonly float CUT3_BG_SPEED = -1024;
	
	private static readonly float CUT3_LEVELUP_SCL_SPEED = 6.0f;
	private static readonly float CUT3_LEVELUP_SCL_INIT = 0.5f;
	/// <summary>
	/// Growing from 0.5 to 1.6 at 6 per second takes about 0.18 s, and shrinking back to 1 takes
	/// about 0.1 s.
	/// </summary>
	private static readonly float CUT3_LEVELUP_SCL_MAX = 1.6f;

	//  ★
	private static readonly float CUT3_STAR_INIT_LX_MIN = -64 * 5;
	/// <summary>
	/// Left stars start between x -320 and -256; right stars start between 256 and 320.
	/// </summary>
	private static readonly float CUT3_STAR_INIT_LX_MAX = -64 * 4;
	private static readonly float CUT3_STAR_INIT_RX_MIN = 64 * 4;
	private static readonly float CUT3_STAR_INIT_RX_MAX = 64 * 5;

	private static readonly float CUT3_STAR_INIT_Y_MIN = -80;
	private static readonly float CUT3_STAR_INIT_Y_MAX = -48;

	/// <summary>
	/// Horizontal star speed runs from 64 to 192 per second, outward on each side; vertical speed
	/// starts between -128 and -160.
	/// </summary>
	private static readonly float CUT3_STAR_ADD_X_MIN = 16 * 4;
	private static readonly float CUT3_STAR_ADD_X_MAX = 16 * 12;
	private static readonly float CUT3_STAR_ADD_Y_MIN = -32 * 4;
	private static readonly float CUT3_STAR_ADD_Y_MAX = -32 * 5;

	/// <summary>
	/// Added to each star's vertical speed once per frame, not scaled by frame time, so the total
	/// pull depends on frame rate.
	/// </summary>
	private static readonly float CUT3_STAR_ADD_ADD_Y = -2;

	private static readonly float CUT3_STAR_DISP_TIME = 0.3f;
	
	
	
	//  カット３←→ｵｰﾌﾞ
	private static readonly float CUT3_FADEOUT_TIME = 0.2f;
	
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//  部品
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//  共通
	public GameObject	imageBall;
	public GameObject	imageMask;
	public GameObject	imageTouch;
	public LabelButton		screenButton;

	//  カット１
	public GameObject	cut1_root;
	public GameObject	cut1_imageBackT1;
	public GameObject	cut1_imageBackT2;

	//  カット２
	public GameObject	cut2_root;
	public GameObject	cut2_imageBack;
	public GameObject	cut2_Players;
	public GameObject	cut2_imageGK;

	//  カット３
	public GameObject	cut3_root;
	public GameObject	cut3_imageBackT;
	public GameObject	cut3_imageLevelUpT;
	public GameObject	cut3_imageStarL1;
	public GameObject	cut3_imageStarL2;
	public GameObject	cut3_imageStarL3;
	public GameObject	cut3_imageStarR1;
	public GameObject	cut3_imageStarR2;
	public GameObject	cut3_imageStarR3;
	/// <summary>
	/// Awake fills this with the left stars at 0 to 2 and the right stars at 3 to 5; step 35
	/// chooses direction by that order.
	/// </summary>
	private GameObject[]	aoStars = new GameObject[6];

	//--------------------------------------------------------------
	//--------------------------------------------------------------
	//  メンバ
	//--------------------------------------------------------------
	//--------------------------------------------------------------
	private Vector3[]	avecStar = new Vector3[6];

	//  この画面の終了時に使う
	private	Callback	callback;

	/// <summary>シーン中のステップタイマー</summary>
	private	float		timer;
	//--------------------------------------------------------------
	/// <summary>シーン中のステップ</summary>
	private	int			step;

	//--------------------------------------------------------------
	/// <summary>callback の引数をレポートで使用するため</summary>
	private LevelUpReport reporter;
	
	
	//--------------------------------------------------------------
	public void Awake()
	{
		// Hides the whole screen at load, so nothing shows until SetStart runs step 0.
		GameStateManager.DeactivateChildren( gameObject, false );
		gameObject.SetActiveRecursively( false );

		aoStars[ 0 ] = cut3_imageStarL1;
		aoStars[ 1 ] = cut3_imageStarL2;
		aoStars[ 2 ] = cut3_imageStarL3;
		aoStars[ 3 ] = cut3_imageStarR1;
		aoStars[ 4 ] = cut3_imageStarR2;
		aoStars[ 5 ] = cut3_imageStarR3;
	}
	
	//--------------------------------------------------------------
	public void Update()
	{
		// timer measures time spent in the current step; each step that hands off resets it to 0.
		float		dltTime = Time.deltaTime;
		
		timer += dltTime;

		UpdateView();
	}

	//--------------------------------------------------------------
	private void UpdateView()
	{
		float		dltTime = Time.deltaTime;
		
		switch( step )
		{
		case 0:
			// Step 0 hides every child, then reactivates only the root, the screen button and the
			// three cut roots; each image is switched on by a later step.
			timer = 0;

			GameStateManager.DeactivateChildren( gameObject, false );
			gameObject.SetActiveRecursively( false );
			gameObject.active = true;


			GameStateManager.DeactivateChildren( screenButton.gameObject, true );
			screenButton.gameObject.SetActiveRecursively( true );

			cut1_root.SetActive( true );
			cut2_root.SetActive( true );
			cut3_root.SetActive( true );


			step = 10;
			break;
			
			//----------------------------------------------------------

		case 10:
			// The step advances after 1.5 s, but this frame still draws cut 1.
			if( timer > CUT1_DISP_TIME )
			{
				timer = 0;
				step ++;
			}
			
			GameStateManager.DeactivateChildren( imageMask, false );
			imageMask.SetActiveRecursively( false );
						


			//  背景

			GameStateManager.DeactivateChildren( cut1_imageBackT1, true );
			GameStateManager.DeactivateChildren( cut1_imageBackT2, true );

			cut1_imageBackT1.SetActiveRecursively( true );
			cut1_imageBackT2.SetActiveRecursively( true );
			
			
			
			//  ボール

			float		sclT;
			// C# switch sections share one scope, so later cases reuse sclT, sclB and vec3
			// declared here and assign them before use; moving these declarations breaks those
			// cases.
			float		sclB;
			sclT = CUT1_BALL_SIZE / BALL_W;
			sclB = CUT1_BALL_SIZE / BALL_H;
			

			
			GameStateManager.DeactivateChildren( imageBall, true );
			imageBall.SetActiveRecursively( true );

			Vector3		vec3;


			vec3 = imageBall.transform.localPosition;
			// The ball is pinned to (200, 0) and reset to its cut 1 size every frame; only its
			// rotation builds up, through UpdateCut1.
			imageBall.transform.localPosition = new Vector3( CUT1_BALL_OX, 0, vec3.z );

			imageBall.transform.localScale = new Vector3( sclT, sclB, 1 );


			UpdateCut1();


			break;
			
			//----------------------------------------------------------

		case 11:
			//  フェードアウト

			float		time;
			float		alpha;
			
			time = CUT1_FADEOUT_TIME;
			
			// Mask alpha rises from 0 to 1 over 0.3 s (timer 0.15 gives 0.5) while the mask's red,
			// green and blue are kept.
			alpha = timer / time;
			if( alpha >= 1 )
			{
				alpha = 1;
				step = 20;
				timer = 0;
			}

			{
				Color		clr;
				
				clr = imageMask.renderer.material.color;
				
				GameStateManager.DeactivateChildren( imageMask, true );
				imageMask.SetActiveRecursively( true );
				imageMask.renderer.material.color = new Color( clr.r, clr.g, clr.b, alpha );
				
				UpdateCut1();
			}

			break;
			
			//----------------------------------------------------------
			
		case 20:
			// Runs for a single frame: hides cut 1 and the opaque mask and sets up cut 2 behind
			// it.
			GameStateManager.DeactivateChildren( imageMask, false );
			imageMask.SetActiveRecursively( false );

			GameStateManager.DeactivateChildren( cut1_imageBackT1, false );
			GameStateManager.DeactivateChildren( cut1_imageBackT2, false );

			cut1_imageBackT1.SetActiveRecursively( false );
			cut1_imageBackT2.SetActiveRecursively( false );



			GameStateManager.DeactivateChildren( cut2_imageBack, true );
			GameStateManager.DeactivateChildren( cut2_Players, true );

			cut2_imageBack.SetActiveRecursively( true );
			cut2_Players.SetActiveRecursively( true );



			//  ボール

			GameStateManager.DeactivateChildren( imageBall, true );
			imageBall.SetActiveRecursively( true );
			
			vec3 = imageBall.transform.localPosition;
			imageBall.transform.localPosition = new Vector3( CUT2_BALL_INIT_X, CUT2_BALL_INIT_Y, vec3.z );

			// Clears the rotation left over from cut 1 before cut 2 spins the ball again.
			imageBall.transform.localRotation = Quaternion.Euler( 0, 0, 0 );

			sclT = CUT2_BALL_INIT_SIZE / BALL_W;
			sclB = CUT2_BALL_INIT_SIZE / BALL_H;
			imageBall.transform.localScale = new Vector3( sclT, sclB, 1 );
			

			
			//  ＧＫ
			

			vec3 = cut2_imageGK.transform.localPosition;
			cut2_imageGK.transform.localPosition = new Vector3( CUT2_GL_INIT_X, CUT2_GL_INIT_Y, vec3.z );


			
			UpdateCut2();

			timer = 0;
			step ++;
			break;

			//----------------------------------------------------------

		case 21:
			if( timer > CUT2_DISP_TIME )
			{
				step ++;
				timer = 0;
			}

			UpdateCut2();

			break;
			
			//----------------------------------------------------------
			
		case 22:
			//  フェードアウト
			
			time = CUT2_FADEOUT_TIME;
			
			// The same ramp as the first fade, over 0.5 s.
			alpha = timer / time;
			if( alpha >= 1 )
			{
				alpha = 1;
				step = 30;
				timer = 0;
			}
			
			{
				Color		clr;
				
				clr = imageMask.renderer.material.color;
				
				GameStateManager.DeactivateChildren( imageMask, true );
				imageMask.SetActiveRecursively( true );
				imageMask.renderer.material.color = new Color( clr.r, clr.g, clr.b, alpha );
				
				UpdateCut2();
			}
			
			break;
			
			//----------------------------------------------------------
			
		case 30:
			vec3 = imageMask.transform.localPosition;
			// The mask is moved to z +1 while still opaque; step 31 returns it to z -4 once the
			// slide ends.
			imageMask.transform.localPosition = new Vector3( vec3.x, vec3.y, +1 );
				
			GameStateManager.DeactivateChildren( imageBall, false );
			GameStateManager.DeactivateChildren( cut2_imageBack, false );
			GameStateManager.DeactivateChildren( cut2_Players, false );

			imageBall.SetActiveRecursively( false );
			cut2_imageBack.SetActiveRecursively( false );
			cut2_Players.SetActiveRecursively( false );
			
			
			
			GameStateManager.DeactivateChildren( cut3_imageBackT, true );
			cut3_imageBackT.SetActiveRecursively( true );

			vec3 = cut3_imageBackT.transform.localPosition;
			cut3_imageBackT.transform.localPosition = new Vector3( CUT3_BG_INIT_X, vec3.y, vec3.z );
		
			
			
			step ++;
			break;
			
			//----------------------------------------------------------
			
		case 31:
			//  背景
			vec3 = cut3_imageBackT.transform.localPosition;

			float	sx;
			sx = vec3.x;
			sx += CUT3_BG_SPEED * dltTime;
			
			// The slide is clamped at x 0, and that frame removes the mask and advances.
			if( sx <= 0 )
			{
				sx = 0;

				//--
				vec3 = imageMask.transform.localPosition;
				imageMask.transform.localPosition = new Vector3( vec3.x, vec3.y, -4 );
				//--
				GameStateManager.DeactivateChildren( imageMask, false );
				imageMask.SetActiveRecursively( false );
				//--
				
				step ++;
			}
			
			cut3_imageBackT.transform.localPosition = new Vector3( sx, vec3.y, vec3.z );
		
			break;
			
			//----------------------------------------------------------
			
		case 32:
			float		scl;
			scl = CUT3_LEVELUP_SCL_INIT;
			
			GameStateManager.DeactivateChildren( cut3_imageLevelUpT, true );
			cut3_imageLevelUpT.SetActiveRecursively( true );

			// The level-up image appears at half scale for one frame before growing.
			cut3_imageLevelUpT.transform.localScale = new Vector3( scl, scl, 1 );

			step ++;
			break;
		
			//----------------------------------------------------------
			
		case 33:
			scl = cut3_imageLevelUpT.transform.localScale.x;

			// The check runs before the increment, so one frame can show a scale past 1.6 (1.55 +
			// 0.1 = 1.65) before the next frame clamps it.
			if( scl >= CUT3_LEVELUP_SCL_MAX )
			{
				scl = CUT3_LEVELUP_SCL_MAX;
				step ++;
				timer = 0;
			}
			else
			{
				scl += CUT3_LEVELUP_SCL_SPEED * dltTime;
			}
			cut3_imageLevelUpT.transform.localScale = new Vector3( scl, scl, 1 );

			break;
			
			//----------------------------------------------------------
			
		case 34:
			scl = cut3_imageLevelUpT.transform.localScale.x;
			
			// Shrinks at the same rate until the scale is at or below 1, then clamps to 1.
			if( scl <= 1 )
			{
				scl = 1;
				step ++;
				timer = 0;
			}
			else
			{
				scl -= CUT3_LEVELUP_SCL_SPEED * dltTime;
			}
			
			cut3_imageLevelUpT.transform.localScale = new Vector3( scl, scl, 1 );
			
			break;
			
			//----------------------------------------------------------
			
		case 35:
			for( int i = 0 ; i < aoStars.Length ; i ++ )
			{
				GameObject	obj = aoStars[ i ];
				GameStateManager.DeactivateChildren( obj, true );
				obj.SetActiveRecursively( true );

				vec3 = obj.transform.localPosition;
				
				float	sx2;
				// i below 3 picks the left-hand start range and a leftward speed; the rest go
				// right.
				if( i < 3 )
				{
					sx2 = Random.Range( CUT3_STAR_INIT_LX_MIN, CUT3_STAR_INIT_LX_MAX );
					avecStar[ i ] = new Vector3( Random.Range ( -CUT3_STAR_ADD_X_MIN , -CUT3_STAR_ADD_X_MAX ), Random.Range ( CUT3_STAR_ADD_Y_MIN , CUT3_STAR_ADD_Y_MAX ), 0 );
				}
				else
				{
					sx2 = Random.Range( CUT3_STAR_INIT_RX_MIN, CUT3_STAR_INIT_RX_MAX );
					avecStar[ i ] = new Vector3( Random.Range ( CUT3_STAR_ADD_X_MIN , CUT3_STAR_ADD_X_MAX ), Random.Range ( CUT3_STAR_ADD_Y_MIN , CUT3_STAR_ADD_Y_MAX ), 0 );
				}
				
				float	sy2;
				sy2 = Random.Range( CUT3_STAR_INIT_Y_MIN, CUT3_STAR_INIT_Y_MAX );
				
				obj.transform.localPosition = new Vector3( sx2, sy2, vec3.z );
			}
			
			step ++;
			timer = 0;
			break;
			
			//----------------------------------------------------------

		case 36:
			//  移動
			
			if( timer > CUT3_STAR_DISP_TIME )
			{
				step ++;
				timer = 0;
			}
			
			
			// Stars fly for 0.3 s: position moves by velocity times frame time, then gravity is
			// added to the vertical speed.
			for( int i = 0 ; i < aoStars.Length ; i ++ )
			{
				GameObject	obj = aoStars[ i ];

				Vector3		pos;
				float	sx2, sy2;
				
				pos = obj.transform.localPosition;
				
				sx2 = pos.x + avecStar[ i ].x * dltTime;
				sy2 = pos.y + avecStar[ i ].y * dltTime;

				obj.transform.localPosition = new Vector3( sx2,sy2, pos.z );

				//  引力
				avecStar[ i ].y += CUT3_STAR_ADD_ADD_Y;
			}
			
			break;
			
			//----------------------------------------------------------
			
		case 37:
			//  フェードアウト
			float		time2;
			float		alpha2;
			
			time2 = CUT3_FADEOUT_TIME;
			// Alpha is capped at 0.7 and reached after 0.2 s, so 0.1 s gives 0.35 and the final
			// frame stays partly visible.
			alpha2 = ( timer / time2 ) * 0.7f;
			
			if( alpha2 >= 0.7f )
			{
				alpha2 = 0.7f;
				step = 50;
				timer = 0;
			}

			{
				foreach( var item in aoStars )
				{
					// All stars are hidden on every frame of this fade.
					GameStateManager.DeactivateChildren( item, false );
					item.SetActiveRecursively( false );
				}
				
				Color		clr;
				clr = imageMask.renderer.material.color;
				
				GameStateManager.DeactivateChildren( imageMask, true );
				imageMask.SetActiveRecursively( true );
				imageMask.renderer.material.color = new Color( clr.r, clr.g, clr.b, alpha2 );
			}
			
			break;
			
			//----------------------------------------------------------
			
		case 50:
			GameStateManager.DeactivateChildren( imageTouch.gameObject, true );
			imageTouch.gameObject.SetActiveRecursively( true );
			
			// Blinks once a second: timer 0 to 1 shows the prompt and 1 to 2 hides it. timer is
			// reset on entry, so the prompt starts visible.
			imageTouch.gameObject.renderer.enabled = ( ( (int)( timer / WAIT_TOUCH_BLINK ) % 2 ) == 0 );
			
			break;

			//----------------------------------------------------------
			
		case 51:
			// Once the object is inactive Unity stops calling Update, so the callback runs a
			// single time.
			GameStateManager.DeactivateChildren( gameObject, false );
			gameObject.SetActiveRecursively( false );
			
			//  終了報告
			if( callback != null )
			{
				callback( this );
			}
			
			break;			
		}
	}

	//--------------------------------------------------------------

	private void UpdateCut1()
	{
		float		dltTime = Time.deltaTime;

		float		sx;

		//  背景１
		Vector3		vec3B1;
		vec3B1 = cut1_imageBackT1.transform.localPosition;
		
		sx = vec3B1.x;
		sx -= ( CUT1_SCROLL_SPEED * dltTime );
		// Wraps a background that has left the screen: x -970 becomes 950.
		if( sx < -SCREEN_W )
		{
			sx += SCREEN_W * 2;
		}
		
		cut1_imageBackT1.transform.localPosition = new Vector3( sx, vec3B1.y, vec3B1.z );
		


		//  背景２
		Vector3		vec3B2;
		vec3B2 = cut1_imageBackT2.transform.localPosition;
		
		sx = vec3B2.x;
		sx -= ( CUT1_SCROLL_SPEED * dltTime );
		if( sx < -SCREEN_W )
		{
			sx += SCREEN_W * 2;
		}
		
		cut1_imageBackT2.transform.localPosition = new Vector3( sx, vec3B2.y, vec3B2.z );




		//  ボール回転
		
		float		sz;
		sz = CUT1_BALL_ROT_SPEED * dltTime;
		
		imageBall.transform.Rotate( 0, 0, sz, Space.World );
	}
	
	//--------------------------------------------------------------

	private void UpdateCut2()
	{
		float		dltTime = Time.deltaTime;
		
		float		sx;
		float		sy;
		float		scl;
		

		
		Vector3		vec3;
		
		vec3 = imageBall.transform.localScale;
		// The x scale is written to both axes, so the first cut 2 frame evens out the slightly
		// different 48/442 and 48/443 scales.
		scl = vec3.x;

		scl += ( CUT2_BALL_SCL_SPEED * dltTime );
		
		imageBall.transform.localScale = new Vector3( scl, scl, vec3.z );
		


		
		float		rot;
		rot = CUT2_BALL_ROT_SPEED * dltTime;
		
		imageBall.transform.Rotate( 0, 0, rot, Space.World );

		//  ＧＫ

		{
			Vector3		vec3B2;
			vec3B2 = cut2_imageGK.transform.localPosition;
			
			sx = vec3B2.x;
			sy = vec3B2.y;

			sx += CUT2_GL_ADD_X * dltTime;
			sy += CUT2_GL_ADD_Y * dltTime;
			
			cut2_imageGK.transform.localPosition = new Vector3( sx, sy, vec3B2.z );
		}
	}
	
	//--------------------------------------------------------------
	
	public void SetStart( Callback callback )
	{
		this.callback = callback;
		
		//---
		step = 0;
		// Runs step 0 at once, so the screen is activated and set up within this call, before the
		// next Update.
		UpdateView();
		//---
	}

	//--------------------------------------------------------------

	private void OnClickImage()
	{
		// Taps are ignored except while waiting at step 50.
		if( step != 50 )
		{
			return;
		}
		
		Sound.PlaySe( LabelButton.DEFAULT_SE_CLICK );
		
		step ++;
		timer = 0;
	}

	//--------------------------------------------------------------

	public LevelUpReport GetReporter()
	{
		// Holds whatever SetReporter stored; nothing in this class reads it.
		return reporter;
	}
	
	//--------------------------------------------------------------
	
	public void SetReporter( LevelUpReport in_reporter )
	{
		reporter = in_reporter;
	}
	
	//--------------------------------------------------------------
	public delegate void Callback( ImageScreenForLevelUp instance );
}
