/// <summary>
/// フェード演出
/// </summary>
using UnityEngine;

/// <summary>
/// Slot fade.
/// </summary>
public class SlotFade : MonoBehaviour {
	
	/// <summary>
	/// The material.
	/// </summary>
	public Material m_material;
	
	/// <summary>
	/// フェードインタイム
	/// </summary>
	public float m_fadeSpeed = 1f;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void callFadeStart(GameObject in_targetObj){
		// Fades alpha from 0 to 1 over m_fadeSpeed seconds. iTween calls alphaChangeValue by name,
		// then calls CompleteHandlerMainFinish on in_targetObj.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", m_fadeSpeed, "onupdate", "alphaChangeValue", "oncomplete","CompleteHandlerMainFinish", "oncompletetarget", in_targetObj));
	}
	
	private void alphaChangeValue(float in_value){
		// Only alpha changes; the colour stays white.
		m_material.color = new Color(1f,1f,1f,in_value);
	}
	
	public void materialReset(){
		m_material.color = new Color(1f,1f,1f,0f);
	}
}
