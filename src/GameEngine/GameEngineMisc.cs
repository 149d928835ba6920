/*
 * Removes every child of a transform, either by deactivating and detaching them or by destroying
 * them, immediately or at frame end.
 */
using System.Collections.Generic;
using UnityEngine;

public static class GameEngineMisc
{
	public static void DestroyChildGameObjects(Transform parent, bool immediate, bool destroyThis, bool verbose)
	{
		// Children are collected first because detaching changes childCount and indices during the
		// loop.
		List<GameObject> children = new List<GameObject>();
		for (int i = 0; i < parent.childCount; i++)
			children.Add(parent.GetChild(i).gameObject);
		foreach (GameObject child in children)
		{
			if (!destroyThis)
			{
				child.SetActive(false);
				child.transform.SetParent(null);
			}
			else if (immediate)
				Object.DestroyImmediate(child);
			else
				Object.Destroy(child);
		}
		if (verbose)
			Debug.Log("DestroyChildGameObjects: " + children.Count + " removed from " + parent.name);
	}
}
