// Stand-in for NGUI's NGUITools, under the name the code calls it: object helpers.
using System.Collections.Generic;
using UnityEngine;

public static class ActivationHelper
{
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		go.name = prefab.name;
		if (parent != null)
		{
			Transform t = go.transform;
			t.SetParent(parent.transform, false);
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			go.layer = parent.layer;
		}
		return go;
	}

	public static void SetActive(GameObject go, bool state, bool compatibilityMode)
	{
		if (go != null) go.SetActive(state);
	}

	public static void SetLayerRecursively(GameObject go, bool state) { SetActive(go, state, true); }

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>())
			if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}

	public static string GetHierarchyPath(GameObject go)
	{
		if (go == null) return "";
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return path;
	}

	public static bool IsActiveInHierarchy(GameObject go) { return go != null && go.activeInHierarchy; }

	internal static T GetOrAdd<T>(GameObject go) where T : Component
	{
		T comp = go.GetComponent<T>();
		return comp != null ? comp : go.AddComponent<T>();
	}

	// The enabled components of type T on active objects in the scene.
	internal static List<T> FindEnabled<T>() where T : MonoBehaviour
	{
		List<T> found = new List<T>();
		foreach (T c in Object.FindObjectsOfType<T>()) if (c.isActiveAndEnabled) found.Add(c);
		return found;
	}

	// Both ends included.
	public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }
}
