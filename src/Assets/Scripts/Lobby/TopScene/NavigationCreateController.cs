/*
 * Lays out one page icon per banner in a row centred on x 370 and lights the icon that matches the
 * banner strip's cursor index. With fewer than two banners it sets nothing up and ignores index
 * changes.
 */
using UnityEngine;

public class NavigationCreateController : MonoBehaviour
{
	private NavigationIconController[] m_navigationIconArray;
	public GameObject m_parentNavigation;
	private bool isRunning;
	private Vector3[] m_positionArray;
	public GameObject m_navigationPrefab;

	public void setCreateNavigationIcon(int in_length)
	{
		// A single banner gets no icons, and changeNavigationIconActive then does nothing.
		if(in_length > 1)
		{
			isRunning = true;
			

			if(m_navigationIconArray == null)
			{
				m_navigationIconArray = new NavigationIconController[in_length];
			}
			if(m_positionArray == null)
			{
				m_positionArray = new Vector3[in_length];
			}
			// An even count splits around 370 with 20 spacing. For 4 icons: 340, 360, 380, 400.
			if((in_length % 2) == 0)
			{
				int i = 0;
				int length = (in_length / 2);

				//前半
				for(int a =0; a < length; a++)
				{
					m_positionArray[a] = new Vector3((380 - ((length - a)* 20)),233 ,0);
					i++;
				}

				for(int b = 1; b < length + 1; b++)
				{
					m_positionArray[i] = new Vector3(360 + (b * 20),233 ,0);
					i++;
				}
			}
			else if((in_length % 2) == 1)
			{
				// An odd count puts one icon at 370 with the rest 20 apart on each side. For 3
				// icons: 350, 370, 390.
				int a = 0;
				int length = (in_length / 2);
				
				//前半
				for(int i = 0; i < length; i++)
				{
					m_positionArray[i] = new Vector3((370 - ((length - i)* 20)), 233 ,0);
					a++;
				}
				
				m_positionArray[length] = new Vector3(370,233 ,0);
				a++;

				for(int b = 1; b < length + 1; b++)
				{
					m_positionArray[a] = new Vector3(370 + (b * 20),233 ,0);
					a++;
				}
			}


			// Each icon is a new prefab instance under the parent, placed at the computed
			// position.
			for(int i = 0; i < in_length; i++)
			{
				GameObject ins = Instantiate(m_navigationPrefab) as GameObject;
				ins.transform.parent = m_parentNavigation.transform;
				
				m_navigationIconArray[i] = ins.GetComponent<NavigationIconController>();
				m_navigationIconArray[i].createPosition(m_positionArray[i]);
				
				
				ins = null;


			}

		}
		else
		{
			isRunning = false;
		}
	}


	
	public void changeNavigationIconActive(int in_index)
	{
		
		// The icon at in_index is switched on and every other icon off.
		if(isRunning == true)
		{
			for(int i = 0; i < m_navigationIconArray.Length; i++ )
			{
				if(i == in_index)
				{
					m_navigationIconArray[i].setNavigation(ENAVIGATION.ON);
				}
				else
				{
					m_navigationIconArray[i].setNavigation(ENAVIGATION.OFF);
				}
			}
			
		}
	}
	void Start () 
	{

	}

	void Update () 
	{
	}
	
}
