/*
 * Test launcher that puts the present prefab under the panel manager and starts it with fixed
 * friend values. Its exit callback destroys the instance and forces a garbage collection.
 */
using UnityEngine;


public class tmp_Scene : MonoBehaviour {

	public GameObject mPresentPrefab = null;

	public UIPanelManager mPanelManager = null;

	public Camera mUiCamera = null;

	public void onStartPresentScene() {
		GameObject presentObj = (GameObject)Instantiate(mPresentPrefab);
		presentObj.transform.parent = mPanelManager.transform;

		PresentScene presentScene = presentObj.GetComponent<PresentScene>();

        presentScene.presentStart(
				136,
				"Masked Rider",
				mPanelManager,
				mUiCamera,
                () => {
		            Destroy(presentObj);
		            presentObj = null;
				    
                    // Force release memory
                    System.GC.Collect();
                });
	}
}
