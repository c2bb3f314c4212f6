/*
 * Fills a window describing one gacha award and its list of award rows. Setup is the entry point.
 * When the award id differs from the one last shown, it loads the award data, builds the list
 * through the GachaAwardListGenerator on awardList, and fills the name, description and time-limit
 * labels. When the id is the same, it only refreshes the list's GET marks through ReSetup. The
 * list and the played-count label both use the count play_cnt + loop_cnt * max_count, reduced
 * modulo max_count for Loop awards. Setup then jumps the list to its end, and a coroutine scrolls
 * it back to the first row.
 */
using System;
using System.Collections;
using UnityEngine;
using DataTable;

public class GachaAwardInfoWindow : MonoBehaviour
{
	public Label labelGachaName;
	public Label labelTimeLimit;
	public Label labelPlayCount;
	public Label labelDescription1;
	public Label labelDescription2;
	public UIScrollList awardList;

	// 抽選ボーナスシーン
	private GachaScene mGachaScene = null;

	/// <summary>
	/// Kept between Setup calls; the same-id branch reuses it instead of looking the award up
	/// again.
	/// </summary>
	private GachaAwardData mGachaAwardData = null;
	/// <summary>
	/// Id whose data is on screen; it is written only after a reload has run through every step.
	/// </summary>
	private int current_award_id = 0;

	/// <summary>
	/// Row count up to which the list is not auto-scrolled.
	/// </summary>
	private int NO_SCROLL_ITEM_NUM = 2;

	/// <summary>
	/// 初期化
	/// </summary>
	public void Awake()
	{
	}

	/// <summary>
	/// 更新
	/// </summary>
	public void Update()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public void Setup( GachaScene scene, int award_id, int play_cnt, int loop_cnt )
	{
		mGachaScene = scene;

		if( current_award_id != award_id )
		{
			mGachaAwardData = GachaAwardDataManager.Get( award_id );

			if( mGachaAwardData != null )
			{
				int max_count = GachaAwardItemGroupDataManager.GetGachaAwardMaxCount( mGachaAwardData.id );

				// アワードリスト生成
				GachaAwardListGenerator generator = awardList.GetComponent<GachaAwardListGenerator>();
				if( generator != null )
				{
					int[] cnt_array = GachaAwardItemGroupDataManager.GetCountArray( award_id );
					// Example: play_cnt 3, loop_cnt 2 and max_count 10 give 23; a Loop award
					// reduces this to 3, while other award types keep 23.
					int play_count = play_cnt + loop_cnt * max_count;
					if( mGachaAwardData.award_type == GachaAwardData.AwardType.Loop )
					{
						play_count = ( play_count % max_count );
					}
					generator.SetItemList( mGachaScene, award_id, cnt_array, play_count );
				}

				// ガチャ名
				String gacha_group_name = String.Empty;
				GachaGroupData gacha_data = GachaGroupDataManager.Get( mGachaAwardData.gacha_group_id );
				if( gacha_data != null )
				{
					gacha_group_name = gacha_data.name;
				}
				labelGachaName.Text = gacha_group_name;

				// 説明文１
				labelDescription1.Text = String.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_DESCRIPTION1" ), gacha_group_name );

				// 説明文２
				if( mGachaAwardData.award_type == GachaAwardData.AwardType.Loop )
				{
					labelDescription2.Text = String.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_DESCRIPTION2_LOOP" ), max_count );
				}
				else
				{
					labelDescription2.Text = String.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_INFO_DESCRIPTION2" ), max_count );
				}

				// タイムリミット
				DateTime end_time = DateTime.Parse( mGachaAwardData.end_at );
				labelTimeLimit.Text = String.Format( TextDataManager.Change( "C_GACHA_LABEL_AWARD_TIME_LIMIT" ), end_time.Year, end_time.Month, end_time.Day, end_time.Hour, end_time.Minute );

				// Recorded last, so if any step above throws (for example DateTime.Parse rejecting
				// end_at), the old id stays and the next call takes the reload path again.
				current_award_id = award_id;

				AssetBundleLoader.UnLoadCurrentAssetBundle( true );
			}
		}
		else
		{
			// アワードリスト更新
			GachaAwardListGenerator generator = awardList.GetComponent<GachaAwardListGenerator>();
			if( generator != null )
			{
				int max_count = GachaAwardItemGroupDataManager.GetGachaAwardMaxCount( mGachaAwardData.id );
				int play_count = ( play_cnt + loop_cnt * max_count );
				if( mGachaAwardData.award_type == GachaAwardData.AwardType.Loop )
				{
					play_count = ( play_count % max_count );
				}
				// Only the GET marks change here; rows, labels and description texts keep what the
				// last reload set.
				generator.ReSetup( play_count );
			}
		}

		// 抽選済み回数
		if( mGachaAwardData != null )
		{
			int max_count = GachaAwardItemGroupDataManager.GetGachaAwardMaxCount( mGachaAwardData.id );
			int play_count = ( play_cnt + loop_cnt * max_count );
			// For non-Loop awards the count is not clamped: with max_count 10 and 23 plays, the
			// complete text is formatted with 23.
			string play_count_text = "C_GACHA_LABEL_AWARD_INFO_PLAYED_COUNT";
			if( mGachaAwardData.award_type == GachaAwardData.AwardType.Loop )
			{
				play_count = ( play_count % max_count );
			}
			else if( play_count >= max_count )
			{
				// ループアワードでなく、設定された上限回数を引き終えている場合
				play_count_text = "C_GACHA_LABEL_AWARD_INFO_PLAYED_COMPLETE";
			}
			labelPlayCount.Text = String.Format( TextDataManager.Change( play_count_text ), play_count );
		}
		else
		{
			labelPlayCount.Text = String.Empty;
		}

		// スクロールリスト位置調整
		int item_num = awardList.Count;
		if( item_num > NO_SCROLL_ITEM_NUM )
		{
			// Jumping to the end first makes the delayed ScrollToItem(0) travel back to the top;
			// with 5 rows it waits 0.5 s and then scrolls over (5 - 2) * 0.7 = 2.1 s.
			awardList.ScrollListTo( 1.0f );
			StartCoroutine( listScroll( 0.5f, (float)( item_num - NO_SCROLL_ITEM_NUM ) * 0.7f ) );
		}
	}

	/// <summary>
	/// 閉じるボタン押下
	/// </summary>
	public void OnClickCloseButton()
	{
		mGachaScene.CloseGachaAwardInfoWindow();
	}

	/// <summary>
	/// アワードリストスクロール
	/// </summary>
	/// <returns></returns>
	private IEnumerator listScroll( float waitTime, float scrollTime )
	{
		yield return new WaitForSeconds( waitTime );

		awardList.ScrollToItem( 0, scrollTime );
	}
}
