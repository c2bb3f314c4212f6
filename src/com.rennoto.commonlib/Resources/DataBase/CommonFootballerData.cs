using System;
using System.Runtime.Serialization;
using UnityEngine;

/// <summary>
/// サッカー選手ひな形の共通データ(PC選手、NPC選手、バーコード選手)
/// </summary>
[Serializable]
public class CommonFootballerData : DataBase.DataBasis
{
    /// <summary>
    /// ポジションアイコンのパス(FW, MF, DF, GKの順)
    /// </summary>
    public static readonly string[] POSITION_ICON_PATH =
    {
        "GUI/Position/uiTeamForward",
        "GUI/Position/uiTeamFieldMidfielder",
        "GUI/Position/uiTeamPositionDefense",
        "GUI/Position/GKButton",
    };

    protected CommonFootballerData()
    {

    }

    /// <summary>
    /// イニシャライズ用
    /// </summary>
    public CommonFootballerData(
        int rarity_id,
        FootballerPositionType position_id,
        int nationality_id,
        string name,
        string playing_year,
        int kick,
        int heading,
        int speed,
        int toughness,
        int finish,
        int assist,
        int control,
        int defense,
        int strategy,
        int stamina,
        int jump,
        int saving,
        int skill_id1,
        int skill_id2,
        int skill_id3
    ) : this(rarity_id, position_id, nationality_id, name, playing_year, null)
    {
        this.kick = kick;
        this.heading = heading;
        this.speed = speed;
        this.toughness = toughness;
        this.finish = finish;
        this.assist = assist;
        this.control = control;
        this.defense = defense;
        this.strategy = strategy;
        this.stamina = stamina;
        this.jump = jump;
        this.saving = saving;
        this.skill_id1 = skill_id1;
        this.skill_id2 = skill_id2;
        this.skill_id3 = skill_id3;
    }

    /// <summary>
    /// 表示用(能力値なし)
    /// </summary>
    public CommonFootballerData(
        int rarity_id,
        FootballerPositionType position_id,
        int nationality_id,
        string name,
        string playing_year,
        PersonAvatarInfomation person
    )
    {
        this.rarity_id = rarity_id;
        this.position_id = position_id;
        this.nationality_id = nationality_id;
        this.name = name;
        this.playing_year = playing_year;
        this.person = person;
    }

    /// <summary>
    /// セーブ用のデシリアライズ
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected CommonFootballerData(SerializationInfo info, StreamingContext context)
    {
        SerializeHelper.Constructor(this, info, context);
    }

    public readonly int rarity_id;/// <summary> レアリティID </summary>
    public readonly FootballerPositionType position_id;/// <summary> ポジション </summary>
    public readonly int nationality_id;/// <summary> 国籍ID </summary>
    public readonly string name;/// <summary> 名前 </summary>
    public readonly string playing_year;/// <summary> 活躍年 </summary>
    public readonly int kick;/// <summary> キック </summary>
    public readonly int heading;/// <summary> ヘディング </summary>
    public readonly int speed;/// <summary> スピード </summary>
    public readonly int toughness;/// <summary> タフネス </summary>
    public readonly int finish;/// <summary> フィニッシュ </summary>
    public readonly int assist;/// <summary> アシスト </summary>
    public readonly int control;/// <summary> コントロール </summary>
    public readonly int defense;/// <summary> ディフェンス </summary>
    public readonly int strategy;/// <summary> ストラテジー </summary>
    public readonly int stamina;/// <summary> スタミナ </summary>
    public readonly int jump;/// <summary> ジャンプ </summary>
    public readonly int saving;/// <summary> セービング </summary>
    public readonly int skill_id1;/// <summary> スキル1 </summary>
    public readonly int skill_id2;/// <summary> スキル2 </summary>
    public readonly int skill_id3;/// <summary> スキル3 </summary>

    /// <summary>
    /// 外見(継承先のAfterSetupで作る)
    /// </summary>
    [NonSerialized]
    public PersonAvatarInfomation person;

    /// <summary>
    /// プレゼント・売却時の状態(FootballerInfoTypeのビット)
    /// </summary>
    [NonSerialized]
    public int Present_sale_state;

    /// <summary>
    /// 国籍データ
    /// </summary>
    public NationalityData nationalityData
    {
        get { return NationalityDataManager.Get(nationality_id); }
    }

    /// <summary>
    /// 状態を持っているか
    /// </summary>
    public bool IsState(FootballerInfoType type)
    {
        return (Present_sale_state & (int)type) != 0;
    }

    /// <summary>
    /// ポジションアイコンの読み込み
    /// </summary>
    /// <param name="position">ポジション</param>
    /// <param name="path">パス(nullの時はポジションから決める)</param>
    public static Texture LoadPositionIcon(FootballerPositionType position, string path = null)
    {
        if (path == null)
        {
            int index = (int)position - 1;
            if (index < 0 || POSITION_ICON_PATH.Length <= index)
            {
                return null;
            }
            path = POSITION_ICON_PATH[index];
        }
        return Resources.Load(path, typeof(Texture2D)) as Texture;
    }
}
