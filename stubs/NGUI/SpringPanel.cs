// Stand-in for NGUI's SpringPanel: glides a panel to its target over unscaled game time, keeping the view in place.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = ActivationHelper.GetOrAdd<SpringPanel>(go);
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	// Moves the panel at once; its clip offset moves the other way.
	public void SetPosition(Vector3 pos)
	{
		Vector3 delta = pos - transform.localPosition;
		transform.localPosition = pos;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null) panel.clipOffset -= new Vector2(delta.x, delta.y);
	}

	void Update()
	{
		Vector3 next = BoundsUtility.SpringLerp(transform.localPosition, target, strength, Time.unscaledDeltaTime);
		bool done = (next - target).sqrMagnitude < 0.01f;
		SetPosition(done ? target : next);
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
