/*
 * Defines two skeleton attributes whose constructors store the same four options in base
 * properties: startsWith as Tooltip, dataField as Label, includeNone as IsEnabled and
 * fallbackToTextField as Required. SpineAttachmentPicker also looks up a bone by name, either on a
 * renderer's live skeleton or in a data asset's skeleton data.
 */
using UnityEngine;

public class SpineAttachmentPicker : SkeletonAttributeBase
{
    public SpineAttachmentPicker(
        string startsWith = "",
        string dataField = "",
        bool includeNone = true,
        bool fallbackToTextField = false)
    {
        Tooltip = startsWith;
        Label = dataField;
        IsEnabled = includeNone;
        Required = fallbackToTextField;
    }

    public static Bone GetBone(
        string boneName,
        Spine.Unity.SkeletonRenderer renderer)
    {
        // Returns null while the renderer has no skeleton.
        return renderer.skeleton == null
            ? null
            : renderer.skeleton.FindBone(boneName);
    }

    public static AttachmentHandle GetAttachmentHandle(
        string name,
        Spine.Unity.SkeletonDataAsset skeletonDataAsset)
    {
        SkeletonData data = skeletonDataAsset.GetSkeletonData(true);
        return data.FindBone(name);
    }
}

public class AttachmentDropdownAttribute : SkeletonAttributeBase
{
    public AttachmentDropdownAttribute(
        string startsWith = "",
        string dataField = "",
        bool includeNone = true,
        bool fallbackToTextField = false)
    {
        Tooltip = startsWith;
        Label = dataField;
        IsEnabled = includeNone;
        Required = fallbackToTextField;
    }
}
