public class BoneShearTimeline : TranslateTimeline, IBoneIndexed
{
    public BoneShearTimeline(int frameCount) : base(frameCount) { }

    public override int PropertyId
    {
        // The timeline type sits above bit 24 and the bone index below it. A bone index of 2^24 or
        // more would collide with another type's ids.
        get { return ((int)TimelineType.Shear << 24) + boneIndex; }
    }

    public override void Apply(SkeletonHandle skeleton, float lastTime, float time, ItemList<SkeletonEvent> events, float alpha,
                               MixBlend pose, TransitionDirection direction)
    {
        Bone bone = skeleton.bones.Items[boneIndex];
        float[] frames = this.frames;
        // Before the first key, Setup restores the setup shear, First fades toward it, and Replace
        // and Add leave the bone unchanged.
        if (time < frames[0])
        {   // Time is before first frame.
            switch (pose)
            {
                case MixBlend.Setup:
                    bone.shearX = bone.data.shearX;
                    bone.shearY = bone.data.shearY;
                    break;
                case MixBlend.First:
                    bone.shearX += (bone.data.shearX - bone.shearX) * alpha;
                    bone.shearY += (bone.data.shearY - bone.shearY) * alpha;
                    break;
            }
            return;
        }

        float x, y;
        // Keys are stored as time, x, y, so the last key's time sits three from the end.
        if (time >= frames[frames.Length - 3])
        {  // Time is after last frame.
            x = frames[frames.Length - 2];
            y = frames[frames.Length - 1];
        }
        else
        {
            // Interpolate between the previous frame and the current frame.
            int frame = AnimationLibrary.Animation.BinarySearch(frames, time, 3);
            // BinarySearch returns the time slot of the first key later than time, so the two
            // values just before it are the previous key's x and y.
            x = frames[frame - 2];
            y = frames[frame - 1];
            float frameTime = frames[frame];
            // Percent runs from 0 at the previous key to 1 at this one. With keys at 1.0 and 2.0
            // and time 1.25, 1 - (1.25 - 2) / (1 - 2) gives 0.25. frame / 3 - 1 is the curve index
            // of the previous key, so frame 6 uses curve 1.
            float percent = GetCurvePercent(frame / 3 - 1, 1 - (time - frameTime) / (frames[frame - 3] - frameTime));

            x = x + (frames[frame + 1] - x) * percent;
            y = y + (frames[frame + 2] - y) * percent;
        }

        switch (pose)
        {
            case MixBlend.Setup:
                // Shear keys are offsets from the setup shear. Setup and the replacing modes blend
                // toward setup plus offset, while Add only adds the offset.
                bone.shearX = bone.data.shearX + x * alpha;
                bone.shearY = bone.data.shearY + y * alpha;
                break;
            case MixBlend.First:
            case MixBlend.Replace:
                bone.shearX += (bone.data.shearX + x - bone.shearX) * alpha;
                bone.shearY += (bone.data.shearY + y - bone.shearY) * alpha;
                break;
            case MixBlend.Add:
                bone.shearX += x * alpha;
                bone.shearY += y * alpha;
                break;
        }
    }
}
