// Stand-in for NGUI's NGUIMath, under the name the code calls it: widget bounds, springs and constraints.
using System;
using UnityEngine;

public static class BoundsUtility
{
	public static Bounds CalculateRelativeWidgetBounds(Transform t) { return CalculateRelativeWidgetBounds(t, t, false); }

	public static Bounds CalculateRelativeWidgetBounds(Transform t, bool considerInactive) { return CalculateRelativeWidgetBounds(t, t, considerInactive); }

	public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content) { return CalculateRelativeWidgetBounds(relativeTo, content, false); }

	// The box around the corners of every widget under content, in relativeTo's local space.
	internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content, bool considerInactive)
	{
		if (relativeTo == null || content == null) return new Bounds(Vector3.zero, Vector3.zero);
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>(considerInactive))
		{
			if (!considerInactive && !w.enabled) continue;
			foreach (Vector3 corner in w.localCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(corner));
				min = any ? Vector3.Min(min, p) : p;
				max = any ? Vector3.Max(max, p) : p;
				any = true;
			}
		}
		if (!any) return new Bounds(relativeTo.InverseTransformPoint(content.position), Vector3.zero);
		Bounds b = new Bounds(min, Vector3.zero);
		b.Encapsulate(max);
		return b;
	}

	// Part of the way to cover in deltaTime when each second leaves exp(-strength) of the distance.
	static float SpringFactor(float strength, float deltaTime) { return 1f - MathF.Exp(-strength * Math.Min(deltaTime, 1f)); }

	public static float SpringLerp(float from, float to, float strength, float deltaTime) { return from + (to - from) * SpringFactor(strength, deltaTime); }

	internal static Vector3 SpringLerp(Vector3 from, Vector3 to, float strength, float deltaTime) { return from + (to - from) * SpringFactor(strength, deltaTime); }

	// Velocity is in units per 1/60 s and decays by exp(-strength) per second; returns the distance covered in deltaTime.
	public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
	{
		deltaTime = Math.Min(deltaTime, 1f);
		float decay = MathF.Exp(-strength * deltaTime);
		Vector2 moved = strength > 0f ? velocity * (60f * (1f - decay) / strength) : velocity * (60f * deltaTime);
		velocity *= decay;
		return moved;
	}

	// The offset that moves the rect [minRect, maxRect] inside the area, or, when the rect is larger, over the whole area.
	public static Vector2 ConstrainRect(Vector2 minRect, Vector2 maxRect, Vector2 minArea, Vector2 maxArea)
	{
		return new Vector2(Constrain(minRect.x, maxRect.x, minArea.x, maxArea.x), Constrain(minRect.y, maxRect.y, minArea.y, maxArea.y));
	}

	static float Constrain(float min, float max, float areaMin, float areaMax)
	{
		if (max - min <= areaMax - areaMin)
		{
			if (min < areaMin) return areaMin - min;
			if (max > areaMax) return areaMax - max;
		}
		else
		{
			if (min > areaMin) return areaMin - min;
			if (max < areaMax) return areaMax - max;
		}
		return 0f;
	}
}
