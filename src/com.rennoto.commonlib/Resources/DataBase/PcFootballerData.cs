using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// PCサッカー選手ひな形データ
/// </summary>
[Serializable]
public class PcFootballerData: CommonFootballerData
{
    /// <summary> legend の値 </summary>
    public enum LEGEND_FLAG
    {
        /// <summary>
        /// The only named value. legend is a plain int, so compare it with (int)LEGEND_FLAG.Valid,
        /// which is 1.
        /// </summary>
        Valid = 1, // レジェンド
    }

    /// <summary>
    /// Private, so instances that carry no data cannot be created from outside this class.
    /// </summary>
    private PcFootballerData()
    {

    }

    /// <summary>
    /// イニシャライズ用
    /// </summary>
    /// <returns></returns>
    public PcFootballerData(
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
        int skill_id3,
        PersonAvatarInfomation avatar_info
    ) : base(rarity_id, position_id, nationality_id, name, playing_year, kick, heading, speed, toughness, finish, assist, control, defense, strategy, stamina, jump, saving, skill_id1, skill_id2, skill_id3)
    {
        // The base constructor has already run by now. A null avatar_info throws here, before any
        // appearance id is set. id, category_id, initial_level, can_sell, sell_price, can_gift,
        // trade_rate, player_rate and legend are never assigned in this constructor, so they
        // remain 0.
        this.skin_id = avatar_info.skin_id;
        this.hair_shape_id = avatar_info.hair_shape_id;
        this.hair_color_id = avatar_info.hair_color_id;
        this.hair_texture_id = avatar_info.hair_texture_id;
        this.face_shape_id = avatar_info.face_shape_id;
        this.face_all_id = avatar_info.face_all_id;
        this.wrinkle_id = avatar_info.wrinkle_id;
        this.eye_id = avatar_info.eye_id;
        this.eyebrow_id = avatar_info.eyebrow_id;
        this.mouth_id = avatar_info.mouth_id;
        this.beard_id = avatar_info.beard_id;
        this.body_id = avatar_info.body_id;
    }

    /// <summary>
    /// セーブ用のデシリアライズ
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected PcFootballerData(SerializationInfo info, StreamingContext context)
    {
        // Field values come from the serialization info through SerializeHelper; nothing else is
        // assigned here.
        SerializeHelper.Constructor(this, info, context);
    }

    /// <summary>
    /// 固有データ
    /// </summary>
    public readonly int id;/// <summary> ID </summary>
    public readonly int category_id;/// <summary> カテゴリID </summary>
    public readonly int initial_level;/// <summary> 初期レベル </summary>
    public readonly int can_sell;/// <summary> 売ることが出来るか？ </summary>
    public readonly int sell_price;/// <summary> 売値 </summary>
    public readonly int can_gift;/// <summary> ギフト機能を使えるか？ </summary>
    public readonly int trade_rate;/// <summary> レンタルトレードの排出率 </summary>
    public readonly int player_rate;/// <summary> 選手配布権の排出率 </summary>
    /// <summary>
    /// Holds 1 (LEGEND_FLAG.Valid) for a legend player.
    /// </summary>
    public readonly int legend;/// <summary> レジェンドか？ </summary>
    public readonly int skin_id;/// <summary> 肌タイプ </summary>
    public readonly int hair_shape_id;/// <summary> 髪型タイプ </summary>
    public readonly int hair_color_id;/// <summary> 髪色 </summary>
    public readonly int hair_texture_id;/// <summary> 髪質 </summary>
    public readonly int face_shape_id;/// <summary> 顔型(髭含む顔型タイプ)</summary>
    public readonly int face_all_id;/// <summary> 顔タイプ </summary>
    public readonly int wrinkle_id;/// <summary> しわ </summary>
    public readonly int eye_id;/// <summary> 目 </summary>
    public readonly int eyebrow_id;/// <summary> 眉 </summary>
    public readonly int mouth_id;/// <summary> 口 </summary>
    public readonly int beard_id;/// <summary> 髭 </summary>
    public readonly int body_id;/// <summary> 体格 </summary>

    /// <summary>
    /// 初期設定
    /// </summary>
    public override void AfterSetup()
    {
        // Base setup runs first. person is then rebuilt from scratch on every call, including
        // face_all_id, which the NPC version lacks.
        base.AfterSetup();
        person = new PersonAvatarInfomation();
        person.skin_id = this.skin_id;
        person.hair_shape_id = this.hair_shape_id;
        person.hair_color_id = this.hair_color_id;
        person.hair_texture_id = this.hair_texture_id;
        person.face_shape_id = this.face_shape_id;
        person.face_all_id = this.face_all_id;
        person.wrinkle_id = this.wrinkle_id;
        person.eye_id = this.eye_id;
        person.eyebrow_id = this.eyebrow_id;
        person.mouth_id = this.mouth_id;
        person.beard_id = this.beard_id;
        person.body_id = this.body_id;
    }
}
