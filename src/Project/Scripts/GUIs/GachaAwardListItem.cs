/*
 * Shows one list row of up to three award slots. Each slot holds up to two award icons with their
 * frames and count labels, plus a play-count label and a GET image. SetData stores the award id
 * and three play counts, looks up the item group data for each count and calls Setup, which fills
 * or hides each slot. SetGetImage later shows the GET image of every slot whose count has been
 * reached, and the Click_ButtonAward handlers open a dialog with the descriptions Setup stored.
 * Showing and hiding is done by switching an object's layer between SCROLL_LIST_LAYER and
 * INVISIBLE_LAYER, not by enabling or disabling it.
 */
using System;
using UnityEngine;

/// <summary>
/// 抽選確定情報リストアイテム
/// </summary>
public class GachaAwardListItem : MonoBehaviour
{
	/// <summary>
	/// Setup's hide path puts objects on INVISIBLE_LAYER; everything it shows goes to
	/// SCROLL_LIST_LAYER.
	/// </summary>
	private static int INVISIBLE_LAYER = 28;
	private static int SCROLL_LIST_LAYER = 8;

	public Label labelPlayCnt1;
	public Label labelPlayCnt2;
	public Label labelPlayCnt3;

	/// <summary>
	/// Each icon, frame and count-label array is indexed at [0] and [1] for the slot's two award
	/// positions, so every one of them needs at least two elements.
	/// </summary>
	public GameObject[] awardIcons1;
	public GameObject[] awardIcons2;
	public GameObject[] awardIcons3;

	public GameObject[] awardFrames1;
	public GameObject[] awardFrames2;
	public GameObject[] awardFrames3;

	public Label[] labelAwardCounts1;
	public Label[] labelAwardCounts2;
	public Label[] labelAwardCounts3;

	/// <summary>
	/// May be left unassigned; SetGetImage skips a null GET image.
	/// </summary>
	public GameObject imageGetAward1 = null;
	public GameObject imageGetAward2 = null;
	public GameObject imageGetAward3 = null;

	// インデックス
	private int index;

	// アワードID
	private int mAwardID;

	// 回数
	private int mPlayCount1;
	/// <summary>
	/// Play counts of the three slots; the list generator passes 0 for slots past the end of its
	/// array.
	/// </summary>
	private int mPlayCount2;
	private int mPlayCount3;

	// アワードアイテムグループデータ
	private GachaAwardItemGroupData mItemGroupData1;
	/// <summary>
	/// Null when the lookup finds no group for the count; a null group hides the slot in Setup and
	/// keeps its GET image hidden in SetGetImage.
	/// </summary>
	private GachaAwardItemGroupData mItemGroupData2;
	private GachaAwardItemGroupData mItemGroupData3;

	// アワード説明
	private String awardText1_1;
	/// <summary>
	/// Descriptions shown by the click handlers; Setup sets a pair to null when it hides that slot,
	/// and in the single-icon case the first of a pair is null and the description goes to the
	/// second.
	/// </summary>
	private String awardText1_2;
	private String awardText2_1;
	private String awardText2_2;
	private String awardText3_1;
	private String awardText3_2;

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
	}
	
	/// <summary>
	/// Must run before SetGetImage, whose comparisons use the counts and group data stored here;
	/// the row is redrawn at once through Setup.
	/// </summary>
	public void SetData( int index, int award_id, int cnt1, int cnt2, int cnt3 )
	{
		mAwardID = award_id;
		mPlayCount1 = cnt1;
		mPlayCount2 = cnt2;
		mPlayCount3 = cnt3;
		mItemGroupData1 = GachaAwardItemGroupDataManager.GetGachaAwardItemGroupData( mAwardID, mPlayCount1 );
		mItemGroupData2 = GachaAwardItemGroupDataManager.GetGachaAwardItemGroupData( mAwardID, mPlayCount2 );
		mItemGroupData3 = GachaAwardItemGroupDataManager.GetGachaAwardItemGroupData( mAwardID, mPlayCount3 );

		Setup();
	}

	/// <summary>
	/// 抽選確定情報設定
	/// </summary>
	public void Setup()
	{
		// Shared by all three slots, so the bundle is loaded at most once per call unless the
		// loader returns null, in which case each later slot tries again.
		AssetBundle ab = null;
		// Reset to false before slots two and three, so a failure in one slot does not hide the
		// next.
		bool error = false;

		// 1つ目
		if( mItemGroupData1 != null )
		{
			// Both positions start hidden; the branches below raise only the ones that have an
			// icon.
			int layer1 = INVISIBLE_LAYER;
			int layer2 = INVISIBLE_LAYER;

			String iconName1 = null;
			String iconName2 = null;
			int count1 = 0;
			int count2 = 0;
			String text1 = null;
			String text2 = null;
			
			GachaAwardItemGroupData item_group_data1 = mItemGroupData1;
			// Two icons: icon1 with its count and description fills position [0], and icon2 fills
			// position [1].
			if( !string.IsNullOrEmpty( item_group_data1.award_icon1 ) && !string.IsNullOrEmpty( item_group_data1.award_icon2 ) )
			{
				layer1 = SCROLL_LIST_LAYER;
				layer2 = SCROLL_LIST_LAYER;
				
				iconName1 = item_group_data1.award_icon1;
				count1 = item_group_data1.award_count1;
				text1 = item_group_data1.award_description1;
				
				iconName2 = item_group_data1.award_icon2;
				count2 = item_group_data1.award_count2;
				text2 = item_group_data1.award_description2;
			}
			else if( !string.IsNullOrEmpty( item_group_data1.award_icon1 ) )
			{
				// One icon only: it is placed in position [1], whichever of the two icon fields
				// held it, and position [0] stays hidden with no name, count or text.
				layer2 = SCROLL_LIST_LAYER;
				
				iconName2 = item_group_data1.award_icon1;
				count2 = item_group_data1.award_count1;
				text2 = item_group_data1.award_description1;
			}
			else if( !string.IsNullOrEmpty( item_group_data1.award_icon2 ) )
			{
				layer2 = SCROLL_LIST_LAYER;
				
				iconName2 = item_group_data1.award_icon2;
				count2 = item_group_data1.award_count2;
				text2 = item_group_data1.award_description2;
			}
			else
			{
				// A group with no icon at all is treated like missing data, and the slot is hidden
				// below.
				error = true;
			}

			if( !error )
			{
				// アセットバンドル取得
				if( ab == null )
				{
					ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( "gachaaward" );
				}

				// アイコン設定
				awardIcons1[ 0 ].layer = layer1;
				awardIcons1[ 1 ].layer = layer2;

				// フレームレイヤー設定
				awardFrames1[ 0 ].layer = layer1;
				awardFrames1[ 1 ].layer = layer2;

				// Layers are set even when the bundle failed to load; in that case the icons keep
				// whatever texture they had before.
				if( ab != null )
				{
					if( !String.IsNullOrEmpty( iconName1 ) )
					{
						// If the bundle has no asset of this name, or the asset is not a Texture,
						// the material gets a null texture.
						awardIcons1[ 0 ].renderer.material.mainTexture = ab.Load( iconName1 ) as Texture;
					}
					if( !String.IsNullOrEmpty( iconName2 ) )
					{
						awardIcons1[ 1 ].renderer.material.mainTexture = ab.Load( iconName2 ) as Texture;
					}
				}

				// The count text is always written, but the label is shown only for counts above
				// 0; in the single-icon case count1 stays 0, so label [0] stays hidden.
				labelAwardCounts1[ 0 ].Text = string.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_AWARD_COUNT" ), count1 );
				labelAwardCounts1[ 0 ].gameObject.layer = ( ( count1 > 0 )? SCROLL_LIST_LAYER : INVISIBLE_LAYER );

				labelAwardCounts1[ 1 ].Text = string.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_AWARD_COUNT" ), count2 );
				labelAwardCounts1[ 1 ].gameObject.layer = ( ( count2 > 0 )? SCROLL_LIST_LAYER : INVISIBLE_LAYER );

				// 抽選回数設定
				labelPlayCnt1.Text = string.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_PLAY_COUNT" ), mPlayCount1 );

				// アワード説明
				awardText1_1 = text1;
				// The pair is stored for the Click_ButtonAward1 handlers; position [0] gets null
				// when only one icon exists.
				awardText1_2 = text2;
			}
		}
		else
		{
			// Missing group data hides the slot the same way as a group with no icon.
			error = true;
		}

		// エラーが発生した場合は、アイテム情報を非表示にする
		if( error == true )
		{
			// Hiding clears the texts and layers of every part, so a row set up again shows
			// nothing from its earlier data.
			labelPlayCnt1.Text = String.Empty;

			// アイコン設定
			awardIcons1[ 0 ].layer = INVISIBLE_LAYER;
			awardIcons1[ 1 ].layer = INVISIBLE_LAYER;

			// フレームレイヤー設定
			awardFrames1[ 0 ].layer = INVISIBLE_LAYER;
			awardFrames1[ 1 ].layer = INVISIBLE_LAYER;

			labelAwardCounts1[ 0 ].Text = String.Empty;
			labelAwardCounts1[ 0 ].gameObject.layer = INVISIBLE_LAYER;

			labelAwardCounts1[ 1 ].Text = String.Empty;
			labelAwardCounts1[ 1 ].gameObject.layer = INVISIBLE_LAYER;

			awardText1_1 = null;
			awardText1_2 = null;
		}

		error = false;

		// 2つ目
		if( mItemGroupData2 != null )
		{
			// Slot two follows the same rules as slot one, using the fields and arrays ending in
			// 2.
			int layer1 = INVISIBLE_LAYER;
			int layer2 = INVISIBLE_LAYER;

			String iconName1 = null;
			String iconName2 = null;
			int count1 = 0;
			int count2 = 0;
			String text1 = null;
			String text2 = null;
			
			GachaAwardItemGroupData item_group_data2 = mItemGroupData2;
			if( !string.IsNullOrEmpty( item_group_data2.award_icon1 ) && !string.IsNullOrEmpty( item_group_data2.award_icon2 ) )
			{
				layer1 = SCROLL_LIST_LAYER;
				layer2 = SCROLL_LIST_LAYER;
				
				iconName1 = item_group_data2.award_icon1;
				count1 = item_group_data2.award_count1;
				text1 = item_group_data2.award_description1;
				
				iconName2 = item_group_data2.award_icon2;
				count2 = item_group_data2.award_count2;
				text2 = item_group_data2.award_description2;
			}
			else if( !string.IsNullOrEmpty( item_group_data2.award_icon1 ) )
			{
				layer2 = SCROLL_LIST_LAYER;
				
				iconName2 = item_group_data2.award_icon1;
				count2 = item_group_data2.award_count1;
				text2 = item_group_data2.award_description1;
			}
			else if( !string.IsNullOrEmpty( item_group_data2.award_icon2 ) )
			{
				layer2 = SCROLL_LIST_LAYER;
				
				iconName2 = item_group_data2.award_icon2;
				count2 = item_group_data2.award_count2;
				text2 = item_group_data2.award_description2;
			}
			else
			{
				error = true;
			}

			if( !error )
			{
				// アセットバンドル取得
				if( ab == null )
				{
					ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( "gachaaward" );
				}

				// アイコン設定
				awardIcons2[ 0 ].layer = layer1;
				awardIcons2[ 1 ].layer = layer2;

				// フレームレイヤー設定
				awardFrames2[ 0 ].layer = layer1;
				awardFrames2[ 1 ].layer = layer2;

				if( ab != null )
				{
					if( !String.IsNullOrEmpty( iconName1 ) )
					{
						awardIcons2[ 0 ].renderer.material.mainTexture = ab.Load( iconName1 ) as Texture;
					}
					if( !String.IsNullOrEmpty( iconName2 ) )
					{
						awardIcons2[ 1 ].renderer.material.mainTexture = ab.Load( iconName2 ) as Texture;
					}
				}

				labelAwardCounts2[ 0 ].Text = string.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_AWARD_COUNT" ), count1 );
				labelAwardCounts2[ 0 ].gameObject.layer = ( ( count1 > 0 )? SCROLL_LIST_LAYER : INVISIBLE_LAYER );

				labelAwardCounts2[ 1 ].Text = string.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_AWARD_COUNT" ), count2 );
				labelAwardCounts2[ 1 ].gameObject.layer = ( ( count2 > 0 )? SCROLL_LIST_LAYER : INVISIBLE_LAYER );

				// 抽選回数設定
				labelPlayCnt2.Text = string.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_PLAY_COUNT" ), mPlayCount2 );
				
				// アワード説明
				awardText2_1 = text1;
				awardText2_2 = text2;
			}
		}
		else
		{
			error = true;
		}

		// エラーが発生した場合は、アイテム情報を非表示にする
		if( error == true )
		{
			labelPlayCnt2.Text = String.Empty;

			// アイコン設定
			awardIcons2[ 0 ].layer = INVISIBLE_LAYER;
			awardIcons2[ 1 ].layer = INVISIBLE_LAYER;
			
			// フレームレイヤー設定
			awardFrames2[ 0 ].layer = INVISIBLE_LAYER;
			awardFrames2[ 1 ].layer = INVISIBLE_LAYER;

			labelAwardCounts2[ 0 ].Text = String.Empty;
			labelAwardCounts2[ 0 ].gameObject.layer = INVISIBLE_LAYER;
			
			labelAwardCounts2[ 1 ].Text = String.Empty;
			labelAwardCounts2[ 1 ].gameObject.layer = INVISIBLE_LAYER;

			awardText2_1 = null;
			awardText2_2 = null;
		}

		error = false;

		// 3つ目
		if( mItemGroupData3 != null )
		{
			// Slot three follows the same rules as slot one, using the fields and arrays ending in
			// 3.
			int layer1 = INVISIBLE_LAYER;
			int layer2 = INVISIBLE_LAYER;

			String iconName1 = null;
			String iconName2 = null;
			int count1 = 0;
			int count2 = 0;
			String text1 = null;
			String text2 = null;
			
			GachaAwardItemGroupData item_group_data3 = mItemGroupData3;
			if( !string.IsNullOrEmpty( item_group_data3.award_icon1 ) && !string.IsNullOrEmpty( item_group_data3.award_icon2 ) )
			{
				layer1 = SCROLL_LIST_LAYER;
				layer2 = SCROLL_LIST_LAYER;
				
				iconName1 = item_group_data3.award_icon1;
				count1 = item_group_data3.award_count1;
				text1 = item_group_data3.award_description1;
				
				iconName2 = item_group_data3.award_icon2;
				count2 = item_group_data3.award_count2;
				text2 = item_group_data3.award_description2;
			}
			else if( !string.IsNullOrEmpty( item_group_data3.award_icon1 ) )
			{
				layer2 = SCROLL_LIST_LAYER;
				
				iconName2 = item_group_data3.award_icon1;
				count2 = item_group_data3.award_count1;
				text2 = item_group_data3.award_description1;
			}
			else if( !string.IsNullOrEmpty( item_group_data3.award_icon2 ) )
			{
				layer2 = SCROLL_LIST_LAYER;
				
				iconName2 = item_group_data3.award_icon2;
				count2 = item_group_data3.award_count2;
				text2 = item_group_data3.award_description2;
			}
			else
			{
				error = true;
			}

			if( !error )
			{
				// アセットバンドル取得
				if( ab == null )
				{
					ab = AssetBundleLoader.Instance.LoadAssetBundleFromLocal( "gachaaward" );
				}

				// アイコン設定
				awardIcons3[ 0 ].layer = layer1;
				awardIcons3[ 1 ].layer = layer2;

				// フレームレイヤー設定
				awardFrames3[ 0 ].layer = layer1;
				awardFrames3[ 1 ].layer = layer2;

				if( ab != null )
				{
					if( !String.IsNullOrEmpty( iconName1 ) )
					{
						awardIcons3[ 0 ].renderer.material.mainTexture = ab.Load( iconName1 ) as Texture;
					}
					if( !String.IsNullOrEmpty( iconName2 ) )
					{
						awardIcons3[ 1 ].renderer.material.mainTexture = ab.Load( iconName2 ) as Texture;
					}
				}

				labelAwardCounts3[ 0 ].Text = string.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_AWARD_COUNT" ), count1 );
				labelAwardCounts3[ 0 ].gameObject.layer = ( ( count1 > 0 )? SCROLL_LIST_LAYER : INVISIBLE_LAYER );

				labelAwardCounts3[ 1 ].Text = string.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_AWARD_COUNT" ), count2 );
				labelAwardCounts3[ 1 ].gameObject.layer = ( ( count2 > 0 )? SCROLL_LIST_LAYER : INVISIBLE_LAYER );

				// 抽選回数設定
				labelPlayCnt3.Text = string.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_PLAY_COUNT" ), mPlayCount3 );
				
				// アワード説明
				awardText3_1 = text1;
				awardText3_2 = text2;
			}
		}
		else
		{
			error = true;
		}

		// エラーが発生した場合は、アイテム情報を非表示にする
		if( error == true )
		{
			labelPlayCnt3.Text = String.Empty;

			// アイコン設定
			awardIcons3[ 0 ].layer = INVISIBLE_LAYER;
			awardIcons3[ 1 ].layer = INVISIBLE_LAYER;
			
			// フレームレイヤー設定
			awardFrames3[ 0 ].layer = INVISIBLE_LAYER;
			awardFrames3[ 1 ].layer = INVISIBLE_LAYER;

			labelAwardCounts3[ 0 ].Text = String.Empty;
			labelAwardCounts3[ 0 ].gameObject.layer = INVISIBLE_LAYER;
			
			labelAwardCounts3[ 1 ].Text = String.Empty;
			labelAwardCounts3[ 1 ].gameObject.layer = INVISIBLE_LAYER;

			awardText3_1 = null;
			awardText3_2 = null;
		}
	
	}

	/// <summary>
	/// 獲得済みアワードにGETの画像を表示する
	/// </summary>
	/// <param name="play_cnt"> 受け取ったアワードまでの抽出回数 </param>
	public void SetGetImage( int play_cnt )
	{
		// A slot counts as reached when it has group data and play_cnt is at least its play count;
		// for counts 5, 10 and 15 with play_cnt 10, the first two GET images show.
		int layer = INVISIBLE_LAYER;
		if( mItemGroupData1 != null && play_cnt >= mPlayCount1 )
		{
			layer = SCROLL_LIST_LAYER;
		}
		if( imageGetAward1 != null )
		{
			imageGetAward1.layer = layer;
		}

		// Each slot starts from INVISIBLE_LAYER again, so a slot reached earlier is hidden when
		// play_cnt drops below its count, as happens for Loop awards whose caller reduces play_cnt
		// modulo the maximum.
		layer = INVISIBLE_LAYER;
		if( mItemGroupData2 != null && play_cnt >= mPlayCount2 )
		{
			layer = SCROLL_LIST_LAYER;
		}
		if( imageGetAward2 != null )
		{
			imageGetAward2.layer = layer;
		}

		layer = INVISIBLE_LAYER;
		if( mItemGroupData3 != null && play_cnt >= mPlayCount3 )
		{
			layer = SCROLL_LIST_LAYER;
		}
		if( imageGetAward3 != null )
		{
			imageGetAward3.layer = layer;
		}
	}

	/// <summary>
	/// アワード１つ目の１つ目のアイテムのコールバック
	/// </summary>
	public void Click_ButtonAward1_1()
	{
		// Each handler opens an OK-only information dialog with its stored description, and does
		// nothing when that description is null or empty, which covers hidden slots and empty
		// positions.
		if( !string.IsNullOrEmpty( awardText1_1 ) )
		{
			DialogManager.Instance.CallAppliDialog( awardText1_1, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null );
		}
	}

	/// <summary>
	/// アワード１つ目の２つ目のアイテムのコールバック
	/// </summary>
	public void Click_ButtonAward1_2()
	{
		if( !string.IsNullOrEmpty( awardText1_2 ) )
		{
			DialogManager.Instance.CallAppliDialog( awardText1_2, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null );
		}
	}

	/// <summary>
	/// アワード２つ目の１つ目のアイテムのコールバック
	/// </summary>
	public void Click_ButtonAward2_1()
	{
		if( !string.IsNullOrEmpty( awardText2_1 ) )
		{
			DialogManager.Instance.CallAppliDialog( awardText2_1, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null );
		}
	}

	/// <summary>
	/// アワード２つ目の２つ目のアイテムのコールバック
	/// </summary>
	public void Click_ButtonAward2_2()
	{
		if( !string.IsNullOrEmpty( awardText2_2 ) )
		{
			DialogManager.Instance.CallAppliDialog( awardText2_2, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null );
		}
	}

	/// <summary>
	/// アワード３つ目の１つ目のアイテムのコールバック
	/// </summary>
	public void Click_ButtonAward3_1()
	{
		if( !string.IsNullOrEmpty( awardText3_1 ) )
		{
			DialogManager.Instance.CallAppliDialog( awardText3_1, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null );
		}
	}
	
	/// <summary>
	/// アワード３つ目の２つ目のアイテムのコールバック
	/// </summary>
	public void Click_ButtonAward3_2()
	{
		if( !string.IsNullOrEmpty( awardText3_2 ) )
		{
			DialogManager.Instance.CallAppliDialog( awardText3_2, SystemDialog.AppearanceType.Infomation, SystemDialog.ButtonType.Ok, null );
		}
	}
}
