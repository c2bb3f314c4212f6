using UnityEngine;

/// <summary>
/// RTMでのエイリアス.
/// </summary>
public class RtmObjectAliasTournament : MonoBehaviour
{
	/// <summary>
	/// エントリー２回戦グループのプレハブ.
	/// </summary>
	public GameObject mTournamentGroup2Prefab = null;

	/// <summary>
	/// エントリー４回戦グループのプレハブ.
	/// </summary>
	public GameObject mTournamentGroup4Prefab = null;

	/// <summary>
	/// エントリー８回戦グループのプレハブ.
	/// </summary>
	public GameObject mTournamentGroup8Prefab = null;

	/// <summary>
	/// 優勝時のダイアログのプレハブ.
	/// </summary>
	public GameObject mWinnerDialogPrefab = null;

	/// <summary>
	/// 中央のトロフィー.
	/// </summary>
	public GameObject mFixedTrophy = null;

	/// <summary>
	/// 固定スコアの背景バー.
	/// </summary>
	public GameObject mFinalScoreBg = null;

	/// <summary>
	/// タイマーの背景.
	/// </summary>
	public GameObject mLeftTimeBg = null;

	/// <summary>
	/// タイマーせ吐くアンカー.
	/// </summary>
	public GameObject mLeftTimeAnchor = null;

	/// <summary>
	/// リアルタイム対戦の残時間.
	/// </summary>
	public GameObject mRtmLeftTimePrefab = null;

	/// <summary>
	/// ルーム名のラベル.
	/// </summary>
	public Label mLabelRoomName = null;

	/// <summary>
	/// 実施要項名.
	/// </summary>
	public Label mLabelRegulation = null;

	/// <summary>
	/// アイテム枚数のラベル.
	/// </summary>
	public Label mLabelBetItemTotalCount = null;

	/// <summary>
	/// ルームハッシュのラベル.
	/// </summary>
	public Label mLabelRoomHash = null;

	/// <summary>
	/// アイテムアイコンのメッシュレンダラー.
	/// </summary>
	public MeshRenderer mBetItemIconRenderer = null;

	/// <summary>
	/// エフェクトのアンカー.
	/// </summary>
	public GameObject mEffectAnchor = null;

	/// <summary>
	/// プロローグのエフェクトのエミッター.
	/// </summary>
	public GameObject mEffectEmitter_Prologue = null;

	/// <summary>
	/// 対戦開始のエフェクトのエミッター.
	/// </summary>
	public GameObject mEffectEmitter_StartMatch = null;

	/// <summary>
	/// 再戦開始のエフェクトのエミッター.
	/// </summary>
	public GameObject mEffectEmitter_StartReMatch = null;

	/// <summary>
	/// １回戦勝利のエフェクトのエミッター.
	/// </summary>
	public GameObject mEffectEmitter_Winning1st = null;
	
	/// <summary>
	/// 決勝進出のエフェクトのエミッター.
	/// </summary>
	public GameObject mEffectEmitter_WinningToFinal = null;

	/// <summary>
	/// 敗北のエフェクトのエミッター.
	/// </summary>
	public GameObject mEffectEmitter_Lose = null;

	/// <summary>
	/// トロフィー表示のたフェクトのエミッター.
	/// </summary>
	public GameObject mEffectEmitter_Trophy = null;

	/// <summary>
	/// トロフィー追加のエフェクトのエミッター.
	/// </summary>
	public GameObject mEffectEmitter_TrophyAdd = null;

	/// <summary>
	/// エントリー人数に応じた対象グループをを取得します。
	/// </summary>
	/// <param name="teamCount">トーナメント参加人数</param>
	/// <returns>対象グループ</returns>
	public GameObject GetTournamentGroupPrefab(int teamCount)
	{
		// Only 2 and 4 are matched. Any other count, such as 8, 0 or 3, returns the 8 prefab.
		if (teamCount == 2)
		{
			return this.mTournamentGroup2Prefab;
		}
		else if (teamCount == 4)
		{
			return this.mTournamentGroup4Prefab;
		}
		return this.mTournamentGroup8Prefab;
	}

	/// <summary>
	/// 優勝者ダイアログのプレハブを取得します。
	/// </summary>
	/// <value>優勝者ダイアログのプレハブ</value>
	public GameObject WinnerDialogPrefab
	{
		get { return this.mWinnerDialogPrefab; }
	}

	/// <summary>
	/// 中央のトロフィーを取得します。
	/// </summary>
	/// <value>中央のトロフィー</value>
	public GameObject FixedTrophy
	{
		get { return this.mFixedTrophy; }
	}

	/// <summary>
	/// 固定のスコア背景オブジェクトを取得します。
	/// </summary>
	/// <value>固定のスコア背景オブジェクト</value>
	public GameObject FinalScoreBg
	{
		get { return this.mFinalScoreBg; }
	}

	/// <summary>
	/// 残り時間の背景オブジェクトを取得します。
	/// </summary>
	/// <value>残り時間の背景オブジェクト</value>
	public GameObject LeftTimeBg
	{
		get { return this.mLeftTimeBg; }

	}

	/// <summary>
	/// 残り時間のアンカーオブジェクトを取得します。
	/// </summary>
	/// <value>残り時間のアンカーオブジェクト</value>
	public GameObject LeftTimeAnchor
	{
		get { return this.mLeftTimeAnchor; }
	}

	/// <summary>
	/// リアルタイム対戦の残り時間のプレハブオブジェクトを取得します。
	/// </summary>
	/// <value>リアルタイム対戦の残り時間</value>
	public GameObject RtmLeftTimePrefab
	{
		get { return this.mRtmLeftTimePrefab; }
	}

	/// <summary>
	/// ルーム名と実施要項名を設定します。
	/// </summary>
	/// <param name="roomName">ルーム名</param>
	/// <param name="regulationName">実施要項名</param>
	public void SetRoomAndRegulationName(string roomName, string regulationName)
	{
		this.mLabelRoomName.Text = roomName;
		this.mLabelRegulation.Text = regulationName;
	}

	/// <summary>
	/// アイテム枚数を設定します。
	/// </summary>
	/// <value>アイテム枚数</value>
	public int BetItemTotalCount
	{
		set
		{
			// For example, 12 is shown as "x12".
			this.mLabelBetItemTotalCount.Text = string.Format("x{0}", value.ToString());
		}
	}

	/// <summary>
	/// アイテムアイコンを設定します。
	/// </summary>
	/// <param name="srcMat">アイテムアイコンのマテリアル</param>
	/// <param name="itemId">アイテムのID</param>
	public void SetupBetItemIcon(Material srcMat, int itemId)
	{
		// A copy of srcMat is assigned, so setting mainTexture leaves srcMat unchanged.
		mBetItemIconRenderer.material = Instantiate(srcMat) as Material;
		ItemData data = ItemDataManager.Get(itemId);
		mBetItemIconRenderer.material.mainTexture = data.LoadIcon();
		// The current asset bundle is unloaded only after the icon has been loaded and assigned.
		AssetBundleLoader.UnLoadCurrentAssetBundle();
	}

	/// <summary>
	/// 1位賞金とトータル賞金を表示するラベルを設定します。
	/// </summary>
	/// <param name="isQuickMatch">クイックマッチかどうか。QMの固定値でマッチングレギュレーション「0」</param>
	public void SetQuickMatchAwardCoin(bool isQuickMatch)
	{
		// This does nothing when isQuickMatch is false or when no bet item data is found for
		// QuickMatch with count 0.
		if (isQuickMatch)
		{
			var data = RealtimeMatchBetItemsDataManager.GetBetItemDataFromBetItemCnt(Miladex.Bfb.Network.RegulationType.QuickMatch, 0);

			if (data != null)
			{
				var awardCoin1st = data.award_coin_participant;
				// The second value adds the champion award to the participant award, so 100 and
				// 400 give 100 and 500.
				var awardCoinTotal = awardCoin1st + data.award_coin_champion;
				// This writes the same label as BetItemTotalCount, so whichever is set last is
				// shown.
				this.mLabelBetItemTotalCount.Text = string.Format(TextDataManager.Change("C_REALTIME_MATCH_TOURNAMENT_BET_ITEM_VALUE_QM"), awardCoin1st, awardCoinTotal);
			}
		}
	}

	/// <summary>
	/// プロローグのエフェクトを出力します。
	/// </summary>
	/// <param name="callback">実行後のコールバック</param>
	public void EmitEffect_Prologue(System.Action callback = null)
	{
		// Every effect is created under mEffectAnchor, and the callback is passed to
		// RtmEffectEmitter.Create as given, possibly null.
		RtmEffectEmitter.Create(mEffectEmitter_Prologue, mEffectAnchor, callback);
	}

	/// <summary>
	/// 対戦開始のエフェクトを出力します。
	/// </summary>
	/// <param name="callback">実行後のコールバック</param>
	public void EmitEffect_StartMatch(System.Action callback = null)
	{
		RtmEffectEmitter.Create(mEffectEmitter_StartMatch, mEffectAnchor, callback);
	}

	/// <summary>
	/// 再戦開始のエフェクトを出力します。
	/// </summary>
	/// <param name="callback">実行後のコールバック</param>
	public void EmitEffect_StartReMatch(System.Action callback = null)
	{
		RtmEffectEmitter.Create(mEffectEmitter_StartReMatch, mEffectAnchor, callback);
	}

	/// <summary>
	/// １回戦勝利のエフェクトを出力します。
	/// </summary>
	/// <param name="callback">実行後のコールバック</param>
	public void EmitEffect_Winning1st(System.Action callback = null)
	{
		RtmEffectEmitter.Create(mEffectEmitter_Winning1st, mEffectAnchor, callback);
	}

	/// <summary>
	/// 決勝進出のエフェクトを出力します。
	/// </summary>
	/// <param name="callback">実行後のコールバック</param>
	public void EmitEffect_WinningToFinal(System.Action callback = null)
	{
		RtmEffectEmitter.Create(mEffectEmitter_WinningToFinal, mEffectAnchor, callback);
	}

	/// <summary>
	/// 敗北のエフェクトを出力します。
	/// </summary>
	/// <param name="callback">実行後のコールバック</param>
	public void EmitEffect_Lose(System.Action callback = null)
	{
		RtmEffectEmitter.Create(mEffectEmitter_Lose, mEffectAnchor, callback);
	}

	/// <summary>
	/// トロフィー表示のエフェクトを出力します。
	/// </summary>
	/// <param name="callback">実行後のコールバック</param>
	public void EmitEffect_Trophy(System.Action callback = null)
	{
		RtmEffectEmitter.Create(mEffectEmitter_Trophy, mEffectAnchor, callback);
	}

	/// <summary>
	/// トロフィー追加のエフェクトを出力します。
	/// </summary>
	/// <param name="callback">実行後のコールバック</param>
	public void EmitEffect_TrophyAdd(System.Action callback = null)
	{
		RtmEffectEmitter.Create(mEffectEmitter_TrophyAdd, mEffectAnchor, callback);
	}
}
