/*
 * An empty marker attribute for classes, methods, properties, fields and events.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event)]
[Marker]
public class FeatureAttribute : Attribute
{

}
