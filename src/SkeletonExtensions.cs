/*
 * Extension helpers on skeleton runtime types that restore setup-pose values, reset draw order and
 * slot attachments, apply animations in setup blend mode, and register named items per slot. The
 * central routine, SetPropertyToSetupPose, unpacks a property ID into a timeline kind and an
 * index. It then copies the matching setup data back onto a bone, slot or constraint, and its
 * attachment and color cases hand off to ResetAttachment and CopySlotColor. The slot-name helpers
 * look up a slot index in the skeleton data before passing it to the context.
 */
using UnityEngine;
using TimelineProperty = TimelineType;
using System;
using Object = UnityEngine.Object;
using Array = System.Array;

/// <summary>
/// A container for Spine runtime related functionality
/// </summary>
public static class SkeletonExtensions
{
    public static bool HasBones(this VertexAttachment attachment)
    {
        // True only when the bones array exists and is non-empty.
        return attachment.bones != null && attachment.bones.Length > 0;
    }
    
    public static bool IsMeshAttachment(this Attachment2 attachment)
    {
        // Decided by a type test against IRendererHolder, not by any stored kind field.
        return attachment is IRendererHolder;
    }
    
    public static bool IsBit0Clear(this BoneTransformMode2 mode)
    {
        // Tests only the lowest bit of the mode's integer value; IsBit1Clear below tests the
        // second bit the same way.
        return ((int) mode & 1) == 0;
    }
    
    public static bool IsBit1Clear(this BoneTransformMode2 mode)
    {
        return ((int) mode & 2) == 0;
    }
    
    internal static void SetPropertyToSetupPose(
        this SkeletonHandle skeleton,
        int propertyID)
    {
        // The kind sits in the bits above 24 and the index in the low 24 bits. Example: kind 2,
        // index 5 packs to 33554437; shifting gives 2, and 33554437 - (2 << 24) gives 5. The index
        // goes unchecked into the matching list, so it must be in range. A kind with no case
        // leaves the skeleton unchanged.
        int num = propertyID >> 24;
        TimelineProperty property = (TimelineProperty) num;
        int index = propertyID - (num << 24);
        switch (property)
        {
            case TimelineProperty.Rotate:
                Bone rotateBone = skeleton.bones.Items[index];
                rotateBone.rotation = rotateBone.data.rotation;
                break;
            case TimelineProperty.Translate:
                Bone translateBone = skeleton.bones.Items[index];
                translateBone.x = translateBone.data.x;
                translateBone.y = translateBone.data.y;
                break;
            case TimelineProperty.Scale:
                Bone scaleBone = skeleton.bones.Items[index];
                scaleBone.scaleX = scaleBone.data.scaleX;
                scaleBone.scaleY = scaleBone.data.scaleY;
                break;
            case TimelineProperty.Shear:
                Bone shearBone = skeleton.bones.Items[index];
                shearBone.shearX = shearBone.data.shearX;
                shearBone.shearY = shearBone.data.shearY;
                break;
            case TimelineProperty.Attachment:
                skeleton.ResetAttachment(index);
                break;
            // Color and TwoColor both restore all seven channels, the second color included.
            case TimelineProperty.Color:
                CopySlotColor(skeleton.slots.Items[index]);
                break;
            case TimelineProperty.TwoColor:
                CopySlotColor(skeleton.slots.Items[index]);
                break;
            case TimelineProperty.Deform:
                // Deform clears the slot's deformed vertices rather than copying setup values.
                skeleton.slots.Items[index].attachmentVertices.Clear(true);
                break;
            case TimelineProperty.DrawOrder:
                skeleton.ResetDrawOrder();
                break;
            case TimelineProperty.IkConstraint:
                IkConstraint ikConstraint = skeleton.ikConstraints.Items[index];
                ikConstraint.mix = ikConstraint.data.mix;
                ikConstraint.bendDirection = ikConstraint.data.bendDirection;
                ikConstraint.stretch = ikConstraint.data.stretch;
                break;
            case TimelineProperty.TransformConstraint:
                TransformConstraint transformConstraint = skeleton.transformConstraints.Items[index];
                TransformConstraintData transformData = transformConstraint.data;
                transformConstraint.rotateMix = transformData.rotateMix;
                transformConstraint.translateMix = transformData.translateMix;
                transformConstraint.scaleMix = transformData.scaleMix;
                transformConstraint.shearMix = transformData.shearMix;
                break;
            case TimelineProperty.PathConstraintPosition:
                PathConstraint positionConstraint = skeleton.pathConstraints.Items[index];
                positionConstraint.position = positionConstraint.data.position;
                break;
            case TimelineProperty.PathConstraintSpacing:
                PathConstraint spacingConstraint = skeleton.pathConstraints.Items[index];
                spacingConstraint.spacing = spacingConstraint.data.spacing;
                break;
            case TimelineProperty.PathConstraintMix:
                PathConstraint mixConstraint = skeleton.pathConstraints.Items[index];
                mixConstraint.rotateMix = mixConstraint.data.rotateMix;
                mixConstraint.translateMix = mixConstraint.data.translateMix;
                break;
        }
    }

    /// <summary>
    /// Rebuilds the draw order as a copy of the slot list in slot order. Capacity is ensured before
    /// Array.Copy so that the target array can hold count items, and Count is set so the list
    /// length matches.
    /// </summary>
    public static void ResetDrawOrder(this SkeletonHandle skeleton)
    {
        var items = skeleton.slots.Items;
        int count = skeleton.slots.Count;
        ItemList<SpineRuntime.Slot> drawOrder = skeleton.drawOrder;
        drawOrder.Clear(false);
        drawOrder.EnsureCapacity(count);
        drawOrder.Count = count;
        Array.Copy(items, drawOrder.Items, count);
    }
    
    /// <summary>
    /// For each slot, a null or empty setup attachment name leaves the slot without an attachment;
    /// otherwise the attachment is looked up by slot index and name. ResetAttachment below does the
    /// same for a single slot.
    /// </summary>
    public static void ResetSlotAttachments(this SkeletonHandle skeleton)
    {
        var items = skeleton.slots.Items;
        for (int index = 0; index < skeleton.slots.Count; ++index)
        {
            SpineRuntime.Slot slot = items[index];
            var attachmentName = slot.data.attachmentName;
            slot.Attachment = string.IsNullOrEmpty(attachmentName) ? null : skeleton.GetAttachment(index, attachmentName);
        }
    }

    public static void CopySlotColor(this SpineRuntime.Slot slot)
    {
        SlotData data = slot.data;
        slot.r = data.r;
        slot.g = data.g;
        slot.b = data.b;
        slot.a = data.a;
        slot.r2 = data.r2;
        slot.g2 = data.g2;
        slot.b2 = data.b2;
    }
    
    /// <summary>
    /// Unlike ResetAttachment, this looks up by slot name through the bone's skeleton and has no
    /// special case for an empty attachment name.
    /// </summary>
    public static void ResolveSlotAttachment(this SpineRuntime.Slot slot)
    {
        SlotData data = slot.data;
        slot.Attachment = slot.bone.skeleton.GetAttachment(data.name, data.attachmentName);
    }

    public static void ResetAttachment(
        this SkeletonHandle skeleton,
        int slotIndex)
    {
        var slot = skeleton.slots.Items[slotIndex];
        var attachmentName = slot.data.attachmentName;
        if (string.IsNullOrEmpty(attachmentName))
        {
            slot.Attachment = null;
        }
        else
        {
            Attachment2 attachment = skeleton.GetAttachment(slotIndex, attachmentName);
            slot.Attachment = attachment;
        }
    }

    /// <summary>
    /// Returns silently when no animation has that name. Otherwise it applies from time 0 to time
    /// with alpha 1, setup blending, the In direction and no event list.
    /// </summary>
    public static void SetAnimationByName(
        this SkeletonHandle skeleton,
        string animationName,
        float time,
        bool loop = false)
    {
        AnimationLibrary.Animation animation = skeleton.data.FindAnimation(animationName);
        if (animation == null)
            return;
        animation.Apply(skeleton, 0.0f, time, loop, null, 1f, MixBlend.Setup, TransitionDirection.In);
    }

    public static void ApplyAnimation(
        this AnimationLibrary.Animation animation,
        SkeletonHandle skeleton,
        float time,
        bool loop = false)
    {
        animation.Apply(skeleton, 0.0f, time, loop, null, 1f, MixBlend.Setup, TransitionDirection.In);
    }
    
    /// <summary>
    /// Uses alpha 0 and the Out direction at time 0, unlike ApplyAnimation, which uses alpha 1 and
    /// In.
    /// </summary>
    public static void ApplyAnimationAtZero(
        this AnimationLibrary.Animation animation,
        SkeletonHandle skeleton)
    {
        animation.Apply(skeleton, 0.0f, 0.0f, false, null, 0.0f, MixBlend.Setup, TransitionDirection.Out);
    }
    
    public static void ClampNextTrackLast(this TrackEntry entry)
    {
        // Only negative values are raised to zero; zero and positive values stay as they are.
        if (entry.nextTrackLast < 0.0f)
        {
            entry.nextTrackLast = 0.0f;
        }
    }

    public static void AddNamedItems(
        this SkeletonContext context,
        string slotName,
        SkeletonData data,
        System.Collections.Generic.List<string> names)
    {
        // Whatever FindSlotIndex returns, including for an unknown slot name, goes to the context
        // unchanged; AddNamedObjects below follows the same pattern.
        int slotIndex = data.FindSlotIndex(slotName);
        context.AddNamedItems(slotIndex, names);
    }
    
    public static void AddNamedObjects(
        this SkeletonContext context,
        string slotName,
        SkeletonData data,
        System.Collections.Generic.List<Attachment2> attachments)
    {
        int slotIndex = data.FindSlotIndex(slotName);
        context.AddNamedObjects(slotIndex, attachments);
    }
}
