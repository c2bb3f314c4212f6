/*
 * Each collider entry replaces the current stadium with the next Resources prefab in a cycle of
 * four levels. The spawned instance is kept in stadium so the next entry can destroy it.
 */
using System.Collections;

#region Unity lib
using UnityEngine;
#endregion 

// 必殺技のスタジアム変更
public class StadiumChangeTrigger : MonoBehaviour
{
	public Color	gizmoColor;
	private GameObject	stadium;
	private string pathName;
    /// <summary>
    /// The next level to load, always 1 to 4; it starts at 1.
    /// </summary>
    private int index = 1;
	
	IEnumerator OnTriggerEnter(Collider target)
	{
		Destroy(stadium);

        switch (index)
        {
            case 1:
                stadium = Instantiate(Resources.Load("Stadium/Stadium Level 1"
                    , typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
                break;
            case 2:
                stadium = Instantiate(Resources.Load("Stadium/Stadium Level 2"
                    , typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
                break;
            case 3:
                stadium = Instantiate(Resources.Load("Stadium/Stadium Level 3"
                    , typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
                break;
            case 4:
                stadium = Instantiate(Resources.Load("Stadium/Stadium Level 4"
                    , typeof(GameObject)), Vector3.zero, Quaternion.identity) as GameObject;
                break;
        }

        // Advances after loading and wraps 4 back to 1, so successive entries load levels 1, 2, 3,
        // 4, 1, 2 and so on.
        if (index < 4)
        {
            index++;
        }
        else
        {
            index = 1;
        }


		yield return true;
	}
	
	// Editor用の当たり判定表示
	void OnDrawGizmos()
	{
        // Requires a BoxCollider on the same object.
        Vector3 size = gameObject.GetComponent<BoxCollider>().size;
		Gizmos.color = gizmoColor;
		Gizmos.DrawCube(transform.position, size);
	}
}
