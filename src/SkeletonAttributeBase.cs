/*
 * Abstract base for field attributes that are inherited and allowed once per field. It carries a
 * required flag, a label, a tooltip and an enabled flag, and its constructor defaults them to not
 * required, empty, empty and enabled.
 */
using System;
using UnityEngine;

[AttributeUsage( AttributeTargets.Field,
                 Inherited = true,
                 AllowMultiple = false )]
public abstract class SkeletonAttributeBase : PropertyAttribute
{
    protected SkeletonAttributeBase()
    {
        Required = false;
        Label = string.Empty;
        Tooltip = string.Empty;
        IsEnabled = true;
    }

    public bool Required;
    public string Label;
    public string Tooltip;
    public bool IsEnabled;
}
