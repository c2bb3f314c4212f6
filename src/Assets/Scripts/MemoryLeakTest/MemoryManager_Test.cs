using UnityEngine;

public class MemoryManager_Test : MonoBehaviour 
{
	public Label label_Free;
	public Label label_Used;
	public Label label_Total;

	/// <summary>
	/// Awake queues this object for destruction, which Unity carries out at the end of the frame.
	/// </summary>
	public void Awake()
	{
		Destroy(this.gameObject);
	}

	// Use this for initialization
	public void Start () 
	{
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(label_Free != null)
		{
			ulong free = MemoryUtility.GetFreeMemory(); 
			label_Free.Text = "Free:" + free/(1024 ) + "MB " + free + "B";
		}
	}
}
