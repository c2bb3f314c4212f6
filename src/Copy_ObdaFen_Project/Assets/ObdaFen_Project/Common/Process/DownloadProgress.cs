/*
 * Drives a download screen whose back panel and description panel grow from zero scale. After
 * that, the description panel cycles through pages of textures, switching every four seconds or on
 * a tap. Update runs a step machine: START, then WAIT, OUT, IN and back to WAIT, while QUIT
 * shrinks everything and resets to START. Each frame it also spins the loading circle and sizes
 * the green ball and the percentage text from AssetBundleLoader's meter progress. The fields
 * back_x, back_y, desc_x and desc_y carry the animated sizes between frames. Separate static
 * methods open and close one tracked downloading dialog loaded from Resources.
 */
using UnityEngine;

public class DownloadProgress : MonoBehaviour
{
	public GameObject				pBackBG;
	public GameObject				pDataLoadBar;
	public GameObject				pDescriptionBG;
	public Texture[]				pTexBg;
	public Texture					pTexBarcode;
	public GameObject				pGrayBall;
	public PackedSprite				pGreenBall;
	public GameObject				pLoadingCircle;
	public Label					pLoadProgress;
	public GameObject				pPageBG;
	public GameObject				pPageNum;
	public Texture[]				pTexPageNum;
	public GameObject				pTouchArea;
	
	private static readonly string DOWNLOADING_DIALOG = "CrossOver/DownloadProgress";
	
	private enum BGSTEP{
		START,
		IN,
		WAIT,
		OUT,
		QUIT,
	}
	
	private bool					isCheckBarcode;
	private int 					texnum;
	private float 					wait_time;
	
	private float 					back_x;
	private float 					back_y;
	private float 					desc_x;
	private float 					desc_y;
	private float 					circle_z;
	
	private BGSTEP 					step;
	
	private float 			WAITTIME 		= 4.0f;
	private float			SPEED 			= 0.2f;
	private float			CIRCLE_SPEED 	= 0.7f;
	private float 			BACKBG_W 		= 914.0f;
	private float 			BACKBG_H 		= 571.0f;
	private float 			DESCRIPTION_W 	= 900.0f;
	private float 			DESCRIPTION_H 	= 556.0f;
	private int 			MAX_TEX 		= 7;
	private float 			bg_z 			= 1.0f;
	
	//----------------------------------------------
	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{
		// The scale fields start at 0, so both panels begin collapsed and START grows them.
		pBackBG.gameObject.transform.localScale = new Vector3( back_x, back_y, bg_z );
		pDescriptionBG.gameObject.transform.localScale = new Vector3( desc_x, desc_y, bg_z );
		pTouchArea.SetActive (false);
		pLoadProgress.text = "00";
		pLoadProgress.SetVisible( false );
	}

	//----------------------------------------------
	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
		float dt = Time.deltaTime;
		if( !isCheckBarcode ){
			// Checked once, on the first frame. The barcode texture replaces page 0 in this
			// instance's array and the current page is applied again.
			if( GameConstantDataManager.Get("MENU_ENABLE_BARCODE").intValue == 1 ){
				pTexBg[0] = pTexBarcode;
				pDescriptionBG.renderer.material.mainTexture = pTexBg[texnum];
			}
			isCheckBarcode = true;
		}

		LoadCircleRotate();
		GreenBallGage();
		// The fraction is cast down to a whole percent, so progress 0.456 shows 45%.
		int now_progress = (int)LoadProgress();
		pLoadProgress.text = now_progress.ToString() + "%";
		switch( step ){
		case BGSTEP.START:
			if( !pBackBG.activeSelf ){
				pBackBG.SetActive( true );
			}
			if( !pDescriptionBG.activeSelf ){
				pDescriptionBG.SetActive( true );
			}
			// The && short-circuits, so the description panel starts growing only after the back
			// panel has reached full size.
			if( BackBgINorOut( pBackBG , BACKBG_W, BACKBG_H, true ) && 
				DescriptionINorOut( pDescriptionBG, DESCRIPTION_W, DESCRIPTION_H, true ) ){
					AccessoriesSetActive( true );
					step = BGSTEP.WAIT;
			}
			break;
		case BGSTEP.IN:
			if( DescriptionINorOut( pDescriptionBG, DESCRIPTION_W, DESCRIPTION_H, true ) ){
				pTouchArea.SetActive ( true );
				step = BGSTEP.WAIT;
			}
			break;
		case BGSTEP.WAIT:
			wait_time += dt * 1.0f;
			if( wait_time >= WAITTIME ){
				wait_time = 0;
				pTouchArea.SetActive ( false );
				step = BGSTEP.OUT;
			}
			break;
		case BGSTEP.OUT:
			if( DescriptionINorOut( pDescriptionBG, 0, 0, false ) ){
				texnum ++;
				// Page indices run from 0 to MAX_TEX (7) inclusive, so pTexBg and pTexPageNum need
				// at least eight entries.
				if( texnum > MAX_TEX ){
					texnum = 0;
				}
				pDescriptionBG.renderer.material.mainTexture = pTexBg[texnum];
				pPageNum.renderer.material.mainTexture = pTexPageNum[texnum];
				step = BGSTEP.IN;
			}
			break;
		case BGSTEP.QUIT:
			AccessoriesSetActive( false );
			// Both panels shrink together here, but only the back panel reaching zero ends the
			// step.
			DescriptionINorOut( pDescriptionBG, 0, 0, false );
			if( BackBgINorOut( pBackBG, 0, 0, false ) ){
				pBackBG.SetActive( false );
				pDescriptionBG.SetActive( false );
				pTouchArea.SetActive ( false );
				texnum = 0;
				pDescriptionBG.renderer.material.mainTexture = pTexBg[texnum];
				pPageNum.renderer.material.mainTexture = pTexPageNum[texnum];
				// DownloadProgress表示の切替えが見えない問題の対処
				DialogManager.Instance.SetObjectMarkNetworkAccessActive(true);
				step = BGSTEP.START;
			}
			break;
		default:
			break;
		}
	}

	/// <summary>
	/// Moves the panel scale toward rx, ry at DESCRIPTION_W / SPEED = 4500 units per second on x,
	/// so a full grow or shrink takes about 0.2 s. The value is clamped to the target exactly, so
	/// the equality test reports arrival on the next call, one frame after the panel stops.
	/// </summary>
	bool DescriptionINorOut( GameObject bg, float rx, float ry, bool fio ){
		float dt = Time.deltaTime;
		if( bg.gameObject.transform.localScale.x == rx && bg.gameObject.transform.localScale.y == ry ){
			return( true );
		}
		if( fio ){
			desc_x += dt * ( DESCRIPTION_W / SPEED );
			desc_y += dt * ( DESCRIPTION_H / SPEED );
			if( desc_x >= rx ){
				desc_x = rx;
			}
			if( desc_y >= ry ){
				desc_y = ry;
			}
		}
		else{
			desc_x -= dt * ( DESCRIPTION_W / SPEED );
			desc_y -= dt * ( DESCRIPTION_H / SPEED );
			if( desc_x <= rx ){
				desc_x = rx;
			}
			if( desc_y <= ry ){
				desc_y = ry;
			}
		}
		
		bg.gameObject.transform.localScale = new Vector3( desc_x , desc_y, bg_z );
		return( false );
	}
	
	bool BackBgINorOut( GameObject bg, float rx, float ry, bool fio ){
		float dt = Time.deltaTime;
		if( bg.gameObject.transform.localScale.x == rx && bg.gameObject.transform.localScale.y == ry ){
			return( true );
		}
		if( fio ){
			back_x += dt * ( BACKBG_W / SPEED );
			back_y += dt * ( BACKBG_H / SPEED );
			if( back_x >= rx ){
				back_x = rx;
			}
			if( back_y >= ry ){
				back_y = ry;
			}
		}
		else{
			back_x -= dt * ( BACKBG_W / SPEED );
			back_y -= dt * ( BACKBG_H / SPEED );
			if( back_x <= rx ){
				back_x = rx;
			}
			if( back_y <= ry ){
				back_y = ry;
			}
		}
		
		bg.gameObject.transform.localScale = new Vector3( back_x , back_y, bg_z );
		return( false );
	}
	
	void LoadCircleRotate(){
		float dt = Time.deltaTime;
		if( pLoadingCircle.activeSelf ){
			// 360 / 0.7 is about 514 degrees per second, which is one turn every 0.7 s. The angle
			// is reset at -360 to keep it in range.
			circle_z -= dt * ( 360.0f / CIRCLE_SPEED );
			if( circle_z <= -360.0f ){
				circle_z = 0.0f;
			}
			pLoadingCircle.gameObject.transform.eulerAngles = new Vector3(0.0f, 180.0f, circle_z);
		}
	}
	
	void GreenBallGage(){
		if( pGreenBall != null ){
			AssetBundleLoader loader = AssetBundleLoader.Instance;
			// The ball is filled in proportion to progress. For example, 0.5 gives a UV height of
			// 0.5, a size of 74 by 37 and an upward offset of 29.
			pGreenBall.SetUVs (new Rect (0f, 0f, 1f, 1f * loader.meter.progress ));
			pGreenBall.UpdateUVs ();
			pGreenBall.SetSize ( 74f, 74f * loader.meter.progress );
			pGreenBall.SetOffset (new Vector3(0, 58 * loader.meter.progress, 0));
		}
	}
	
	/// <summary>
	/// A tap skips the rest of the wait and moves straight to the page change. The touch area is
	/// active only during the WAIT step.
	/// </summary>
	void OnButtonClickArea ()
	{
		pTouchArea.SetActive ( false );
		wait_time = 0;
		step = BGSTEP.OUT;
	}
	
	float LoadProgress(){
		AssetBundleLoader loader = AssetBundleLoader.Instance;
		return ( loader.meter.progress * 100.0f );
	}
	
	void AccessoriesSetActive( bool f_active ){
		pDataLoadBar.SetActive( f_active );
		pGrayBall.SetActive( f_active );
		pGreenBall.gameObject.SetActive( f_active );
		pLoadingCircle.SetActive( f_active );
		pLoadProgress.SetVisible( f_active );
		pPageBG.SetActive( f_active );
		pPageNum.SetActive( f_active );
		pTouchArea.SetActive( f_active );
	}
	
	private static GameObject downloadingDialog = null;
	
	/// <summary>
	/// ダウンロード中ダイアログ描写
	/// </summary>
	/// <param name="_z"></param>
	public static void OpenDownloadingDialog(float _z = 200) 
	{
		// Device sleep is turned off while the dialog is open and turned back on only by
		// CloseDownloadingDialog.
		MemoryUtility.SetDeviceSleep(false);
		downloadingDialog 	   = (GameObject)Object.Instantiate(Resources.Load(DOWNLOADING_DIALOG));
		float x 			   = downloadingDialog.transform.localPosition.x;
		float y 			   = downloadingDialog.transform.localPosition.y;
		// Keeps the prefab's x and y and sets only the depth, which is 200 by default.
		downloadingDialog.transform.localPosition = new Vector3(x, y, _z);		
	}
	
	public static bool IsOpenDownloadingDialog() 
	{
		return downloadingDialog != null;
	}
	
	public static void CloseDownloadingDialog() 
	{
		if(downloadingDialog != null)
		{
			MemoryUtility.SetDeviceSleep(true);
			Destroy(downloadingDialog);
			downloadingDialog = null;
		}
	}
	
}
