/*
 * Shows a winner dialog with the team name and emblem. Show creates the dialog from a prefab under
 * an anchor and fills it in. OnClickOk runs the caller's callback and, unless auto-destroy was
 * turned off, calls Dismiss, which unloads the emblem texture and destroys the dialog.
 */
using UnityEngine;
using System;
using DataBase;

public class RtmWinnerDialog : MonoBehaviour
{
	public Material mEmblemMaterial = null;
    public MeshRenderer mEmblemRenderer = null ;
	public Label mTeamName = null ;
	public PackedSprite mWindow = null;

    private Action mOnClickOkCallback = null;
	/// <summary>
	/// When false, OnClickOk only runs the callback, and the caller must call Dismiss to release
	/// the texture and the object.
	/// </summary>
	private bool mIsAutoDestroy = true ;

	public static RtmWinnerDialog Show(GameObject dialogPrefab, GameObject anchor, string teamName, int emblemId, System.Action callback, bool isAutoDestroy = true)
	{
		var original = Instantiate(dialogPrefab) as GameObject;
		var dialog = original.GetComponent<RtmWinnerDialog>();
		Utility.SetParent(anchor, dialog.gameObject);
		dialog.Setup(teamName, emblemId, callback, isAutoDestroy);
		return dialog;
	}
    
    public void Dismiss()
    {
		Resources.UnloadAsset(this.mEmblemRenderer.material.mainTexture);
		this.mEmblemRenderer.material.mainTexture = null ;
        Destroy(this.gameObject);
	}
	
	public PackedSprite Window
	{
		get
		{
			return this.mWindow ;
		}
	}
	
	private void Setup(string teamName, int emblemId, System.Action callback, bool isAutoDestroy)
	{
		this.mTeamName.Text = teamName;
		// The renderer gets its own copy of the emblem material, so setting the emblem texture
		// does not change the shared material.
		this.mEmblemRenderer.material = Instantiate(this.mEmblemMaterial) as Material;
		EmblemData emblem = EmblemDataManager.Get(emblemId);
		this.mEmblemRenderer.material.mainTexture = emblem.LoadIcon();
		// The current asset bundle is unloaded only after the emblem icon has been loaded from it.
		AssetBundleLoader.UnLoadCurrentAssetBundle();
		this.mOnClickOkCallback = callback;
		this.mIsAutoDestroy = isAutoDestroy ;
	}
	
	public void OnClickOk()
	{
		// The callback runs before Dismiss, while the dialog and its texture still exist.
		if (this.mOnClickOkCallback != null) this.mOnClickOkCallback();
		if ( this.mIsAutoDestroy )
			Dismiss();
	}
}
