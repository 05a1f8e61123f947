/// <summary>
/// Marker attribute with no data, allowed on classes, methods, properties, fields and events.
/// </summary>
[Marker]
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method | System.AttributeTargets.Property |
System.AttributeTargets.Field | System.AttributeTargets.Event)]
public class AnyMemberMarkerAttribute : System.Attribute
{
    public AnyMemberMarkerAttribute()
    {
    }
}
