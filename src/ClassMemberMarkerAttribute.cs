/// <summary>
/// Marker attribute with no data, allowed only on classes, methods and properties.
/// </summary>
[Marker]
[System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Method | System.AttributeTargets.Property)]
public class ClassMemberMarkerAttribute : System.Attribute
{
    public ClassMemberMarkerAttribute()
    {
    }
}
