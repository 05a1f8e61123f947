/*
 * Extension helpers on Transform hierarchies: a depth-first search for a child by name, and
 * recursive layer assignment by layer name or number.
 */
using System;
using UnityEngine;

public static class TransformHelper
{
	public static Transform FindChildByName(this Transform root, string name)
	{
		Transform transform = null;
		if (root == null)
		{
			return null;
		}
		try
		{
			// The root is tested first, then its children in index order, each subtree searched
			// fully before the next; the first match is returned, or null.
			if (root.name.Equals(name))
			{
				return root;
			}
		}
		finally
		{
			int childCount = root.childCount;
			for (int i = 0; i < childCount; i++)
			{
				transform = root.GetChild(i).FindChildByName(name);
				if (transform != null)
				{
					break;
				}
			}
		}
		return transform;
	}

    public static void SetLayerByName(this Transform transform, string layer)
    {
        transform.gameObject.layer = LayerMask.NameToLayer(layer);
        foreach (Transform child in transform)
        {
            child.SetLayerByName(layer);
        }
    }

    /// <summary>
    /// Both wrappers only call SetLayer, which sets the whole subtree to the given layer.
    /// </summary>
    public static void SetLayerRecursively(Transform transform, int layer) { SetLayer(transform, layer); }
    public static void SetParent(Transform transform, int layer) { SetLayer(transform, layer); }

    public static void SetLayer(this Transform transform, int layer)
    {
        transform.gameObject.layer = layer;
        foreach (Transform child in transform)
        {
            child.SetLayer(layer);
        }
    }
}
