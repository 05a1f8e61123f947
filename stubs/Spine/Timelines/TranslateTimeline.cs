// Stand-in for Spine's TranslateTimeline; built into the game's assembly, since its Apply takes the project's MixBlend and TransitionDirection.
/// <summary>
/// Keys one bone's x and y: three floats per key, time first.
/// </summary>
public abstract class TranslateTimeline : CurveTimeline
{
    internal int boneIndex;
    internal float[] frames;

    protected TranslateTimeline(int frameCount)
        : base(frameCount)
    {
        frames = new float[frameCount * 3];
    }

    public int BoneIndex
    {
        get { return boneIndex; }
    }
}
