/*
 * Defines two parameterless marker attributes: MemberTagAttribute for types and most member kinds,
 * and TypeTagAttribute for classes and enums only.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
[Marker]
public class MemberTagAttribute : Attribute
{
    public MemberTagAttribute()
    {
    }
}

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Enum)]
[Marker]
public class TypeTagAttribute : Attribute
{
    public TypeTagAttribute()
    {
    }
}
