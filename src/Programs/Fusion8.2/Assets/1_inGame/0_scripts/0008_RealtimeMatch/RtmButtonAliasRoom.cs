/*
 * Groups the EX-ROOM buttons of the realtime match scene so callers can switch them together: the
 * enable flag is written to four buttons at once, visibility calls act on the next button alone,
 * and the two back buttons are shown one at a time.
 */
using UnityEngine;

/// <summary>
/// RealtimeMatchScene上の、EX-ROOM専用ボタン制御
/// </summary>
public class RtmButtonAliasRoom : MonoBehaviour
{
	public LabelButton mButtonBack;		// 戻る
	public LabelButton mButtonBackWide;	// 戻るワイド
	public LabelButton mButtonNext;		// 次へ
	public LabelButton mButtonSignup;	// 参加登録
	public LabelButton mButtonLobi;		// ロビーボタン

	// 周りからのアクセスを軽くするために、メンバへのリンクをつけておく
	public LabelButton ButtonBack { get{ return mButtonBack; } }	// 戻る
	public LabelButton ButtonBackWide { get{ return mButtonBackWide; } }	// 戻る
	public LabelButton ButtonNext { get{ return mButtonNext; } }	// 次へ
	public LabelButton ButtonSignup { get{ return mButtonSignup; } }	// 参加登録

	public	bool	IsEnabled
	{
		set
		{
			mButtonBack.enabled = value;
			mButtonBackWide.enabled = value;
			mButtonNext.enabled = value;
			mButtonSignup.enabled = value;
		}

		get
		{
			// Reads only the back button; right after a set it matches the other three.
			return this.mButtonBack.enabled;
		}
	}

	public	void	SetActive( bool isActive )
	{
		mButtonNext.gameObject.SetActive(isActive);
	}

	public	bool	IsActiveSelf
	{
		get{ return mButtonNext.gameObject.activeSelf; }
	}

	/// <summary>
	/// 作成パネルからwideパネルに戻るときに呼び出す
	/// </summary>
	/// <param name="isDispWide"></param>
	public	void	SwitchButtonBack( bool isDispWide )
	{
		// Exactly one back button is visible afterwards: true shows the wide one, false the normal
		// one.
		mButtonBack.gameObject.SetActive(!isDispWide);
		mButtonBackWide.gameObject.SetActive(isDispWide);
	}
	
	/// <summary>
	/// ベットアイテムのアイコンを引数のマテリアル（透明）の上に書き込む
	/// </summary>
	//--------------------------------------------------------------
	public void SetupBetItemIcon(Material srcMat, int itemId)
	{
		// Copies the source material so the icon texture set below does not change srcMat itself.
		mBetItemIconRenderer.material = Instantiate(srcMat) as Material;
		ItemData itemData = DataBase.ManagerBase<ItemDataManager, ItemData>.Get(itemId);
		mBetItemIconRenderer.material.mainTexture = itemData.LoadIcon();	// ベットアイテムテクスチャの指定
		AssetBundleLoader.UnLoadCurrentAssetBundle();
	}

	// ロビーボタンを削除する
	public	void	DeleteLobiButton()
	{
		Destroy( this.mButtonLobi.gameObject );
	}

	public MeshRenderer mBetItemIconRenderer;

}
