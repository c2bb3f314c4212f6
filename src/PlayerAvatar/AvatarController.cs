/*
 * Builds and drives a player avatar model. A single "Player" prefab is kept in a static cache,
 * either loaded lazily from Resources or injected with SetupPrefab. Generate asks the
 * AvatarInfomation to build a model from that cache, then parents it under this component's
 * object, resets its transform and locates its pack part. Motion clips come from a "modelMotion"
 * resource and are copied by label onto either the prefab's Animation (LoadMotion) or every Player
 * in the scene's TheGame (LoadMotion2). The visibility and animation helpers do nothing, or return
 * null or false, until Generate has produced an avatar.
 */
using UnityEngine;

namespace PlayerAvatar
{
    /// <summary>
    /// Player(やジェネレーターなどのゲーム向けオブジェクト)に含まれている
    /// アバター（デフォルトモデル）を管理するコンポーネント。
    /// </summary>
    public class AvatarController : MonoBehaviour
    {
        // アバター名
        public static readonly string NAME_AVATAR = "PlayerAvatar";

        /// <summary>
        /// Static cache shared by every controller, where null means not loaded yet. It is filled
        /// by the PrefabList getter or SetupPrefab, and reset by OnApplicationQuit and
        /// InitialCheck.
        /// </summary>
        private static GameObject[] prefabList = null;

        /// <summary>アバターのプレハブリストを取得します。</summary>
        public static GameObject[] PrefabList
        {
            get
            {
                // The load happens only while the cache is null. The array is assigned before
                // loading, so if the load yields null the slot stays null and later reads do not
                // retry.
                if (prefabList == null)
                {
                    prefabList = new GameObject[1];
                    // The array has length 1, so this runs once and fills slot 0 from
                    // "Character/Prefab/Player".
                    for (int i = 0; i < prefabList.Length; ++i)
                    {
                        // プレハブ読む。
                        string path = AvatarDefine.RESOURCE_PREFAB_PATH + "Player";
                        prefabList[i] = Resources.Load(path) as GameObject;
                    }
                }
                return prefabList;
            }
        }
        
        /// <summary>
        /// Replaces slot 0 with the given prefab, creating the array if needed. Called before the
        /// first PrefabList read, it prevents the Resources load, because the getter then sees a
        /// non-null array.
        /// </summary>
        public static void SetupPrefab(GameObject _prefab)
        {
            if(prefabList == null)
            {
                prefabList = new GameObject[1];
            }

            prefabList[0] = _prefab;
        }

        protected AvatarInfomation infomation = new AvatarInfomation();

        /// <summary>アバター情報を取得／設定します。</summary>
        public AvatarInfomation Infomation
        {
            get {
                return infomation;
            }
            set {
                // Hands the value to CopyFrom on the held instance instead of swapping the
                // reference, so the object returned by the getter stays the same one. The avatar's
                // look changes only on the next Generate.
                infomation.CopyFrom(value);
            }
        }

        private GameObject avatar = null;       //!< 生成したアバターのゲームオブジェクト。
        private GameObject pack = null;         //!< pack部。有効／無効を切り替えて見た目切り替えの演出をする。
        /// <summary>
        /// Static Animation taken from the instantiated motion object and shared by both LoadMotion
        /// variants. DestroyMotion releases it.
        /// </summary>
        private static Animation animetionData = null;

        //------------------------------------------------------------------------
        /// <summary>
        /// Applicationが終了する直前に呼ばれる。
        /// </summary>
        public void OnApplicationQuit()
        {
            // Drops the static cache so a later run starts by loading the prefab again.
            if (null != prefabList)
            {
                prefabList = null;
            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// 初期化処理。
        /// </summary>
        public void Awake()
        {
            // Makes sure the prefab cache is filled, and does nothing if it already is.
            LoadPrefab();            
        }

        /// <summary>
        /// モーションデータを読み込みます。
        /// </summary>
        public static void LoadMotion()
        {
            // モーション読む。
            GameObject motionObj = Object.Instantiate(Resources.Load("Character/Motion/modelMotion") ) as GameObject;
            // Instantiates a copy of the motion resource in the scene and keeps its Animation as
            // the clip source. prefabList[0] must already be loaded before this method runs.
            animetionData = motionObj.GetComponent<Animation>();
            
            // モーションをすべて追加しておく。
            Animation defAnim = prefabList[0].animation;
            Animation loadedAnim = animetionData;
            // The id is compared by its int value, so every id from F_Stand up to 59 is tried.
            // Labels with no clip in the motion object give a null state and are skipped.
            for (AnimationId i = AnimationId.F_Stand; (int)i < 60; i++)
            {
                string enumName = i.GetLabel();
                AnimationState state = loadedAnim[enumName];
                if (state != null)
                {
                    
                    // The clip is registered under its label, which is the same string
                    // GetAnimationState, PlayAnimation and the other helpers look up.
                    defAnim.AddClip(loadedAnim.GetClip(enumName), enumName);
                }
            }
        }
        
        /// <summary>
        /// Loads the same motion source as LoadMotion, but copies the clips onto each Player in the
        /// match instead of onto the prefab. For the player team it covers the field players, the
        /// non-null substitute slots and the goalkeeper. For the opposing team it covers the field
        /// players and the goalkeeper.
        /// </summary>
        public static void LoadMotion2()
        {
            GameObject motionObj = Object.Instantiate(Resources.Load("Character/Motion/modelMotion") ) as GameObject;
            animetionData = motionObj.GetComponent<Animation>();



            Animation fromAnime = animetionData;
            Animation distAnime;
            Player player;
            
            // The result is used without a null check, so a TheGame object must exist in the
            // scene.
            TheGame tg = Object.FindObjectOfType(typeof(TheGame)) as TheGame;
            int i = 0;
            if(tg.playerTeam != null)
            {
                for(i=0;i<tg.playerTeam.fieldPlayers.Length;i++)
                {
                    player = tg.playerTeam.fieldPlayers[i].GetComponent<Player>();
                    distAnime = player.GetAnimation();
                    setUpMotion(fromAnime , distAnime);
                }
    
                for(i = 0 ; i < tg.playerTeam.subPlayers.Length;i ++)
                {
                    if (tg.playerTeam.subPlayers[i] == null)
                    {
                        continue;
                    }
                    player = tg.playerTeam.subPlayers[i].GetComponent<Player>();
                    distAnime = player.GetAnimation();
    
                    setUpMotion(fromAnime , distAnime);
                }
    
                player = tg.playerTeam.goalKeeper.GetComponent<Player>();
                distAnime = player.GetAnimation();
                setUpMotion(fromAnime , distAnime);
            }
            
            
            if(tg.opposingTeam != null)
            {
                for(i=0;i<tg.opposingTeam.fieldPlayers.Length;i++)
                {
                    player = tg.opposingTeam.fieldPlayers[i].GetComponent<Player>();
                    distAnime = player.GetAnimation();
    
                    setUpMotion(fromAnime , distAnime);
                }
    
                player = tg.opposingTeam.goalKeeper.GetComponent<Player>();
                distAnime = player.GetAnimation();
                setUpMotion(fromAnime , distAnime);
            }
        }



        /// <summary>
        /// Copies each labelled clip present in fromAnime onto distAnime, using the same id range
        /// and skip rule as LoadMotion.
        /// </summary>
        private static void setUpMotion(Animation fromAnime, Animation distAnime)
        {
            for (AnimationId i = AnimationId.F_Stand; (int)i < 60; i++)
            {
                string enumName = i.GetLabel();
                AnimationState state = fromAnime[enumName];
                if (state != null)
                {
                    
                    distAnime.AddClip(fromAnime.GetClip(enumName), enumName);
                }
            }
        }
        /// <summary>
        /// モーションデータを破棄します。
        /// </summary>
        public static void DestroyMotion()
        {
            // Destroys the shared Animation, clears the reference, then asks Resources to unload
            // assets nothing references any more.
            Destroy(animetionData);
            animetionData = null;
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Clears the cache first, so the Resources prefab is reloaded and any prefab set through
        /// SetupPrefab is discarded.
        /// </summary>
        public static void InitialCheck()
        {
            prefabList = null;
            LoadPrefab();
            if (prefabList == null)
            {
                throw new System.Exception("nothing avatar prefab list");
            }
        }

        private static void LoadPrefab()
        {
            if(prefabList == null)
            {
                // Reading the property triggers the lazy load. The local itself is not used.
                GameObject[] prefab = PrefabList;
            }
        }

        /// <summary>
        /// AvatarControllerをコード上から生成する。（主にAvatarSelector用）
        /// Infomationにより、見た目が決定する。
        /// </summary>
        public static AvatarController Create(AvatarInfomation info)
        {
            // ゲームオブジェクトをコード上から生成する。
            GameObject obj = new GameObject();

            // AvatarControllerを足しておく
            AvatarController ctrl = obj.AddComponent<AvatarController>();

            // AvatarControllerを初期化する
            ctrl.infomation.CopyFrom(info);
            // AddComponent has already run Awake, so the prefab cache is loaded by the time
            // Generate builds the model.
            ctrl.Generate();

            return ctrl;
        }
        
        /// <summary>
        /// AvatarControllerをコード上から生成する。（見た目の生成は行わない）
        /// </summary>
        public static AvatarController Create2(AvatarInfomation info)
        {
            // ゲームオブジェクトをコード上から生成する。
            GameObject obj = new GameObject();

            // AvatarControllerを足しておく
            AvatarController ctrl = obj.AddComponent<AvatarController>();
            // The model is not built here, so the caller must call Generate before the animation
            // and visibility helpers do anything.
            ctrl.infomation.CopyFrom(info);
            
            return ctrl;
        }

        /// <summary>
        /// アバターゲームオブジェクトを削除する。
        /// </summary>
        public void CleanAvatar()
        {
            // Destroy takes effect later in the frame. Clearing both references right away makes
            // IsClean report true immediately.
            Destroy(avatar);
            avatar = null;
            pack = null;

            // ガベージコレクタの最適化。
            MemoryUtility.SystemGC();
        }

        /// <summary>
        /// アバターゲームオブジェクトを所有しているかどうか。
        /// </summary>
        public bool IsClean()
        {
            // True before Generate, after CleanAvatar, and after a Generate that failed.
            return avatar == null && pack == null;
        }

        /// <summary>
        /// Infomation情報によりメッシュテクスチャなどを切り替えて見た目を決定する。
        /// </summary>
        public void Generate()
        {
            // 前のモデルは非アクティブにしておく。
            if (this.avatar != null)
            {
                // The old model is hidden first because the Destroy inside CleanAvatar is
                // deferred, and otherwise it would still render this frame next to the new one.
                this.avatar.SetActive(false);
            }
            
            CleanAvatar();

            // モデルのPrefabからインスタンスを生成して渡す。
            GameObject avatar = infomation.Generate(PrefabList);

            this.avatar = avatar;

            // On failure the error is logged and the controller is left clean, with no avatar.
            if (this.avatar == null)
            {
                Debug.LogError("AvatarController#Generate can not create avatar.");
                CleanAvatar();
                return;
            }

            // 名前をシーン上から判別できやすいようにわかりやすい名前にしておく。
            this.avatar.name = NAME_AVATAR;

            // pack部が必要。
            Transform pack = Utility.SearchComponentInChildren<Transform>(this.avatar, AvatarInfomation.NAME_PACK);
            // The pack child is found by the name AvatarInfomation.NAME_PACK. Without it the whole
            // avatar is discarded, because the visibility methods depend on it.
            if (pack == null)
            {
                Debug.LogError("AvatarController#Generate not found pack.");
                CleanAvatar();
                return;
            }

            this.pack = pack.gameObject;

            // 親子関係を決めておく。
            this.avatar.transform.parent = this.transform;

            // Transformをリセットしておく。
            this.avatar.transform.localPosition = Vector3.zero;
            // Resetting the local transform places the model exactly at the controller's origin,
            // whatever transform the prefab carried.
            this.avatar.transform.localRotation = Quaternion.identity;
            this.avatar.transform.localScale    = Vector3.one;

            // レイヤが親と違うと、一緒に動かない。
            Utility.SetLayerRecursively(this.avatar , base.gameObject.layer);
            
            // This runs only when the controller's object is inactive, so the value passed is
            // false and the new model is deactivated down its hierarchy as well.
            if(!base.gameObject.active)
            {
                GameStateManager.DeactivateChildren(this.avatar.gameObject, base.gameObject.active);
                this.avatar.gameObject.SetActiveRecursively(base.gameObject.active);
            }
        }

        //------------------------------------------------------------------------
        /// <summary>
        /// pack部の表示状態を取得する。
        /// </summary>
        public bool IsVisible()
        {
            if (pack == null)
            {
                return false;
            }
            // Reads the renderer on the pack object itself, not on its children.
            return pack.renderer.enabled;
        }

        /// <summary>
        /// pack部の表示状態を切り替える。
        /// </summary>
        public void SetVisible(bool visible)
        {
            if (pack == null)
            {
                return ;
            }
            // Toggles only the renderer, so the pack keeps animating while hidden.
            pack.renderer.enabled = visible;
        }
        
        //------------------------------------------------------------------------

        /// <summary>
        /// アバターのアニメーションデータを返す。
        /// </summary>
        public Animation GetAnimation()
        {
            if (avatar == null)
            {
                return null;
            }
            // Returns the Animation on the avatar root, which is null before Generate and after
            // CleanAvatar.
            return this.avatar.animation;
        }

        /// <summary>
        /// アバターのモーションデータを返す。
        /// </summary>
        public AnimationState GetAnimationState(AnimationId id)
        {
            Animation anim = GetAnimation();
            if (anim == null)
            {
                return null;
            }

            string enumName = id.GetLabel();
            // Gives null when no clip is registered under that label, for example one skipped
            // during LoadMotion.
            return anim[enumName];
        }

        /// <summary>アバターがアニメーションしているかどうか。</summary>
        /// <param name="id">指定されていれば、そのモーションの再生有無を確認する。</param>
        public bool IsPlayingAnimation(AnimationId? id = null)
        {
            Animation anim = GetAnimation();
            if (anim == null)
            {
                return false;
            }

            // With no id given, the result is true if any clip is playing.
            if (!id.HasValue)
            {
                return anim.isPlaying;
            }
            
            string enumName = id.Value.GetLabel();
            return anim.IsPlaying(enumName);
        }

        //--------------------------------------------------------------------------
        /// <summary>
        /// 指定したアニメーションを再生開始する。
        /// </summary>
        /// <param name="id">指定なしなら一番最初に登録されたモーションを再生する。</param>
        /// <param name="mode">デフォルトではPlayModeで再生される。デフォルト値の理由は全部のアニメーションをこのまま登録しているわけじゃないから。</param>
        public void PlayAnimation(AnimationId? id = null, PlayMode mode = PlayMode.StopSameLayer)
        {
            Animation anim = GetAnimation();
            if (anim == null)
            {
                return;
            }

            if (!id.HasValue)
            {
                // With no name given, Unity plays the component's default clip.
                anim.Play(mode);
            }
            else
            {
                string enumName = id.Value.GetLabel();
                anim.Play(enumName, mode);
            }
        }

        /// <summary>指定したモーションを補間して再生開始する。</summary>
        /// <param name="id">再生するモーション。</param>
        /// <param name="fadeLength">どの程度の時間再生するか。</param>
        /// <param name="mode">デフォルトではPlayModeで再生される。デフォルト値の理由は全部のアニメーションをこのまま登録しているわけじゃないから。</param>
        public void CrossFadeAnimation(AnimationId id, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
        {
            Animation anim = GetAnimation();
            if (anim == null)
            {
                return;
            }

            string enumName = id.GetLabel();
            // Fades the labelled clip in over fadeLength seconds, 0.3 by default, while other
            // clips are faded out according to mode.
            anim.CrossFade(enumName, fadeLength, mode);
        }

        /// <summary>アニメーションの停止。</summary>
        /// <param name="id">指定があればそのモーションのみ停止。</param>
        public void StopAnimation(AnimationId? id = null)
        {
            Animation anim = GetAnimation();
            if (anim == null)
            {
                return;
            }

            if (!id.HasValue)
            {
                // With no id given, every clip stops; otherwise only the labelled clip stops.
                anim.Stop();
            }
            else
            {
                string enumName = id.Value.GetLabel();
                anim.Stop(enumName);
            }
        }
    }
}
