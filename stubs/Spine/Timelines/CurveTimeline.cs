// Stand-in for Spine's CurveTimeline; built into the game's assembly, since its Apply takes the project's MixBlend and TransitionDirection.
/// <summary>
/// Base of the keyed timelines. No caller sets a curve, so every segment is linear and the curve
/// percent is the linear one.
/// </summary>
public abstract class CurveTimeline
{
    protected CurveTimeline(int frameCount)
    {
    }

    public abstract int PropertyId { get; }

    public float GetCurvePercent(int frameIndex, float percent)
    {
        return percent;
    }

    public abstract void Apply(SkeletonHandle skeleton, float lastTime, float time, ItemList<SkeletonEvent> firedEvents, float alpha, MixBlend blend, TransitionDirection direction);
}
