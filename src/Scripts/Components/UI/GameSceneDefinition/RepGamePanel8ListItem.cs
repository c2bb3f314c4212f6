/*
 * Fills one row of the friends' tournament ranking from a FriendCupInfo record. SetData resolves
 * master data for the hometown, area or block, regulation and formation. It formats localized
 * texts for rank, level, results, points and goal difference, leaves one of four regulation
 * background sprites visible and decides whether the row stays grayed out. SetupEmblem loads the
 * club emblem texture onto the row's renderer. Both methods catch every exception, so a failure
 * stops filling the row at that point and leaves the later parts as they were.
 */
using UnityEngine;
using System;
using Network;

// ====================================================================================================
/// <summary>
///  REP CUP　本戦　「トーナメントランキング」リストアイテム
/// </summary>
// ====================================================================================================
public class RepGamePanel8ListItem : MonoBehaviour
{
    /// <summary>
    /// 不戦勝時の順位
    /// </summary>
    private const int RANK_WIN_BY_DEFAULT = -1;

    /// <summary>
    /// 本戦敗退時の順位
    /// </summary>
    private const int RANK_OUT = 0;


    /// <summary>
    /// 規定ルール背景ID
    /// </summary>
    private enum RegulationBGId
    {
        Red,
        Orange,
        Green,
        Blue
    }

    /// <summary>
    /// 前回リージョン
    /// </summary>
    [SerializeField]
    public Label labelLastRegion;

    /// <summary>
    /// 前回順位
    /// </summary>
    [SerializeField]
    public Label labelLastRanking;

    /// <summary>
    /// エンブレム
    /// </summary>
    [SerializeField]
    public MeshRenderer rendererEmblem;

    /// <summary>
    /// クラブ名
    /// </summary>
    [SerializeField]
    public Label labelClubName;

    /// <summary>
    /// 背景（赤）
    /// </summary>
    [SerializeField]
    public PackedSprite spriteRegulationBGRed;

    /// <summary>
    /// 背景（橙）
    /// </summary>
    [SerializeField]
    public PackedSprite spriteRegulationBGOrange;

    /// <summary>
    /// 背景（緑）
    /// </summary>
    [SerializeField]
    public PackedSprite spriteRegulationBGGreen;

    /// <summary>
    /// 背景（青）
    /// </summary>
    [SerializeField]
    public PackedSprite spriteRegulationBGBlue;

    /// <summary>
    /// 規定ルール名
    /// </summary>
    [SerializeField]
    public Label labelRegulationName;

    /// <summary>
    /// クラブレベル
    /// </summary>
    [SerializeField]
    public Label labelClubLevel;

    /// <summary>
    /// フォーメーション名
    /// </summary>
    [SerializeField]
    public Label labelFormationName;

    /// <summary>
    /// 本拠地順位
    /// </summary>
    [SerializeField]
    public Label labelHomeTownRanking;

    /// <summary>
    /// ドメインアイコン表示用
    /// </summary>
    [SerializeField]
    public DomainIcon domainIcon;


    /// <summary>
    /// 勝敗
    /// </summary>
    [SerializeField]
    public Label labelVictoryOrDefeat;

    /// <summary>
    /// 勝ち点
    /// </summary>
    [SerializeField]
    public Label labelWinningPoint;

    /// <summary>
    /// 損益
    /// </summary>
    [SerializeField]
    public Label labelProfitOrLose;

    /// <summary>
    /// グレー（明るさ６０％下げ）
    /// </summary>
    [SerializeField]
    public PackedSprite spriteGrayOut;

    // ----------------------------------------------------------------------------------------------------

    private int index;
    private FriendCupInfo dataListItem;
    private bool isEmblemMatCreateed = false;

    /// <summary>
    /// Indexed by regulation_id, with 19 entries for ids 0 to 18: 1 is Green, 2 is Orange, 8 and 16
    /// are Blue, and all others are Red.
    /// </summary>
    private readonly RegulationBGId[] regulationBGId = new RegulationBGId[]
    {
        RegulationBGId.Red,
        RegulationBGId.Green,
        RegulationBGId.Orange,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Blue,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Red,
        RegulationBGId.Blue,
        RegulationBGId.Red,
        RegulationBGId.Red
    };

    /// <summary>
    /// リストアイテムを設定
    /// </summary>
    public void SetData(int index, FriendCupInfo dataListItem)
    {

        // The index and record are stored before the try, so they are kept even when filling the
        // labels fails.
        this.index = index;
        this.dataListItem = dataListItem;

        try
        {
            // Fetched first because both the phase 1 region label and the hometown ranking label
            // use its name; a null homeTown makes those uses throw, and the catch ends SetData
            // there.
            HometownData homeTown = DataBase.ManagerBase<HometownDataManager, HometownData>.Get(dataListItem.hometown_id);
            // The phase picks which name is shown: 1 the hometown, 2 the area, 3 the block, and 4
            // a fixed localized name only when region_id is 1. Any other combination leaves
            // labelLastRegion unchanged.
            if ((dataListItem.phase == 1))
            {
                this.labelLastRegion.Text = homeTown.name;
            }
            else if ((dataListItem.phase == 2))
            {
                AreaData area = DataBase.ManagerBase<AreaDataManager, AreaData>.Get(dataListItem.area_id);
                this.labelLastRegion.Text = area.name;
            }
            else if ((dataListItem.phase == 3))
            {
                BlockData block = DataBase.ManagerBase<BlockDataManager, BlockData>.Get(dataListItem.block_id);
                this.labelLastRegion.Text = block.name;
            }
            else if (((dataListItem.phase == 4) && (dataListItem.region_id == 1)))
            {
                this.labelLastRegion.Text = TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_REGION1_NAME");
            }

            // 前回順位
            int lastRanking = dataListItem.ranking ?? 0;

            // A null ranking was turned into 0 above and so shows the RANK_OUT text. The value -1
            // shows the win-by-default text, and any other value, such as 5, is formatted into the
            // numbered template.
            if (lastRanking == RANK_WIN_BY_DEFAULT)
            {
                this.labelLastRanking.Text = TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_LAST_RANKING_3");
            }
            else if (lastRanking == RANK_OUT)
            {
                this.labelLastRanking.Text = TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_LAST_RANKING_2");
            }
            else
            {
                this.labelLastRanking.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_LAST_RANKING_1"), lastRanking);
            }


            // エンブレム
            SetupEmblem(this.rendererEmblem, dataListItem.emblem_id);

            // クラブ名
            this.labelClubName.Text = dataListItem.club_name;

            int regulationId = dataListItem.regulation_id;
            // Each branch zeroes the localScale of three of the four background sprites, so only
            // one stays visible at whatever scale it already has. Example: regulation_id 2 maps to
            // Orange and hides red, green and blue, while regulation_id 25 is past the last index
            // 18 and keeps red. A negative id throws on the array index, and the catch ends
            // SetData.
            if (this.regulationBGId.Length - 1 < regulationId)
            {
                // 枠外は赤で表示。
                this.spriteRegulationBGOrange.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGGreen.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGBlue.gameObject.transform.localScale = UnityEngine.Vector3.zero;
            }
            else if (this.regulationBGId[regulationId] == RegulationBGId.Orange)
            {
                this.spriteRegulationBGRed.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGGreen.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGBlue.gameObject.transform.localScale = UnityEngine.Vector3.zero;
            }
            else if (this.regulationBGId[regulationId] == RegulationBGId.Green)
            {
                this.spriteRegulationBGRed.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGOrange.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGBlue.gameObject.transform.localScale = UnityEngine.Vector3.zero;
            }
            else if (this.regulationBGId[regulationId] == RegulationBGId.Blue)
            {
                this.spriteRegulationBGRed.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGOrange.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGGreen.gameObject.transform.localScale = UnityEngine.Vector3.zero;
            }
            else
            {
                this.spriteRegulationBGOrange.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGGreen.gameObject.transform.localScale = UnityEngine.Vector3.zero;
                this.spriteRegulationBGBlue.gameObject.transform.localScale = UnityEngine.Vector3.zero;
            }


            // 規定ルール名
            CupRegulationData cupRegulation = DataBase.ManagerBase<CupRegulationDataManager, CupRegulationData>.Get(dataListItem.regulation_id);
            // Looked up by the same regulation_id as the background, so an id past the background
            // table still shows its own regulation name.
            this.labelRegulationName.Text = cupRegulation.name;

            // クラブレベル
            this.labelClubLevel.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_CLUB_LEVEL"), dataListItem.level);

            // フォーメーション名
            FormationData formationData = DataBase.ManagerBase<FormationDataManager, FormationData>.Get(dataListItem.formation_id);
            this.labelFormationName.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_FORMATION_NAME"), formationData.name);

            // 本拠地順位
            if (dataListItem.league_ranking == 0)
            {
                // A league_ranking of 0 uses the second template with only the hometown name;
                // otherwise the first template also receives the ranking.
                this.labelHomeTownRanking.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_HOME_TOWN_RANKING_2"), homeTown.name);
            }
            else
            {
                this.labelHomeTownRanking.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_HOME_TOWN_RANKING_1"), homeTown.name, dataListItem.league_ranking);
            }

            // ドメイン
            this.domainIcon.SetIcon(dataListItem.domain_id);

            // 勝敗
            int win = dataListItem.win ?? 0;
            // Missing win, lose or draw counts are shown as 0.
            int lose = dataListItem.lose ?? 0;
            int draw = dataListItem.draw ?? 0;
            this.labelVictoryOrDefeat.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_VICTORY_OR_DEFEAT"), win, lose, draw);

            // 勝ち点
            this.labelWinningPoint.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_WINNING_POINT"), dataListItem.point);

            // 損益
            this.labelProfitOrLose.Text = string.Format(TextDataManager.Change("C_CUP_PANEL8_LIST_ITEM_PROFIT_OR_LOSE"), dataListItem.goal_diff);

            // グレー
            if (dataListItem.current_phase <= dataListItem.phase)
            {
                // The gray overlay is hidden only when current_phase is at most phase. Example:
                // phase 3 with current_phase 3 shows the row normally, while phase 2 with
                // current_phase 3 leaves the overlay at its existing scale.
                this.spriteGrayOut.gameObject.transform.localScale = Vector3.zero;
            }
        }
        catch (Exception) {/* 入力例外は無視する */ }
    }

    /// <summary>
    /// エンブレムセットアップ
    /// </summary>
    /// <param name="renderer">MeshRenderer.</param>
    /// <param name="emblemId">Emblem ID.</param>
    public void SetupEmblem(MeshRenderer renderer, int emblemId)
    {
        try
        {
            // 所有エンブレム
            EmblemData emblemData = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(emblemId);
            // Reading renderer.material gives this renderer its own material instance in Unity, so
            // the emblem texture does not reach other renderers that shared the material.
            renderer.material.mainTexture = emblemData.LoadIcon();
            // Reached only when the lookup, load and assignment succeeded; an exception before it
            // skips this call too.
            AssetBundleLoader.UnLoadCurrentAssetBundle();
        }
        catch (System.Exception) {/* 入力例外は無視する */ }
    }

}
