/*
 * Shows a gacha group's award progress: the end time, how many plays remain until the next award
 * item group, and up to two award icons with counts whose descriptions open in a dialog when
 * tapped. Setup stores the scene, group, award data and play history, zeroes the counters and
 * calls ReSetup, which can be called again later to refresh from the stored data. ReSetup turns
 * the history into a total play count, asks GachaAwardItemGroupDataManager for the next item group
 * at that count, fills the labels, and reloads icons only when that group ID differs from the
 * cached one. Icons and count labels are shown or hidden by moving them between two layers, and
 * the buttons follow the icon layers.
 */
using UnityEngine;

public class GachaAwardWindow : MonoBehaviour
{
	/// <summary> 有効なレイヤー </summary>
	private const int GUI_STANDERD_LAYER = 0x1b;				//	27
	/// <summary> 無効なレイヤー </summary>
	private const int INVISIBLE_LAYER = 0x1c;					//	28

	//	アワードアイコン
	public UnityEngine.GameObject[]					awardIcons;

	//	アワードアイコン数
	public Label[]					labelAwardCounts;

	//	説明文
	public Label					labelDescription;

	//	期限
	public Label					labelTimeLimit;

	//	終了文
	public Label					labelEnd;

	//	消えるマーク
	public UIButton					buttonAward1;

	//	消えるマーク
	public UIButton					buttonAward2;

	//	ガチャーシーン
	private GachaScene				mGachaScene;

	//	ガチャグループデータ
	private GachaGroupData			mGachaGroupData;

	//	ガチャアワードデータ
	private GachaAwardData			mGachaAwardData;

	//	ガチャアワード履歴
	private Network.MessageGetGachaPlayHistories.GachaAwardsHistory
									mGachaAwardHistory;

	//	現在のポイント（履歴＋ループ回数分）
	private int						mPlayCount;
	//	オリジナルポイント
	private int						mOriginPlayCount;
	//	ループ回数
	private int						mLoopCount;
	//	最大プレイカウント
	private int						mPlayMax;
	//	ループしているか
	private bool					mLoopFlag;

	//	現在のアイテムグループID
	private int						mCurrentItemGroupID						= -1;

	//	アイコン名１
	private string					mAwardIconName1;
	//	アイコン名２
	private string					mAwardIconName2;

	//	アワードテキスト１
	private string					mAwardText1;
	//	アワードテキスト２
	private string					mAwardText2;

	/// <summary>
	/// 起動時処理
	/// </summary>
	public void Awake()
	{
	}

	/// <summary>
	/// 更新時処理
	/// </summary>
	public void Update()
	{
	}

	/// <summary>
	/// セットアップ
	/// </summary>
	/// <param name="scene"></param>
	/// <param name="groupData"></param>
	public void Setup( GachaScene scene, GachaGroupData groupData, GachaAwardData awardData,
					   Network.MessageGetGachaPlayHistories.GachaAwardsHistory awardHistory,
					   bool isResult
					 )
	{
		// Setup replaces all stored inputs and resets the counters before ReSetup recomputes them;
		// mCurrentItemGroupID is not reset, so icons already loaded for the same item group are
		// kept.
		mGachaScene			= scene;
		mGachaGroupData		= groupData;
		mGachaAwardData		= awardData;
		mGachaAwardHistory	= awardHistory;

		mOriginPlayCount	= 0;
		mPlayCount			= 0;
		mLoopCount			= 0;
		mPlayMax			= 0;
		mLoopFlag			= false;

		ReSetup( isResult );
	}

	/// <summary>
	/// 再セットアップ
	/// </summary>
	public void ReSetup( bool isResult )
	{
		//	プレイーカウントを算出
		if( mGachaScene != null && mGachaGroupData != null && mGachaAwardData != null )
		{
			// Counts come from the server history only when one was supplied, since the is-check
			// is false for null; play_cnt is also kept in mOriginPlayCount because
			// Click_ButtonInfo needs the count without the loop offset.
			if( mGachaAwardHistory is Network.MessageGetGachaPlayHistories.GachaAwardsHistory )
			{
				mPlayCount = mGachaAwardHistory.play_cnt;
				mOriginPlayCount = mGachaAwardHistory.play_cnt;
				mLoopCount = mGachaAwardHistory.loop_cnt;
			}

			//	最大プレイカウントを取得
			mPlayMax = GachaAwardItemGroupDataManager.GetGachaAwardMaxCount( mGachaAwardData.id );
			
			//	ループかどうか
			mLoopFlag = ( mGachaAwardData.award_type == GachaAwardData.AwardType.Loop );
			
			//	ループ回数分を加算
			mPlayCount += ( mLoopCount * mPlayMax );
		}
		// A null award data hides the whole window; GachaCandidatePanel passes null when its group
		// has no current award.
		if( mGachaAwardData != null )//	アワードデータがあれば
		{
			gameObject.SetActive( true );

			//	メッセージ初期化
			string message = string.Empty;

			//	終了日時の年月日時分を求める
			System.DateTime	end_at = System.DateTime.Parse( mGachaAwardData.end_at );

			//	終了期限
			labelTimeLimit.Text					= string.Format(
											TextDataManager.Change( "C_GACHA_LABEL_AWARD_TIME_LIMIT" )
										  , end_at.Year
										  , end_at.Month
										  , end_at.Day
										  , end_at.Hour
										  , end_at.Minute
									  );

			//	行き先ガチャアワードアイテムグループを調べる
			int	nextItemGroupID	= GachaAwardItemGroupDataManager.GetNextGachaAwardItemGroupID( mGachaAwardData.id, mPlayCount );

			// Stays null when the manager returns 0 or less, which the branches below treat as
			// every award already reached.
			GachaAwardItemGroupData gachaAwardItemGroupData	= null;
			if( nextItemGroupID > 0 )
			{
				gachaAwardItemGroupData	= GachaAwardItemGroupDataManager.Get( nextItemGroupID );
			}

			//	次周回まで
			message = string.Empty;

			//	終了表示
			string endText = string.Empty;

			//	プレイカウント上限が０じゃなければ
			if( mPlayMax > 0 )
			{
				//　ループの時は
				if( mLoopFlag == true && mPlayMax == 1 )
				{
					// A loop award whose cycle is a single play has no countdown, so a fixed loop
					// message is shown instead.
					message = TextDataManager.Change( "C_GACHA_MESSAGE_AWARD_LOOP" );
				}
				else if( gachaAwardItemGroupData is GachaAwardItemGroupData )
				{
					// Plays left until the next group starts. Example, non-loop: play_cnt_start 10
					// and mPlayCount 7 give 3.
					int rest = gachaAwardItemGroupData.play_cnt_start - mPlayCount;

					//	ループなら
					if( mLoopFlag == true )
					{
						// For loop awards the position inside the current cycle is used, as %
						// binds tighter than minus. Example: history play_cnt 3, loop_cnt 2 and
						// mPlayMax 10 give mPlayCount 23; 23 % 10 = 3, so a group starting at 5
						// leaves 2.
						rest = gachaAwardItemGroupData.play_cnt_start - mPlayCount % mPlayMax;
					}

					// Zero or negative results are shown as 1, so the message never asks for 0
					// plays.
					if( rest <= 0 )
					{
						rest = 1;
					}

					message = string.Format(
										TextDataManager.Change( "C_GACHA_MESSAGE_AWARD_NORMAL" )
									  , rest
								  );
				}
				else
				{
					// No next group means every award is reached: the end text replaces the
					// countdown and the time limit is cleared.
					endText = TextDataManager.Change( "C_GACHA_MESSAGE_AWARD_COMPLETE" );
					
					//	終了期限
					labelTimeLimit.Text					= string.Empty;
				}
			}
			else
			{
				// A max count of 0 is handled as completed as well.
				endText = TextDataManager.Change( "C_GACHA_MESSAGE_AWARD_COMPLETE" );
			
				//	終了期限
				labelTimeLimit.Text					= string.Empty;
			}

			// In each branch above only one of message and endText gets text, so one label is
			// always cleared.
			labelDescription.Text				= message;
			labelEnd.Text						= endText;

			//	空っぽにするか
			bool isOffAward = false;
			
			// Icon textures are reloaded only when the target group changes; the field starts at
			// -1, so the first call always loads.
			if( mCurrentItemGroupID != nextItemGroupID )
			{
				mCurrentItemGroupID = nextItemGroupID;
				if( mCurrentItemGroupID > 0 )
				{
					AssetBundle			assetBundle = null;
 
					if( gachaAwardItemGroupData != null )
					{
						// Both icons present: slot 0 shows icon 1 and slot 1 shows icon 2, each
						// count label hidden when its count is not above 0.
						if( !string.IsNullOrEmpty( gachaAwardItemGroupData.award_icon1 )
							&& !string.IsNullOrEmpty( gachaAwardItemGroupData.award_icon2 )
								)
						{
							// Layers, labels and texts are set whether or not the bundle loads;
							// textures change only when it does.
							assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( "gachaaward" );
							awardIcons[0].layer = GUI_STANDERD_LAYER;
							awardIcons[1].layer = GUI_STANDERD_LAYER;
				
							if( assetBundle != null )
							{
								awardIcons[0].renderer.material.mainTexture =
									assetBundle.Load( gachaAwardItemGroupData.award_icon1 )
									as Texture;
								awardIcons[1].renderer.material.mainTexture =
									assetBundle.Load( gachaAwardItemGroupData.award_icon2 )
									as Texture;
							}

							labelAwardCounts[ 0 ].Text			= string.Format( "x{0}", gachaAwardItemGroupData.award_count1 );
							labelAwardCounts[ 0 ].gameObject.layer
											= ( gachaAwardItemGroupData.award_count1 > 0 )
												? GUI_STANDERD_LAYER
												: INVISIBLE_LAYER;
							
							labelAwardCounts[ 1 ].Text			= string.Format( "x{0}", gachaAwardItemGroupData.award_count2 );
							labelAwardCounts[ 1 ].gameObject.layer
											= ( gachaAwardItemGroupData.award_count2 > 0 )
												? GUI_STANDERD_LAYER
												: INVISIBLE_LAYER;
							
							mAwardText1							= gachaAwardItemGroupData.award_description1;
							mAwardText2							= gachaAwardItemGroupData.award_description2;
			
							buttonAward1.gameObject.SetActive( true );
							buttonAward2.gameObject.SetActive( true );
						}
						else
						//　１があれば
						if( !string.IsNullOrEmpty( gachaAwardItemGroupData.award_icon1 ) )
						{
							// A lone icon 1 is drawn in slot 1 with slot 0 hidden, so the second
							// button and mAwardText2 carry its description.
							assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( "gachaaward" );
							awardIcons[ 0 ].layer = INVISIBLE_LAYER;
							awardIcons[ 1 ].layer = GUI_STANDERD_LAYER;
				
							if( assetBundle != null )
							{
								awardIcons[ 1 ].renderer.material.mainTexture
									= assetBundle.Load( gachaAwardItemGroupData.award_icon1 )
									as Texture;
							}

							labelAwardCounts[ 0 ].gameObject.layer	= INVISIBLE_LAYER;
							labelAwardCounts[ 1 ].Text			= string.Format( "x{0}", gachaAwardItemGroupData.award_count1 );
							labelAwardCounts[ 1 ].gameObject.layer
											= ( gachaAwardItemGroupData.award_count1 > 0 )
												? GUI_STANDERD_LAYER
												: INVISIBLE_LAYER;
							mAwardText1							= null;
							mAwardText2							= gachaAwardItemGroupData.award_description1;
			
							buttonAward1.gameObject.SetActive( false );
							buttonAward2.gameObject.SetActive( true );
						}
						//　２があれば
						else
						if( !string.IsNullOrEmpty( gachaAwardItemGroupData.award_icon2 ) )
						{
							// A lone icon 2 uses the same slot 1 layout as the lone icon 1 case.
							assetBundle = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( "gachaaward" );
							awardIcons[ 0 ].layer = INVISIBLE_LAYER;
							awardIcons[ 1 ].layer = GUI_STANDERD_LAYER;
				
							if( assetBundle != null )
							{
								awardIcons[ 1 ].renderer.material.mainTexture =
									assetBundle.Load( gachaAwardItemGroupData.award_icon2 )
									as Texture;
							}

							labelAwardCounts[ 0 ].gameObject.layer	= INVISIBLE_LAYER;
							labelAwardCounts[ 1 ].Text			= string.Format( "x{0}", gachaAwardItemGroupData.award_count2 );
							labelAwardCounts[ 1 ].gameObject.layer
											= ( gachaAwardItemGroupData.award_count2 > 0 )
												? GUI_STANDERD_LAYER
												: INVISIBLE_LAYER;
							mAwardText1							= null;
							mAwardText2							= gachaAwardItemGroupData.award_description2;
			
							buttonAward1.gameObject.SetActive( false );
							buttonAward2.gameObject.SetActive( true );
						}
						else
						{
							//	空っぽにする
							isOffAward = true;
						}
					}
					else
					{
						//	空っぽにする
						isOffAward = true;
					}

					//	アセットバンドルを解放
					if( assetBundle != null )
					{
						// The bundle is released right after the textures are taken from it,
						// followed by unloading unused assets and a garbage collection.
						AssetBundleLoader.UnLoadCurrentAssetBundle();
						assetBundle = null;
						Resources.UnloadUnusedAssets();
						MemoryUtility.SystemGC();
					}
				}
				else
				{
					//	空っぽにする
					isOffAward = true;
				}

				//	何もないアワードを表示しない
				if( isOffAward )
				{
					// Clearing both icons, labels and texts keeps an earlier group's awards from
					// staying visible or tappable.
					awardIcons[ 0 ].layer				= INVISIBLE_LAYER;
					awardIcons[ 1 ].layer				= INVISIBLE_LAYER;
					labelAwardCounts[ 0 ].Text			= string.Empty;
					labelAwardCounts[ 1 ].Text			= string.Empty;
					mAwardText1							= null;
					mAwardText2							= null;
					
					buttonAward1.gameObject.SetActive( false );
					buttonAward2.gameObject.SetActive( false );
				}
			}	//	if( mCurrentItemGroupID != nextItemGroupID )

			// Runs on every call, including when the cached group is unchanged, so button
			// visibility always follows the current icon layers and overrides the SetActive calls
			// above.
			buttonAward1.gameObject.SetActive
				(
					( awardIcons[ 0 ].layer != INVISIBLE_LAYER )
				);
			buttonAward2.gameObject.SetActive
				(
					( awardIcons[ 1 ].layer != INVISIBLE_LAYER )
				);
		}
		else
		{
			gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// インフォメーションボタンを押した時
	/// </summary>
	public void Click_ButtonInfo()
	{
		if( mGachaScene != null && mGachaAwardData != null )
		{
			// The info window receives the raw history play count, not mPlayCount with the loop
			// offset added, plus the loop count separately.
			mGachaScene.OpenGachaAwardInfoWindow( mGachaAwardData.id, mOriginPlayCount, mLoopCount );
		}
	}

	/// <summary>
	/// 特典ボタン１を押した時
	/// </summary>
	public void Click_ButtonAward1()
	{
		//	説明を表示
		if( !string.IsNullOrEmpty( mAwardText1 ) )
		{
			// mAwardText1 is set only when both icons are shown, so in other layouts this button
			// opens nothing.
			DialogManager.Instance.CallAppliDialog( mAwardText1, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null, 0f );
		}
	}

	/// <summary>
	/// 特典ボタン２を押した時
	/// </summary>
	public void Click_ButtonAward2()
	{
		//	説明を表示
		if( !string.IsNullOrEmpty( mAwardText2 ) )
		{	
			// Shows the slot 1 description, which belongs to the lone icon when only one is set.
			DialogManager.Instance.CallAppliDialog( mAwardText2, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null, 0f );
		}
	}
}
