/*
 * Value kinds numbered from 1, so a zero ValueKind matches no named member.
 */
using System;

public enum ValueKind
{
	Array = 1,
	Class = 2,
	Value = 3,
	IntValue = 4,
	DoubleValue = 5,
	BoolValue = 6,
	FloatValue = 7
}
