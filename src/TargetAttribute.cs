/*
 * An empty attribute, marked [Marker], for classes, methods and properties.
 */
using System;

[Marker]
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property)]
public class TargetAttribute : Attribute
{

}
