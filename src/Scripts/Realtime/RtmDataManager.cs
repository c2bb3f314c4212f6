/*
 * Shows one division icon out of three size sets of sprites. Awake hides every icon. VisibleIcon
 * records the division id and activates one sprite from the set chosen by iconSize, while
 * HiddenIcon clears the id and deactivates all three sets.
 */
using Miladex.Bfb.Network;
using UnityEngine;

public class DivisionIcon : MonoBehaviour
{
	public PackedSprite[] icon_17;

	public PackedSprite[] icon_20;

	public PackedSprite[] icon_25;

	public DivisionIcon.IconSize iconSize;

	private int divisionId;

	public int DivisionId
	{
		get
		{
			return this.divisionId;
		}
	}

	public void Awake()
	{
		this.HiddenIcon();
	}

	public void Start()
	{
	}

	public void HiddenIcon()
	{
		this.divisionId = 0;
		// Null slots are skipped. Each sprite first has its children deactivated through
		// GameStateManager, then is deactivated itself, recursively.
		for (int i = 0; i < this.icon_17.Length; i++)
		{
			if (this.icon_17[i] != null)
			{
				GameStateManager.DeactivateChildren(this.icon_17[i].gameObject, false);
				this.icon_17[i].gameObject.SetActiveRecursively(false);
			}
		}
		for (int j = 0; j < this.icon_20.Length; j++)
		{
			if (this.icon_20[j] != null)
			{
				GameStateManager.DeactivateChildren(this.icon_20[j].gameObject, false);
				this.icon_20[j].gameObject.SetActiveRecursively(false);
			}
		}
		for (int k = 0; k < this.icon_25.Length; k++)
		{
			if (this.icon_25[k] != null)
			{
				GameStateManager.DeactivateChildren(this.icon_25[k].gameObject, false);
				this.icon_25[k].gameObject.SetActiveRecursively(false);
			}
		}
	}

	/// <summary>
	/// Does not hide other icons, so call HiddenIcon first for only one icon to show. divisionId is
	/// 1-based: division 3 activates element 2 of the chosen set.
	/// </summary>
	public void VisibleIcon(int divisionId)
	{
		this.divisionId = divisionId;
		int num = divisionId - 1;
		if (this.iconSize == DivisionIcon.IconSize.ICON_17)
		{
			if (this.icon_17[num] != null)
			{
				GameStateManager.DeactivateChildren(this.icon_17[num].gameObject, true);
				this.icon_17[num].gameObject.SetActiveRecursively(true);
			}
		}
		else if (this.iconSize == DivisionIcon.IconSize.ICON_20)
		{
			if (this.icon_20[num] != null)
			{
				GameStateManager.DeactivateChildren(this.icon_20[num].gameObject, true);
				this.icon_20[num].gameObject.SetActiveRecursively(true);
			}
		}
		else if (this.iconSize == DivisionIcon.IconSize.ICON_25)
		{
			if (this.icon_25[num] != null)
			{
				GameStateManager.DeactivateChildren(this.icon_25[num].gameObject, true);
				this.icon_25[num].gameObject.SetActiveRecursively(true);
			}
		}
	}

	public enum IconSize
	{
		ICON_17,
		ICON_20,
		ICON_25
	}
}
