/*
 * Turns off a PlayerDragAndDrop while this control is attached. Start adds at most one control per
 * object, and if a control already exists it is returned with its original target. Stop turns drag
 * back on and removes the control unless IsDontStop is set. Update calls Stop once a modal dialog
 * shows that is not a network access.
 */
using UnityEngine;

public class PlayerDragAndDropCtrl : MonoBehaviour
{
	// ====================================================================
	// Public Datas
	public bool IsDontStop
	{
		get { return this.isDontStop; }
		set { this.isDontStop = value; }
	}


	// ====================================================================
	// Private Data
	private PlayerDragAndDrop playerDD;
	private bool isDontStop = false;
	
	
	// ====================================================================
	public static PlayerDragAndDropCtrl Start( GameObject attachObj, PlayerDragAndDrop ddObj )
	{
		// Returns null if either argument is null, without touching the drag component.
		if ( attachObj == null || ddObj == null )
		{
			return null;
		}
		
		PlayerDragAndDropCtrl ctrlObj = attachObj.GetComponent< PlayerDragAndDropCtrl >();
		if ( ctrlObj != null )
		{
			return ctrlObj;
		}
		
		ctrlObj = attachObj.AddComponent< PlayerDragAndDropCtrl >();
		ctrlObj.playerDD = ddObj;
		
		ctrlObj.playerDD.enabled = false;
		
		return ctrlObj;
	}

	public void Stop()
	{
		if ( this.isDontStop == true )
		{
			return;
		}
	
		if ( this.playerDD != null )
		{
			this.playerDD.enabled = true;
		}
		
		Destroy( this );
	}
	
	void Update()
	{
		// 通信中でないモーダル表示中には制御を解く
		if ( DialogManager.Instance.IsNetworkAccess == false && DialogManager.Instance.IsModal == true )
		{
			this.Stop();
		}
	}
}
