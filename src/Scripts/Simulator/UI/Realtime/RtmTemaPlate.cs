/*-====================================================================-*/
/// <summary>
/// リアルタイムマッチ用チームプレートクラス
/// </summary>
/*-====================================================================-*/
using UnityEngine;
using System;


/// <summary>
/// One team plate showing name, level, emblem, match state and division. A plate counts as valid
/// while its user id is above zero, and it owns its own emblem material instance.
/// </summary>
public class RtmTemaPlate : MonoBehaviour
{
	public MeshRenderer		mEmblemRenderer;

	public Label		mTeamName;
	public Label		mTeamLevel;

	public Label		mTeamState;

	public Label		mDivision;

	public DivisionIcon mDivisionIcon;


	/// <summary>
	/// 0 means the plate is empty; IsValid and the grid's packing depend on this.
	/// </summary>
	private int		mUserId = 0;
	private OpponentType	mTeamType = OpponentType.UserTeam;

	private int		mEmblemId = 0;

	private MeshRenderer	mTeamNameRenderer;
	private MeshRenderer	mTeamLevelRenderer;

	private PackedSprite	mSprite;

	/// <summary>
	/// Taken from the sprite in Awake; Erase puts this color back.
	/// </summary>
	private Color	mDisableColor = Color.white;	// Validでないプレートの表示色

	/// <summary>
	/// Set once the plate has its own material copy; after that the copy is reused and the source
	/// material is ignored.
	/// </summary>
	private	bool	mIsEmblemMatCreateed = false;

	/// <summary>
	/// Set by Setup, cleared by Erase, invoked by OnClickHidden.
	/// </summary>
	private	Action<RtmTemaPlate>	mOnClickHiddenCallback = null;



	/*-------------------------------------------------------*/
	/// <summary>
	/// コンポーネント初期化(必須)
	/// </summary>
	/*-------------------------------------------------------*/
	void Awake()
	{
		// Emblem, name and level stay hidden until Setup enables them.
		mEmblemRenderer.enabled = false;

		mTeamNameRenderer = mTeamName.GetComponent<MeshRenderer>();
		mTeamNameRenderer.enabled = false;

		mTeamLevelRenderer = mTeamLevel.GetComponent<MeshRenderer>();
		mTeamLevelRenderer.enabled = false;

		mSprite = gameObject.GetComponent<PackedSprite>();
		mDisableColor = mSprite.Color;
	}


	// 情報取得用
	public bool IsValid { get { return(mUserId > 0); } }
	public int UserId { get { return(mUserId); } }
	public OpponentType TeamType { get { return(mTeamType); } }
	public string TeamName { get { return(mTeamName.Text); } }
	public string TeamLevel { get { return(mTeamLevel.Text); } }
	public string Division { get { return(mDivision.Text); } }


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレートセットアップ
	/// チーム名・レベル＋エンブレム
	/// </summary>
	/*-------------------------------------------------------*/
	public void Setup(int userId, OpponentType teamType, string teamName, string teamLevel, int emblemId, Material emblemMat, Action<RtmTemaPlate> callback)
	{
		// Resets any tint from SetColor or Erase before the new data is shown.
		mSprite.Color = Color.white;

		SetupTeamName(userId, teamType, teamName, teamLevel);

		// The emblem material passed here is only copied the first time.
		SetupEmblem(emblemMat, emblemId);

		mOnClickHiddenCallback = callback;
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレート削除
	/// </summary>
	/*-------------------------------------------------------*/
	public void Erase()
	{
		// Returns the plate to its Awake-time color and clears data, emblem, click callback and
		// division icon.
		mSprite.Color = mDisableColor;

		EraseTeamName();

		EraseEmblem();

		mOnClickHiddenCallback = null;

		if (mDivisionIcon != null)
		{
			mDivisionIcon.HiddenIcon();
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// カラー設定
	/// </summary>
	/*-------------------------------------------------------*/
	public void SetColor(Color color)
	{
		// Name and level get the same color, and the emblem gets half its RGB with the same alpha;
		// for example, (0.6, 0.6, 0.6, 1) gives the emblem (0.3, 0.3, 0.3, 1).
		mSprite.Color = color;

		SetColorTeamName(color);

		SetColorTeamLevel(color);

		// エンブレムカラーを少し暗くして、プレートの背景と分かりやすくしている
		SetColorEmblem(new Color(color.r * 0.5f, color.g * 0.5f, color.b * 0.5f, color.a));
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// カラーをアルファ値だけ変えて設定
	/// </summary>
	/*-------------------------------------------------------*/
	public void SetAlpha(float alpha)
	{
		// Only alpha changes for the plate and the two labels; the emblem is set from the plate's
		// new color at half RGB, not from its own previous color.
		Color	oldColor;
		Color	newColor;

		// プレート
		oldColor = mSprite.Color;
		newColor = new Color(oldColor.r, oldColor.g, oldColor.b, alpha);
		mSprite.Color = newColor;

		// エンブレム
		SetColorEmblem(new Color(newColor.r * 0.5f, newColor.g * 0.5f, newColor.b * 0.5f, newColor.a));

		// チーム名
		oldColor = mTeamName.textColor;
		newColor = new Color(oldColor.r, oldColor.g, oldColor.b, alpha);
		SetColorTeamName(newColor);

		// チームレベル
		oldColor = mTeamLevel.textColor;
		newColor = new Color(oldColor.r, oldColor.g, oldColor.b, alpha);
		SetColorTeamLevel(newColor);
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// カラー取得
	/// </summary>
	/*-------------------------------------------------------*/
	public Color PlateColor { get { return(mSprite.Color); } }


	public void SetState(string stateText, Color color)
	{
		// Plates without a state label ignore the call.
		if (mTeamState != null)
		{
			mTeamState.Text = stateText;
			mTeamState.textColor = color;
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// ドメインから階級取得して表示
	/// </summary>
	/*-------------------------------------------------------*/
	public void SetDivision(int domainId)
	{
		// Follows domain, then division, in the master data; if either lookup fails, the label and
		// icon keep their earlier content.
		if (mDivision != null)
		{
			DomainData		dd = DataBase.ManagerBase<DomainDataManager, DomainData>.Get(domainId);
			if (dd != null)
			{
				DivisionData	div = DataBase.ManagerBase<DivisionDataManager, DivisionData>.Get(dd.division_id);
				if (div != null)
				{
					mDivision.Text = div.name;
					// Division id 1 is shown in cyan and every other division in red.
					mDivision.textColor = (div.id == 1) ? Color.cyan : Color.red;

					if (mDivisionIcon != null)
					{
						mDivisionIcon.VisibleIcon(dd.division_id);
					}
				}
			}
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// 自身をクローンに分身させる
	/// </summary>
	/*-------------------------------------------------------*/
	public void Clone(RtmTemaPlate origin, Material emblemMat)
	{
		// Copies the user, team, text and emblem through Setup, so this plate's color is reset to
		// white and the origin's tint is not carried over; the click callback is shared.
		Setup(origin.mUserId, origin.mTeamType, origin.mTeamName.Text, origin.mTeamLevel.Text, origin.mEmblemId, emblemMat, origin.mOnClickHiddenCallback);
		if (mTeamState != null)
		{
			// Assumes the origin has the same optional labels as this plate, which holds for
			// plates built from one prefab.
			mTeamState.text = origin.mTeamState.text;
		}

		// Status取得済みの場合は身分も設定しておく
		if (mDivision != null)
		{
			mDivision.text = origin.mDivision.text;
			mDivision.textColor = origin.mDivision.textColor;
		}

		if (mDivisionIcon != null)
		{
			// Reads the origin's icon, so the origin must have a DivisionIcon whenever this plate
			// does.
			mDivisionIcon.VisibleIcon(origin.mDivisionIcon.DivisionId);
		}

	}



	/*-------------------------------------------------------*/
	/// <summary>
	/// プレートセットアップ
	/// チーム名・レベル
	/// </summary>
	/*-------------------------------------------------------*/
	private void SetupTeamName(int userId, OpponentType teamType, string teamName, string teamLevel)
	{
		// ユーザーID、チーム名、チームレベルをセットアップ
		mUserId = userId;
		// Only user id and team type identify a plate in the grid's lookups; the name and level
		// are display text.
		mTeamType = teamType;
		mTeamName.Text = teamName;
		mTeamLevel.Text = teamLevel;
		mTeamNameRenderer.enabled = true;
		mTeamLevelRenderer.enabled = true;
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレート削除
	/// </summary>
	/*-------------------------------------------------------*/
	private void EraseTeamName()
	{
		// A user id of 0 makes IsValid false, which the grid uses to find empty slots.
		mUserId = 0;
		mTeamType = OpponentType.UserTeam;
		// Division and state labels are cleared here, but their text colors are left as they are.
		mTeamName.Text = null;
		mTeamLevel.Text = null;

		if (mTeamState != null)
		{
			mTeamState.Text = null;
		}

		if (mDivision != null)
		{
			mDivision.Text = null;
		}


		mTeamNameRenderer.enabled = false;
		mTeamLevelRenderer.enabled = false;

	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// カラー設定
	/// </summary>
	/*-------------------------------------------------------*/
	private void SetColorTeamName(Color color)
	{
		mTeamName.textColor = color;
	}
	private void SetColorTeamLevel(Color color)
	{
		mTeamLevel.textColor = color;
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレートセットアップ
	/// チーム名・レベル＋エンブレム
	/// </summary>
	/*-------------------------------------------------------*/
	private void SetupEmblem(Material srcMat, int emblemId)
	{
		// テクスチャはマテリアルインスタンスで持っており、
		// レンダラで使用する先の Mesh にはマテリアルのアドレス情報だけが渡されるので、
		// 新規にメッシュを作って描画するのではなく、新規プレートごとのメッシュに描画して、
		// そのコピーしたマテリアルの情報を渡すのが、効率も良いようだ、

		EraseEmblem();

		// Instantiate gives this plate its own material, so texture and color changes do not reach
		// the shared source or other plates.
		if (!mIsEmblemMatCreateed)
		{
			mEmblemRenderer.material = Instantiate(srcMat) as Material;
			mIsEmblemMatCreateed = true;
		}

		// マスターデータ取得、テクスチャローディング
		EmblemData ed = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(emblemId);
		// Relies on emblem data existing for emblemId; a missing entry makes ed null and this line
		// throws.
		mEmblemRenderer.material.mainTexture = ed.LoadIcon();

		// プレートにエンブレムをセットアップ
		mEmblemId = emblemId;

		// ロードしたアセットバンドルをアンロード
		AssetBundleLoader.UnLoadCurrentAssetBundle();

		mEmblemRenderer.enabled = true;
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレートのエンブレム削除
	/// </summary>
	/*-------------------------------------------------------*/
	private void EraseEmblem()
	{
		// Only textures on this plate's own material copy are unloaded; before the copy exists,
		// nothing is touched.
		if (mIsEmblemMatCreateed)
		{
			if (mEmblemRenderer.material.mainTexture != null)
			{
				// ロードしたテクスチャをアンロードしておく
				Resources.UnloadAsset(mEmblemRenderer.material.mainTexture);
				// Cleared so a second Erase does not unload the same texture again.
				mEmblemRenderer.material.mainTexture = null;
			}
		}

		mEmblemId = 0;

		mEmblemRenderer.enabled = false;
	}


	private void SetColorEmblem(Color color)
	{
		// Sets the shader's "_Color" property on the plate's material.
		mEmblemRenderer.material.SetColor("_Color", color);
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレート：ヒットテストコールバック
	/// </summary>
	/*-------------------------------------------------------*/
	public void OnClickHidden()
	{
		// Does nothing on an erased plate, because Erase cleared the callback.
		if (mOnClickHiddenCallback != null)
		{
			mOnClickHiddenCallback(this);
		}
	}


}
