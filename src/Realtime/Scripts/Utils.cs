/*
 * Destroys its GameObject once no iTween component remains on it or its children.
 */
using System;
using UnityEngine;

public class iTweenAutoDestroy : MonoBehaviour
{
	private void LateUpdate()
	{
		iTween[] componentsInChildren = base.GetComponentsInChildren<iTween>();
		if (componentsInChildren.Length == 0)
		{
			UnityEngine.Object.Destroy(base.gameObject);
		}
	}
}
