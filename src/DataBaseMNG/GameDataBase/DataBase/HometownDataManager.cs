/*
 * Lists the hometowns of one area in AllData order. An unknown area gives an empty array.
 */
using System.Collections.Generic;
using DataBase;
using isddb;

public class HometownDataManager : ManagerBase<HometownDataManager, HometownData> {
    public HometownDataManager() : base("hometowns") {
    }

    public static HometownData[] MakeList(int area) {
        var list = new List<HometownData>();
        foreach (HometownData data in AllData) {
            if (data.area_id != area) continue;
            list.Add(data);
        }
        return list.ToArray();
    }
}
