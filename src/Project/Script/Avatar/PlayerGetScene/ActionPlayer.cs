using UnityEngine;

public class ActionPlayer : MonoBehaviour {

	private PlayerGetScene scene;
	
	public void Awake()
	{
	}

	// Use this for initialization
	public void Start () {
		this.scene =  (PlayerGetScene)FindObjectOfType(typeof(PlayerGetScene));
	}
	
	// Update is called once per frame
	public void Update () {
	}

	/// <summary>
	/// Passes this object's name to GoNextStep, where the name picks the step, so renaming the
	/// object breaks the sequence.
	/// </summary>
	public void OnComplete()
	{
		if ( this.scene != null )
		{
			this.scene.GoNextStep( this.name );
		}
	}

}
