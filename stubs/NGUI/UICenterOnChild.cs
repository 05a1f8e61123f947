// Stand-in for NGUI's UICenterOnChild: springs the panel so the child nearest the view's center sits in it.
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	public delegate void CenterChangedHandler(GameObject centeredObject);

	public float springStrength = 8f;
	public CenterChangedHandler onCenter;

	public void Recenter()
	{
		UIPanel panel = ActivationHelper.FindInParents<UIPanel>(gameObject);
		if (panel == null) return;
		Vector3[] corners = panel.worldCorners;
		Vector3 center = (corners[0] + corners[2]) * 0.5f;
		Transform closest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - center).sqrMagnitude;
			if (d < best) { best = d; closest = t; }
		}
		if (closest == null) return;
		Transform pt = panel.cachedTransform;
		Vector3 offset = pt.InverseTransformPoint(closest.position) - pt.InverseTransformPoint(center);
		UIScrollView sv = panel.GetComponent<UIScrollView>();
		if (sv != null && !sv.canMoveHorizontally) offset.x = 0f;
		if (sv != null && !sv.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		SpringPanel.Begin(panel.gameObject, pt.localPosition - offset, springStrength);
		if (onCenter != null) onCenter(closest.gameObject);
	}
}
