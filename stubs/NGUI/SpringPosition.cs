// Stand-in for NGUI's SpringPosition: glides an object to its target position over game time.
using UnityEngine;

public class SpringPosition : MonoBehaviour
{
	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public bool worldSpace;
	public bool ignoreTimeScale;

	public static SpringPosition Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPosition sp = ActivationHelper.GetOrAdd<SpringPosition>(go);
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		return sp;
	}

	void Update()
	{
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		Vector3 now = worldSpace ? transform.position : transform.localPosition;
		Vector3 next = BoundsUtility.SpringLerp(now, target, strength, dt);
		bool done = (next - target).sqrMagnitude < 0.01f;
		if (done) next = target;
		if (worldSpace) transform.position = next; else transform.localPosition = next;
		// Nothing is told when the spring settles, whereas NGUI's SpringPosition raises its
		// onFinished callback.
		if (done) enabled = false;
	}
}
