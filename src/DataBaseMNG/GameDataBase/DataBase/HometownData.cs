/*
 * One hometown with its region and area. AfterSetup resolves area_id through AreaDataManager and
 * caches that area and its block. Both cached fields are excluded from both serializers.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;
using DataBase;
using isddb;

[Serializable]
public class HometownData : DataBasis
{
    public readonly int id;
	public readonly Region region_id;
    public readonly int area_id;
	public readonly string name;	// 平熊谷の灯など読みと一致しないやつ
    [JsonNonSerializedAttribute] [NonSerialized] public AreaData areaData;
    [JsonNonSerializedAttribute] [NonSerialized] public BlockData blockData;


    private HometownData() { }

    protected HometownData(SerializationInfo info, StreamingContext context) {
        SerializeHelper.Constructor(this, info, context);
    }

    public override void AfterSetup() {
        // Runs the base setup first, then looks up the area. blockData is read from the area, so
        // the area row must exist.
        base.AfterSetup();
        areaData = AreaDataManager.Get(area_id);
        blockData = areaData.blockData;
    }
}
