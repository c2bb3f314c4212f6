using System;
using System.Runtime.Serialization;
using Bfb.Proto;

/// <summary>
/// NPCサッカー選手ひな形データ
/// </summary>
[Serializable]
public class NpcFootballerData: CommonFootballerData
{
    /// <summary>
    /// Private, so no code outside this class can create an instance that carries no data.
    /// </summary>
    private NpcFootballerData()
    {

    }

    /// <summary>
    /// セーブ用のデシリアライズ
    /// </summary>
    /// <param name="info"></param>
    /// <param name="context"></param>
    protected NpcFootballerData(SerializationInfo info, StreamingContext context)
    {
        // Field values come from the serialization info through SerializeHelper; this constructor
        // assigns nothing itself.
        SerializeHelper.Constructor(this, info, context);
    }

    /// <summary>
    /// 外見データ
    /// </summary>
    public readonly int id;
    public readonly int level;
    public readonly int skin_id;/// <summary> 肌タイプ </summary>
    public readonly int hair_shape_id;/// <summary> 髪型タイプ </summary>
    public readonly int hair_color_id;/// <summary> 髪色 </summary>
    public readonly int hair_texture_id;/// <summary> 髪質 </summary>
    public readonly int face_shape_id;/// <summary> 顔型(髭含む顔型タイプ)</summary>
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
        // Base setup runs first, so the avatar built below replaces any person set earlier.
        base.AfterSetup();
        // Unlike PcFootballerData, no face_all_id is copied, because this class has no such field.
        person = new PersonAvatarInfomation();
        person.skin_id = this.skin_id;
        person.hair_shape_id = this.hair_shape_id;
        person.hair_color_id = this.hair_color_id;
        person.hair_texture_id = this.hair_texture_id;
        person.face_shape_id = this.face_shape_id;
        person.wrinkle_id = this.wrinkle_id;
        person.eye_id = this.eye_id;
        person.eyebrow_id = this.eyebrow_id;
        person.mouth_id = this.mouth_id;
        person.beard_id = this.beard_id;
        person.body_id = this.body_id;
    }
}
