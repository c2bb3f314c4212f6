/*
 * Fills in the domain icons and club emblems for the player and the opponent on a match panel, and
 * holds the anchor and prefab for the time display. SetupEmblem first clears old emblem textures
 * through EraseEmblem. On first use it gives each renderer its own copy of the emblem material,
 * then loads each emblem texture from its data entry.
 */
using System;
using UnityEngine;

public class RtmObjectAliasMatch : MonoBehaviour
{
	public DomainIcon mPlayerDomainIcon;

	public DomainIcon mEnemyDomainIcon;

	public MeshRenderer mPlayerEmblemRenderer;

	public MeshRenderer mEnemyEmblemRenderer;

	public Material mEmblemMat;

	public GameObject mLeftTimeAnchor;

	public GameObject mRtmLeftTimePrefab;

	/// <summary>
	/// Set once both renderers have their own material copies. EraseEmblem does nothing until then.
	/// </summary>
	private bool mIsEmblemMatCreateed;

	public void SetupDomainIcon(int playerDomainId, int enemyDomainId)
	{
		this.mPlayerDomainIcon.SetIcon(playerDomainId);
		this.mEnemyDomainIcon.SetIcon(enemyDomainId);
	}

	public void SetupEmblem(int playerEmblemId, int enemyEmblenId)
	{
		int[] array = new int[]
		{
			playerEmblemId,
			enemyEmblenId
		};
		MeshRenderer[] array2 = new MeshRenderer[]
		{
			this.mPlayerEmblemRenderer,
			this.mEnemyEmblemRenderer
		};
		this.EraseEmblem();
		if (!this.mIsEmblemMatCreateed)
		{
			// Instantiating mEmblemMat stops the two renderers from sharing one material, so
			// setting one texture leaves the other unchanged.
			for (int i = 0; i < 2; i++)
			{
				array2[i].material = (UnityEngine.Object.Instantiate(this.mEmblemMat) as Material);
			}
			this.mIsEmblemMatCreateed = true;
		}
		for (int j = 0; j < 2; j++)
		{
			// Index 0 is the player and index 1 the enemy in both arrays. The current asset bundle
			// is unloaded after each icon load.
			EmblemData data = DataBase.ManagerBase<EmblemDataManager, EmblemData>.Get(array[j]);
			array2[j].material.mainTexture = data.LoadIcon();
			AssetBundleLoader.UnLoadCurrentAssetBundle();
		}
	}

	public void EraseEmblem()
	{
		MeshRenderer[] array = new MeshRenderer[]
		{
			this.mPlayerEmblemRenderer,
			this.mEnemyEmblemRenderer
		};
		if (this.mIsEmblemMatCreateed)
		{
			for (int i = 0; i < 2; i++)
			{
				// Unloads each shown texture and clears the slot, so the next SetupEmblem starts
				// from empty renderers.
				if (array[i].material.mainTexture != null)
				{
					Resources.UnloadAsset(array[i].material.mainTexture);
					array[i].material.mainTexture = null;
				}
			}
		}
	}

	public GameObject LeftTimeAnchor
	{
		get
		{
			return this.mLeftTimeAnchor;
		}
	}

	public GameObject RtmLeftTimePrefab
	{
		get
		{
			return this.mRtmLeftTimePrefab;
		}
	}
}
