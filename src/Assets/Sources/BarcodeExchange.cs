/*
 * Drives an avatar-creation screen with two editing modes: a normal mode where numeric text fields
 * set each face part id directly, and a barcode mode where +/- buttons step through per-part
 * tables loaded from BarcodePartsDataManager. Both modes write into one shared
 * PersonAvatarInfomation, and every change ends in MakeCharactor, which pushes that data and a
 * fixed uniform into the player avatar and regenerates it. Start loads the player model from a
 * local asset bundle, fills the eight barcode tables and then calls OnClickChangeMode, so the
 * scene opens in barcode mode. Update spins the avatar around Y while a mouse drag that began
 * inside objArea's renderer bounds lasts.
 */
using UnityEngine;

public class CharaMakeScene : MonoBehaviour {

	//====================================================
	/** Public メンバ変数々 **/

	public PlayerAvatarController	playerObject;				//プレイヤーのアバター

	//====================================================
	/** メンバ変数々 **/

	private PersonAvatarInfomation	personData;					//着せ替えを行える性質を持ちあわせているデータ
	/// <summary>
	/// Uniform passed with every rebuild; Start sets only its shoe colour id, and nothing else in
	/// this class changes it.
	/// </summary>
	private UniformAvatarInfomation uniformData;				//アバターに渡すユニフォームのデータ

	//====================================================
	/** public メンバ変数　**/
	// UI系 //
	public TextField FieldSkin;				//Skinを表示するテキストフィールド
	public TextField FieldHairShape;		//Hairを表示するテキストフィールド
	public TextField FieldHairColor;		//髪の色を表示するテキストフィールド
	public TextField FieldFaceShape;		//顔を表示するテキストフィールド
	public TextField FieldWrinkle;			//Wrinkleを表示するテキストフィールド
	public TextField FieldEye;				//Eyeを表示するテキストフィールド
	public TextField FieldEyebrow;			//Eyebrowを表示するテキストフィールド
	public TextField FieldMouth;			//Mouthを表示するテキストフィールド
	public TextField FieldBeard;			//髭を表示するテキストフィールド

	// アバター回転用 //
	public Camera mCamera;					//カメラ
	/// <summary>
	/// Taken from objArea in Start; its world bounds decide whether a mouse press starts a drag
	/// rotation.
	/// </summary>
	private Renderer mRenderer;				//Rendererの当たり判定取得用
	public GameObject objArea;				//当たり判定取得用ゲームオブジェクト
	/// <summary>
	/// True from a press inside the drag area until the left button is released; Update chooses
	/// between press detection and rotation on this flag.
	/// </summary>
	private bool isPress = false;			//マウスボタンがクリックされているか
	/// <summary>
	/// Screen position from the previous frame of the drag, so each frame rotates by the movement
	/// since the last frame, not since the press.
	/// </summary>
	private Vector3 pressStartPos;			//押された座標の記憶
	/// <summary>
	/// Accumulated yaw in degrees; one pixel of horizontal mouse movement adds one degree.
	/// </summary>
	private float rotY;						//Y軸回転用
	// カメラ //
	public Camera normalCamera;
	/// <summary>
	/// Start activates the zoom camera and deactivates the normal one, and
	/// OnClickChangeCameraButton swaps the two.
	/// </summary>
	public Camera zoomCamera;

	// バーコード //
	private bool isBarcode;
	/** 上から、Skin/HairShape/FaceShape/Wrinkle/Eye/Eyebrow/Mouth/Beard **/
	private BarcodePartsData[] barcode_skin_list;
	/// <summary>
	/// Like the skin table above, each table holds the selectable entries of one part type and is
	/// filled once in Start.
	/// </summary>
	private BarcodePartsData[] barcode_hair_shape_list;
	private BarcodePartsData[] barcode_face_shape_list;
	private BarcodePartsData[] barcode_wrinkle_list;
	private BarcodePartsData[] barcode_eye_list;
	private BarcodePartsData[] barcode_eyebrow_list;
	private BarcodePartsData[] barcode_mouth_list;
	private BarcodePartsData[] barcode_beard_list;
	
	/// <summary>
	/// Current position in each table, starting at 0; SetBarcodeParts moves them with wrap-around
	/// and UpdateBarcodeAvatar reads them.
	/// </summary>
	private int barcode_skin_index;
	private int barcode_hair_shape_index;
	private int barcode_face_shape_index;
	private int barcode_wrinkle_index;
	private int barcode_eye_index;
	private int barcode_eyebrow_index;
	private int barcode_mouth_index;
	private int barcode_beard_index;
	
	/** UIの入れ物 **/
	public GameObject partsNormal;
	/// <summary>
	/// UI containers for normal and barcode mode; OnClickChangeMode activates one and deactivates
	/// the other.
	/// </summary>
	public GameObject partsBarcode;
	/// <summary>
	/// UpdateBarcodeAvatar writes indexes 0 to 7 in the order skin, hair, face, wrinkle, eye,
	/// eyebrow, mouth, beard, so this needs at least eight labels.
	/// </summary>
	public Label[] labelBarcodeParts;


	public void Awake () {

	}

	/// <summary>
	/// Order matters: personData and uniformData are created before OnClickChangeMode, which
	/// rebuilds the avatar from them, and isBarcode is set false right before that call so its
	/// toggle turns barcode mode on.
	/// </summary>
	public void Start () {

		// プレイヤーアバターの用意 //
		AssetBundle tmpAssetBundle = null;
		AssetBundleLoader assetBundleLoader = AssetBundleLoader.Instance;
		// The player bundle is read from local storage, its playermodel prefab handed to the
		// avatar controller and checked, and only then is the bundle unloaded.
		tmpAssetBundle = assetBundleLoader.LoadAssetBundleFromLocal( AssetBundleData.Type.PLAYER.GetLabel() );
		PlayerAvatar.AvatarController.SetupPrefab( AssetBundleDownloader.Load( tmpAssetBundle, "playermodel", typeof( GameObject ) ) as GameObject );
		PlayerAvatar.AvatarController.InitialCheck();
		/**
		 * AssetBundleアンロード
		 */
		AssetBundleLoader.UnLoadCurrentAssetBundle();
		tmpAssetBundle = null;


		// バーコードテーブルの作成 //
		if( BarcodePartsDataManager.Count == 0 ) BarcodePartsDataManager.Instance.Load();
		// The manager is loaded just above only while it is still empty, so later visits reuse its
		// data; each part type gets its own table.
		barcode_skin_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Skin);
		barcode_hair_shape_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Hair);
		barcode_face_shape_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Face);
		barcode_wrinkle_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Wrinkle);
		barcode_eye_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Eye);
		barcode_eyebrow_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Eyebrow);
		barcode_mouth_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Mouth);
		barcode_beard_list = BarcodePartsDataManager.GetPartsList(BarcodePartsData.Type.Bread);

		// カメラのUI消しちゃう
		GameStateManager.DeactivateChildren(normalCamera.gameObject, false);
		// Starts on the zoom camera; OnClickChangeCameraButton reads normalCamera's active flag to
		// decide which way to switch.
		GameStateManager.DeactivateChildren(zoomCamera.gameObject, true);
		normalCamera.gameObject.SetActiveRecursively(false);
		zoomCamera.gameObject.SetActiveRecursively(true);

		/** 回転用 **/
		//オブジェクトからRendererを検出
		mRenderer = (Renderer)objArea.GetComponent("Renderer");

		// 着せ替えデータの用意 //
		personData	   = new PersonAvatarInfomation();
		uniformData	   = new UniformAvatarInfomation();
		// Only the shoe colour id is set; every other uniform field keeps what the
		// UniformAvatarInfomation constructor gives it.
		uniformData.shoes_color_id = 5;

		/** バーコードフラグ建てちゃう！ **/
		isBarcode = false;
		// モード切替
		OnClickChangeMode();
	}

	/// <summary>
	/// A drag begins only when the left button goes down over objArea's bounds; while it lasts,
	/// each frame adds the horizontal mouse delta to rotY and applies it as the avatar's Y
	/// rotation, and releasing the button ends it. Example: moving 40 pixels right over a few
	/// frames turns the avatar 40 degrees.
	/// </summary>
	public void Update () {

		if( isPress == true ){
			if (Input.GetMouseButtonUp(0)) {
				isPress = false;
			}else{
				float distanceX = Input.mousePosition.x - pressStartPos.x;
				// Frames without horizontal movement leave the rotation untouched.
				if( distanceX != 0 ){
					rotY += distanceX;
					playerObject.gameObject.transform.rotation = Quaternion.Euler( new Vector3( 0, rotY, 0 ) );
				}
				// Reset every frame so the next delta is measured from here; without it the turn
				// would keep growing each frame the mouse stays away from the press point.
				pressStartPos = Input.mousePosition;
			}
			
		}else{
			if (Input.GetMouseButtonDown(0)) {
				Vector3 pos = Input.mousePosition;
				// objArea's z is used as the projection depth so the resulting world point can
				// fall inside the area's bounds.
				pos.z = objArea.transform.position.z; // 手前に描画の場合は変更
				Vector3 touchPos =  mCamera.ScreenToWorldPoint ( pos );
				// Presses outside the bounds leave isPress false, so no drag starts.
				if( mRenderer.bounds.Contains(touchPos) ){
					isPress = true;
					pressStartPos = pos;
				}
			}
		}
	}

	/**
	 * カメラの切り替え
	 * -> カメラのボタンなどに適用してください。
	 */
	public void OnClickChangeCameraButton()
	{
		// ズームとノーマル
		if( normalCamera.gameObject.active ){
			// normalCamera's active flag alone picks the direction; both the children (through
			// GameStateManager) and the camera objects themselves are switched.
			GameStateManager.DeactivateChildren(normalCamera.gameObject, false);
			GameStateManager.DeactivateChildren(zoomCamera.gameObject, true);
			normalCamera.gameObject.SetActiveRecursively(false);
			zoomCamera.gameObject.SetActiveRecursively(true);
		}else{
			GameStateManager.DeactivateChildren(normalCamera.gameObject, true);
			GameStateManager.DeactivateChildren(zoomCamera.gameObject, false);
			normalCamera.gameObject.SetActiveRecursively(true);
			zoomCamera.gameObject.SetActiveRecursively(false);
		}
	}

	/**
	 * 髪型のパーツ番号を一個進める
	 * -> 進めるボタンに適用してください。
	 */
	public void OnClickChangeHairButton()
	{
		// Works only in normal mode; hair_shape_id grows by one with no upper bound, and the text
		// field is updated before the rebuild.
		if( !isBarcode ){
			personData.hair_shape_id += 1;
			FieldHairShape.Text = personData.hair_shape_id.ToString();
			
			// アバター再生成
			MakeCharactor();
		}
	}

	/**
	 * バーコードモードの切り替え
	 */
	public void OnClickChangeMode()
	{
		// Every call flips the mode and rebuilds the avatar for the mode entered.
		isBarcode = !isBarcode;
		if( isBarcode ){
			GameStateManager.DeactivateChildren(partsNormal.gameObject, false);
			GameStateManager.DeactivateChildren(partsBarcode.gameObject, true);
			partsNormal.SetActiveRecursively(false);
			partsBarcode.SetActiveRecursively(true);
			// Entering barcode mode overwrites personData from the current table entries,
			// replacing ids typed in normal mode.
			UpdateBarcodeAvatar();
		}else{
			GameStateManager.DeactivateChildren(partsBarcode.gameObject, false);
			GameStateManager.DeactivateChildren(partsNormal.gameObject, true);
			partsBarcode.SetActiveRecursively(false);
			partsNormal.SetActiveRecursively(true);
			// アバター再生成
			FieldSkin.Text = personData.skin_id.ToString();
			// Fields are refilled from personData, so after barcode mode they show the ids the
			// tables last chose.
			FieldHairShape.Text = personData.hair_shape_id.ToString();
			// Shows 0 after barcode mode, because UpdateBarcodeAvatar resets hair_color_id.
			FieldHairColor.Text = personData.hair_color_id.ToString();
			FieldFaceShape.Text = personData.face_shape_id.ToString();
			FieldWrinkle.Text = personData.wrinkle_id.ToString();
			FieldEye.Text = personData.eye_id.ToString();
			FieldEyebrow.Text = personData.eyebrow_id.ToString();
			FieldMouth.Text = personData.mouth_id.ToString();
			FieldBeard.Text = personData.beard_id.ToString();

			MakeCharactor();
		}
	}
	
	/**
	 * アバターの生成
	 */
	public bool MakeCharactor()
	{
		// Person data first, then uniform data with a null second argument; Generate then rebuilds
		// the model from both.
		playerObject.Infomation.SetInfomation(personData);
		playerObject.Infomation.SetInfomation(uniformData, null);
		playerObject.Generate();
		// The avatar is placed back at the origin after every rebuild.
		playerObject.gameObject.transform.position = new Vector3( 0, 0, 0 );

		// The result is always true.
		return true;
	}

	/**
	 * Skin変更
	 */
	public void OnInputSkinID()
	{
		// Empty or non-numeric text is ignored; the check accepts any numeric style, the text is
		// then read again as an int, and the avatar is rebuilt only when the id differs. The other
		// OnInput handlers repeat these steps for their own field.
		string text = FieldSkin.Text;
		if (!string.IsNullOrEmpty(text) && double.TryParse(text, System.Globalization.NumberStyles.Any, null, out double result))
		{
			int num = int.Parse(text);
			// Re-entering the current value causes no rebuild.
			if (personData.skin_id != num)
			{
				personData.skin_id = num;
				
				// アバター再生成
				MakeCharactor();
			}
		}
	}

	/**
	 * 髪型変更
	 */
	public void OnInputHairShapeID()
	{
		// Same steps as OnInputSkinID, for hair_shape_id.
		string text = FieldHairShape.Text;
		if (!string.IsNullOrEmpty(text) && double.TryParse(text, System.Globalization.NumberStyles.Any, null, out double result))
		{
			int num = int.Parse(text);
			if (personData.hair_shape_id != num)
			{
				// Unlike barcode mode, setting a shape here leaves hair_texture_id as it was.
				personData.hair_shape_id = num;
				
				// アバター再生成
				MakeCharactor();
			}
		}
	}
	
	/**
	 * 髪の色変更 
	 */
	public void OnInputHairColorID()
	{
		// Same steps as OnInputSkinID, for hair_color_id.
		string text = FieldHairColor.Text;
		if (!string.IsNullOrEmpty(text) && double.TryParse(text, System.Globalization.NumberStyles.Any, null, out double result))
		{
			int num = int.Parse(text);
			if (personData.hair_color_id != num)
			{
				personData.hair_color_id = num;
				
				// アバター再生成
				MakeCharactor();
			}
		}
	}

	/**
	 * 顔変更
	 */
	public void OnInputFaceShapeID()
	{
		// Same steps as OnInputSkinID, for face_shape_id.
		string text = FieldFaceShape.Text;
		if (!string.IsNullOrEmpty(text) && double.TryParse(text, System.Globalization.NumberStyles.Any, null, out double result))
		{
			int num = int.Parse(text);
			if (personData.face_shape_id != num)
			{
				personData.face_shape_id = num;
				
				// アバター再生成
				MakeCharactor();
			}
		}
	}

	/** 
	 * シワ変更
	 */
	public void OnInputWrinkleID()
	{
		string text = FieldWrinkle.Text;
		if (!string.IsNullOrEmpty(text) && double.TryParse(text, System.Globalization.NumberStyles.Any, null, out double result))
		{
			int num = int.Parse(text);
			if (personData.wrinkle_id != num)
			{
				personData.wrinkle_id = num;
				
				// アバター再生成
				MakeCharactor();
			}
		}
	}

	/**
	 * 目変更
	 */
	public void OnInputEyeID()
	{
		string text = FieldEye.Text;
		if (!string.IsNullOrEmpty(text) && double.TryParse(text, System.Globalization.NumberStyles.Any, null, out double result))
		{
			int num = int.Parse(text);
			if (personData.eye_id != num)
			{
				personData.eye_id = num;
				
				// アバター再生成
				MakeCharactor();
			}
		}
	}

	/**
	 * 眉変更
	 */
	public void OnInputEyebrowID()
	{
		string text = FieldEyebrow.Text;
		if (!string.IsNullOrEmpty(text) && double.TryParse(text, System.Globalization.NumberStyles.Any, null, out double result))
		{
			int num = int.Parse(text);
			if (personData.eyebrow_id != num)
			{
				personData.eyebrow_id = num;
				
				// アバター再生成
				MakeCharactor();
			}
		}
	}

	/** 
	 * 口変更
	 */
	public void OnInputMouthID()
	{
		string text = FieldMouth.Text;
		if (!string.IsNullOrEmpty(text) && double.TryParse(text, System.Globalization.NumberStyles.Any, null, out double result))
		{
			int num = int.Parse(text);
			if (personData.mouth_id != num)
			{
				personData.mouth_id = num;
				
				// アバター再生成
				MakeCharactor();
			}
		}
	}
	
	/** 
	 * 顎髭変更
	 */
	public void OnInputBeardID()
	{
		// Same steps as OnInputSkinID, for beard_id.
		string text = FieldBeard.Text;
		if (!string.IsNullOrEmpty(text) && double.TryParse(text, System.Globalization.NumberStyles.Any, null, out double result))
		{
			int num = int.Parse(text);
			if (personData.beard_id != num)
			{
				personData.beard_id = num;

				// アバター再生成
				MakeCharactor();
			}
		}
	}
	
	/** 
	 * 全アバターを更新
	 */
	public void UpdateBarcodeAvatar()
	{
		// Labels and personData are both written from the entries at the current indices, then the
		// avatar is rebuilt. Only the skin table may be empty, in which case skin shows and uses
		// 0; the other seven tables are indexed directly and need an entry at their index.
		labelBarcodeParts[0].Text = "Skin:" + ( barcode_skin_list.Length > 0 ? barcode_skin_list[barcode_skin_index].parts_id : 0 );
		labelBarcodeParts[1].Text = "Hair:" + barcode_hair_shape_list[barcode_hair_shape_index].parts_id;
		labelBarcodeParts[2].Text = "Face:" + barcode_face_shape_list[barcode_face_shape_index].parts_id;
		labelBarcodeParts[3].Text = "Wrinkle:" + barcode_wrinkle_list[barcode_wrinkle_index].parts_id;
		labelBarcodeParts[4].Text = "Eye:" + barcode_eye_list[barcode_eye_index].parts_id;
		labelBarcodeParts[5].Text = "Eyebrow:" + barcode_eyebrow_list[barcode_eyebrow_index].parts_id;
		labelBarcodeParts[6].Text = "Mouth:" + barcode_mouth_list[barcode_mouth_index].parts_id;
		labelBarcodeParts[7].Text = "Break:" + barcode_beard_list[barcode_beard_index].parts_id;

		personData.skin_id = barcode_skin_list.Length > 0 ? barcode_skin_list[barcode_skin_index].parts_id : 0;
		personData.hair_shape_id = barcode_hair_shape_list[barcode_hair_shape_index].parts_id;
		// Barcode mode always uses hair colour 0 and a hair texture equal to the chosen hair
		// shape, so shape 12 gives texture 12.
		personData.hair_color_id = 0;
		personData.hair_texture_id = personData.hair_shape_id;
		personData.face_shape_id = barcode_face_shape_list[barcode_face_shape_index].parts_id;
		personData.wrinkle_id = barcode_wrinkle_list[barcode_wrinkle_index].parts_id;
		personData.eye_id = barcode_eye_list[barcode_eye_index].parts_id;
		personData.eyebrow_id = barcode_eyebrow_list[barcode_eyebrow_index].parts_id;
		personData.mouth_id = barcode_mouth_list[barcode_mouth_index].parts_id;
		personData.beard_id = barcode_beard_list[barcode_beard_index].parts_id;

		MakeCharactor();
	}

	/**
	 * バーコードのパーツをインクリメントしたりデクリメントする メインのやつ
	 * 引数１：パーツの種類
	 * 引数２：流れの方向（true:inc / false:dec）
	 */
	private void SetBarcodeParts( BarcodePartsData.Type _type, bool _inc )
	{
		// Moves one index by one step and wraps it into its table: with 4 entries, incrementing
		// from 3 gives 4, which becomes 0, and decrementing from 0 gives -1, which becomes 3.
		// Every label and the avatar are then refreshed.
		switch(_type){
			// Skin buttons pass Type.None, so this case, not Type.Skin, drives the skin index.
			case BarcodePartsData.Type.None: // スキン
				// "?+ 1" is the conditional operator with a unary plus, giving +1 or -1.
				barcode_skin_index += _inc ?+ 1 : -1;
				if( barcode_skin_index < 0 ) barcode_skin_index = barcode_skin_list.Length - 1;
				else if( barcode_skin_index >= barcode_skin_list.Length ) barcode_skin_index = 0;
				break;
			
			case BarcodePartsData.Type.Hair: // 髪
				barcode_hair_shape_index += _inc ?+ 1 : -1;
				if( barcode_hair_shape_index < 0 ) barcode_hair_shape_index = barcode_hair_shape_list.Length - 1;
				else if( barcode_hair_shape_index >= barcode_hair_shape_list.Length ) barcode_hair_shape_index = 0;
				break;
				
			case BarcodePartsData.Type.Face: // 顔
				barcode_face_shape_index += _inc ?+ 1 : -1;
				if( barcode_face_shape_index < 0 ) barcode_face_shape_index = barcode_face_shape_list.Length - 1;
				else if( barcode_face_shape_index >= barcode_face_shape_list.Length ) barcode_face_shape_index = 0;
				break;
				
			case BarcodePartsData.Type.Wrinkle: // シワ
				barcode_wrinkle_index += _inc ?+ 1 : -1;
				if( barcode_wrinkle_index < 0 ) barcode_wrinkle_index = barcode_wrinkle_list.Length - 1;
				else if( barcode_wrinkle_index >= barcode_wrinkle_list.Length ) barcode_wrinkle_index = 0;
				break;
				
			case BarcodePartsData.Type.Eye: // 目
				barcode_eye_index += _inc ?+ 1 : -1;
				if( barcode_eye_index < 0 ) barcode_eye_index = barcode_eye_list.Length - 1;
				else if( barcode_eye_index >= barcode_eye_list.Length ) barcode_eye_index = 0;
				break;
				
			case BarcodePartsData.Type.Eyebrow: // 眉
				barcode_eyebrow_index += _inc ?+ 1 : -1;
				if( barcode_eyebrow_index < 0 ) barcode_eyebrow_index = barcode_eyebrow_list.Length - 1;
				else if( barcode_eyebrow_index >= barcode_eyebrow_list.Length ) barcode_eyebrow_index = 0;
				break;
				
			case BarcodePartsData.Type.Mouth: // 口
				barcode_mouth_index += _inc ?+ 1 : -1;
				if( barcode_mouth_index < 0 ) barcode_mouth_index = barcode_mouth_list.Length - 1;
				else if( barcode_mouth_index >= barcode_mouth_list.Length ) barcode_mouth_index = 0;
				break;
				
			case BarcodePartsData.Type.Bread: // 顎髭
				barcode_beard_index += _inc ?+ 1 : -1;
				if( barcode_beard_index < 0 ) barcode_beard_index = barcode_beard_list.Length - 1;
				else if( barcode_beard_index >= barcode_beard_list.Length ) barcode_beard_index = 0;
				break;
		}

		/** アバター更新 **/
		UpdateBarcodeAvatar();
	}

	/**
	 * スキンのインクリメントボタン用
	 */		
	public void OnClickBarcodeSkin_Inc()
	{
		// Type.None reaches the skin case in SetBarcodeParts.
		SetBarcodeParts( BarcodePartsData.Type.None, true );
	}
	/**
	 * スキンのデクリメントボタン用
	 */		
	public void OnClickBarcodeSkin_Dec()
	{
		SetBarcodeParts( BarcodePartsData.Type.None, false );
	}
	
	/**
	 * 髪のインクリメントボタン用
	 */		
	public void OnClickBarcodeHair_Inc()
	{
		SetBarcodeParts( BarcodePartsData.Type.Hair, true );
	}
	/**
	 * 髪のデクリメントボタン用
	 */	
	public void OnClickBarcodeHair_Dec()
	{
		SetBarcodeParts( BarcodePartsData.Type.Hair, false );
	}
	
	/**
	 * 顔のインクリメントボタン用
	 */		
	public void OnClickBarcodeFace_Inc()
	{
		SetBarcodeParts( BarcodePartsData.Type.Face, true );
	}
	/**
	 * 顔のデクリメントボタン用
	 */	
	public void OnClickBarcodeFace_Dec()
	{
		SetBarcodeParts( BarcodePartsData.Type.Face, false );
	}
	
	/**
	 * しわのインクリメントボタン用
	 */		
	public void OnClickBarcodeWrinkle_Inc()
	{
		SetBarcodeParts( BarcodePartsData.Type.Wrinkle, true );
	}
	/**
	 * しわのデクリメントボタン用
	 */	
	public void OnClickBarcodeWrinkle_Dec()
	{
		SetBarcodeParts( BarcodePartsData.Type.Wrinkle, false );
	}
	
	/**
	 * 目のインクリメントボタン用
	 */		
	public void OnClickBarcodeEye_Inc()
	{
		SetBarcodeParts( BarcodePartsData.Type.Eye, true );
	}
	/**
	 * 目のデクリメントボタン用
	 */	
	public void OnClickBarcodeEye_Dec()
	{
		SetBarcodeParts( BarcodePartsData.Type.Eye, false );
	}
	
	/**
	 * 眉のインクリメントボタン用
	 */		
	public void OnClickBarcodeEyebrow_Inc()
	{
		SetBarcodeParts( BarcodePartsData.Type.Eyebrow, true );
	}
	/**
	 * 眉のデクリメントボタン用
	 */	
	public void OnClickBarcodeEyebrow_Dec()
	{
		SetBarcodeParts( BarcodePartsData.Type.Eyebrow, false );
	}
	
	/**
	 * 口のインクリメントボタン用
	 */		
	public void OnClickBarcodeMouth_Inc()
	{
		SetBarcodeParts( BarcodePartsData.Type.Mouth, true );
	}
	/**
	 * 口のデクリメントボタン用
	 */	
	public void OnClickBarcodeMouth_Dec()
	{
		SetBarcodeParts( BarcodePartsData.Type.Mouth, false );
	}
	
	/**
	 * 顎髭のインクリメントボタン用
	 */		
	public void OnClickBarcodeBread_Inc()
	{
		// Beard buttons use Type.Bread, the same value Start used to load the beard table.
		SetBarcodeParts( BarcodePartsData.Type.Bread, true );
	}
	/**
	 * 顎髭のデクリメントボタン用
	 */	
	public void OnClickBarcodeBread_Dec()
	{
		SetBarcodeParts( BarcodePartsData.Type.Bread, false );
	}
}
