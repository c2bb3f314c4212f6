using UnityEngine;

/// <summary>
/// Lever that is dragged once: it is pulled down, springs back, and the return tween's completion
/// starts the skill roulette.
/// </summary>
public class CLever : MonoBehaviour
{
	/// <summary>
	/// GUIカメラ
	/// </summary>
	public Camera m_guiCamera;
	
	/// <summary>
	/// イージングタイプ
	/// </summary>
	public iTween.EaseType m_easeType = iTween.EaseType.easeInOutCubic;

    /// <summary>
    /// ラベルボタン
    /// </summary>
	public LabelButton m_LeverButton;

    /// <summary>
    /// レバーのバー部分
    /// </summary>
	public GameObject m_BarObj;

    /// <summary>
    /// スキル画像
    /// </summary>
	public SkillSlotCamera m_skillSlot;

    /// <summary>
    /// 下矢印
    /// </summary>
	public CObjectAnimation m_arrowDown;

    /// <summary>
    /// 「引っ張れ」のテクスチャ
    /// </summary>
	public CObjectAnimation m_stringTextureHiku;

    /// <summary>
    /// メインスロットGUI
    /// </summary>
	public CMainSlotGUI m_mainSlotGUI;
	
	/// <summary>
	/// 動く速さ
	/// </summary>
	public float m_fLeverSpeed = 0.5f;

	/// <summary>
	/// アニメーションが終わったかどうか
	/// </summary>
	private bool m_isAnimationEnd = false;
	
	/// <summary>
	/// カウンタ
	/// </summary>
	private int m_counter = 0;
	
	/// <summary>
	/// 終了するまでのカウント
	/// </summary>
	public int m_finishCounter = 150;
	
	/// <summary>
	/// スタート
	/// </summary>
	private bool m_start = false;

    /// <summary>
    /// SE再生フラグ
    /// </summary>
    private bool mIsPlayedSe = false;

    /// <summary>
    /// 元のY座標
    /// </summary>
	private float m_defaultPosY = 198.0f;

	/// <summary>
	/// 開始処理
	/// </summary>
	void Start ()
	{
		// The real starting height replaces the 198 initializer; the return tween in
		// CompleteHandler moves the button back to this value.
		m_defaultPosY = m_LeverButton.transform.position.y;
		
		// The arrow and the "pull" texture keep pulsing until the first drag hides them.
		m_arrowDown.callAlphaLoopAnimation(1.0f, iTween.LoopType.loop);
		m_stringTextureHiku.callAlphaLoopAnimation(1.0f, iTween.LoopType.loop);
	}
	
	/// <summary>
	/// 更新処理
	/// </summary>
	void Update ()
	{	      
	}

    /// <summary>
    /// 固定フレーム更新処理
    /// </summary>
    void FixedUpdate()
    {
		//スタートフラグがONならカウンタが閾値を超えたら終了処理を実行する
		if(m_start == true)
		{
			// Counts fixed steps while the lever is busy. OnDrag refuses input until this reaches
			// m_finishCounter (150 by default).
			m_counter += 1;
			if(m_counter >= m_finishCounter)
			{
				// Cleared here so the next start counts from zero again.
				m_counter = 0;
				m_start = false;
			}
		}
    }

	/// <summary>
	/// アニメーション終了処理
	/// </summary>
	/// <param name="in_isAnimationEnd">If set to <c>true</c> in_is animation end.</param>
	public void CompleteHandler(bool in_isAnimationEnd) 
	{	
		//アニメーションが終わっていない場合(引き起こす前)
		if(in_isAnimationEnd == false)
		{
			// Set before the hash is built, so the return tween passes true back and its
			// completion takes the roulette branch. This also blocks OnDrag from then on, because
			// nothing in this class clears it.
			m_isAnimationEnd = true;
			
			//すうっと起きるアニメーション
			iTween.MoveTo(m_LeverButton.gameObject, iTween.Hash("y", m_defaultPosY, "time", m_fLeverSpeed, "oncomplete", "CompleteHandler", 
			"oncompletetarget", gameObject, "onCompleteparams", m_isAnimationEnd, "easetype", m_easeType));
			
			//左回転して移動するアニメーション
			iTween.MoveTo(m_BarObj, iTween.Hash("x", -39, "y", -26, "time", m_fLeverSpeed, "easetype", m_easeType));
			
			//戻ってきた時に大きくなるアニメーション
			iTween.ScaleTo(m_BarObj, iTween.Hash("y", 1.0f, "time", m_fLeverSpeed, "easetype", m_easeType));
			
			//開始フラグオン
			m_start = true;
		}
		else
		{
			//ルーレット開始処理を呼ぶ 
			m_skillSlot.startRoulette();
		}
			
	}
	
	/// <summary>
	/// レバードラッグ処理
	/// </summary>
	public void OnDrag()
	{
		//アニメが終わっている場合は処理を返す(一回ドラッグすると二回目以降のドラッグはできない)
		if(m_start == true || m_isAnimationEnd == true)
		{
			// Ignored while the counter runs or after the first pull has finished, so the lever
			// works only once.
			return;
		}
		// Must be false when the hash below is built, so the pull tween's completion enters the
		// return branch of CompleteHandler.
		m_isAnimationEnd = false;	
		
		//引っ張る瞬間はボタンの動作を無効化する 
		m_LeverButton.enabled = false;
			
		//下に引っ張るアニメーション 
		iTween.MoveTo (m_LeverButton.gameObject, iTween.Hash("y", 50, "time", m_fLeverSpeed, "oncomplete", "CompleteHandler", 
		"oncompletetarget", gameObject, "onCompleteparams", m_isAnimationEnd, "easetype", m_easeType));
			
		//左下に引っ張るアニメーション 
		iTween.MoveTo(m_BarObj, iTween.Hash("x", -45, "y", -60, "time", m_fLeverSpeed, "easetype", m_easeType));
			
		//はずしたらバーを倒したまま戻すアニメーション 
		iTween.ScaleTo(m_BarObj, iTween.Hash("y", 0.58f, "time", m_fLeverSpeed, "easetype", m_easeType));
			
		//下矢印を消す
		m_arrowDown.gameObject.SetActive(false);
		// Both hints stay hidden; this class never re-enables them.
		m_stringTextureHiku.gameObject.SetActive(false);

        // 光
        m_mainSlotGUI.callRouletteStartEffect();

        // 初回だけSEを鳴らす
        if (mIsPlayedSe == false)
        {
            // The flag is set before playing, so only the first drag makes a sound.
            mIsPlayedSe = true;
            Sound.PlaySe(LabelButton.DEFAULT_SE_CLICK);
        }
	}
}
