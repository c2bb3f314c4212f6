using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// ポジションロールボーナスデータ
/// </summary>
[Serializable]
public class PositionBonusData
    : DataBase.DataBasis
{
    /// <summary>
    /// Private, so no code outside this class can create an instance that carries no data.
    /// </summary>
    private PositionBonusData()
    {

    }

    /// <summary>
    /// セーブ用のデシリアライズ
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected PositionBonusData(SerializationInfo info, StreamingContext context)
    {
        // The NonSerialized stringValue, intValue, longValue and floatValue fields are not
        // assigned anywhere in this class. They keep their defaults until other code sets them.
        SerializeHelper.Constructor(this, info, context);
    }

    /// <summary> ポジションID </summary>
    public readonly int position_id;
    /// <summary> 説明文 </summary>
    public readonly string description;
    /// <summary> 蹴る </summary>
    public readonly float kick;
    /// <summary> ヘディング </summary>
    public readonly float heading;
    /// <summary> スピード </summary>
    public readonly float speed;
    /// <summary> 強さ </summary>
    public readonly float toughness;
    /// <summary> フィニッシュ </summary>
    public readonly float finish;
    /// <summary> アシスト </summary>
    public readonly float assist;
    /// <summary> ボールコントロール </summary>
    public readonly float control;
    /// <summary> 守備 </summary>
    public readonly float defense;
    /// <summary> スタミナ </summary>
    public readonly float stamina;

    /// <summary>
    /// 文字列値
    /// </summary>
    [NonSerialized]
    public string stringValue;

    /// <summary>
    /// 整数値
    /// </summary>
    [NonSerialized]
    public int intValue;

    /// <summary>
    /// long値
    /// </summary>
    [NonSerialized]
    public long longValue;

    /// <summary>
    /// 浮動小数値
    /// </summary>
    [NonSerialized]
    public float floatValue;

}
