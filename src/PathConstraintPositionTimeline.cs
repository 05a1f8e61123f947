public class PathConstraintPositionTimeline : CurveTimeline
{
    public const int ValuesPerFrame = 2;
    protected const int PreviousTimeOffset = -2, PrevFrameOffset = -1;
    protected const int PositionOffset = 1;
    internal int pathConstraintIndex;
    internal float[] frames;

    public override int PropertyId
    {
        get { return ((int)TimelineType.PathConstraintPosition << 24) + pathConstraintIndex; }
    }

    public int PathConstraintIndex
    {
        get { return pathConstraintIndex; }
        set { pathConstraintIndex = value; }
    }

    /// <summary>
    /// A replacement array must keep the time, value pairs with times ascending, since sampling
    /// searches it by time.
    /// </summary>
    public float[] Frames
    {
        get { return frames; }
        set { frames = value; }
    }	// time, value, ...

    public PathConstraintPositionTimeline(int frameCount) : base(frameCount) { frames = new float[frameCount * ValuesPerFrame]; }

    /** Sets the time and value for the specified frame. */
    public void SetFrame(int frame, float time, float value)
    {
        // Two floats per key, so key 3 starts at offset 6.
        frame *= ValuesPerFrame;
        frames[frame] = time;
        frames[frame + PositionOffset] = value;
    }

    override public void Apply(SkeletonHandle skeleton, float lastTime, float time, ItemList<SkeletonEvent> firedEvents, float alpha, MixBlend pose, TransitionDirection direction)
    {
        PathConstraint constraint = skeleton.pathConstraints.Items[pathConstraintIndex];
        float[] frames = this.frames;
        // Before the first key, only Setup and First change the position.
        if (time < frames[0])
        {   // Time is before first frame.
            switch (pose)
            {
                case MixBlend.Setup:
                    constraint.position = constraint.data.position;
                    return;
                case MixBlend.First:
                    constraint.position += (constraint.data.position - constraint.position) * alpha;
                    break;
            }
            return;
        }

        float value;
        if (time >= frames[frames.Length - ValuesPerFrame])
        {  // Time is after last frame.
            // The last array entry holds the final key's position.
            value = frames[frames.Length + PrevFrameOffset];
        }
        else
        {
            // Interpolate between the previous frame and the current frame.
            int frame = AnimationLibrary.Animation.BinarySearch(frames, time, ValuesPerFrame);
            value = frames[frame + PrevFrameOffset];
            float frameTime = frames[frame];
            float percent = GetCurvePercent(frame / ValuesPerFrame - 1, 1 - (time - frameTime) / (frames[frame + PreviousTimeOffset] - frameTime));

            value += (frames[frame + PositionOffset] - value) * percent;
        }
        switch (pose)
        {
            case MixBlend.Setup:
                // Setup blends from the setup position. Every other mode, Add included, blends
                // from the current position.
                constraint.position = constraint.data.position + (value - constraint.data.position) * alpha;
                break;
            default:
                constraint.position += (value - constraint.position) * alpha;
                break;
        }
    }
}
