/*
 * Builds the formation picker inside a UIScrollList. AddFormation clones listItem and binds it to
 * a formation index and the scene's TeamManager, AddTopLabel clones the header object, and
 * ResetAll clears the list.
 */
using UnityEngine;

public class FormationList : MonoBehaviour
{
    public UIScrollList list = null;
    public GameObject listItem = null;
    public GameObject topLabel = null;
    public Team playerTeam = null;
    public void AddFormation(int index)
    {
        GameObject obj = (GameObject)GameObject.Instantiate(listItem, Vector3.zero, Quaternion.identity);
        FormationListItem item = (FormationListItem)obj.gameObject.GetComponent(typeof(FormationListItem));
        if (item != null)
        {
            // The TeamManager is looked up again for every added item, and if no instance exists,
            // null is passed on to the item.
            TeamManager tm = (TeamManager)FindObjectOfType(typeof(TeamManager));
            item.SetParam(index, tm);
        }

        list.AddItem(obj);
    }
    public void AddTopLabel()
    {
        GameObject obj = (GameObject)GameObject.Instantiate(topLabel, Vector3.zero, Quaternion.identity);
        list.AddItem(obj);
    }
    public void ResetAll()
    {
        list.ClearList(true);
    }
}
