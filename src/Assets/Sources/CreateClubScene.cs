using System;
using DataBase;
using PlayerAvatar;
using UnityEngine;
using Network;

/// <summary>
/// 発足画面シーンスクリプト.
/// </summary>
public class CreateClubScene : MonoBehaviour {
	//==================================================
	// 定数.
	//==================================================
	private static readonly int PRESET_EMBLEM_INDEX = 0;
	/// <summary>
	/// Both presets are positions in master-data arrays, not ids; the GetPreset methods turn them
	/// into ids.
	/// </summary>
	private static readonly int PRESET_UNIFORM_INDEX = 0x0;

	//==================================================
	// 変数.
	//==================================================
	#region public
	/// <summary>
	/// 生成するパネルを管理するマネージャー.
	/// </summary>
	public UIPanelManager panelManager;
	/// <summary>
	/// クラブネーム入力フィールド.
	/// </summary>
	public TextField nameInputField;
	/// <summary>
	/// 地域のチョイス.
	/// </summary>
	public Choice areaChoice;
	/// <summary>
	/// 郷土のチョイス.
	/// </summary>
	public Choice townChoice;

	public AvatarController confirmViewAvatar;

	/// <summary>
	/// 確認チーム名表示.
	/// </summary>
	public Label confirmTeamView;
	/// <summary>
	/// 確認地域表示.
	/// </summary>
	public Label confirmAreaView;
	/// <summary>
	/// 確認町表示.
	/// </summary>
	public Label confirmTownView;
	/// <summary>
	/// 確認エンブレム表示.
	/// </summary>
	public GameObject confirmEmblem;

	/// <summary>
	/// 名前決定画面の矢印アイコン.
	/// </summary>
	public GameObject pNameArrowIcon;
	/// <summary>
	/// 確認画面の矢印アイコン.
	/// </summary>
	public GameObject pConfirmArrowIcon;
	/// <summary>
	/// 確認画面のOKアイコン.
	/// </summary>
	public GameObject pConfirmOkIcon;
	#endregion

	#region private
	/// <summary>
	/// emblemId and uniformId are set only by SkipUniformAndEmblemSelect before sign-up; a
	/// hometownId of 0 means no town chosen, and the decide step rejects it.
	/// </summary>
	private int emblemId;
	private int hometownId;
	private int areaId;
	private int uniformId;
	private string clubName = string.Empty;			// クラブ名
	/// <summary>
	/// Last name produced from the hometown; the decide step compares clubName with it to warn when
	/// the user kept it unchanged.
	/// </summary>
	private string clubNameAuto = string.Empty;		// クラブ名
	/// <summary>
	/// Type of the previous generated name, so a random roll of 0 switches to whichever of HEAD and
	/// TAIL was not used last.
	/// </summary>
	private ClubNameData.TYPE old_Type = ClubNameData.TYPE.HEAD;		// 前回のクラブ名生成タイプ

	private static Dialog.Callback backCallback;		// 戻る
	#endregion

	#region monobehaviour
	/// <summary>
	/// システムコール：覚醒時.
	/// </summary>
	public void Awake() {
		//  フルスクリーンに変更
		GameStateManager.SetUseFullScreen(true);

		// マスターデータのロード.
		if( ManagerBase<UniformSetDataManager, UniformSetData>.Count == 0 ) ManagerBase<UniformSetDataManager, UniformSetData>.Instance.Load();
		// Master tables are loaded only when empty, so revisiting the scene reuses them.
		if( ManagerBase<ClubNameDataManager, ClubNameData>.Count == 0 ) ManagerBase<ClubNameDataManager, ClubNameData>.Instance.Load();

		// 透明カメラをセットアップ.
		CameraUtility.setupCamera();
	}

	/// <summary>
	/// システムコール：開始.
	/// </summary>
	public void Start() {
#region クラブ名入力画面
		// クラブ名初期化.
		nameInputField.Text = clubName;

		// ホームタウン初期化.
		// ゲスト：なし、ゲスト以外：ユーザデータで初期表示.
		if( hometownId == 0 ) areaId = 0;
		else {
			// ユーザの郷土を取得し、地域IDを設定する.
			HometownData hometownData = ManagerBase<HometownDataManager, HometownData>.Get( hometownId );
			// The area comes from the hometown's master record so the area choice can be
			// preselected.
			areaId = hometownData.area_id;
		}

		// 地域チョイスを更新.
		areaChoice.SetupList();

		// 地域チョイスを初期化.
		areaChoice.SetSelectedItemWithData( areaId );

		// 郷土チョイスを更新.
		hometownId = UpdateTownList();
		// UpdateTownList returns the old hometownId and clears the field, so the id is captured
		// across the list reset and then used to reselect the town.
		townChoice.SetSelectedItemWithData( hometownId );
		pNameArrowIcon.SetActive( false );
#endregion
	}

	/// <summary>
	/// システムコール：更新.
	/// </summary>
	public void Update() {
	}
	#endregion

	#region イベント処理(地域).
	/// <summary>
	/// イベント：地域のチョイスが変更したときのイベント処理.
	/// </summary>
	public void OnChoicePanelNameArea() {
		// 地域IDが更新されたので、それに伴い街リストを更新する.
		areaId = (int)areaChoice.list.SelectedItem.Data;
		// The return value is dropped here, so changing the area leaves hometownId at 0 until a
		// town is picked.
		UpdateTownList();
	}

	/// <summary>
	/// イベント：郷土のチョイスが変更された時のイベント処理.
	/// </summary>
	public void OnChoicePanelNameTown() {
		// 郷土のチョイスから郷土のIDを設定する.
		hometownId = (int)townChoice.list.SelectedItem.Data;
		// A town choice builds a club name: Random.Range(0, 3) gives 0, 1 or 2, a 0 becomes the
		// type opposite to last time, and a random entry of that type goes after the town name for
		// HEAD or before it otherwise. The result fills clubName, the field and clubNameAuto.
		if( hometownId != 0 ) {
			string name = ManagerBase<HometownDataManager , HometownData>.Get( hometownId ).name;
			ClubNameData.TYPE tp = (ClubNameData.TYPE)UnityEngine.Random.Range( 0 , 3 );
			if( tp == 0 ) tp = (old_Type == ClubNameData.TYPE.HEAD)? ClubNameData.TYPE.TAIL : ClubNameData.TYPE.HEAD;
			ClubNameData[] mcnd = ClubNameDataManager.GetData( tp );
			if( mcnd != null && mcnd.Length > 0 ) {
				int index = UnityEngine.Random.Range(0, mcnd.Length);
				// Integer Random.Range excludes its upper bound, so the index is already within
				// 0..Length-1; this line keeps it there regardless.
				if( index >= mcnd.Length ) index = 0;
				if( tp == ClubNameData.TYPE.HEAD ) name += mcnd[index].name;
				else name = mcnd[index].name + name;
				this.clubName = name;
				nameInputField.Text = clubName;
				clubNameAuto = this.clubName;
			}
			// Updated even when that type has no entries, so the next roll of 0 alternates from
			// it.
			old_Type = tp;
		}
	}

	/// <summary>
	/// 地域IDにより郷土リストを更新する.
	/// </summary>
	private int UpdateTownList() {
		// Points the town list at areaId and refreshes the button, then clears hometownId and
		// returns the value it held before.
		CreateClubTownListGenerator townListGenerator = townChoice.list.GetComponent<CreateClubTownListGenerator>();
		townListGenerator.SetArea(areaId);
		townChoice.UpdateButton();
		int te = hometownId;
		hometownId = 0;
		return te;
	}
	#endregion

	#region イベント処理(選択要素DECIDE)
	/// <summary>
	/// イベント：ネーム画面DECIDE.
	/// </summary>
	public void OnButtonClickPanelNameDecide() {
		// Checks run in order and the first failure shows a warning and stops; a name equal to the
		// generated one asks for confirmation and continues only on Yes.
		DialogManager dM = DialogManager.Instance;

		// クラブ名が空かのチェック.
		if(string.IsNullOrEmpty(clubName))
		{
			dM.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_ERROR_NOTHING_CLUBNAME") , SystemDialog.AppearanceType.Warning , SystemDialog.ButtonType.Ok);
			return;
		}

		// 文字列に使用不可能な文字列が含まれていないかのチェック
		if (!NgWordDataManager.IsValid(this.clubName))
		{
			dM.CallAppliDialog( TextDataManager.Change("C_CREATECLUB_MESSAGE_ERROR_WRONG_CLUBNAME")
			                   , SystemDialog.AppearanceType.Warning
			                   , SystemDialog.ButtonType.Ok);
			return;
		}

		if(hometownId == 0)
		{
			dM.CallAppliDialog(TextDataManager.Change("C_CREATECLUB_MESSAGE_ERROR_NOTHING_HOMETOWN")
			                   , SystemDialog.AppearanceType.Warning
			                   , SystemDialog.ButtonType.Ok);
			return;
		}

		// Equal to the generated name means the user did not edit it.
		if(clubName.CompareTo (clubNameAuto) == 0)
		{
			dM.CallAppliDialog( TextDataManager.Change("C_CREATECLUB_MESSAGE_WARNING_UNCHANGED")
			                   , SystemDialog.AppearanceType.Confirm
			                   , SystemDialog.ButtonType.YesNo
			                   , (Dialog _dialog , int _result) => {
				if( _result == Dialog.RESULT_YES ) ShowUniformList();
			} );
			return;

		}

		ShowUniformList();
	}

	private void ShowUniformList()
	{
		// No selection screens are shown: preset ids are filled in, and CallBackConfirmDialog gets
		// result 1 in place of a dialog answer.
		SkipUniformAndEmblemSelect();	// ユニフォームの選択画面はスキップする。

		CallBackConfirmDialog(null ,1);
	}
	
	/// <summary> ユニフォームの選択画面をスキップしてユニフォームを選択する </summary>
	private void SkipUniformAndEmblemSelect()
	{
		uniformId = GetPresetUniformId();	// ユニフォームにIDを仮セット。エンブレムと同様にスキップしたとしてOK
		emblemId = GetPresetEmblemId();	// エンブレムIDを仮セット。
	}

	/// <summary>
	/// Reached only after the follow-up get-user request succeeds; the confirm panel is filled, but
	/// its arrow and OK icons stay hidden.
	/// </summary>
	private void SetupPanelConfirmAtShortTutorial()
	{
		// 確認画面へ遷移.
		panelManager.BringIn("PanelConfirm");
		
		// 確認画面をセットアップ.
		SetupPanelConfirm();
		// 矢印アイコンを消す.
		pConfirmArrowIcon.SetActive(false);
		// 確認画面のOKアイコンを消す.
		pConfirmOkIcon.SetActive(false);
	}
	

	
	/// <summary> エンブレムのプリセットIdを返す。(プリセットIndexが入っているところを返却する) </summary>
	public int GetPresetEmblemId()
	{
		// The first entry of the create-club emblem list is used; an empty list throws instead of
		// giving a default.
		EmblemData[] emblems = EmblemDataManager.MakeListForCreateClub();
		if(emblems.Length == 0)
		{// リストがない
			throw new Exception("emblemsのマスターデータにデータがありません");
		}

		return emblems[PRESET_EMBLEM_INDEX].id;
	}

	/// <summary> ユニフォームのプリセットUniformSetDataIdを返す </summary>
	public int GetPresetUniformId()
	{
		// The first uniform set in master data is used; an empty table throws.
		UniformSetData[] userUniforms = DataBase.ManagerBase<UniformSetDataManager, UniformSetData>.AllDataToArray;
		if(userUniforms.Length == 0)
		{// リストがない
			throw new Exception("uniformSetのマスターデータにデータがありません");
		}
		
		
		return userUniforms[PRESET_UNIFORM_INDEX].id;
	}

	
	private void CallbackUniformAndEmblemSupplement()
	{
		
		// ここにいくときには、ユニフォーム　が発足に必要なデータであるので決め打ちで突っ込む
		CallBackConfirmDialog(null ,1);
	}

	#endregion
	
	#region イベント処理(名前入力)
	/// <summary>
	/// イベント：ネーム画面BACK.
	/// </summary>
	public void OnButtonClickPanelNameBack() {
	}

	/// <summary>
	/// イベント：クラブネーム入力フィールド変更.
	/// </summary>
	public void OnFieldInputPanelName() {
		// 改行を削除する
		nameInputField.Text = nameInputField.Text.Replace("\r", string.Empty).Replace("\n", string.Empty).Trim();

		// クラブネームの代入.
		// クラブ名文字数を取得
		int LENGTH = ManagerBase<GameConstantDataManager, GameConstantData>.Get( "LENGTH_CLUB_NAME" ).intValue;

		// Line breaks are removed and the text trimmed before measuring; a name longer than
		// LENGTH_CLUB_NAME is cut to that many characters, trimmed again, written back and warned
		// about. Example: with a limit of 10, a 12-character entry keeps its first 10 characters
		// without trailing spaces.
		if( nameInputField.Text.Length > LENGTH ) {
			// テキストフィールドに反映
			clubName = nameInputField.Text.Substring( 0/* 開始場所 */, LENGTH );
			clubName = clubName.Trim();
			nameInputField.Text = clubName;
			nameInputField.Update();

			// ダイアログ生成
			DialogManager dM = DialogManager.Instance;
			dM.CallAppliDialog(string.Format( TextDataManager.Change("C_CREATECLUB_MESSAGE_INPUTNAME_MAX_OVER"), LENGTH ), SystemDialog.AppearanceType.Warning, SystemDialog.ButtonType.Ok);
		} else {
			// テキストフィールドから取得
			clubName = nameInputField.Text;
		}
	}
	#endregion

	#region イベント処理(確認画面)
	/// <summary>
	/// イベント：確認画面DECIDE.
	/// </summary>
	public void OnButtonClickPanelConfirmDecide() {
		// The Yes/No answer goes straight to CallBackConfirmDialog.
		DialogManager dM = DialogManager.Instance;
		dM.CallAppliDialog( TextDataManager.Change("C_CREATECLUB_MESSAGE_WARNING_CONFIRM_CLUB")
		                   , SystemDialog.AppearanceType.Confirm
		                   , SystemDialog.ButtonType.YesNo
		                   , CallBackConfirmDialog);
	}

	/// <summary>
	/// ユーザ情報を送信する
	/// </summary>
	/// <param name="_dialog"></param>
	/// <param name="_result"></param>
	private void CallBackConfirmDialog(Dialog _dialog ,int _result)
	{
		// Any result other than RESULT_YES does nothing. Otherwise a new UserData gets the name,
		// emblem and hometown plus the field and keeper items of the chosen uniform set,
		// invitation and social ids are left null, the confirm icons are hidden and a sign-up is
		// sent with its reply going to CallbackMessage.
		if (_result == Dialog.RESULT_YES) {	// ダイアログの「はい」を選択されました
			// ユーザIDの作成
			UserData _userData = new UserData();	// ユーザデータのクライアント編集用ユーザーデータ
			
			// ユーザIDに発足のために必要な受け渡し
			_userData.club_name   = clubName;
			_userData.emblem_id   = emblemId;
			_userData.hometown_id = hometownId;
			
			// ユニフォーム
			{
				// uniformId must already be set by SkipUniformAndEmblemSelect; otherwise the
				// lookup uses id 0.
				UniformSetData uniformData = ManagerBase<UniformSetDataManager, UniformSetData>.Get(uniformId);
				_userData.field_uniform_items	= uniformData.field_uniform_items;
				_userData.keeper_uniform_items	= uniformData.keeper_uniform_items;
			}

			_userData.invitation_id	= null;
			_userData.facebook_id =	null;
			_userData.twitter_id =	null;

			// ボタンの表示変更
			pConfirmArrowIcon.SetActive(false);
			// Hidden while the request runs; CallbackGetUser shows them again if the follow-up
			// request fails.
			pConfirmOkIcon.SetActive(false);
			
			new MessageSignUp (this.CallbackMessage, _userData).Send ();	// 登録
		}
	}

	/// <summary>
	/// 確認画面AGAIN.
	/// </summary>
	public void OnButtonClickPanelConfirmAgain() {
		// ユニフォーム選択画面に遷移
		panelManager.BringIn(panelManager.initialPanel);
		// Goes back to the first panel and hides the name-page arrow.
		pNameArrowIcon.SetActive(false);
	}

	/// <summary>
	/// 確認画面をセットアップする.
	/// </summary>
	private void SetupPanelConfirm() {
		// ユニフォームをセットアップする
		{
			// The confirm avatar wears the set's field uniform and plays the selection animation.
			UniformSetData uniformData = ManagerBase<UniformSetDataManager, UniformSetData>.Get(uniformId);
			confirmViewAvatar.Infomation.SetInfomation(uniformData.field_uniform);
			confirmViewAvatar.Generate();
			confirmViewAvatar.PlayAnimation( AnimationId.C_Select );
		}
		// クラブ名をセットアップする.
		// "チーム名：{0}"
		confirmTeamView.Text = string.Format( TextDataManager.Change("C_CREATECLUB_LABEL_CLUB_NAME"), clubName );
		// Area and town names come from the currently selected choice rows, not from master data.
		confirmAreaView.Text = string.Format( TextDataManager.Change("C_CREATECLUB_LABEL_AREA"), areaChoice.list.SelectedItem.Text );
		confirmTownView.Text = string.Format( TextDataManager.Change("C_CREATECLUB_LABEL_HOMETOWN"), townChoice.list.SelectedItem.Text );

		// エンブレムをセットアップする.
		EmblemData emblemData = ManagerBase<EmblemDataManager, EmblemData>.Get(emblemId);
		// The emblem icon becomes the main texture of confirmEmblem's material.
		confirmEmblem.renderer.material.mainTexture = emblemData.LoadIcon();
	}
	#endregion
	
	#region ネットワーク

	/// <summary>
	/// サインアップした.
	/// </summary>
	/// <param name="_message">メッセージ.</param>
	private bool CallbackMessage( Message _message ) {
		// Only SignUp is handled. On success, any returned MyData is merged into the user data and
		// the uniform refreshed, then a get-user request is sent and true returned. On failure, an
		// unsupported-character error restores the generated name and later returns to the first
		// panel, and a used device token sends the user to login; if both flags are set, the
		// device-token text and action win because they are assigned last. Other failures return
		// false.
		switch ( _message.Command ) {
		case Command.SignUp:
			// サインアップメッセージを取得
			MessageSignUp _signUpMessage = (MessageSignUp)_message;
			
			if ( _message.IsSuccess ) {	// サインアップ成功
                if (_signUpMessage.MyData != null) {
                    // マイデータ受け渡しの場合のみ.
                    GameStateManager.UserData.UpdateData(_signUpMessage.MyData);
                    GameStateManager.Instance.UpdateUserUniform();
                }
				//　サインアップ時サーバのデータと差分が生じている可能性があるのでバックグランドでプレイヤー情報を取る
				new MessageGetUser(this.CallbackGetUser).Send();
				return true;//　あとでコールバックでShortTutorialManager.EndTutorialStateEasy(ShortTutorialState.CREATECLUB);を呼ぶ
			}
			{
				string errorMessage = null;
				Dialog.Callback dialogCallback = null;
				if ( _signUpMessage.IsNotSupportedCharacter ) {	// ニックネームに使用出来ない文字が設定されている
					errorMessage = TextDataManager.Change("C_NAME_ERROR_SIGNUP");
					// The field and clubName both go back to the last generated name.
					this.nameInputField.Text = this.clubName = this.clubNameAuto;
					dialogCallback = (Dialog dialog, int result) => {
						panelManager.BringIn( panelManager.initialPanel );
					};
				}
				
				if ( _signUpMessage.IsUsedOutDeviceToken ) {	// すでに存在しているデバイストークン
					errorMessage = TextDataManager.Change("C_DEVICE_TOKEN_ERROR_SIGNUP");
					dialogCallback = (Dialog dialog, int result) => {
						// 「戻る」を押されたらログイン画面に戻る
						GameStateManager.GotoLogin();
					};
				}
                
				if ( errorMessage != null ) {	// エラーあり
					DialogManager dialogManager = DialogManager.Instance;
					dialogManager.CallAppliDialog(
                        errorMessage,
                        SystemDialog.AppearanceType.Warning,
                        SystemDialog.ButtonType.Ok,
                        dialogCallback ,0 );
					return true;
				}
			}
			break;
		}
		return false;
	}
	
	/// <summary>
	/// おまけで飛んでくるコールバックを処理する
	/// </summary>
	/// <returns><c>true</c>, if MyData was gotten, <c>false</c> otherwise.</returns>
	/// <param name="_message">_message.</param>
	private bool CallbackGetUser( Message _message ) {
		MessageGetUser getUserMessage = ( MessageGetUser )_message;
		// On success, login totals are updated, the confirm panel shown and the CREATECLUB
		// tutorial step ended; on failure only the confirm icons come back.
		if ( _message.IsSuccess ) {
			GameStateManager.TotalLoginData.UpdateData(getUserMessage.TotalLoginCount);
			this.SetupPanelConfirmAtShortTutorial();
			ShortTutorialManager.EndTutorialStateEasy(ShortTutorialState.CREATECLUB);	// ここでチュートリアルのステートを次に進めること
			return true;
		}
		else {
			// ボタンの表示変更
			pConfirmArrowIcon.SetActive(true);
			pConfirmOkIcon.SetActive(true);
		}
		return false;
	}
	#endregion
}
