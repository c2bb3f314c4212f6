/*
 * Shows one page icon as lit or unlit by toggling two child objects, or hides both.
 */
using UnityEngine;

public class NavigationIconController : MonoBehaviour 
{
	public GameObject m_navigationOn;
	public GameObject m_navigationOff;
	// Use this for initialization
	private void Awake()
	{
		// An icon starts unlit until it is selected.
		m_navigationOn.SetActive(false);
		m_navigationOff.SetActive(true);
	}

	void Start () 
	{
	}

	void Update () 
	{
	}

	public void setNavigation(ENAVIGATION in_eNavigation)
	{
		switch(in_eNavigation)
		{
		case ENAVIGATION.ON:
			m_navigationOn.SetActive(true);
			m_navigationOff.SetActive(false);
			break;
		case ENAVIGATION.OFF:
			m_navigationOn.SetActive(false);
			m_navigationOff.SetActive(true);
			break;
		// NOT_ACTION hides both states, so the icon disappears.
		case ENAVIGATION.NOT_ACTION:
			m_navigationOn.SetActive(false);
			m_navigationOff.SetActive(false);
			break;
		default:
			break;
		}
	}

	public void createPosition(Vector3 in_pos)
	{
		gameObject.transform.localPosition = in_pos;
	}
}
