/*-====================================================================-*/
/// <summary>
/// リアルタイムマッチ用チームプレート管理クラス
/// </summary>
/*-====================================================================-*/
using UnityEngine;
using System;
using System.Collections.Generic;


/// <summary>
/// Builds a grid of team plates and keeps the filled ones packed at the front, so the first
/// mValidTeamPlateCount plates are always the valid ones. It also tracks one framed team by user id
/// and team type and moves the frame with it.
/// </summary>
public class RtmTemaPlateGrid : MonoBehaviour
{
	public enum IndexDir	// 並べる向きを定義
	{
		/// <summary>
		/// The outer loop moves down rows and the inner loop moves across, so plates fill left to
		/// right and then wrap to the next row.
		/// </summary>
		Horizontal,
		/// <summary>
		/// The outer loop moves across columns and the inner loop moves down, so plates fill top to
		/// bottom and then wrap to the next column.
		/// </summary>
		Vertical,
	}


	public GameObject					mTeamPlatePrefab;
	public GameObject					mTeamPlateBlankPrefab;

	// 管理パラメータ
	public Vector2						mCount = Vector2.zero;
	/// <summary>
	/// Added to the plate sprite's width and height to get the spacing between plates.
	/// </summary>
	public Vector2						mMargin = Vector2.zero;
	/// <summary>
	/// Added after centring, moving the whole grid.
	/// </summary>
	public Vector2						mOffset = Vector2.zero;
	public IndexDir						mIndexDir = IndexDir.Vertical;

	// 共通パラメータ
	public Material						mTeamPlateMat;

	public PackedSprite					mPlateFrame;		// 相手チーム決定時の枠，フレームだがSpriteを枠状にして使う


	/// <summary>
	/// Plates in creation order; this order decides which plate is filled next and which way
	/// compaction moves teams.
	/// </summary>
	private List<RtmTemaPlate>	mTeamPlates	= new List<RtmTemaPlate>();
	private List<GameObject>	mTeamPlatesBlank = new List<GameObject>();
	/// <summary>
	/// Invariant: plates 0 to count−1 are valid and the rest are empty.
	/// </summary>
	private int					mValidTeamPlateCount = 0;

	/// <summary>
	/// Saved in Awake so each CreateTeamPlates centres from the same base instead of piling up
	/// shifts.
	/// </summary>
	private Vector3				mInitialPos;


	/// <summary>
	/// Together with the team type, this identifies the plate the frame belongs to; the frame
	/// follows that team as it moves between slots.
	/// </summary>
	private	int			mFramedUserId;					// プレートフレームにセットしたプレートが持つUserId
	private	OpponentType	mFramedTeamType = OpponentType.UserTeam;

	private	Action<RtmTemaPlate>	mSelectTeamCallback = null;





	/*-------------------------------------------------------*/
	/// <summary>
	/// コンポーネント初期化(必須)
	/// </summary>
	/*-------------------------------------------------------*/
	void Awake()
	{
		mInitialPos = transform.localPosition;
	}



	/*-------------------------------------------------------*/
	/// <summary>
	/// 情報取得
	/// </summary>
	/*-------------------------------------------------------*/
	public int ValidTeamPlateCount { get { return(mValidTeamPlateCount); } }
	/// <summary>
	/// Builds a new list from the first ValidTeamPlateCount plates in grid order.
	/// </summary>
	public List<KeyValuePair<int,OpponentType>> ValidUserId
	{
		get
		{
			List<KeyValuePair<int,OpponentType>> validUidList = new List<KeyValuePair<int,OpponentType>>();
			for (int i = 0; i < mValidTeamPlateCount; i++)
			{
				validUidList.Add(new KeyValuePair<int,OpponentType>(mTeamPlates[i].UserId, mTeamPlates[i].TeamType));
			}
			return(validUidList);
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレート作成
	/// </summary>
	/*-------------------------------------------------------*/
	public void CreateTeamPlates(int teamCount = 0, int verticalCount = 0, float xOffset = 0, float yOffset = 0)
	{
		float	width = 0;
		float	height = 0;

		// Example: teamCount 8 and verticalCount 4 give mCount (2, 4); integer division means
		// teamCount 10 with verticalCount 4 also gives 2, so 8 plates.
		if ((teamCount > 0) && (verticalCount > 0))
		{
			mCount.x = teamCount / verticalCount;
			mCount.y = verticalCount;
		}

		int	rowCount;		// プレート並びの行数
		int	columnCount;	// プレート並びの列数

		if (mIndexDir == IndexDir.Vertical)
		{
			rowCount = (int)mCount.x;
			columnCount = (int)mCount.y;
		}
		else
		{
			rowCount = (int)mCount.y;
			columnCount = (int)mCount.x;
		}

		int count = 0;
		for (int i = 0; i < rowCount; i++)
		{
			for (int j = 0; j < columnCount; j++)
			{
				// プレートインスタンス作成
				var	teamPlate = Instantiate(mTeamPlatePrefab) as GameObject;

				// プレート配置情報作成
				if (width == 0)
				{
					// Spacing comes from the first plate's sprite, so all plates are assumed to be
					// the same size.
					var	sprite = teamPlate.GetComponent<PackedSprite>();
					width = sprite.width + mMargin.x;
					height = sprite.height + mMargin.y;
				}

				float	posX;
				float	posY;

				if (mIndexDir == IndexDir.Vertical)
				{
					posX = i * width;
					posY = j * -height;
				}
				else
				{
					posX = j * width;
					posY = i * -height;
				}

				// Plates sit at z −30, in front of the blanks.
				Vector3 pos = new Vector3(posX + xOffset, posY + yOffset, -30.0f);
				teamPlate.transform.localPosition = pos;

				Utility.SetParent(gameObject, teamPlate);

				// プレート配列に登録
				var teamBoard = teamPlate.GetComponent<RtmTemaPlate>();
				mTeamPlates.Add(teamBoard);


				if (mTeamPlateBlankPrefab != null)
				{
					// プレートブランク作成（キックボード等）
					var teamPlateBlank = Instantiate(mTeamPlateBlankPrefab) as GameObject;
					teamPlateBlank.transform.localPosition = teamPlate.transform.localPosition;
					// Moves the blank +30 along its own z axis, undoing the plate's −30 depth (to
					// z 0 if unrotated) so the blank sits behind the plate.
					teamPlateBlank.transform.Translate(0.0f, 0.0f, -teamPlate.transform.localPosition.z);

					Utility.SetParent(gameObject, teamPlateBlank);

					mTeamPlatesBlank.Add(teamPlateBlank);


					// count advances only when blanks are made; with the default teamCount 0,
					// every blank label is cleared. With 10 blanks and teamCount 8, blanks 8 and 9
					// are cleared.
					if (count >= teamCount)
					{
						// 表示余剰分はTorでなくする
						var	labels = teamPlateBlank.GetComponentInChildren<Label>();
						// Only the first Label found under the blank is cleared.
						labels.Text = null;
					}


					count++;
				}
			}
		}

		// ちょっと中央寄せになるように座標微調整
		float moveX = (mCount.x - 1.0f) * width * 0.5f;
		// Example: mCount.x 2 and width 100 give moveX 50, so the grid moves 50 left and then by
		// mOffset.
		transform.localPosition = mInitialPos;
		transform.Translate(-moveX + (mOffset.x), mOffset.y, 0);


		// 相手選択時に選ばれたチームプレートを囲むフレームは非表示状態にする
		if (mPlateFrame != null)
		{
			// The frame stays hidden until a plate matching SetPlateFrame is added.
			mPlateFrame.gameObject.SetActive(false);
		}

	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレート削除
	/// </summary>
	/*-------------------------------------------------------*/
	public void DestroyTeamPlates()
	{
		// Erasing first unloads each plate's emblem texture before the plates are destroyed.
		RemoveTeamAll();
		
		foreach (var teamBoard in mTeamPlates)
		{
			Destroy(teamBoard.gameObject);
		}

		mTeamPlates.Clear();



		foreach (var teamBlank in mTeamPlatesBlank)
		{
			Destroy(teamBlank);
		}

		mTeamPlatesBlank.Clear();

	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレートフレームにセットするプレートの、UserIdはを指定
	/// </summary>
	/*-------------------------------------------------------*/
	public void SetPlateFrame(int userId, OpponentType teamType)
	{
		// Only records which team is framed; the frame appears when a plate with this user id and
		// type is added or moved into a slot.
		mFramedUserId = userId;
		mFramedTeamType = teamType;

		// プレートフレーム初期カラー設定
		if (mPlateFrame != null)
		{
			// Resets any contrast color left on the frame by TurnContrast.
			mPlateFrame.Color = Color.white;
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレート登録
	/// </summary>
	/*-------------------------------------------------------*/
	public RtmTemaPlate AddTeam(int userId, OpponentType teamType, string teamName, int teamLevel, int emblemId)
	{
		// Returns null once every plate holds a team.
		if (mValidTeamPlateCount >= mTeamPlates.Count)
		{
			return(null);		// 余剰あり
		}

		// Because of the packing invariant, the next free plate is at index mValidTeamPlateCount.
		RtmTemaPlate	ret = mTeamPlates[mValidTeamPlateCount];

		// プレートにチームデータセット
		string	teamLevelText = string.Format("{0}{1}", TextDataManager.Change("C_SELFTRAINING_LABEL_LV"), teamLevel);

		// The lambda reads mSelectTeamCallback at click time, so SetSelectTeamCallback works
		// whether it is called before or after AddTeam.
		ret.Setup(userId, teamType, teamName, teamLevelText, emblemId, mTeamPlateMat, (RtmTemaPlate selectedTeamPlate) => {
			// プレート選択時
			if (mSelectTeamCallback != null)
			{
				mSelectTeamCallback(selectedTeamPlate);
			}
		});

		// Shows and places the frame if this is the framed team.
		SetActivePlateFrame(ret, true);

		++mValidTeamPlateCount;

		return(ret);
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレート除外
	/// </summary>
	/*-------------------------------------------------------*/
	public void RemoveTeam(int userId, OpponentType teamType)
	{
		if (mValidTeamPlateCount <= 0)
		{
			return;		// チームがない
		}

		// プレートを削除して、後続をシフトする
		RtmTemaPlate	ret = GetTeamPlate(userId, teamType);
		// A team that is not on the grid leaves the count and plates unchanged.
		if (ret != null)
		{
			SetActivePlateFrame(ret, false);

			ret.Erase();

			--mValidTeamPlateCount;

			// Closes the gap left by the erase so the packing invariant holds again.
			CompactTeamPlates();
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレート全部除外
	/// </summary>
	/*-------------------------------------------------------*/
	public void RemoveTeamAll()
	{
		// Erases every plate, filled or empty, and hides the frame if it belonged to one of them.
		for (int i = 0; i < mTeamPlates.Count; i++)
		{
			var	teamBoard = mTeamPlates[i];

			SetActivePlateFrame(teamBoard, false);

			teamBoard.Erase();
		}

		mValidTeamPlateCount = 0;
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// 該当プレート取得
	/// </summary>
	/*-------------------------------------------------------*/
	public RtmTemaPlate GetTeamPlate(int userId, OpponentType teamType)
	{
		// Returns the first match in grid order.
		for (int i = 0; i < mTeamPlates.Count; i++)
		{
			if(	(userId == mTeamPlates[i].UserId) &&
				(teamType == mTeamPlates[i].TeamType)
			)
			{
				return(mTeamPlates[i]);
			}
		}

		return(null);
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// インデックスプレート取得
	/// </summary>
	/*-------------------------------------------------------*/
	public RtmTemaPlate GetTeamPlateByIndex(int index)
	{
		// Out-of-range indices return null instead of throwing.
		return((index >= 0 && index < mTeamPlates.Count) ? mTeamPlates[index] : null);
	}


	// 登録したプレートの総数
	public int TeamPlateCount
	{
		get
		{
			return(mTeamPlates.Count);
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// 該当プレートプレートコントラスト設定
	///  1.0が素の色での表示、それ以下で暗くする
	/// </summary>
	/*-------------------------------------------------------*/
	public void TurnContrast(int userId, OpponentType teamType, float contrast)
	{
		// Example: contrast 0.5 makes the plate and text (0.5, 0.5, 0.5, a) and the emblem (0.25,
		// 0.25, 0.25, a); 1.0 gives white.
		RtmTemaPlate	ret = GetTeamPlate(userId, teamType);
		if (ret != null)
		{
			// コントラストを暗くする場合は、３原色のコンポーネントを同じ値にする
			var	color = new Color(contrast, contrast, contrast, ret.PlateColor.a);
			ret.SetColor(color);

			// プレートフレームにセットした選手のみ、操作色をフレームにも反映する
			if (mPlateFrame != null)
			{
				// Only the framed team's plate passes its color on to the frame.
				if ((ret.UserId == mFramedUserId) && (ret.TeamType == mFramedTeamType))
				{
					mPlateFrame.Color = color;
				}
			}
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// 対戦状態の表示をする
	/// </summary>
	/*-------------------------------------------------------*/
	public void SetState(int userId, OpponentType teamType, string stateText, Color color)
	{
		RtmTemaPlate	ret = GetTeamPlate(userId, teamType);
		if (null != ret)
		{
			ret.SetState(stateText, color);
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// 階級の表示をする
	/// </summary>
	/*-------------------------------------------------------*/
	public void SetDivision(int userId, OpponentType teamType, int domainId)
	{
		RtmTemaPlate	ret = GetTeamPlate(userId, teamType);
		if (null != ret)
		{
			ret.SetDivision(domainId);
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレートクリック時のコールバック設定
	/// </summary>
	/*-------------------------------------------------------*/
	public void SetSelectTeamCallback(Action<RtmTemaPlate> callback)
	{
		mSelectTeamCallback = callback;
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// 空いたプレートを詰める
	/// 　後方のプレートからシフト
	/// </summary>
	/*-------------------------------------------------------*/
	private void CompactTeamPlates()
	{
		// シフトする
		for (int i = 0; i < mTeamPlates.Count; i++)
		{
			// For each empty slot, pulls forward the nearest valid plate after it. Example: [A,
			// empty, C, D] becomes [A, C, empty, D], then [A, C, D, empty].
			if(mTeamPlates[i].IsValid == false)
			{
				// プレートが有効でない
				for (int j = i + 1; j < mTeamPlates.Count; j++)
				{
					if (mTeamPlates[j].IsValid == true)
					{
						// シフトする
						mTeamPlates[i].Clone	(mTeamPlates[j], mTeamPlateMat);
						mTeamPlates[j].Erase();

						// If the moved team is the framed one, the frame follows it to its new
						// slot.
						SetActivePlateFrame(mTeamPlates[i], true);

						break;
					}
				}
			}
		}
	}


	/*-------------------------------------------------------*/
	/// <summary>
	/// プレートセットフレーム状態設定
	/// </summary>
	/*-------------------------------------------------------*/
	private void SetActivePlateFrame(RtmTemaPlate teamPlate, bool isEnabled)
	{
		if (mPlateFrame != null)
		{
			// The frame is matched by the framed user id and team type, not by plate object,
			// because compaction moves teams between plates.
			if((teamPlate.UserId == mFramedUserId) && (teamPlate.TeamType == mFramedTeamType))
			{
				// プレートフレームにセットしたチームがセットされたので、フレームも表示する
				mPlateFrame.gameObject.SetActive(isEnabled);

				if (isEnabled == true)
				{
					// プレートの位置が変わるので、どこにセットするのか再設定が必要
					mPlateFrame.transform.localPosition = teamPlate.transform.localPosition;
					// Moves the frame 1 unit toward the camera on its own z axis, so it draws in
					// front of the plate it surrounds.
					mPlateFrame.transform.Translate(0.0f, 0.0f,-1);
				}
			}
		}

	}
}
