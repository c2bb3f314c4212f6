/*
 * Looks up a skill's display name from master data, keyed by logic skill ID times ten plus level
 * (ID 12 at level 3 gives 123).
 */
using UnityEngine;
using DataBase;

public class GameText : MonoBehaviour {

    /// <summary>
    /// スキルID（Logic）とレベルからIDを組み立てて、スキル名を取得する
    /// </summary>
    public static string GetSkillNameByTypeAndLevel(int skillID, int skillLevel)
    {
        string name;
        SkillData buf;

        buf = ManagerBase<SkillDataManager, SkillData>.Get((int)(skillID * 10 + skillLevel));
        name = buf.name;

        return name;
    }
}
