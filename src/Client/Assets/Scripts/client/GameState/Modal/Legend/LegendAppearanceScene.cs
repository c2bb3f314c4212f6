/*
 * Plays a legend-mission intro as a chain of tweens in which each finished animation leads into
 * the next public method: the mask slide-in, fadeOpen, startFirstRotation, startRotation,
 * engine2Rotation, windowOpen, scaleingStringTexture, then nextMissionString and scaleEnd.
 * createLegendPlayerModel must store the schedule data before the chain reaches startRotation,
 * which reads that data to show either a 3D avatar or a 2D prefab with a name label. scaleEnd
 * raises the end flag that DestroyObj waits for. Until then DestroyObj does nothing; after it,
 * DestroyObj hands the current schedule entry to the stored callback and destroys the scene
 * object.
 */
using System;
using DataExtensions;
using UnityEngine;

/// <summary>
/// 移動シーンのメインクラス.
/// </summary>
public class CLegendAppearanceScene : MonoBehaviour
{

    /// <summary>              文字テクスチャのセット    </summary>
    public CObjectAnimation m_legendStringText;
    /// <summary>              文字テクスチャのセット    </summary>
    public CObjectAnimation m_missionStringText;
    /// <summary>              飛行機本体                </summary> 
    public CObjectAnimation m_windowBellow;
    /// <summary>              飛行機蓋                  </summary> 
    public CObjectAnimation m_windowTop;
    /// <summary>              エンジンのセット１           </summary> 
    public CObjectAnimation m_engine1;
    /// <summary>              エンジンのセット２左         </summary> 
    public CObjectAnimation m_engine2Left;
    /// <summary>              エンジンのセット２右         </summary> 
    public CObjectAnimation m_engine2Right;
    /// <summary>              ライト                   </summary> 
    public Light m_modelLight;
    /// <summary>              窓表示前の飛行機のセット      </summary> 
    public GameObject m_windowClose;
    /// <summary>              窓表示の飛行機のセット       </summary> 
    public GameObject m_windowOpen;
    /// <summary>              文字テクスチャのメッセージウィンドウ </summary> 
    public GameObject m_windowMissionMessage;
    /// <summary>              もやもいテクスチャのセット   </summary> 
    public PackedSprite m_bg;
    /// <summary>              床のセット                   </summary> 
    public GameObject m_windowBorder;
    /// <summary>              選手のみ                    </summary> 
    public GameObject m_playerAvatorParent;
    /// <summary>             ２ｄの選手                 </summary> 
    public GameObject m_2dCaptianPrafab;
    /// <summary>             ２ｄの選手                 </summary> 
    private GameObject m_2dCaptianObject;
    /// <summary>             選手名                     </summary>
    public Label m_legendPlayerLabel;
    /// <summary>              選手モデル                 </summary>
    public PlayerAvatar.AvatarController m_legendPlayer;
    /// <summary>              次メッセージ表示済みフラグ   </summary>
    private bool m_isCheck = false;
    /// <summary>              コールバック               </summary>
    public _callBack m_callBack = null;
    /// <summary>              マスク上                   </summary>
    public GameObject m_MaskUpObj = null;
    /// <summary>              マスク下                   </summary>
    public GameObject m_MaskDownObj = null;
    /// <summary>             進行情報                   </summary>
    private LegendScheduleData m_legendScheduleData;
    /// <summary>              演出終了フラグ              </summary>
    private bool m_isEffectEnd = false;

    /// <summary>
    /// コールバック.
    /// </summary>
    public delegate void _callBack(int in_index, LegendScheduleData in_scheduleData);

    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
    {

    }
	// Use this for initialization
	void Start()
    {
	}

    /// <summary>
    /// ライト切り替え.
    /// </summary>
    /// <param name="in_isActive">trueで表示、falseで非表示.</param>
    public void changeLightActive(bool in_isActive)
    {
        // This toggles the light's whole GameObject rather than the Light component, so any
        // children of that object are switched along with it.
        m_modelLight.gameObject.SetActive(in_isActive);
    }

    

	// Update is called once per frame
	void Update()
    {

	}

    /// <summary>
    /// 選手モデル生成.
    /// </summary>
    /// <param name="in_legendScheduleData">レジェンド進行情報.</param>
    public void createLegendPlayerModel(LegendScheduleData in_legendScheduleData)
    {
        // 進行情報
        m_legendScheduleData = in_legendScheduleData;
    }

    /// <summary>
    /// モーション開始.
    /// </summary>
    /// <param name="in_callBack">コールバック.</param>
    public void starteEngineRotation(CLegendAppearanceScene._callBack in_callBack = null)
    {
        // コールバック処理
        m_callBack = in_callBack;
        // スライド上
        iTween.MoveTo(m_MaskUpObj, iTween.Hash("y", 160.0f, "time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "fadeOpen", "oncompletetarget", gameObject));
        // スライド下
        iTween.MoveTo(m_MaskDownObj, iTween.Hash("y", -160.0f, "time", 0.8f, "easetype", iTween.EaseType.easeInOutCubic));
    }

    /// <summary>
    /// フェードイン.
    /// </summary>
    public void fadeOpen()
    {
        // オン
        m_bg.gameObject.SetActive(true);
        // These objects are switched on only after the first mask slide has finished. The masks
        // then slide out to y ±480 after a 0.6 s delay, and only the upper mask's tween names
        // startFirstRotation, so the chain continues when that tween ends.
        m_windowBorder.SetActive(true);
        m_windowTop.gameObject.SetActive(true);
        m_windowBellow.gameObject.SetActive(true);
        m_legendPlayer.gameObject.SetActive(true);
        m_playerAvatorParent.SetActive(true);
        // スライド上
        iTween.MoveTo(m_MaskUpObj, iTween.Hash("y", 480.0f, "time", 0.8f, "delay", 0.6f, "easetype", iTween.EaseType.easeInOutCubic, "oncomplete", "startFirstRotation", "oncompletetarget", gameObject));
        // スライド下
        iTween.MoveTo(m_MaskDownObj, iTween.Hash("y", -480.0f, "time", 0.8f, "delay", 0.6f, "easetype", iTween.EaseType.easeInOutCubic));
    }

    /// <summary>
    /// 最初のローテーション(pos)
    /// </summary>
    public void startFirstRotation()
    {
        // 蓋方向へ移動
        m_windowTop.callPositionMoveTo(gameObject, "startRotation", 160.0f, EUSE_POSITION.POS_Y, 0.0f, 0.0f, iTween.LoopType.none, iTween.EaseType.easeInOutCubic);
        // 機体方向へ移動
        m_windowBellow.callPositionMoveTo(-158.0f, EUSE_POSITION.POS_Y, 0.0f, 0.0f, iTween.LoopType.none, iTween.EaseType.easeInOutCubic);
    }

    /// <summary>
    /// スタート
    /// </summary>
    public void startRotation()
    {
        // A manager_flg of 0 selects the 3D path: the captain's footballer record supplies the
        // name and position, a GK position picks the keeper uniform over the field uniform, and
        // then the avatar is generated and set to C_Select. Any other value builds the 2D captain
        // prefab and labels it with manager_name. In both cases the engine1 rotation to 120 on Z,
        // which names engine2Rotation as its next step, starts afterwards, even when no avatar was
        // built. m_legendScheduleData is set only by createLegendPlayerModel.
        if (m_legendScheduleData.manager_flg.Equals(0))
        {

            // ユーザーデータ情報の取得
            UserData userData = GameStateManager.UserData.Value;
            // 選手データ取得
            PcFootballerData pcFootballerData = PcFootballerDataManager.Get(m_legendScheduleData.captain_id);
            // nullで無いとき
            if (pcFootballerData != null && userData != null)
            {
                // コスチューム
                UniformAvatarInfomation uniformAvatarInfomation = (pcFootballerData.position_id == FootballerPositionType.GK) ? m_legendScheduleData.keeper_uniform : m_legendScheduleData.field_uniform;
                // 選手名
                m_legendPlayer.Infomation.SetInfomation(pcFootballerData.person);
                // コスチューム
                m_legendPlayer.Infomation.SetInfomation(uniformAvatarInfomation, null);
                // 生成
                m_legendPlayer.Generate();
                // アニメーション
                m_legendPlayer.PlayAnimation(PlayerAvatar.AnimationId.C_Select);
                // ラベル
                m_legendPlayerLabel.Text = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_START_NAME"), pcFootballerData.name);
            }
        }
        else
        {
            // ２ｄキャラ
            m_2dCaptianObject = Instantiate(m_2dCaptianPrafab) as GameObject;
            if (m_2dCaptianObject == null)
            {
                Debug.LogError("Create Miss 2d Captain");
            }
            // 親
            m_2dCaptianObject.transform.parent = transform;
            // The captain is parented to this scene object first, so the offset and the 430 x 600
            // scale are local to it; the object is then put on the GUI-Dialog layer.
            m_2dCaptianObject.transform.localPosition = new Vector3(-21.0f, -20.0f, -145.0f);
            m_2dCaptianObject.transform.localScale = new Vector3(430f, 600f, 1f);
            m_2dCaptianObject.layer = LayerMask.NameToLayer("GUI-Dialog");
            // 選手名
            m_legendPlayerLabel.Text = string.Format(LegendTextDataManager.Change("LEGEND_MISSION_START_NAME"), m_legendScheduleData.manager_name);
        }
        // エンジンのセットを回転

        m_engine1.callRotationAnim(gameObject, "engine2Rotation", 120.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.easeInOutCubic);
    }

    /// <summary>
    /// エンジン２回転(回転)
    /// </summary>
    public void engine2Rotation()
    {
        // Here the closed aircraft set is swapped for the open one. The two engines then turn
        // opposite ways, −180 and +180 on Z, over 0.8 s, and only the left one names windowOpen as
        // the next step.
        m_windowClose.SetActive(false);
        m_windowOpen.SetActive(true);

        // エンジンのセットを回転
        m_engine2Left.callRotationAnim(gameObject, "windowOpen", -180.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.easeInOutCubic);

        // エンジンのセットを回転
        m_engine2Right.callRotationAnim(180.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.easeInOutCubic);
    }

    /// <summary>
    /// エンジン２逆方向へ
    /// </summary>
    public void engine2RotationReverse()
    {
        // 基準値に戻す
        m_engine2Left.callRotationAnim(gameObject, "windowOpen", 0.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.easeInOutCubic);
        // Both engines return to 0 on Z. The left one again names windowOpen, so this path also
        // continues into the window opening.
        m_engine2Right.callRotationAnim(0.0f, EUSE_POSITION.POS_Z, 0.8f, 0.0f, iTween.LoopType.none, iTween.EaseType.easeInOutCubic);
    }

    /// <summary>
    /// 窓からメッセージ表示, 機体からテクスチャ表示
    /// </summary>
    public void windowOpen()
    {
        // 蓋方向へ移動
        m_windowTop.callPositionMoveTo(gameObject, "scaleingStringTexture", 700.0f, EUSE_POSITION.POS_Y, 1.0f, 0.0f, iTween.LoopType.none, iTween.EaseType.easeInOutCubic);
        // 機体方向へ移動
        m_windowBellow.callPositionMoveTo(-480.0f, EUSE_POSITION.POS_Y, 1.0f, 0.0f, iTween.LoopType.none, iTween.EaseType.easeInOutCubic);
    }

    /// <summary>
    /// 文字テクスチャを縮小拡大して次のメッセージを表示
    /// </summary>
    public void scaleingStringTexture()
    {
        // The legend text is shown and scaled with the name nextMissionString. That method takes a
        // float value and checks the live scale each time it is called, rather than acting once
        // when the scaling ends.
        m_legendStringText.gameObject.SetActive(true);
        // スケールアニメーション
        m_legendStringText.callScaleAnimationStartUpdate(gameObject, "nextMissionString", 1.25f, 2.0f, 0.0f, iTween.EaseType.easeInCirc);
    }

    /// <summary>
    /// 次のメッセージを表示させる
    /// </summary>
    public void nextMissionString(float in_value)
    {
        // scaleが1.5以下になったら次の文字を表示する処理
        if (m_legendStringText.transform.lossyScale.x <= 1.5f && !m_isCheck)
        {
            // m_isCheck makes this branch run once. It fires on the first call where the legend
            // text's world scale x is at or below 1.5: it starts the mission text, whose scaling
            // names scaleEnd, and it opens the message window. lossyScale includes parent scales,
            // so with a parent at scale 2 a local scale of 0.75 already reads 1.5.
            m_isCheck = true;
            m_missionStringText.gameObject.SetActive(true);
            // スケールアニメーション スケールアップ
            m_missionStringText.callScaleAnimationStart(gameObject, "scaleEnd", 1.25f, 2.0f, 0.0f, iTween.EaseType.easeInCirc);
            // 次のメッセージウィンドウ
            m_windowMissionMessage.SetActive(true);
        }
    }

    /// <summary>
    /// 拡大縮小の終了処理
    /// </summary>
    public void scaleEnd()
    {
        // 演出終了
        m_isEffectEnd = true;
    }

    /// <summary>
    /// オブジェクト削除
    /// </summary>
    public void DestroyObj()
    {
        // Calls made before scaleEnd has set m_isEffectEnd are ignored, so callers can invoke this
        // early without cutting the effect short. The callback gets index 0 and a schedule entry
        // looked up again from GameStateManager.LegendInfo's legend_schedule_id, not the
        // m_legendScheduleData stored earlier. The object is destroyed whether or not a callback
        // was set.
        if(m_isEffectEnd)
        {
            // コールバック通過
            if(m_callBack != null)
            {
                // レジェンドの情報を取得
                LegendInfo legendInfo = GameStateManager.LegendInfo.Value;
                if(legendInfo == null)
                {
                    Debug.LogError("Null Legend Info");
                }
                // 進行情報取得
                LegendScheduleData legendScheduleData = LegendScheduleDataManager.GetData(legendInfo.legend_schedule_id);
                m_callBack.Invoke(0, legendScheduleData);
            }
            // 削除処理
            Destroy(this.gameObject);
            
        }
    }
}
