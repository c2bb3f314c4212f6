/*
 * Draws a cup result rank as a row of textured quads under this object and plays a short pulse
 * effect over them. SetImage clears the previous quads and builds new ones from right to left. It
 * draws a win-by-default or out texture alone, or, for a positive rank, a background followed by a
 * top-three texture or by decimal digits. It then shifts the whole row so it is centered on this
 * object. Every image quad gets an invisible child copy in effectList at the same index, which
 * StartEffect shows and which ProcEffect, run from Update, grows, moves outward and fades over 0.3
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;


public class CupResultRankImage : MonoBehaviour{

	public static readonly int RANK_WIN_BY_DEFAULT = -1;
	public static readonly int RANK_OUT = 0;

       /// <summary>
       /// TexNumberList is indexed by digit 0 to 9, and TexTop3List by rank 1 to 3, with index 0
       /// used for the out image.
       /// </summary>
       public Texture2D[] TexNumberList;
	public Texture2D[] TexTop3List;
	public Texture2D TexWinByDefault;
       public Texture2D TexRank;
	public GameObject imagePrefab;

       private List<GameObject> imageList = new List<GameObject>();
	private List<GameObject> effectList = new List<GameObject>();

       /// <summary>
       /// Sum of the pixel widths of the image quads placed so far; it drives both the
       /// right-to-left placement and the final centering.
       /// </summary>
       private float total_w;
    private bool isEffect;
    /// <summary>
    /// Time left in the effect in seconds, also used directly as the effect alpha, starting from
    /// EffectAlpha.
    /// </summary>
    private float len;

	/// <summary>
	/// Index in imageList of the rank background, or -1 when no background was built.
	/// </summary>
	private int gradeIndex = -1;

	private float alpha = 1.0f;

    private readonly float EffectScale = 1.05f;// 拡大率
	private readonly float EffectAlpha = 0.3f;// エフェクトのアルファ値
	private readonly float EffectMove = 0.045f;// エフェクトの移動値

    private void Awake()
    {
    }

	// Use this for initialization
	private void Start () {
	}
	
	// Update is called once per frame
	private void Update () {
		ProcEffect();
	}

    /**
     * グレード画像をセットする
     */
	public void SetImage(int _rank, float _alpha = 1.0f)
	{
		// Called with its default argument, so each SetImage also unloads unused assets and runs a
		// garbage collection.
		Clear();

        total_w = 0;
		Texture2D work_tex = null;
		float tex_w = 0, tex_h = 0;

		if (_rank == RANK_WIN_BY_DEFAULT)
		{
			// 不戦勝時
			GameObject obj = Instantiate(imagePrefab) as GameObject;
			work_tex = TexWinByDefault;
			tex_w = work_tex.width;
			tex_h = work_tex.height;
			obj.renderer.material.mainTexture = work_tex;
			// Scale is the texture's pixel size divided by 10 on x and z, with y fixed at 1, while
			// positions use the unscaled pixel widths.
			obj.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
			obj.transform.parent = this.gameObject.transform;
			// Each quad is centered half its width left of everything placed before it, so the
			// first one placed ends up rightmost.
			obj.transform.position
				= this.gameObject.transform.position -
				new Vector3(total_w + tex_w / 2.0f, 0.0f, 0.0f);
			imageList.Add(obj);
			total_w += tex_w;

			// エフェクト
			GameObject effect_obj = Instantiate(imagePrefab) as GameObject;
			effect_obj.renderer.material.mainTexture = work_tex;
			effect_obj.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
			effect_obj.transform.parent = obj.transform;
			// Unity keeps the world transform when reparenting, so the copy keeps the size it was
			// given. It sits 0.1 lower on z and starts at alpha 0.
			effect_obj.transform.position = obj.transform.position - new Vector3(0.0f, 0f, 0.1f);
			SetAlpha(effect_obj, 0.0f);
			effectList.Add(effect_obj);

            	}
		else if (_rank == RANK_OUT)
		{
			// Out 時
			GameObject obj = Instantiate(imagePrefab) as GameObject;
			work_tex = TexTop3List[_rank];
			tex_w = work_tex.width;
			tex_h = work_tex.height;
			obj.renderer.material.mainTexture = work_tex;
			obj.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
			obj.transform.parent = this.gameObject.transform;
			obj.transform.position
				= this.gameObject.transform.position -
				new Vector3(total_w + tex_w / 2.0f, 0.0f, 0.0f);
			imageList.Add(obj);
			total_w += tex_w;

			// エフェクト
			GameObject effect_obj = Instantiate(imagePrefab) as GameObject;
			effect_obj.renderer.material.mainTexture = work_tex;
			effect_obj.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
			effect_obj.transform.parent = obj.transform;
			effect_obj.transform.position = obj.transform.position - new Vector3(0.0f, 0f, 0.1f);
			SetAlpha(effect_obj, 0.0f);
			effectList.Add(effect_obj);

		}
		else
		{
			// 背景
			GameObject bg_obj = Instantiate(imagePrefab) as GameObject;
			work_tex = TexRank;
			tex_w = work_tex.width;
			tex_h = work_tex.height;
			bg_obj.renderer.material.mainTexture = work_tex;
			bg_obj.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
			bg_obj.transform.parent = this.gameObject.transform;
			// The background is shifted vertically by half its height difference from the rank-1
			// texture, and its z is raised by 0.1.
			bg_obj.transform.position
				= this.gameObject.transform.position -
				new Vector3(total_w + tex_w / 2.0f, (TexTop3List[1].height - tex_h) / 2.0f, -0.1f);
			imageList.Add(bg_obj);
			total_w += tex_w;
			// Remembered for GetGradeObject; because it is added first, it is the rightmost quad.
			gradeIndex = imageList.Count - 1;

			// エフェクト（白色半透明より大きく見せて、背景アニメをしているようにみせる）
			GameObject effect_obj = Instantiate(imagePrefab) as GameObject;
			effect_obj.renderer.material.mainTexture = work_tex;
			effect_obj.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
			effect_obj.transform.parent = bg_obj.transform;
			effect_obj.transform.position = bg_obj.transform.position - new Vector3(0.0f, 0f, 0.1f);
			SetAlpha(effect_obj, 0.0f);
			effectList.Add(effect_obj);

			// Topの場合
			int work_rank = _rank;
			if (work_rank > 0 && work_rank < 4)
			{
				GameObject obj = Instantiate(imagePrefab) as GameObject;
				work_tex = TexTop3List[work_rank];
				tex_w = work_tex.width;
				tex_h = work_tex.height;
				obj.renderer.material.mainTexture = work_tex;
				obj.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
				obj.transform.parent = this.gameObject.transform;
				obj.transform.position
					= this.gameObject.transform.position -
					new Vector3(total_w + tex_w / 2.0f, 0.0f, 0.0f);
				imageList.Add(obj);
				total_w += tex_w;

				// エフェクト
				GameObject effect_obj2 = Instantiate(imagePrefab) as GameObject;
				effect_obj2.renderer.material.mainTexture = work_tex;
				effect_obj2.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
				effect_obj2.transform.parent = obj.transform;
				effect_obj2.transform.position = obj.transform.position - new Vector3(0.0f, 0f, 0.1f);
				SetAlpha(effect_obj2, 0.0f);
				effectList.Add(effect_obj2);


				}
			else
			{
				// The i == 0 test runs the body at least once, even for a zero value. Digits come
				// out least significant first, and each is placed left of the previous one.
				// Example: rank 25 places the background, then 5, then 2, so the row reads 2, 5,
				// background from left to right.
				for (int i = 0; i == 0 || work_rank > 0; i++, work_rank /= 10)
				{
					GameObject obj = Instantiate(imagePrefab) as GameObject;
					work_tex = TexNumberList[work_rank % 10];
					tex_w = work_tex.width;
					tex_h = work_tex.height;
					obj.renderer.material.mainTexture = work_tex;
					obj.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
					obj.transform.parent = this.gameObject.transform;
					obj.transform.position
						= this.gameObject.transform.position -
						new Vector3(total_w + tex_w / 2.0f, 0.0f, 0.0f);
					imageList.Add(obj);
					total_w += tex_w;

					// エフェクト
					GameObject effect_obj2 = Instantiate(imagePrefab) as GameObject;
					effect_obj2.renderer.material.mainTexture = work_tex;
					effect_obj2.transform.localScale = new Vector3(tex_w / 10.0f, 1.0f, tex_h / 10.0f);
					effect_obj2.transform.parent = obj.transform;
					effect_obj2.transform.position = obj.transform.position - new Vector3(0.0f, 0f, 0.1f);
					SetAlpha(effect_obj2, 0.0f);
					effectList.Add(effect_obj2);
				}
			}
		}

		// 位置の調整
		for (int i = 0; i < imageList.Count; i++)
		{
			// Example with every texture 10 wide: rank 25 puts the quads at -5, -15 and -25,
			// total_w is 30, and the shift of 15 moves them to 10, 0 and -10 around this object.
			imageList[i].transform.position += new Vector3(total_w / 2.0f, 0.0f, 0.0f);
		}

		// アルファを更新
		SetAlpha(_alpha, false);
	}

    /**
     * 画像をクリアする
     */
	public void Clear(bool _unload = true)
	{
		if (this.imageList != null)
		{
            // エフェクトの破棄
            for (int i = 0; i < effectList.Count; i++)
            {
                // Effects are children of the image quads but are destroyed first on their own.
                // Both lists are then emptied, so their indexes stay paired.
                if (effectList[i] != null)
                {
                    Destroy(effectList[i]);
                    effectList[i] = null;
                }
            }

            for (int i = 0; i < imageList.Count; i++)
			{
				if (imageList[i] != null)
				{
					Destroy(imageList[i]);
					imageList[i] = null;
				}
			}

			imageList.Clear();
            effectList.Clear();

			if (_unload == true)
			{
				Resources.UnloadUnusedAssets();
				MemoryUtility.SystemGC();
			}

			gradeIndex = -1;
		}

		total_w = 0;
	}

    /**
     * グレードに依存するオブジェクトを返す
     */
	public object GetGradeObject()
	{
		if (gradeIndex >= 0)
		{
			return imageList[gradeIndex];
		}
		else
		{
			return null;
		}
	}

    /**
     * 幅を取得する
     */
	public float GetWidth()
	{
		return total_w;
	}

	/**
	 * アルファ値を取得する
	 */
	public float GetAlpha()
	{
		return alpha;
	}

	/**
	 * アルファ値をセットする
	 */
	public void SetAlpha(float _alpha, bool _force = false)
	{
		// Only image quads are updated, not effects; when _alpha equals the stored value and
		// _force is false, nothing is applied.
		if (alpha != _alpha || _force)
		{
			alpha = _alpha;

			for (int i = 0; i < imageList.Count; i++)
			{
				SetAlpha(imageList[i], alpha);
			}
		}
	}

	/**
	 * アルファ値をセットする
	 */
	private void SetAlpha(GameObject _obj, float _alpha)
	{
		if (_obj != null)
		{
			Color tmp_color = _obj.renderer.material.color;
			_obj.renderer.material.color
				= new Color(tmp_color.r, tmp_color.g, tmp_color.b, _alpha);
		}
	}

	/**
	 * カラーを設定する
	 */
	public void SetColor(float _r, float _g, float _b)
	{
		for (int i = 0; i < imageList.Count; i++)
		{
			SetColor(imageList[i], _r, _g, _b);
		}
	}

	/**
	 * カラーを設定する
	 */
	private void SetColor(GameObject _obj, float _r, float _g, float _b)
	{
		if (_obj != null)
		{
			Color tmp_color = _obj.renderer.material.color;
			_obj.renderer.material.color
				= new Color(_r, _g, _b, tmp_color.a);
		}
	}

	/**
	 * エフェクトを開始する
	 */
	public bool StartEffect()
	{
		// A call while an effect is running returns false and does not restart it.
		if (isEffect == true)
		{
			return false;
		}

		// エフェクトのパラメータを更新
		len = EffectAlpha;

		// エフェクト画像を更新
		for (int i = 0; i < effectList.Count; i++)
		{
			// Each effect is reset to localScale 1.05 relative to its parent image, placed 0.1
			// higher on z than its image and tinted light gray at alpha 0.3. effectList[i] pairs
			// with imageList[i] because SetImage adds them in the same order.
			if (effectList[i] != null)
			{
				// スケールを戻す
				effectList[i].transform.localScale
					= new Vector3(1.0f * EffectScale, 1.0f * EffectScale, 1.0f * EffectScale);

				// 位置をセット
				effectList[i].transform.position
					= imageList[i].transform.position + new Vector3(0.0f, 0f, 0.1f);

				// Grade画像のエフェクトの色を変える
				SetColor(effectList[i], 0.9f, 0.9f, 0.9f);

				// アルファ値をセット
				SetAlpha(effectList[i], len);

				// アクティブにする
				GameStateManager.DeactivateChildren(effectList[i], true);
				effectList[i].SetActiveRecursively(true);
			}
		}

		isEffect = true;

		return true;
	}

	/**
	 * エフェクトを処理する
	 */
	private void ProcEffect()
	{
		if (isEffect == false)
		{
			return;
		}

		// Frame time drives only the fade; the growth and movement below are fixed amounts per
		// frame.
		float dt = Time.deltaTime;

		// 時間経過で非アクティブにする
		len -= dt;
		// Example: starting at 0.3 at 60 frames a second, the effect lasts about 18 frames. Each
		// frame multiplies its scale by 1.05, so it ends near 1.05 to the 19th power, about 2.5
		// times its image.
		if (len <= 0.0f)
		{
			len = 0.0f;
			isEffect = false;
		}

		// エフェクト画像の更新
		for (int i = 0; i < effectList.Count; i++)
		{
			if (effectList[i] != null)
			{
				// 拡大する
				effectList[i].transform.localScale
					= new Vector3(effectList[i].transform.localScale.x * EffectScale,
					effectList[i].transform.localScale.y * EffectScale,
					effectList[i].transform.localScale.z * EffectScale);

				// 移動する
				float dif = imageList[i].transform.position.x - this.gameObject.transform.position.x;
				effectList[i].transform.position
					+= new Vector3(dif * EffectMove, 0.0f, 0.0f);

				// アルファ値を下げる
				SetAlpha(effectList[i], len);

				// Once len reaches 0 the effects are switched off, and ProcEffect returns early
				// until the next StartEffect.
				GameStateManager.DeactivateChildren(effectList[i], len == 0.0f ? false : true);
				effectList[i].SetActiveRecursively(len == 0.0f ? false : true);
			}
		}
	}
}
