/*
 * Fills a UIScrollList with instantiated prefabs: footballer rows tied to the scene's
 * SelfTrainingScene, and section label rows. Rows appear in the order the Add methods are called,
 * so callers place labels between players to form sections. ResetAll clears the list.
 */
using UnityEngine;

public class SelfTrainingMemberList : MonoBehaviour {
	
	public UIScrollList				list;
	public GameObject				listItem;
	public GameObject				startingLineupsLabel;
	public GameObject				subLabel;
	public GameObject				reserveLabel;

	
	public MemberListItem[] MemberListItems {
		// Passes false, so inactive MemberListItem children are left out.
		get {return this.GetComponentsInChildren<MemberListItem>(false);}
	}
	
    public void AddPlayer(int _index, long _id, OwnedFootballerData _data)
	{
		GameObject newGo =  Instantiate(listItem, Vector3.zero, Quaternion.identity) as GameObject;
        MemberListItem MLitem = newGo.GetComponent<MemberListItem>();
        if (MLitem != null)
		{   
			// Looked up again for every added row; if no SelfTrainingScene exists, null is passed
			// to SetParam.
			SelfTrainingScene tmp = FindObjectOfType(typeof(SelfTrainingScene)) as SelfTrainingScene;
            MLitem.SetParam(_index, _id, _data, tmp);
			
		}		
		// Added even when the prefab has no MemberListItem, leaving that row unconfigured.
		list.AddItem(newGo);
	}

	public void AddStartingLineupsLabel()
	{
		GameObject newGo = Instantiate(startingLineupsLabel, Vector3.zero, Quaternion.identity) as GameObject;
		list.AddItem(newGo);
	}
	public void AddSubLabel()
	{
		GameObject newGo = Instantiate(subLabel, Vector3.zero, Quaternion.identity) as GameObject;
		list.AddItem(newGo);
	}
	public void AddReservesLabel()
	{
		GameObject newGo = Instantiate(reserveLabel, Vector3.zero, Quaternion.identity) as GameObject;
		list.AddItem(newGo);
	}
	public void ResetAll()
	{
		list.ClearList(true);
	}
}
