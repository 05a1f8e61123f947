/*
 * Animates the four mix values (rotate, translate, scale, shear) of one transform constraint from
 * keyframes in a flat float array of five floats per frame, time first. SetFrame fills frames by
 * number; Apply brackets the given time between two keys, eases between them with the
 * CurveTimeline curve, and blends the result into the constraint by alpha. Before the first key it
 * resets or eases toward the setup mixes, and after the last key it holds the last values. Frame
 * times must ascend for the binary search.
 */
using System;
using UnityEngine;

public class TransformConstraintTimeline : CurveTimeline
{
    public const int ValuesPerFrame = 5;

    /// <summary>
    /// Negative offsets step from a frame's start back into the previous frame: with the next frame
    /// at index 15, index 11 is the previous rotate mix.
    /// </summary>
    private const int PreviousTimeOffset = -5;
    private const int PreviousRotateOffset = -4;
    private const int PreviousTranslateOffset = -3;
    private const int PreviousScaleOffset = -2;
    private const int PreviousShearOffset = -1;
    private const int Rotate = 1;
    private const int Translate = 2;
    private const int Scale = 3;
    private const int Shear = 4;

    internal int transformConstraintIndex;
    internal float[] frames;

    public TransformConstraintTimeline(int frameCount)
        : base(frameCount)
    {
        frames = new float[frameCount * ValuesPerFrame];
    }

    public int TransformConstraintIndex
    {
        get { return transformConstraintIndex; }
        set { transformConstraintIndex = value; }
    }

    public float[] Frames
    {
        get { return frames; }
        set { frames = value; }
    }

    public override int PropertyId
    {
        // Type in the high byte, constraint index below, giving each constraint's timeline a
        // distinct id.
        get { return ((int)TimelineType.TransformConstraint << 24) + transformConstraintIndex; }
    }

    public void SetFrame(int frameIndex, float time, float rotateMix, float translateMix, float scaleMix, float shearMix)
    {
        // Frame 3 starts at index 15: time at 15, rotate at 16 through shear at 19.
        frameIndex *= ValuesPerFrame;
        frames[frameIndex] = time;
        frames[frameIndex + Rotate] = rotateMix;
        frames[frameIndex + Translate] = translateMix;
        frames[frameIndex + Scale] = scaleMix;
        frames[frameIndex + Shear] = shearMix;
    }

    public override void Apply(SkeletonHandle skeleton, float lastTime, float time, ItemList<SkeletonEvent> firedEvents, float alpha, MixBlend blend, TransitionDirection direction)
    {
        TransformConstraint constraint = skeleton.transformConstraints.Items[transformConstraintIndex];
        float[] frames = this.frames;

        // Before the first key only Setup and First change the constraint; Setup snaps to the
        // setup mixes, First eases toward them by alpha.
        if (time < frames[0])
        {
            TransformConstraintData data = constraint.data;
            switch (blend)
            {
            case MixBlend.Setup:
                constraint.rotateMix = data.rotateMix;
                constraint.translateMix = data.translateMix;
                constraint.scaleMix = data.scaleMix;
                constraint.shearMix = data.shearMix;
                return;
            case MixBlend.First:
                constraint.rotateMix += (data.rotateMix - constraint.rotateMix) * alpha;
                constraint.translateMix += (data.translateMix - constraint.translateMix) * alpha;
                constraint.scaleMix += (data.scaleMix - constraint.scaleMix) * alpha;
                constraint.shearMix += (data.shearMix - constraint.shearMix) * alpha;
                return;
            }
            return;
        }

        float rotate, translate, scale, shear;
        // Past the last key's time the final frame's mixes are used unchanged, with no curve
        // lookup.
        if (time >= frames[frames.Length - ValuesPerFrame])
        {
            int i = frames.Length;
            rotate = frames[i + PreviousRotateOffset];
            translate = frames[i + PreviousTranslateOffset];
            scale = frames[i + PreviousScaleOffset];
            shear = frames[i + PreviousShearOffset];
        }
        else
        {
            int frame = AnimationLibrary.Animation.BinarySearch(frames, time, ValuesPerFrame);
            rotate = frames[frame + PreviousRotateOffset];
            translate = frames[frame + PreviousTranslateOffset];
            scale = frames[frame + PreviousScaleOffset];
            shear = frames[frame + PreviousShearOffset];
            float prevTime = frames[frame];
            // Keys at 0.5 and 1.5 with time 1.0 give 1 - (1.0 - 1.5) / (0.5 - 1.5) = 0.5, halfway
            // through the curve of the earlier key.
            float percent = GetCurvePercent(frame / ValuesPerFrame - 1, 1 - (time - prevTime) / (frames[frame + PreviousTimeOffset] - prevTime));

            rotate += (frames[frame + Rotate] - rotate) * percent;
            translate += (frames[frame + Translate] - translate) * percent;
            scale += (frames[frame + Scale] - scale) * percent;
            shear += (frames[frame + Shear] - shear) * percent;
        }

        // Setup blends from the setup mixes and any other blend from the current mixes; alpha 1
        // yields the keyed values either way, and alpha 0.25 moves a mix from 0 toward 1 only as
        // far as 0.25.
        if (blend == MixBlend.Setup)
        {
            TransformConstraintData data = constraint.data;
            constraint.rotateMix = data.rotateMix + (rotate - data.rotateMix) * alpha;
            constraint.translateMix = data.translateMix + (translate - data.translateMix) * alpha;
            constraint.scaleMix = data.scaleMix + (scale - data.scaleMix) * alpha;
            constraint.shearMix = data.shearMix + (shear - data.shearMix) * alpha;
        }
        else
        {
            constraint.rotateMix += (rotate - constraint.rotateMix) * alpha;
            constraint.translateMix += (translate - constraint.translateMix) * alpha;
            constraint.scaleMix += (scale - constraint.scaleMix) * alpha;
            constraint.shearMix += (shear - constraint.shearMix) * alpha;
        }
    }
}
