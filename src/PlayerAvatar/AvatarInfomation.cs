/*
 * Holds an avatar's look (person, uniform, back number, player type and optional body textures)
 * and builds a GameObject from it. Callers fill it through CopyFrom or the SetInfomation
 * overloads. They can then normalize it with Correct or randomize it with SetRandom, and finally
 * call Generate with one prefab per player type. Setting a uniform also derives playerType, and
 * Generate makes sure the returned object has a child named pack.
 */
using System;
using UnityEngine;

namespace PlayerAvatar
{
    /// <summary>
    /// アバターの見た目を決める情報（顔・体、ユニフォーム、背番号、体のテクスチャ）。
    /// AvatarControllerがこの情報からアバターを生成する。
    /// </summary>
    [Serializable]
    public class AvatarInfomation
    {
        /// <summary>見た目を切り替えるpack部の名前。</summary>
        public static readonly string NAME_PACK = "pack";

        // 背番号の範囲。
        private static readonly int NUMBER_MIN = 1;
        /// <summary>
        /// Inclusive range 1..99, used by the clamp in Correct and by SetRandom.
        /// </summary>
        private static readonly int NUMBER_MAX = 99;

        /// <summary>人物情報。</summary>
        public PersonAvatarInfomation person = new PersonAvatarInfomation();
        /// <summary>ユニフォーム情報。</summary>
        public UniformAvatarInfomation uniform = new UniformAvatarInfomation();
        /// <summary>背番号。</summary>
        public int number = 1;
        /// <summary>選手の種類。</summary>
        public PlayerType playerType = PlayerType.FieldPlayer;
        /// <summary>選手ID。</summary>
        public long footballer_id;
        /// <summary>体のテクスチャ（nullなら既定）。</summary>
        public Texture[] bodyTextures = null;

        public AvatarInfomation() {}

        /// <summary>
        /// 情報をコピーする。
        /// </summary>
        public void CopyFrom(AvatarInfomation src)
        {
            // A null source leaves everything unchanged.
            if (src == null)
            {
                return;
            }
            person.CopyFrom(src.person);
            uniform.CopyFrom(src.uniform);
            number = src.number;
            playerType = src.playerType;
            // The texture array is assigned by reference, so both objects share it. footballer_id
            // is not copied.
            bodyTextures = src.bodyTextures;
        }

        /// <summary>
        /// 選手の情報（人物・ユニフォーム・背番号）を設定する。
        /// </summary>
        public void SetInfomation(PlayerAvatarInfomation src)
        {
            // Passes null textures, so this overload also clears bodyTextures.
            SetInfomation(src, null);
        }

        /// <summary>
        /// 選手の情報（人物・ユニフォーム・背番号）と体のテクスチャを設定する。
        /// </summary>
        public void SetInfomation(PlayerAvatarInfomation src, Texture[] textures)
        {
            // A null person keeps the current one, but the uniform call below always overwrites
            // bodyTextures.
            if (src.person != null)
            {
                person.CopyFrom(src.person);
            }
            SetInfomation(src.uniform, textures);
            // The number is copied without clamping; Correct brings it into 1..99.
            number = src.number;
        }

        /// <summary>
        /// 人物情報を設定する。
        /// </summary>
        public void SetInfomation(PersonAvatarInfomation src)
        {
            if (src != null)
            {
                person.CopyFrom(src);
            }
        }

        /// <summary>
        /// ユニフォームと体のテクスチャを設定する。選手の種類はユニフォームに合わせる。
        /// </summary>
        public void SetInfomation(UniformAvatarInfomation src, Texture[] textures = null)
        {
            if (src != null)
            {
                uniform.CopyFrom(src);
                // Only a GoalKeeper uniform gives PlayerType.GoalKeeper; every other uniform type
                // maps to FieldPlayer.
                playerType = (uniform.player_type == PlayerAvatarType.GoalKeeper) ? PlayerType.GoalKeeper : PlayerType.FieldPlayer;
            }
            // Set even when src is null, so a null uniform still replaces the textures.
            bodyTextures = textures;
        }

        /// <summary>
        /// 構造が正しいか（参照が揃っているか）。
        /// </summary>
        public bool IsValidStruct()
        {
            // The public fields can be set to null from outside, which this check detects.
            return person != null && uniform != null;
        }

        /// <summary>
        /// 範囲外の値を補正する。
        /// </summary>
        public void Correct()
        {
            // For example, 0 becomes 1 and 150 becomes 99. A playerType below FieldPlayer, or at
            // or above Kind, falls back to FieldPlayer.
            number = Mathf.Clamp(number, NUMBER_MIN, NUMBER_MAX);
            if (playerType < PlayerType.FieldPlayer || PlayerType.Kind <= playerType)
            {
                playerType = PlayerType.FieldPlayer;
            }
        }

        /// <summary>
        /// 背番号と選手の種類を無作為に決める。
        /// </summary>
        public void SetRandom()
        {
            // Integer Range excludes its maximum, hence NUMBER_MAX + 1 to reach 99. The type is
            // drawn from 0 up to Kind minus 1.
            number = UnityEngine.Random.Range(NUMBER_MIN, NUMBER_MAX + 1);
            playerType = (PlayerType)UnityEngine.Random.Range(0, (int)PlayerType.Kind);
        }

        /// <summary>
        /// プレハブからアバターのゲームオブジェクトを生成する。
        /// pack部（NAME_PACK）が無ければ作る。
        /// </summary>
        public GameObject Generate(GameObject[] prefabs)
        {
            // Prefabs are indexed by player type, and an out-of-range index uses prefabs[0]; index
            // 5 with three prefabs picks the first.
            int index = (int)playerType;
            if (prefabs == null || prefabs.Length == 0)
            {
                return null;
            }
            if (index < 0 || prefabs.Length <= index)
            {
                index = 0;
            }
            GameObject prefab = prefabs[index];
            if (prefab == null)
            {
                return null;
            }

            GameObject avatar = UnityEngine.Object.Instantiate(prefab) as GameObject;
            if (avatar == null)
            {
                return null;
            }
            // The parent is set before the local values, so the new pack sits at the avatar's
            // origin with identity rotation and unit scale.
            if (Utility.SearchComponentInChildren<Transform>(avatar, NAME_PACK) == null)
            {
                GameObject pack = new GameObject(NAME_PACK);
                pack.transform.parent = avatar.transform;
                pack.transform.localPosition = Vector3.zero;
                pack.transform.localRotation = Quaternion.identity;
                pack.transform.localScale = Vector3.one;
            }
            return avatar;
        }
    }
}
