/*
 * Drives one player row in a scroll list. Setters store the player's data, Start wires the row's
 * button to its list and finds its star sprites, and Update shows the layout group that matches
 * m_nItemType on every frame. In the name layout, Update also frames the row when it is the list's
 * selected item and lights stars from the rarity data. A name set through Name is pushed to the
 * text renderer on the next frame in which the name group is active.
 */
using UnityEngine;

[AddComponentMenu("Scripts/ScrollItem/PlayerName")]
public class PlayerNameListItem : MonoBehaviour 
{
	public long m_nId = -1;
	public int m_nPosition = 0;
	public string m_strName; 
	public int m_nItemType = 0;
	public int m_nNumber = 0;
	public int m_nRare = -1;
	public object m_Player;

	/// <summary>
	/// Sized to 8. Start fills each entry from a child named Star1 to Star8 and leaves an entry
	/// unchanged when that child is missing.
	/// </summary>
	public ImageSelectSprite[] m_objStars = new ImageSelectSprite[8];

	public GameObject m_NameType;
	public GameObject m_StamenType;
	public GameObject m_BenchType;
	public GameObject m_ReserveType;
	public GameObject m_SelectFrame;

	public ImageSelectSprite m_Position = null;

	/// <summary>
	/// Set by Name and cleared only once the text renderer has received the new name.
	/// </summary>
	private bool m_bUpdate = false;

	/// <summary>
	/// Both are taken from the grandparent transform in Start unless they are already assigned.
	/// </summary>
	private UIScrollList m_List = null;
	private ScrollListForPrefab m_ListScript = null;

    public void Id(long nId)
	{
		m_nId = nId;
	}
	public void Name(string strName)
	{
		m_strName = strName;
		m_bUpdate = true;
	}
	public void ItemType(int nItemType)
	{
		m_nItemType = nItemType;
	}
	public void Position(int nPosition)
	{
		m_nPosition = nPosition;
        // The position number doubles as the sprite index of m_Position.
        m_Position.SelectImage = nPosition;
	}
	public void Number(int nNumber)
	{
		m_nNumber = nNumber;
	}
	public void Player(object player)
	{
		m_Player = player;
	}

	public void Rare(int nRare)
	{
		m_nRare = nRare;
	}

	private void Start()
    {
        Transform trans = transform.parent.parent;
        if (m_List == null)
        {
			m_List = trans.GetComponent<UIScrollList>();
		}
        if (m_ListScript == null)
        {
			m_ListScript = trans.GetComponent<ScrollListForPrefab>();
		}
        SimpleButton simpleBtn = GetComponentInChildren<SimpleButton>();
        // The button invokes the list script's handler with this row as its parameter and uses the
        // list's render camera.
        simpleBtn.scriptWithMethodToInvoke = m_ListScript.scriptWithMethodToInvoke;
        simpleBtn.methodParam = this;
        simpleBtn.m_Camera = m_List.renderCamera;
        simpleBtn.PushOfs = 5f;

		for (int i = 0; i < m_objStars.Length; i++) 
        {
			Transform trans2 = transform.FindChild("Star" + (i + 1));
			if (trans2 != null)
            {
				m_objStars[i] = trans2.GetComponent<ImageSelectSprite>();
			}
			if (m_objStars[i] != null)
            {
				m_objStars[i].SelectImage = 0;
			}
		}
    }
	private void Update()
    {
        // Runs every frame, with 0 for name, 1 for stamen, 2 for bench and 3 for reserve. Only the
        // matching group is left active, and any other value leaves the groups as they were.
        switch (m_nItemType) 
		{
            case 0://name type
				GameStateManager.DeactivateChildren(m_NameType, true);
				GameStateManager.DeactivateChildren(m_StamenType, false);
				GameStateManager.DeactivateChildren(m_BenchType, false);
                GameStateManager.DeactivateChildren(m_ReserveType, false);
		        m_NameType.SetActiveRecursively(true);
			    m_StamenType.SetActiveRecursively(false);
			    m_BenchType.SetActiveRecursively(false);
                m_ReserveType.SetActiveRecursively(false);
            
                UIListItem item = (UIListItem)m_ListScript.SelectItem;
                PlayerNameListItem pItem = (item != null) ? item.gameObject.GetComponent<PlayerNameListItem>() : null;
                {
                    // The frame shows only on the row that is the list's current SelectItem.
                    if(pItem == this)
                    {
                        m_SelectFrame.active = true;
                    }
                    else
                    {
                        m_SelectFrame.active = false;
			        }

					// A negative rarity or missing rarity data leaves the stars as they are.
					if(m_nRare >= 0)
					{
						RarityData data = DataBase.ManagerBase<RarityDataManager, RarityData>.Get(m_nRare);
						if(data != null)
						{
							for (int i = 0; i < m_objStars.Length; i++)
							{
								if (m_objStars[i] != null)
								{
									// Stars with an index below data.id are lit. Example: a
									// data.id of 3 sets stars 0 to 2 to image 1 and the rest to
									// image 0.
									if(i < data.id)
									{
										m_objStars[i].SelectImage = 1;
									}
                                    else
                                    {
										m_objStars[i].SelectImage = 0;
									}
								}
							}
						}
					}
				}
            	break;
	        case 1://stamen type
			    {
				    GameStateManager.DeactivateChildren(m_NameType, false);
				    GameStateManager.DeactivateChildren(m_StamenType, true);
				    GameStateManager.DeactivateChildren(m_BenchType, false);
                    GameStateManager.DeactivateChildren(m_ReserveType, false);
				    m_NameType.SetActiveRecursively(false);
				    m_StamenType.SetActiveRecursively(true);
				    m_BenchType.SetActiveRecursively(false);
                    m_ReserveType.SetActiveRecursively(false);
                
                    break;
			    }
	        case 2://bench type
			    {
				    GameStateManager.DeactivateChildren(m_NameType, false);
				    GameStateManager.DeactivateChildren(m_StamenType, false);
				    GameStateManager.DeactivateChildren(m_BenchType, true);
				    GameStateManager.DeactivateChildren(m_ReserveType, false);
				    m_NameType.SetActiveRecursively(false);
				    m_StamenType.SetActiveRecursively(false);
				    m_BenchType.SetActiveRecursively(true);
                    m_ReserveType.SetActiveRecursively(false);
                
                    break;
			    }
			case 3://reserve Type
			    {
				    GameStateManager.DeactivateChildren(m_NameType, false);
				    GameStateManager.DeactivateChildren(m_StamenType, false);
				    GameStateManager.DeactivateChildren(m_BenchType, false);
                    GameStateManager.DeactivateChildren(m_ReserveType, true);
				    m_NameType.SetActiveRecursively(false);
				    m_StamenType.SetActiveRecursively(false);
				    m_BenchType.SetActiveRecursively(false);
				    m_ReserveType.SetActiveRecursively(true);
                
                    break;
			    }
		}
        // If no SystemFontRenderer child is found, the flag stays set and the update is tried
        // again next frame.
        if (m_bUpdate && m_NameType.active) 
		{
			SystemFontRenderer refSystemLabelManager = gameObject.GetComponentInChildren<SystemFontRenderer>();
			if(refSystemLabelManager != null)
			{

				refSystemLabelManager.text = m_strName;
				refSystemLabelManager.Update();
				m_bUpdate = false;
			}
        }
    }
}
