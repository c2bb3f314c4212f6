/*
 * Provides the static formation tables used for team setup: for each of the 24 formation types it
 * keeps ten pitch coordinates, one bonus ID per slot and a finish-pattern priority list. Awake
 * assembles the coordinate arrays from the private base positions below, adding small
 * per-formation offsets, and then calls GetFormationData, which copies the bonus and priority
 * arrays from FormationDataManager records 1 to 24. GetPositionType reads positionBonus, so it
 * only works after that load has run; GetLastLineNum needs no loaded data. All tables are static,
 * so the Awake of every instance rewrites the same shared arrays.
 */
using UnityEngine;
using DataTable;


//フォーメーション
//
/*
戦力要素：ディフェンスライン
	Left Center Back
	Right Center Back
	Left Side Back
	Right Side Back

戦力要素：ミッドフィールドライン
	Left Defensive Midfieder
	Right Defensive Midfieder
	Center Defensive Midfieder
	Left Central Midfieder
	Right Central Midfieder
	Left Side Midfieder
	Right Side Midfieder
	Left Attacking Midfieder
	Right Attacking Midfieder
	Center Attacking Midfieder

戦力要素：フォワード
	Left  Wing
	Right Wing
	Left Forward
	Right Forward
	Center Forward
	*/

public class Formation : MonoBehaviour
{
    /// <summary>
    /// Bonus IDs as they appear in the formation data's position_bonus arrays. GetPositionType
    /// turns each one into DF, MF or FW, and it throws for any number outside 0 to 12.
    /// </summary>
    public enum BonusType
    {
        CenterBack = 0, //センターバック戦力ボーナス
        SideBack = 1, //サイドバック戦力ボーナス
        DeffensiveHalf = 2, //ディフェンシブハーフ戦力ボーナス
        CenterHalf = 3, //センターハーフ戦力ボーナス
        SideHalf = 4, //サイドハーフ戦力ボーナス
        SideAttackingMidfielder = 5, //サイドトップ下戦力ボーナス
        CenterAttackingMidfielder = 6, //トップ下戦力ボーナス
        Forward = 7,  //フォワード戦力ボーナス
        CenterForward = 8, //センターフォワード戦力ボーナス
        Wing  = 9,    //ウィング戦力ボーナス
        OneTop = 10, //1トップ戦力ボーナス
        SecondTop = 11,//2トップ戦力ボーナス
		PlaceKicker = 12, // キッカー戦力ボーナス
    }

    //戦力ボーナスID（positionBonusの値）
    public const int POS_BONUS_CB = (int)BonusType.CenterBack;
    public const int POS_BONUS_SB = (int)BonusType.SideBack;
    public const int POS_BONUS_DH = (int)BonusType.DeffensiveHalf;
    public const int POS_BONUS_CH = (int)BonusType.CenterHalf;
    public const int POS_BONUS_SH = (int)BonusType.SideHalf;
    public const int POS_BONUS_SAM = (int)BonusType.SideAttackingMidfielder;
    public const int POS_BONUS_CAM = (int)BonusType.CenterAttackingMidfielder;
    public const int POS_BONUS_FW = (int)BonusType.Forward;
    public const int POS_BONUS_WG = (int)BonusType.Wing;
    public const int POS_BONUS_OT = (int)BonusType.OneTop;
    public const int POS_BONUS_ST = (int)BonusType.SecondTop;
    public const int POS_BONUS_PK = (int)BonusType.PlaceKicker;

	/// <summary>
	/// The implicit values run from 0 to 23 in declaration order, and Count (24) sets the size of
	/// formations and positionBonus. Value i is paired with FormationDataManager record i + 1, so
	/// inserting or reordering members changes which data record each formation reads.
	/// </summary>
	public enum FormationType {
		_4_4_2F, // 原作ID: 0
		_4_4_2D, // '  : 1
		_4_2_2_2, // '  : 2
		_4_3_1_2, // '  : 3
		_4_1_3_2, // '  : 4
		_4_3_3F, // '  : 5
		_4_2_1_3, // '  : 6
		_4_1_2_3, // '  : 7
		_4_4_1_1, // '  : 8
		_4_2_3_1, // '  : 9
		_4_3_2_1, // '  : 10
		_3_4_1_2, // '  : 11
		_3_3_2_2, // '  : 12
		_3_2_3_2, // '  : 13
		_3_4_3F, // '  : 14
		_3_4_3D, // '  : 15
		_3_2_2_3, // '  : 16
		_3_3_1_3, // '  : 17
		_3_4_2_1, // '  : 18
		_3_2_4_1, // '  : 19
		_3_2_5_0, // '  : 20
		_4_2_4_0, // '  : 21
		_3_3_4_0, // '  : 22
	    _4_1_5_0,// '   : 23
		Count
	}

    //フィニッシュ種類
    public enum FinishPattern
    {
        /// <summary>
        /// Each pattern has an explicit number, so adding or moving members does not renumber the
        /// others.
        /// </summary>
        LtoC_Cross = 0,           //サイド平行クロス（左→中）
        RtoC_Cross = 1,           //サイド平行クロス（右→中）
        LtoC_EarlyCross = 2,      //サイド横断クロス（左→中）
        RtoC_EarlyCross = 3,      //サイド横断クロス（右→中）
        LtoL_ShortPass = 4,       //サイド平行ショートパス（左→左）
        RtoR_ShortPass = 5,       //サイド平行ショートパス（右→右）
        CtoC_Counter = 6,         //カウンター（突破）
        CtoC_Through = 7,         //サイド横断突破（中→中）
        CtoL_OneTwo = 8,          //ワンツー（右→左)
        CtoR_OneTwo = 9,          //ワンツー（左→右）
        CtoC_PostPlay = 10,       //ポストプレイ（突破）
        CtoC_Dribble = 11,        //ドリブル（突破）
        MiddleShot = 12,          //センターアタッカーミドルシュート
        L_CornerKick = 13,        //コーナーキック（左）
        R_CornerKick = 14,        //コーナーキック（右）
        CtoL_PostPlay = 15,       //ポストプレイ（→左）
        CtoR_PostPlay = 16,       //ポストプレイ（→右）
        LtoC_CutInShot = 17,      //クロスシュート（左→中）
        RtoC_CutInShot = 18,      //クロスシュート（右→中）
        LtoL_SideBackAttack = 19, //左サイドバック裏狙い（左→左）
        RtoR_SideBackAttack = 20, //右サイドバック裏狙い（右→右）
        CtoL_TwoTopCounter = 21,  //ツートップカウンター（原文指定入れ替わり）右→左
        CtoR_TwoTopCounter = 22,  //ツートップカウンター（原文指定入れ替わり）左→右
        LtoC_TikiTaka = 23,       //攻め崩しパス（左→中）
        RtoC_TikiTaka = 24,       //攻め崩しパス（右→中）
        L_FreeKick = 25,          //フリーキック（左）
        PenaltyKick  = 26,        //ペナルティキック
        LtoC_Cross_backpass = 27,          //サイド横断クロス（左→中）で裏に抜けるボールをよく出す.
        RtoC_Cross_backpass = 28,          //サイド横断クロス（右→中）で裏に抜けるボールをよく出す.
        LtoC_CutInDribble   = 29,       // 内側に切れ込むドリブル（左→中）
        RtoC_CutInDribble   = 30,       // 内側に切れ込むドリブル（右→中）
		ShortRangeFK		= 31,
        LtoC_TripleAttack = 32,
        RtoC_TripleAttack = 33,
        LtoC_WallPass = 34,
        RtoC_WallPass = 35,
        RtoC_ThruPass = 36,
        LtoC_BackPass = 37,
        RtoC_Backpass = 38,
        CutInShot_Left = 39,
        CutInShot_Right = 40,
        BehindLtoC_Cross = 41,
    }
	
    //フォーメーション別右左、センターバック、センターフォワードの位置
    private Vector2 CenterBack = new Vector2(5.0f, 0.0f);
    /// <summary>
    /// Pitch coordinates: x grows from the back line (5) toward the forwards (26), negative y is
    /// the left side and positive y the right, and every left field has a mirrored right field. The
    /// "3" variants sit wider (y ±6) for three-player lines, while the "4" centre-back pair stays
    /// at ±2.5 with side backs outside at ±8.
    /// </summary>
    private Vector2 LeftCenterBack3 = new Vector2(5.0f, -6.0f);
    private Vector2 RightCenterBack3 = new Vector2(5.0f, 6.0f);
    private Vector2 LeftCenterBack4 = new Vector2(5.0f, -2.5f);
    private Vector2 RightCenterBack4 = new Vector2(5.0f, 2.5f);
    private Vector2 LeftSideBack = new Vector2(6.0f, -8.0f);
    private Vector2 RightSideBack = new Vector2(6.0f, 8.0f);
    private Vector2 LeftDeffensiveHalf = new Vector2(12.0f, -2.5f);
    private Vector2 RightDeffensiveHalf = new Vector2(12.0f, 2.5f);
    private Vector2 LeftCenterHalf = new Vector2(16.0f, -2.5f);
    private Vector2 RightCenterHalf = new Vector2(16.0f, 2.5f);
    private Vector2 LeftDeffensiveHalf3 = new Vector2(14.0f, -6.0f);
    private Vector2 RightDeffensiveHalf3 = new Vector2(14.0f, 6.0f);
    private Vector2 CenterDeffensiveHalf = new Vector2(12.0f, 0.0f);
    private Vector2 LeftSideHalf = new Vector2(16.0f, -8.0f);
    private Vector2 RightSideHalf = new Vector2(16.0f, 8.0f);
    private Vector2 CenterAttackingMF = new Vector2(20.0f, 0.0f);
    private Vector2 LeftAttackingMF = new Vector2(20.0f, -6.0f);
    private Vector2 RightAttackingMF = new Vector2(20.0f, 6.0f);
    private Vector2 LeftForward2 = new Vector2(26.0f, -2.5f);
    private Vector2 RightForward2 = new Vector2(26.0f, 2.5f);
    private Vector2 CenterForward = new Vector2(26.0f, 0.0f);
    private Vector2 LeftWing = new Vector2(24.0f, -6.0f);
    private Vector2 RightWing = new Vector2(24.0f, 6.0f);
    
    /// <summary>
    /// Indexed by (int)FormationType. Every entry is null until Awake runs. After that each entry
    /// holds ten positions that begin with the three or four defenders, and left/right pairs are
    /// listed left first.
    /// </summary>
    public static Vector2[][] formations = new Vector2[(int)FormationType.Count][]; //フォーメーションデータ
    
    //控え選手の位置
    public static Vector2[] subsPossition = {
        new Vector2(25.5f, -14.5f),
        new Vector2(19.5f, -14.5f), 
        new Vector2(13.5f, -14.5f), 
        new Vector2(7.5f, -14.5f),  
        new Vector2(1.5f, -14.5f)};
    
    /// <summary>
    /// One row per formation, filled by GetFormationData from the data table. Each row holds one
    /// BonusType value per slot and is read by GetPositionType as
    /// positionBonus[formation][position].
    /// </summary>
    public static int[][] positionBonus = new int[(int)FormationType.Count][]; //戦力ボーナスデータ
    
    //得点パターン優先順リスト
	//Inspectorで確認できないためデバッグ用
	[SerializeField]
    public static int[][] finishPattarnPriority = new int[26][];

    /// <summary>
    /// The layouts are built here and not in a static initialiser because they read instance
    /// fields. Each formation picks base positions and may shift them by vector addition. The bonus
    /// and priority tables are loaded only after every coordinate array has been assigned.
    /// </summary>
    void Awake()
    {
        //フォーメーション別の選手配置
        formations[(int)FormationType._4_4_2F] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            LeftCenterHalf, RightCenterHalf, LeftSideHalf, RightSideHalf,
            LeftForward2, RightForward2 };
        formations[(int)FormationType._4_4_2D] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            CenterDeffensiveHalf, LeftSideHalf, RightSideHalf, CenterAttackingMF,
            LeftForward2, RightForward2 };
        // Both holding midfielders move forward and outward: the left one becomes (12, -2.5) + (1,
        // -1) = (13, -3.5) and the right one (13, 3.5). Both side midfielders move up to x = 19.
        formations[(int)FormationType._4_2_2_2] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            LeftDeffensiveHalf + new Vector2(1.0f, -1.0f), RightDeffensiveHalf + new Vector2(1.0f, 1.0f),
            LeftSideHalf + new Vector2(3.0f, 0.0f), RightSideHalf + new Vector2(3.0f, 0.0f),
            LeftForward2, RightForward2 };
        formations[(int)FormationType._4_3_1_2] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            LeftDeffensiveHalf3, CenterDeffensiveHalf, RightDeffensiveHalf3, CenterAttackingMF,
            LeftForward2, RightForward2 };
        formations[(int)FormationType._4_1_3_2] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            CenterDeffensiveHalf, LeftAttackingMF + new Vector2(-1.0f, 0.0f),
            CenterAttackingMF + new Vector2(-1.0f, 0.0f), RightAttackingMF + new Vector2(-1.0f, 0.0f),
            LeftForward2, RightForward2 };
        // The three midfielders are put on one line at x = 15: (14, -6) + (1, 0) = (15, -6), (12,
        // 0) + (3, 0) = (15, 0) and (15, 6).
        formations[(int)FormationType._4_3_3F] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            LeftDeffensiveHalf3 + new Vector2(1.0f, 0.0f), CenterDeffensiveHalf + new Vector2(3.0f, 0.0f),
            RightDeffensiveHalf3 + new Vector2(1.0f, 0.0f),
            LeftWing, RightWing, CenterForward };
        formations[(int)FormationType._4_2_1_3] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            LeftDeffensiveHalf, RightDeffensiveHalf, CenterAttackingMF,
            LeftWing, RightWing, CenterForward };
        // The two attacking midfielders are pulled back and inward, for example (20, -6) + (-2, 2)
        // = (18, -4) and (18, 4). The lone holding midfielder drops to (11, 0).
        formations[(int)FormationType._4_1_2_3] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            CenterDeffensiveHalf + new Vector2(-1.0f, 0.0f),
            LeftAttackingMF + new Vector2(-2.0f, 2.0f), RightAttackingMF + new Vector2(-2.0f, -2.0f),
            LeftWing, RightWing, CenterForward };
        formations[(int)FormationType._4_4_1_1] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            LeftDeffensiveHalf, RightDeffensiveHalf, LeftSideHalf, RightSideHalf,
            CenterAttackingMF, CenterForward };
        formations[(int)FormationType._4_2_3_1] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            LeftDeffensiveHalf, RightDeffensiveHalf,
            LeftAttackingMF, CenterAttackingMF, RightAttackingMF, CenterForward };
        formations[(int)FormationType._4_3_2_1] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            LeftDeffensiveHalf3, CenterDeffensiveHalf, RightDeffensiveHalf3,
            LeftAttackingMF + new Vector2(0.0f, 2.0f), RightAttackingMF + new Vector2(0.0f, -2.0f),
            CenterForward };
        // Three-back shapes use the wide centre-back pair at y ±6 and CenterBack at y 0, so they
        // list three defenders instead of the four used by the four-back shapes.
        formations[(int)FormationType._3_4_1_2] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            LeftDeffensiveHalf, RightDeffensiveHalf, LeftSideHalf, RightSideHalf, CenterAttackingMF,
            LeftForward2, RightForward2 };
        formations[(int)FormationType._3_3_2_2] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            CenterDeffensiveHalf, LeftSideHalf + new Vector2(-1.0f, 0.0f), RightSideHalf + new Vector2(-1.0f, 0.0f),
            LeftAttackingMF + new Vector2(0.0f, 2.0f), RightAttackingMF + new Vector2(0.0f, -2.0f),
            LeftForward2, RightForward2 };
        formations[(int)FormationType._3_2_3_2] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            LeftDeffensiveHalf, RightDeffensiveHalf,
            LeftAttackingMF, CenterAttackingMF, RightAttackingMF,
            LeftForward2, RightForward2 };
        formations[(int)FormationType._3_4_3F] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            LeftCenterHalf + new Vector2(-1.0f, 0.0f), RightCenterHalf + new Vector2(-1.0f, 0.0f),
            LeftSideHalf + new Vector2(-1.0f, 0.0f), RightSideHalf + new Vector2(-1.0f, 0.0f),
            LeftWing, RightWing, CenterForward };
        formations[(int)FormationType._3_4_3D] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            CenterDeffensiveHalf, LeftSideHalf, RightSideHalf, CenterAttackingMF,
            LeftWing, RightWing, CenterForward };
        formations[(int)FormationType._3_2_2_3] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            LeftDeffensiveHalf + new Vector2(1.0f, -1.0f), RightDeffensiveHalf + new Vector2(1.0f, 1.0f),
            LeftAttackingMF + new Vector2(0.0f, 2.0f), RightAttackingMF + new Vector2(0.0f, -2.0f),
            LeftWing, RightWing, CenterForward };
        formations[(int)FormationType._3_3_1_3] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            LeftDeffensiveHalf3, CenterDeffensiveHalf, RightDeffensiveHalf3, CenterAttackingMF,
            LeftWing, RightWing, CenterForward };
        formations[(int)FormationType._3_4_2_1] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            LeftDeffensiveHalf, RightDeffensiveHalf,
            LeftSideHalf + new Vector2(-1.0f, 0.0f), RightSideHalf + new Vector2(-1.0f, 0.0f),
            LeftAttackingMF + new Vector2(0.0f, 2.0f), RightAttackingMF + new Vector2(0.0f, -2.0f),
            CenterForward };
        formations[(int)FormationType._3_2_4_1] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            LeftDeffensiveHalf, RightDeffensiveHalf,
            LeftSideHalf + new Vector2(2.0f, 0.0f), RightSideHalf + new Vector2(2.0f, 0.0f),
            LeftAttackingMF + new Vector2(0.0f, 2.0f), RightAttackingMF + new Vector2(0.0f, -2.0f),
            CenterForward };
        // There is no CenterForward here. The ten slots are completed by the two wings, and the
        // central attacking midfielder is pushed up to (22, 0).
        formations[(int)FormationType._3_2_5_0] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            LeftDeffensiveHalf, RightDeffensiveHalf,
            LeftAttackingMF + new Vector2(-2.0f, 0.0f), RightAttackingMF + new Vector2(-2.0f, 0.0f),
            CenterAttackingMF + new Vector2(2.0f, 0.0f),
            LeftWing, RightWing };
        formations[(int)FormationType._4_2_4_0] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            LeftDeffensiveHalf, RightDeffensiveHalf,
            LeftAttackingMF + new Vector2(0.0f, 2.0f), RightAttackingMF + new Vector2(0.0f, -2.0f),
            LeftWing, RightWing };
        formations[(int)FormationType._3_3_4_0] = new Vector2[] {
            LeftCenterBack3, CenterBack, RightCenterBack3,
            CenterDeffensiveHalf, LeftSideHalf + new Vector2(-2.0f, 0.0f), RightSideHalf + new Vector2(-2.0f, 0.0f),
            LeftAttackingMF + new Vector2(0.0f, 2.0f), RightAttackingMF + new Vector2(0.0f, -2.0f),
            LeftWing, RightWing };
        formations[(int)FormationType._4_1_5_0] = new Vector2[] {
            LeftCenterBack4, RightCenterBack4, LeftSideBack, RightSideBack,
            CenterDeffensiveHalf,
            LeftAttackingMF + new Vector2(-2.0f, 0.0f), RightAttackingMF + new Vector2(-2.0f, 0.0f),
            CenterAttackingMF,
            LeftWing, RightWing };

        //戦力ボーナスデータ読み出し
        GetFormationData();
    }

    /// <summary>
    /// For each FormationType value i, assigns the position_bonus and finish_priority arrays of
    /// data record i + 1 without copying them. For example, _4_4_2F (0) reads record 1 and _4_1_5_0
    /// (23) reads record 24. Awake calls it after building the layouts, and it returns
    /// positionBonus for callers that want the bonus table directly.
    /// </summary>
    public static int[][] GetFormationData()
    {
        for (int i = 0; i < (int)FormationType.Count; i++)
        {
            FormationData f_d = FormationDataManager.Get(i + 1);
            positionBonus[i] = f_d.position_bonus;
            // finishPattarnPriority has 26 slots but this loop only fills 0 to 23, so slots 24 and
            // 25 remain null.
            finishPattarnPriority[i] = f_d.finish_priority;
        }
        return positionBonus;
    }

	// フォーメーションの一番後ろにいるプレイヤーがいる線は何番目にあるかを返す.
	public static int GetLastLineNum(int _formation_id)
	{
		// Stays 0 for any id that is not a listed enum value, including Count itself.
		int last_line_num = 0;
		
		// The result matches each formation's first digit: 4 for the thirteen four-back types and
		// 3 for the eleven three-back types. For example, id 11 (_3_4_1_2) returns 3 and id 21
		// (_4_2_4_0) returns 4.
		switch((FormationType)_formation_id) {
			case FormationType._4_4_2F: last_line_num = 4; break; //4バック
			case FormationType._4_4_2D: last_line_num = 4; break; //4バック
			case FormationType._4_2_2_2: last_line_num = 4; break; //4バック
			case FormationType._4_3_1_2: last_line_num = 4; break; //4バック
			case FormationType._4_1_3_2: last_line_num = 4; break; //4バック
			case FormationType._4_3_3F: last_line_num = 4; break; //4バック
			case FormationType._4_2_1_3: last_line_num = 4; break; //4バック
			case FormationType._4_1_2_3: last_line_num = 4; break; //4バック
			case FormationType._4_4_1_1: last_line_num = 4; break; //4バック
			case FormationType._4_2_3_1: last_line_num = 4; break; //4バック
			case FormationType._4_3_2_1: last_line_num = 4; break; //4バック
			case FormationType._3_4_1_2: last_line_num = 3; break; //3バック
			case FormationType._3_3_2_2: last_line_num = 3; break; //3バック
			case FormationType._3_2_3_2: last_line_num = 3; break; //3バック
			case FormationType._3_4_3F: last_line_num = 3; break; //3バック
			case FormationType._3_4_3D: last_line_num = 3; break; //3バック
			case FormationType._3_2_2_3: last_line_num = 3; break; //3バック
			case FormationType._3_3_1_3: last_line_num = 3; break; //3バック
			case FormationType._3_4_2_1: last_line_num = 3; break; //3バック
			case FormationType._3_2_4_1: last_line_num = 3; break; //3バック
			case FormationType._3_2_5_0: last_line_num = 3; break; //3バック
			case FormationType._4_2_4_0: last_line_num = 4; break; //4バック
			case FormationType._3_3_4_0: last_line_num = 3; break; //3バック
			case FormationType._4_1_5_0: last_line_num = 4; break; //4バック
			default: break;
		}
		
		return last_line_num;
	}

    /// <summary>
    /// Looks up the slot's bonus ID and reduces it to a broad category. CenterBack and SideBack
    /// give DF. The holding, central, side and attacking midfield bonuses and PlaceKicker give MF.
    /// Forward, CenterForward, Wing, OneTop and SecondTop give FW. For example, a stored 8 yields
    /// FW and a stored 12 yields MF.
    /// </summary>
    public static Player.category GetPositionType(int _formation_id, int _position_id)
    {
        Player.category category;
        // positionBonus rows are null until GetFormationData has run, and _position_id must lie
        // within the row. If either condition fails, an exception is thrown here before the switch
        // is reached.
        int bonusIndex = positionBonus[_formation_id][_position_id];

        switch (bonusIndex)
        {
            case (int)BonusType.CenterBack:
                category = Player.category.DF;
                break;
            case (int)BonusType.SideBack:
                category = Player.category.DF;
                break;
            case (int)BonusType.SideHalf:
                category = Player.category.MF;
                break;
            case (int)BonusType.CenterHalf:
                category = Player.category.MF;
                break;
            case (int)BonusType.Forward:
                category = Player.category.FW;
                break;
            case (int)BonusType.DeffensiveHalf:
                category = Player.category.MF;
                break;
            case (int)BonusType.SideAttackingMidfielder:
                category = Player.category.MF;
                break;
            case (int)BonusType.Wing:
                category = Player.category.FW;
                break;
            case (int)BonusType.CenterForward:
                category = Player.category.FW;
                break;
            case (int)BonusType.OneTop:
                category = Player.category.FW;
                break;
            case (int)BonusType.SecondTop:
                category = Player.category.FW;
                break;
            case (int)BonusType.CenterAttackingMidfielder:
                category = Player.category.MF;
                break;
            case (int)BonusType.PlaceKicker:
                category = Player.category.MF;
                break;
            default:
                // Any ID outside 0 to 12 ends here, so unexpected table data raises an exception
                // instead of falling back to a default category.
                throw new System.Exception("wrong bonusIndex=" + bonusIndex);
        }

        return category;
    }
}
