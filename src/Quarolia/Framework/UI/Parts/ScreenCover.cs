/*
 * Keeps one shared cover in a static field, found in the scene or created on an object kept across
 * scene loads, and switches all of its direct children on or off together.
 */
using UnityEngine;

/// <summary>
/// 画面下部(メニュー)を覆う表示
/// </summary>
public class ScreenCover : MonoBehaviour
{
	private static ScreenCover	instance	= null;

	private bool	isVisible	= true;

	/// <summary>
	/// 取得(無ければ作る)
	/// </summary>
	public static ScreenCover GetInstance()
	{
		if (instance == null)
		{
			// The loaded scene is searched before a new object is made, so a cover that already
			// has children is reused.
			instance = FindObjectOfType(typeof(ScreenCover)) as ScreenCover;
			if (instance == null)
			{
				GameObject go = new GameObject("ScreenCover");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<ScreenCover>();
			}
		}
		return instance;
	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
	}

	void OnDestroy()
	{
		// Only the registered instance clears the field, so destroying a second copy leaves the
		// first reachable.
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// 表示・非表示
	/// </summary>
	public void SetVisible(bool visible)
	{
		isVisible = visible;
		for (int i = 0; i < transform.childCount; ++i)
		{
			transform.GetChild(i).gameObject.SetActive(visible);
		}
	}

	public bool IsVisible()
	{
		return isVisible;
	}
}
