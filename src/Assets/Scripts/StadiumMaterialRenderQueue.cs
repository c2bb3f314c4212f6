using UnityEngine;

public class StadiumMaterialRenderQueue : MonoBehaviour {

	public int[] renderQueue;
	public Material[] materials;

	// Use this for initialization
	void Awake () {
		int cnt = 0;
		foreach(Material mat in materials)
		{
			// renderQueue is paired by index and needs at least as many entries as materials.
			mat.renderQueue = renderQueue[cnt];
			cnt++;
		}
	}
	
	void Start ()
	{
		
	}

	// Update is called once per frame
	void Update () {	
	}
}
