/*
 * Trigger volume that, when a player's collider enters it during a cut scene, picks which skill
 * from the cut scene's finish pattern to announce and spawns a floating skill-name board for it.
 * OnTriggerEnter chooses a candidate skill from the pattern based on this trigger's own layer and
 * flags. It then checks the candidate against the skill rows for this trigger's skillID and
 * against the matching base skills through IsValidThisTrigger. The display is dropped when another
 * trigger under the same parent on the same layer covers a lower-category base skill. The chosen
 * id is kept in dispLogicSkillId, which ShowParameter reads after its wait to label the board, and
 * isDone lets each trigger spawn at most one board. Awake must run first so the CutScene reference
 * is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Soccer;
using System.Linq;

//forecast紙芝居（一時抑え気味）を制御
public class ShowParameterTriggerKai : Triggers
{
    /// <summary>
    /// Fill color of the editor gizmo cube drawn over this trigger's box collider.
    /// </summary>
    public Color gizmoColor;

    //LogicSkillId
    public Player.SkillID skillID = Player.SkillID.NULL;
    //演出を表示するまでの待機時間( 基本的には 0 でいいはず )
    public float parameterWait = 0.0f;

    /// <summary>
    /// Lifetime in seconds of the spawned board; passed to ShowingParameterKai.DrawBoard, which
    /// uses it as the destroy timer.
    /// </summary>
    public float duration = 1.5f;

    // カットシーン
    private CutScene cutScene;

    /// <summary>
    /// Set once the first board is spawned, so later entries into this trigger show nothing more.
    /// </summary>
    private bool isDone;

    //自チーム用
    public GameObject playerParameterKaiPrefab;
    //相手チーム用
    public GameObject opponentParameterKaiPrefab;

    // 2名いるFreeKickの識別フラグ ( false : 本人、 true : パスを受けた人 )
    public bool secondFreeKicker = false;

    // 2回sprintしているかどうかのフラグ
    public bool secondSprint = false;

    // 各プレイヤーの技を分けるためのindex
    public int exUsedSkillIndex = -1;

    //最後に見せる必殺技かどうか
    public bool laterFantasicShot = false;

    /// <summary>
    /// On the FRIEND_SHOOTER layer, makes the trigger show the initiator's skill instead of
    /// searching the shooter's third, second and first skills.
    /// </summary>
    public bool useInitiatorSkillOnShooterLayer = false;

    //最終的に見せるLogicSkillId
    private Player.SkillID dispLogicSkillId;

    void Awake()
    {
        // OnTriggerEnter, IsValidThisTrigger and ShowParameter all read the finish pattern, the
        // debug flag and the player team through this cached reference.
        cutScene = FindObjectOfType(typeof(CutScene)) as CutScene;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this rejects an object that has neither a box nor
    /// a sphere collider, or that has no Rigidbody; an object with either collider plus a Rigidbody
    /// passes.
    /// </summary>
    private bool CheckColliderAndRigidBody(GameObject target)
    {
        var col_box = target.GetComponent<BoxCollider>();
        var col_sph = target.GetComponent<SphereCollider>();
        var target_body = target.GetComponent<Rigidbody>();

        // 顔のコリジョンだけRigitBodyを外さなきゃいけなかったので、null -> trueに変更
        if (col_box == null && col_sph == null || target_body == null) { return false; }

        return true;
    }

    /// <summary>
    /// Runs as a coroutine, so each early yield break just ends this entry without showing
    /// anything. searchSkillTypeData holds the skill-type rows for this trigger's skillID, and a
    /// candidate from the finish pattern counts only if it appears among those rows.
    /// </summary>
    IEnumerator OnTriggerEnter(Collider target)
    {
        if (!CheckColliderAndRigidBody(target.gameObject)) { yield break; };
        // The Collider lookup returns a component on the entering object, so playerObj is that
        // same GameObject.
        GameObject playerObj = target.GetComponent<Collider>().gameObject;

        // Nothing is shown once the scene-skip button has been pressed.
        if (SceneSkipButton.pushed) { yield break; }
        if (SceneSkipButton.pushed) { yield break; }

        // A null result means this skillID has no skill-type rows, so the trigger does nothing.
        SkillTypeData[] searchSkillTypeData = SkillTypeDataManager.GetDataByLogicSkillId((int)skillID);
        if (searchSkillTypeData == null) {
            yield break;
        }

        // Cleared on every entry so no earlier choice carries over; a layer that matches no case
        // leaves it NULL for the row lookup further down.
        dispLogicSkillId = Player.SkillID.NULL;
        FinishPattern fp = cutScene.theResult;
        FinishPattern.PlayerUsedBaseSkill baseSkills = fp.usedBaseSkills;

        // The trigger's layer says whose skill it stands for: FRIEND and RIVAL read initiator
        // skills, the REFLEXIVE layers read last-passer skills, the SHOOTER layers read shooter
        // skills, friendFastSide reads the side-back cut-in skill and GOAL_PLAYER reads the keeper
        // skill.
        switch (gameObject.layer)
        {//Forecastの折り返しで使われるスキルを探す
            case (int)LayerDefine.Layers.FRIEND:
                // secondSprint takes priority over the indexed and the plain initiator skills.
                if (secondSprint)
                {
                    if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.sideBackSecondSprint)) {
                        yield break;
                    }
                    if (!IsValidThisTrigger(fp.sideBackSecondSprint, baseSkills.sideBackSecondSprint_base)) {
                        yield break;
                    }

                    dispLogicSkillId = fp.sideBackSecondSprint;
                }
                else if (exUsedSkillIndex >= 0 && fp.exInitiatorUsedSkills != null && 0 < fp.exInitiatorUsedSkills.Length)
                {
                    // exUsedSkillIndex selects one entry, and the same index is used for the skill
                    // array and its parallel base-skill array.
                    if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.exInitiatorUsedSkills[exUsedSkillIndex])) {
                        yield break;
                    }
                    if (!IsValidThisTrigger(fp.exInitiatorUsedSkills[exUsedSkillIndex], baseSkills.exInitiatorUsedSkills_base[exUsedSkillIndex])) {
                        yield break;
                    }

                    dispLogicSkillId = fp.exInitiatorUsedSkills[exUsedSkillIndex];
                } else {

                    if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.initiaterUsedSkill)) {
                        yield break;
                    }
                    if (!IsValidThisTrigger(fp.initiaterUsedSkill, baseSkills.initiaterUsedSkill_base)) {
                        yield break;
                    }
                    dispLogicSkillId = fp.initiaterUsedSkill;
                }
                break;
            case (int)LayerDefine.Layers.RIVAL:
                if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.initiaterOpponentSkill)) {
                    yield break;
                }
                if (!IsValidThisTrigger(fp.initiaterOpponentSkill, baseSkills.initiaterOpponentSkill_base)) {
                    yield break;
                }

                dispLogicSkillId = fp.initiaterOpponentSkill;
                break;
            case (int)LayerDefine.Layers.FRIEND_REFLEXIVE:
                // With an index set, the indexed last-passer skill is used; otherwise the second
                // skill wins over the first when both are among this trigger's rows.
                if (exUsedSkillIndex >= 0 && fp.exLastPasserUsedSkills.Length > 0)
                {
                    if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.exLastPasserUsedSkills[exUsedSkillIndex])) {
                        yield break;
                    }
                    if (!IsValidThisTrigger(fp.exLastPasserUsedSkills[exUsedSkillIndex], baseSkills.exLastPasserUsedSkills_base[exUsedSkillIndex])) {
                        yield break;
                    }

                    dispLogicSkillId = fp.exLastPasserUsedSkills[exUsedSkillIndex];
                }
                else
                {
                    if (FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.lastPasserSecondSkill))
                    {// 二人目が必殺技を打った場合は最強必殺技のシーンで
                        dispLogicSkillId = fp.lastPasserSecondSkill;
                    }
                    else if (FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.lastPasserUsedSkill))
                    {
                        dispLogicSkillId = fp.lastPasserUsedSkill;
                    }

                    if (dispLogicSkillId == Player.SkillID.NULL) {
                        yield break;
                    }

                    // Both base skills are passed, so either one can validate the chosen id.
                    if (!IsValidThisTrigger(dispLogicSkillId, baseSkills.lastPasserUsedSkill_base, baseSkills.lastPasserSecondSkill_base)) {
                        yield break;
                    }
                }
                break;
            case (int)LayerDefine.Layers.RIVAL_REFLEXIVE:
                if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.lastPasserOponentSkill)) {
                    yield break;
                }
                if (!IsValidThisTrigger(fp.lastPasserOponentSkill, baseSkills.lastPasserOponentSkill_base)) {
                    yield break;
                }

                dispLogicSkillId = fp.lastPasserOponentSkill;
                break;
            case (int)LayerDefine.Layers.FRIEND_SHOOTER:
                // When the pass receiver took the shot, only that receiver can set this trigger
                // off.
                if (fp.secondKickersShot)
                { //（本人でなく）パスをもらった人がシュートを打った場合にのみ出す
                    if (playerObj != fp.secondFreeKicker) { yield break; }
                }

                // A flagged trigger fires only for the receiver and only when the receiver shot;
                // an unflagged trigger never fires for the receiver. Example: the receiver enters
                // with secondKickersShot true, so a flagged trigger goes on and an unflagged one
                // stops in the else branch.
                if (secondFreeKicker)
                { // FreeKickerが2名いるパターンの識別フラグ。
                    if (playerObj != fp.secondFreeKicker) { yield break; }
                    if (!fp.secondKickersShot) {
                        yield break;
                    }
                }
                else
                {
                    if (playerObj == fp.secondFreeKicker) { yield break; }
                }

                if (useInitiatorSkillOnShooterLayer)
                {
                    if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.initiaterUsedSkill)) {
                        yield break;
                    }
                    if (!IsValidThisTrigger(fp.initiaterUsedSkill, baseSkills.initiaterUsedSkill_base)) {
                        yield break;
                    }

                    dispLogicSkillId = fp.initiaterUsedSkill;
                }
                else
                {
                    // Searched from the third skill down to the first, so the latest shooter skill
                    // that this trigger covers is the one shown.
                    if (FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.shooterThirdSkill))
                    {
                        dispLogicSkillId = fp.shooterThirdSkill;
                    }
                    else if (FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.shooterSecondSkill))
                    {
                        dispLogicSkillId = fp.shooterSecondSkill;
                    }
                    else if (FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.shooterUsedSkill))
                    {
                        dispLogicSkillId = fp.shooterUsedSkill;
                    }

                    if (dispLogicSkillId == Player.SkillID.NULL) {
                        yield break;
                    }

                    // All three shooter base skills are offered, so any one of them can validate
                    // the choice.
                    if (!IsValidThisTrigger(dispLogicSkillId, baseSkills.shooterUsedSkill_base,
                        baseSkills.shooterSecondSkill_base, baseSkills.shooterThirdSkill_base)) {
                        yield break;
                    }
                }
                break;
            case (int)LayerDefine.Layers.RIVAL_SHOOTER:
                if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.shooterOpponentSkill)) {
                    yield break;
                }
                if (!IsValidThisTrigger(fp.shooterOpponentSkill, baseSkills.shooterOpponentSkill_base)) {
                    yield break;
                }

                dispLogicSkillId = fp.shooterOpponentSkill;
                break;
            case (int)LayerDefine.Layers.friendFastSide:
                if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.sideBackSkillInCutInShotScene)) {
                    yield break;
                }
                if (!IsValidThisTrigger(fp.sideBackSkillInCutInShotScene, baseSkills.sideBackSkillInCutInShotScene_base)) {
                    yield break;
                }

                dispLogicSkillId = fp.sideBackSkillInCutInShotScene;
                break;
            case (int)LayerDefine.Layers.GOAL_PLAYER:
                if (!FinishPatternUtil.IsContain(searchSkillTypeData, (int)fp.keeperSkill)) {
                    yield break;
                }
                if (!IsValidThisTrigger(fp.keeperSkill, baseSkills.keeperSkill_base)) {
                    yield break;
                }

                dispLogicSkillId = fp.keeperSkill;

                // The keeper skill is already chosen, but a flagged secondFreeKicker trigger still
                // stops here unless the receiver shot.
                if (secondFreeKicker)
                { // FreeKickerが2名いるパターンの識別フラグ。
                    if (!fp.secondKickersShot) {
                        yield break;
                    }
                }
                break;
        }

        SkillTypeData rightData = null;
        // Fetches the row for the chosen id; this also ends the coroutine when no case set an id
        // this trigger covers, and yields the row whose is_disp_name drives the next check.
        if (!FinishPatternUtil.IsContain(searchSkillTypeData, out rightData, (int)dispLogicSkillId))
            yield break;

        // For rows with is_disp_name 0, nothing is shown if a base skill of this one with a lower
        // category_id has an active trigger under the same parent on this same layer. Example:
        // this row has category 3 and its base row has category 1 with such a trigger for the base
        // id, so this trigger stays silent.
        if (rightData.is_disp_name == 0)
        {
            //baseスキル呼び出しはskillType1,2"のChaining演出は発生させない
            bool exceptDrawing = false;
            SkillTypeData[] baseSkillTypeData = SkillTypeDataManager.GetBaseSkillData(rightData.logic_skill_id);
            foreach (var obj in baseSkillTypeData)
            {
                //baseスキル以突の演出発生条件を確認
                if (obj.category_id < rightData.category_id)
                {
                    // GetComponentsInChildren(false) skips inactive objects, so only active
                    // triggers under the parent are matched by skillID.
                    ShowParameterTriggerKai defeatignTrigger = ((GameObject)transform.parent.gameObject).GetComponentsInChildren<ShowParameterTriggerKai>(false).FirstOrDefault<ShowParameterTriggerKai>(dto => (int)dto.skillID == obj.logic_skill_id);
                    if (defeatignTrigger != null && defeatignTrigger.gameObject.layer == this.gameObject.layer)
                    {
                        exceptDrawing = true;
                        break;
                    }
                }
            }
            if (exceptDrawing)
            {
                yield break;
            }
        }

        if (playerObj != null)
        {
            // isDone is set right after the start, so a second collider entering later cannot
            // spawn a second board.
            if (!isDone)
            {
                StartCoroutine(ShowParameter(playerObj));
                isDone = true;
            }
        }

        yield return true;
    }

    void OnDrawGizmos()
    {
        // Assumes a BoxCollider is on this object and draws a cube of its size at the trigger's
        // position in the editor.
        Vector3 boxSize = gameObject.GetComponent<BoxCollider>().size;
        Gizmos.color = gizmoColor;
        Gizmos.DrawCube(transform.position, boxSize);
    }

    //指定のlogicSkillIdが有効かどうか
    private bool IsValidThisTrigger(Player.SkillID currSkillId, params Player.SkillID[] baseSkillIds)
    {
        // Returns true for the first base id that is not itself a base skill, or for the first
        // base id whose rows contain the current skill with is_disp_name 0. NULL base ids are
        // skipped unless the cut scene is in debug mode. Example: base ids {NULL, X} outside debug
        // mode skip NULL and test only X.
        foreach (var obj in baseSkillIds)
        {
            if (!cutScene.isDebug && obj == Player.SkillID.NULL)
            {
                continue;
            }

            if (!SkillTypeDataManager.IsBaseSkill((int)obj))
            {//base != logicId
                return true;
            }

            SkillTypeData[] cgTypeData = SkillTypeDataManager.GetDataByLogicSkillId((int)obj);
            if (cgTypeData != null)
            {
                SkillTypeData rightCGTypeData = null;
                if (FinishPatternUtil.IsContain(cgTypeData, out rightCGTypeData, (int)currSkillId))
                {
                    if (rightCGTypeData.is_disp_name == 0)
                    {//演出キャラ位置へトリガ設置されていた場合、召喚点の技は一つのlogic_skill_idに対して１つの演出しかもたないので有り
                        return true;
                    }
                }
            }
        }

        // Fallback when no base id qualifies: the trigger is valid only when its own skillID is
        // one of the base ids.
        return new List<Player.SkillID>(baseSkillIds).Contains(skillID);
    }

    /// <summary>
    /// Waits parameterWait, decides the team from the FieldPlayer or GoalKeeper on the entering
    /// object, and spawns the matching board prefab at a fixed screen spot converted into GUI
    /// camera space.
    /// </summary>
    IEnumerator ShowParameter(GameObject player)
    {
        yield return new WaitForSeconds(parameterWait);

        FieldPlayer fieldPlayer = player.GetComponent<FieldPlayer>();
        GoalKeeper goalKeeper = player.GetComponent<GoalKeeper>();

        // Stays false when the object has neither component, so the opponent prefab is used.
        bool isPlayerTeam = false;
        if (fieldPlayer)
        {
            if (fieldPlayer.hisTeam == cutScene.theResult.playerTeam)
            {
                isPlayerTeam = true;
            }
            else
            {
                isPlayerTeam = false;
            }
        }
        else if (goalKeeper)
        {
            if (goalKeeper.hisTeam == cutScene.theResult.playerTeam)
            {
                isPlayerTeam = true;
            }
            else
            {
                isPlayerTeam = false;
            }
        }

        GameObject guiCamera = GameObject.Find("GUICamera");
        GameObject sceneCamera = GameObject.Find("CutSceneCamera");
        Vector3 pos = player.transform.position + Vector3.up * 2f;
        pos = sceneCamera.camera.WorldToScreenPoint(pos);

        // The board goes at the horizontal center and 78% of the screen height with depth 510 for
        // the conversion; z is then set to 470 and y raised by 10 in GUI world units.
        pos = new Vector3(Screen.width * 0.5f, Screen.height * 0.78f, 510f);

        pos = guiCamera.camera.ScreenToWorldPoint(pos);

        pos.z = 470;

        pos.y += 10;

        GameObject showParam;

        if (isPlayerTeam)
        {
            showParam = Instantiate(playerParameterKaiPrefab, pos, Quaternion.identity) as GameObject;
        }
        else
        {
            showParam = Instantiate(opponentParameterKaiPrefab, pos, Quaternion.identity) as GameObject;
        }

        ShowingParameterKai labelController = showParam.GetComponent<ShowingParameterKai>();
        // The board gets this trigger, not the player, as the object whose screen x it samples to
        // choose its slide direction.
        labelController.SetTarget(gameObject);

        Label paramTypeLabel = labelController.paramType;
        Label paramLabel = labelController.param;

        paramTypeLabel.Text = " ";
        paramLabel.Text = " ";

        string paramTypeText = string.Empty;
        string paramText = string.Empty;
        // The board's Start waits until DrawBoard sets the player, so the board cannot merge with
        // others before this point.
        yield return new WaitForSeconds(0.05f);

        labelController.DrawBoard(player, duration);
        paramLabel.text = paramText;

        // SetShowingSkill runs in the same frame as DrawBoard, so when the board's Start resumes
        // it compares both player and skill against other boards.
        labelController.SetShowingSkill(this.dispLogicSkillId);

        // skillID is swapped to the chosen id only for the name lookup and then restored, so the
        // trigger keeps its configured id for later checks.
        Player.SkillID escSkillId = skillID;

        // ShowParameterTriggerから参照(not null)されているときはususedSkillから取る値に変える
        if (dispLogicSkillId != Player.SkillID.NULL)
        {
            skillID = dispLogicSkillId;
        }

        if (fieldPlayer)
        {
            paramTypeLabel.text = fieldPlayer.GetSkillNameByLogicID(skillID);
        }
        else if (goalKeeper)
        {
            paramTypeLabel.text = goalKeeper.GetSkillNameByLogicID(skillID);
        }

        skillID = escSkillId;

        yield return true;
    }
}
