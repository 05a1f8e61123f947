public class SlotColorTimeline2 : CurveTimeline, ISlotted
{
    public const int ValuesPerFrame = 8;
    protected const int R = 1, G = 2, B = 3, A = 4, Red2Channel = 5, Green2Channel = 6, Blue2Channel = 7;
    /// <summary>
    /// These offsets are relative to the time slot of the key after time and reach the previous
    /// key's values.
    /// </summary>
    protected const int PreviousTimeOffset = -8, PrevRedOffset = -7, PrevGreenOffset = -6, PrevBlueOffset = -5, PrevAlphaOffset = -4, PrevRed2Offset = -3, PrevGreen2Offset = -2, PrevBlue2Offset = -1;
    internal int slotIndex;
    internal float[] frames;

    /// <summary>
    /// Eight floats per key: time, r, g, b, a, then the second color's r2, g2, b2.
    /// </summary>
    public SlotColorTimeline2(int frameCount) : base(frameCount) { frames = new float[frameCount * ValuesPerFrame]; }

    public int SlotIndex
    {
        get { return slotIndex; }
        set
        {
            // Negative indexes are rejected here.
            if (value < 0)
                throw new System.ArgumentOutOfRangeException("index must be >= 0.");
            slotIndex = value;
        }
    }

    public float[] Frames
    {
        get { return frames; }
    }

    public override int PropertyId
    {
        get { return ((int)TimelineType.TwoColor << 24) + slotIndex; }
    }

    /** Sets the time in seconds, red, green, blue, and alpha for the specified key frame. */
    public void SetFrame(int frame, float time, float r, float g, float b, float a, float r2, float g2, float b2)
    {
        // The key index becomes the array offset of its time, so key 2 starts at 16.
        frame *= ValuesPerFrame;
        frames[frame] = time;
        frames[frame + R] = r;
        frames[frame + G] = g;
        frames[frame + B] = b;
        frames[frame + A] = a;
        frames[frame + Red2Channel] = r2;
        frames[frame + Green2Channel] = g2;
        frames[frame + Blue2Channel] = b2;
    }

    override public void Apply(SkeletonHandle skeleton, float lastTime, float time, ItemList<SkeletonEvent> events, float alpha, MixBlend pose, TransitionDirection direction)
    {
        SpineRuntime.Slot slot = skeleton.slots.Items[slotIndex];
        float[] frames = this.frames;
        // Before the first key, Setup restores the setup colors, First fades toward them, and
        // other modes leave the slot unchanged.
        if (time < frames[0])
        {   // Time is before first frame.
            SlotData setup = slot.data;
            switch (pose)
            {
                case MixBlend.Setup:
                    slot.r = setup.r;
                    slot.g = setup.g;
                    slot.b = setup.b;
                    slot.a = setup.a;
                    slot.r2 = setup.r2;
                    slot.g2 = setup.g2;
                    slot.b2 = setup.b2;
                    break;
                case MixBlend.First:
                    slot.r += (setup.r - slot.r) * alpha;
                    slot.g += (setup.g - slot.g) * alpha;
                    slot.b += (setup.b - slot.b) * alpha;
                    slot.a += (setup.a - slot.a) * alpha;
                    slot.r2 += (setup.r2 - slot.r2) * alpha;
                    slot.g2 += (setup.g2 - slot.g2) * alpha;
                    slot.b2 += (setup.b2 - slot.b2) * alpha;
                    break;
            }
            return;
        }

        float r, g, b, a, r2, g2, b2;
        if (time >= frames[frames.Length - ValuesPerFrame])
        {  // Time is after last frame.
            // Starting from the array length, the Prev offsets land on the last key's seven color
            // values.
            int i = frames.Length;
            r = frames[i + PrevRedOffset];
            g = frames[i + PrevGreenOffset];
            b = frames[i + PrevBlueOffset];
            a = frames[i + PrevAlphaOffset];
            r2 = frames[i + PrevRed2Offset];
            g2 = frames[i + PrevGreen2Offset];
            b2 = frames[i + PrevBlue2Offset];
        }
        else
        {
            // Interpolate between the previous frame and the current frame.
            int frame = AnimationLibrary.Animation.BinarySearch(frames, time, ValuesPerFrame);
            r = frames[frame + PrevRedOffset];
            g = frames[frame + PrevGreenOffset];
            b = frames[frame + PrevBlueOffset];
            a = frames[frame + PrevAlphaOffset];
            r2 = frames[frame + PrevRed2Offset];
            g2 = frames[frame + PrevGreen2Offset];
            b2 = frames[frame + PrevBlue2Offset];
            float frameTime = frames[frame];
            // Negative offsets from the found key's time slot reach back into the previous key's
            // eight values. Frame 16 reads the previous time at 8.
            float percent = GetCurvePercent(frame / ValuesPerFrame - 1, 1 - (time - frameTime) / (frames[frame + PreviousTimeOffset] - frameTime));

            r += (frames[frame + R] - r) * percent;
            g += (frames[frame + G] - g) * percent;
            b += (frames[frame + B] - b) * percent;
            a += (frames[frame + A] - a) * percent;
            r2 += (frames[frame + Red2Channel] - r2) * percent;
            g2 += (frames[frame + Green2Channel] - g2) * percent;
            b2 += (frames[frame + Blue2Channel] - b2) * percent;
        }
        // With full alpha the sampled colors are written directly, whatever the blend mode.
        if (alpha == 1)
        {
            slot.r = r;
            slot.g = g;
            slot.b = b;
            slot.a = a;
            slot.r2 = r2;
            slot.g2 = g2;
            slot.b2 = b2;
            return;
        }
        float cr, cg, cb, ca, cr2, cg2, cb2;
        // Setup blends from the setup colors and every other mode from the slot's current colors,
        // so Add is not additive here.
        if (pose == MixBlend.Setup)
        {
            SlotData setup = slot.data;
            cr = setup.r;
            cg = setup.g;
            cb = setup.b;
            ca = setup.a;
            cr2 = setup.r2;
            cg2 = setup.g2;
            cb2 = setup.b2;
        }
        else
        {
            cr = slot.r;
            cg = slot.g;
            cb = slot.b;
            ca = slot.a;
            cr2 = slot.r2;
            cg2 = slot.g2;
            cb2 = slot.b2;
        }
        slot.r = cr + (r - cr) * alpha;
        slot.g = cg + (g - cg) * alpha;
        slot.b = cb + (b - cb) * alpha;
        slot.a = ca + (a - ca) * alpha;
        slot.r2 = cr2 + (r2 - cr2) * alpha;
        slot.g2 = cg2 + (g2 - cg2) * alpha;
        slot.b2 = cb2 + (b2 - cb2) * alpha;
    }
}
