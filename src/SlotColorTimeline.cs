/*
 * Animates one skeleton slot's RGBA colour from keyframes stored in one flat float array, five
 * floats per frame: time, then r, g, b and a. SetFrame fills the array; Apply finds the keys
 * around the given time, interpolates them through the curve held by CurveTimeline, then writes or
 * blends the result into the slot by alpha. Frame times must ascend for the binary search to work.
 */
using System;
using UnityEngine;

public class SlotColorTimeline : CurveTimeline, ISlotted
{
    public const int ValuesPerFrame = 5;

    /// <summary>
    /// Offsets from a frame's start back into the previous frame: with the next frame at index 10,
    /// index 6 is the previous frame's r.
    /// </summary>
    protected const int PreviousTimeOffset = -5;
    protected const int PreviousROffset = -4;
    protected const int PreviousGOffset = -3;
    protected const int PreviousBOffset = -2;
    protected const int PreviousAOffset = -1;

    protected const int R = 1;
    protected const int G = 2;
    protected const int B = 3;
    protected const int A = 4;

    internal int slotIndex;
    internal float[] frames;

    public SlotColorTimeline(int frameCount)
        : base(frameCount)
    {
        frames = new float[frameCount * ValuesPerFrame];
    }

    public int SlotIndex
    {
        get
        {
            return slotIndex;
        }
        set
        {
            slotIndex = value;
        }
    }

    public float[] Frames
    {
        get
        {
            return frames;
        }
        set
        {
            frames = value;
        }
    }

    public override int PropertyId
    {
        // Timeline type sits in the high byte and the slot index below it, so each slot's colour
        // timeline gets its own id.
        get { return ((int)TimelineType.Color << 24) + slotIndex; }
    }

    public void SetFrame(int frameIndex, float time, float r, float g, float b, float a)
    {
        // Frame 2 starts at index 10: time at 10, r at 11 up to a at 14.
        frameIndex *= ValuesPerFrame;
        frames[frameIndex] = time;
        frames[frameIndex + R] = r;
        frames[frameIndex + G] = g;
        frames[frameIndex + B] = b;
        frames[frameIndex + A] = a;
    }

    public override void Apply(SkeletonHandle skeleton, float lastTime, float time, ItemList<SkeletonEvent> firedEvents, float alpha, MixBlend blend, TransitionDirection direction)
    {
        SpineRuntime.Slot slot = skeleton.slots.Items[slotIndex];
        float[] frames = this.frames;

        // Before the first key, Setup restores the setup colour, First moves toward it by alpha,
        // and other blends leave the slot alone.
        if (time < frames[0])
        {
            SlotData data = slot.data;
            switch (blend)
            {
            case MixBlend.Setup:
                slot.r = data.r;
                slot.g = data.g;
                slot.b = data.b;
                slot.a = data.a;
                return;
            case MixBlend.First:
                slot.r += (data.r - slot.r) * alpha;
                slot.g += (data.g - slot.g) * alpha;
                slot.b += (data.b - slot.b) * alpha;
                slot.a += (data.a - slot.a) * alpha;
                return;
            }
            return;
        }

        float r, g, b, a;
        // At or past the last key the last frame is held; adding the negative offsets to the array
        // length reaches its values.
        if (time >= frames[frames.Length - ValuesPerFrame])
        {
            int i = frames.Length;
            r = frames[i + PreviousROffset];
            g = frames[i + PreviousGOffset];
            b = frames[i + PreviousBOffset];
            a = frames[i + PreviousAOffset];
        }
        else
        {
            int frame = AnimationLibrary.Animation.BinarySearch(frames, time, ValuesPerFrame);
            r = frames[frame + PreviousROffset];
            g = frames[frame + PreviousGOffset];
            b = frames[frame + PreviousBOffset];
            a = frames[frame + PreviousAOffset];
            float prevTime = frames[frame];
            // With keys at 1.0 and 2.0 and time 1.25, this is 1 - (1.25 - 2.0) / (1.0 - 2.0) =
            // 0.25 into the span; frame / 5 - 1 is the earlier key's curve number.
            float percent = GetCurvePercent(frame / ValuesPerFrame - 1, 1 - (time - prevTime) / (frames[frame + PreviousTimeOffset] - prevTime));
            r += (frames[frame + R] - r) * percent;
            g += (frames[frame + G] - g) * percent;
            b += (frames[frame + B] - b) * percent;
            a += (frames[frame + A] - a) * percent;
        }

        // Full alpha overwrites the slot; otherwise the result blends from the setup colour
        // (Setup) or the current colour: from r 0 toward 1 at alpha 0.5 gives 0.5.
        if (alpha == 1) {
            slot.r = r;
            slot.g = g;
            slot.b = b;
            slot.a = a;
        } else {
            float r2, g2, b2, a2;
            if (blend == MixBlend.Setup)
            {
                r2 = slot.data.r;
                g2 = slot.data.g;
                b2 = slot.data.b;
                a2 = slot.data.a;
            }
            else
            {
                r2 = slot.r;
                g2 = slot.g;
                b2 = slot.b;
                a2 = slot.a;
            }
            slot.r = r2 + (r - r2) * alpha;
            slot.g = g2 + (g - g2) * alpha;
            slot.b = b2 + (b - b2) * alpha;
            slot.a = a2 + (a - a2) * alpha;
        }
    }
}
