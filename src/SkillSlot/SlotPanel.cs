/*
 * Moves a panel vertically in screen space. Start records its screen point through m_slotCamera.
 * Each ScrrenPosY write replaces only y and converts the point back to world space, so writes
 * before Start use a zero point.
 */
using UnityEngine;

public class SlotPanel : MonoBehaviour {
	
	public Camera	m_slotCamera;
	
	private Vector3 m_pos;
	private float	m_scrrenPosY;
	private float	mOrgScrrenPosY;
	
	public float OrgScrrenPosY
	{
		get { return this.mOrgScrrenPosY; }
	}
	
	public float ScrrenPosY{
		get{
			return m_scrrenPosY;
		}
		
		set{
			m_scrrenPosY = value;
			m_pos.y = m_scrrenPosY;
			gameObject.transform.position = m_slotCamera.ScreenToWorldPoint(m_pos);
		}
	}
	
	// Use this for initialization
	void Start (){
		m_pos = m_slotCamera.WorldToScreenPoint(gameObject.transform.position);
		mOrgScrrenPosY = m_scrrenPosY = m_pos.y;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
