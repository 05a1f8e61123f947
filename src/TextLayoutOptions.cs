/// <summary>
/// Attribute options whose constructor maps startsWith to Tooltip, dataField to Label, includeNone
/// to IsEnabled and fallbackToTextField to Required. Every parameter is optional.
/// </summary>
public class TextLayoutOptions : SkeletonAttributeBase
{
    public bool HasBoundingBoxes;
    public TextLayoutOptions(string startsWith="", string dataField="",bool containsBoundingBoxes=false, bool includeNone=true,bool fallbackToTextField=false)
    {
        Tooltip = startsWith;
        Label = dataField;
        HasBoundingBoxes = containsBoundingBoxes;
        IsEnabled = includeNone;
        Required = fallbackToTextField;
    }
}
