using UnityEngine;

/// <summary>
/// リアガチャ選手選択用リストパネル.
/// </summary>
public class GachaMixerResultPanel : GachaResultPanel
{
    //---------------------------------------------------------------
    // public methods.
    //---------------------------------------------------------------
    /// <summary>
    /// リアガチャの選手選択の為に初期化.
    /// </summary>
    /// <param name="groupData">
    /// ガチャデータ.
    /// </param>
    /// <param name="selectedPlayerNo">
    /// 選択された選手No.
    /// </param>
    public override void setup(GachaGroupData groupData, int selectedPlayerNo)
    {
        // Same steps as the base; the mixer differences come only from the setText override.
        base.setup(groupData, selectedPlayerNo);
    }
    
    //---------------------------------------------------------------
    // protected methods.
    //---------------------------------------------------------------
    /// <summary>
    /// 『必要』、『当選限度』、選手名、選手種別、国籍、についてテキスト表示.
    /// </summary>
    /// <param name="groupData">
    /// ガチャ情報.
    /// </param>
    /// <param name="isSpecialPrice">
    /// 天井演出有効で、一定枚数引き抜けているか.
    /// </param>
    /// <param name="isSpecialPriceCampaigns">
    /// キャンペーンガチャ価格が設定されているか.
    /// </param>
    /// <param name="isSpecialPriceCampaignsNow">
    /// キャンペーン価格 かつ 初期価格 か.
    /// </param>
    protected override void setText(GachaGroupData groupData, bool isSpecialPrice, bool isSpecialPriceCampaigns, bool isSpecialPriceCampaignsNow)
    {
        // 必要.
        mCandPriceComment.Text
            = string.Format(TextDataManager.Change("C_GACHA_MIXER_RESULT_MESSAGE"), mGachaScene.CostPlayerCount);

        // 選手情報テキスト.
        ItemTabPanelChildPlayerDetail.setPlayerParamsLabel(mSelectedPcFootballerData, mPlayerParams, mKeeperParams, mPlayerSkills);
    }
}
