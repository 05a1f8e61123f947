/*
 * Unity property attribute storing the lower and upper limits passed to its constructor.
 */
using UnityEngine;

public class MinMaxRangeAttribute : PropertyAttribute
{
	public float MinLimit;
	public float MaxLimit;
	public MinMaxRangeAttribute(float minLimit, float maxLimit)
	{
		this.MinLimit = minLimit;
		this.MaxLimit = maxLimit;
	}
}
