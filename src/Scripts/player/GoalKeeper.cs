/*
 * Extends Player with keeper ratings, each paired with a first-half snapshot, and with two ways of
 * swapping this keeper with another player. Position ID 0 is the starting keeper slot, IDs below
 * INDEX_START_RESERVER are bench slots counted from INDEX_START_BENCH in subPlayers, and higher
 * IDs are reserve slots counted from INDEX_START_RESERVER. Both swap methods first rewrite the
 * team arrays and the TeamManager labels, then call SaveUserTeamData, and then exchange
 * positionID, startingListIndex and world positions before clearing the selection. Only
 * KeeperChange can change who starts in goal, and only then are the team totals recalculated.
 */
using UnityEngine;

public class GoalKeeper : Player {

    //キーパーのみ保存される情報
    public int Jump; //ジャンプ（当日）
    /// <summary>
    /// The _FirstHalf fields are written only by SaveParametersInFirstHalf.
    /// </summary>
    public int Jump_FirstHalf; //ジャンプ（前半）
    public int Saving; //セービング（当日）
    public int Saving_FirstHalf; //セービング（前半）
    public int Defense; //キックス（ディフェンス）（当日）
    public int Defense_FirstHalf; //キックス（ディフェンス）（前半）
    public int Toughness; //タフネス（当日）
    public int Toughness_FirstHalf; //タフネス（前半）
    public int Stamina; //スタミナ（当日）
    public int Stamina_FisrtHalf; //スタミナ（前半）

	
    //前半の時点でのパラメータ保存
    public void SaveParametersInFirstHalf()
    {
        // Each call overwrites the previous snapshot and leaves the current values unchanged.
        Jump_FirstHalf = Jump;
        Saving_FirstHalf = Saving;
        Defense_FirstHalf = Defense;
        Toughness_FirstHalf = Toughness;
        Stamina_FisrtHalf = Stamina;
    }
    
    //位置入れ換え
    public void KeeperChange(GoalKeeper keeper, Vector3 lastPos, Team userTeam)
    {
        //選手マネージャ
        TeamManager manager = (TeamManager)FindObjectOfType(typeof(TeamManager));

        //今のキーパーの位置を保存
        int lastPosition = this.positionID;

        //戦力計算をする必要があるかを
        //取り敢えず無い方向＝falseで固定する
        //キーパーをキーパー以外にしたり、その逆の場合はtrueになる。
        bool calculate = false;

        //以下の場合分けの処理概要は、キーパーポジションのn人目にいる選手か、
        //キーパーポジションにいた選手を他のポジションから取ってくるか、
        //という分割です
        if (lastPosition == 0)
        {
            // This player is the starter, so the incoming keeper becomes goalKeeper and the
            // defence lines are rebuilt. This player then takes the incoming keeper's bench slot,
            // because keeper.positionID is used directly as a subPlayers index.
            userTeam.goalKeeper = keeper.gameObject;
            userTeam.UpdateDefenseLines();

            //GOALKEEPERの表示を変更
            manager.keeperLabel.text = keeper.gameObject.name;

            //選手パネルのポジション表示を変更
            userTeam.subPlayers[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH] = this.gameObject;
            manager.subMembersLabel[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = this.gameObject.name;

            //この場合、バックアップのためにキーパーの変動だけは保証しておく
            calculate = true;

        }
        else
        {
            // Here this keeper is off the pitch, and the incoming keeper takes over the slot this
            // one leaves. For example, lastPosition = INDEX_START_BENCH + 2 writes to
            // subPlayers[2], while an ID at or above INDEX_START_RESERVER writes to reserves
            // instead.
            if (lastPosition < PlayerPositionLabel.INDEX_START_RESERVER)
            {
                userTeam.subPlayers[lastPosition - PlayerPositionLabel.INDEX_START_BENCH] = keeper.gameObject;
                manager.subMembersLabel[lastPosition - PlayerPositionLabel.INDEX_START_BENCH].text = keeper.gameObject.name;
            }
            else
            {
                // Only a player moving into the reserves has its avatar cleaned; the bench branch
                // leaves the avatar alone.
                userTeam.reserves[lastPosition - PlayerPositionLabel.INDEX_START_RESERVER] = keeper.gameObject;

                //エフェクト
                PlayerAvatar.AvatarController ctr = keeper.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
                if (ctr != null)
                {
                    ctr.CleanAvatar();
                }
            }

            //キーパー、他選手の位置関係を更新
            if (userTeam.goalKeeper == keeper.gameObject)
            {
                // The incoming keeper was the starter, so this player becomes goalKeeper. The
                // lineup changes as a result, which sets calculate so that totals are recomputed
                // at the end.
                userTeam.goalKeeper = this.gameObject;
                userTeam.UpdateDefenseLines();

                //GOALKEEPERの表示を変更
                manager.keeperLabel.text = this.gameObject.name;

                calculate = true;

            }
            else
            {
                // Neither keeper is the starter, so this player simply takes the other keeper's
                // bench slot and label.
                userTeam.subPlayers[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH] = this.gameObject;
                manager.subMembersLabel[keeper.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = this.gameObject.name;
            }
        }

        // Saved after the slot arrays and labels change but before positionID, startingListIndex
        // and the transforms are swapped below.
        userTeam.SaveUserTeamData();

        //選手位置入れ換え
        this.positionID = keeper.positionID;
        // positionID and startingListIndex are swapped pairwise through temporaries, so each
        // player ends up with the other's values.
        keeper.positionID = lastPosition;

        //選手リスト上での入れ替え
        int lastIndex = this.startingListIndex;
        this.startingListIndex = keeper.startingListIndex;
        keeper.startingListIndex = lastIndex;

        //位置入れ換え
        this.transform.position = keeper.gameObject.transform.position;
        // This player moves to the other keeper's current position, and the other keeper is placed
        // at lastPos as passed in by the caller.
        keeper.gameObject.transform.position = lastPos;

        this.NotSelected();

        if (calculate == true)
        {
            // Totals are recomputed only when the starting keeper changed.
            manager.UpdateTheTotal(userTeam);
        }
    }

    //キーパーの場所に操作対象外選手を置く
    public void ChangePositionWithFieldPlayer(FieldPlayer player, Vector3 lastPos, Team userTeam)
    {
        TeamManager manager = (TeamManager)FindObjectOfType(typeof(TeamManager));

        // Unlike KeeperChange, there is no branch for this keeper being at position 0, no
        // goalKeeper reassignment and no total recalculation; only bench and reserve entries,
        // labels and icons change.
        int lastPosition = this.positionID;

        //選手パネルのポジション表示を変更

        if (lastPosition < PlayerPositionLabel.INDEX_START_RESERVER)
        {
            userTeam.subPlayers[lastPosition - PlayerPositionLabel.INDEX_START_BENCH] = player.gameObject;
            manager.subMembersLabel[lastPosition - PlayerPositionLabel.INDEX_START_BENCH].text = player.gameObject.name;
            // The bench icon is updated with the incoming player's category along with the name
            // label.
            manager.subMembersIcons[lastPosition - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(player.positionCategory);
        }
        else
        {
            userTeam.reserves[lastPosition - PlayerPositionLabel.INDEX_START_RESERVER] = player.gameObject;

            //エフェクト
            PlayerAvatar.AvatarController ctr = player.gameObject.GetComponentInChildren<PlayerAvatar.AvatarController>();
            if (ctr != null)
            {
                ctr.CleanAvatar();
            }
        }

        // player.positionID is used as a subPlayers index, so the field player is expected to hold
        // a bench slot, and this keeper takes it over along with its label and icon.
        userTeam.subPlayers[player.positionID - PlayerPositionLabel.INDEX_START_BENCH] = this.gameObject;
        manager.subMembersLabel[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].text = this.gameObject.name;
        manager.subMembersIcons[player.positionID - PlayerPositionLabel.INDEX_START_BENCH].SetIcon(this.positionCategory);

        userTeam.SaveUserTeamData();

        //選手位置入れ換え
        this.positionID = player.positionID;
        player.positionID = lastPosition;

        //選手リスト上での入れ替え
        int lastIndex = this.startingListIndex;
        this.startingListIndex = player.startingListIndex;
        player.startingListIndex = lastIndex;

        //位置入れ換え
        this.transform.position = player.gameObject.transform.position;
        player.gameObject.transform.position = lastPos;

        this.NotSelected();
    }
}
