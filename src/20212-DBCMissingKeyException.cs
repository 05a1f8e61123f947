using UnityEngine;
public class LayerUtility
{
    public static int GetLayerMask(LayerKind kind)
    {
        if (kind == LayerKind.CompanionActor)
        {
            return LayerMask.GetMask("CompanionActor");
        }
        string message = string.Format("{0} 타입 : {1} 적용 되지 않은 타입을 사용 하였습니다", kind.GetType().Name, kind);
        // Every kind except CompanionActor is reported under the Layer category and gets -1, which
        // callers must check before using the result as a mask.
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Layer, message, 1);
        return -1;
    }

    /// <summary>
    /// Returns -1 for kinds without a case. NameToLayer also gives -1 when the project has no layer
    /// of that name, so these strings must match the layer names exactly, spaces included.
    /// </summary>
    public static int GetLayerIndex(LayerKind kind)
    {
        switch (kind)
        {
            case LayerKind.CompanionActor:
                return LayerMask.NameToLayer("CompanionActor");
            case LayerKind.Background:
                return LayerMask.NameToLayer("Background");
            case LayerKind.BattleEffectUnder:
                return LayerMask.NameToLayer("Battle Effect Under");
            case LayerKind.BattleEffect:
                return LayerMask.NameToLayer("Battle Effect");
            case LayerKind.NGUI:
                return LayerMask.NameToLayer("NGUI");
            case LayerKind.UltimateSkill:
                return LayerMask.NameToLayer("UltimateSkill");
            case LayerKind.Default:
                return LayerMask.NameToLayer("Default");
            default:
                string message = string.Format("{0} 타입 : {1} 적용 되지 않은 타입을 사용 하였습니다", kind.GetType().Name, kind);
                PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Layer, message, 1);
                return -1;
        }
    }

    public static int GetLayer(LayerKind kind) { return GetLayerIndex(kind); }
    public static int FindLayerInfo(LayerKind kind) { return GetLayerIndex(kind); }

    public enum LayerKind
    {
        CompanionActor,
        Background,
        BattleEffectUnder,
        BattleEffect,
        NGUI,
        UltimateSkill,
        Default,
    }
}
public class MissingKeyException : System.Exception
{
    private string message = string.Empty;
    /// <summary>
    /// An empty FileName is reported as [DownloadString].
    /// </summary>
    public MissingKeyException(TableReader owner, TableSection section, string keyName)
        : base(string.Format("NoKeyDataException: FileName : {0}, SectionName : {1}, KeyName : {2}", owner.FileName != string.Empty ? owner.FileName : "[DownloadString]", section._sectionName, keyName))
    {
        message = Message;
    }
}
public abstract class TableValidator
{
    /// <summary>
    /// Returning false stops validation of the whole file.
    /// </summary>
    public abstract bool ValidateEntry(TableReader.IRecordReader record);

    /// <summary>
    /// Returns false if the file fails to load or at the first record ValidateEntry rejects. Only
    /// the section named Table is checked, and a table with no records passes. The reader is
    /// disposed on every return path.
    /// </summary>
    public bool ValidateFile(string fileName)
    {
        using (TableReader reader = new TableReader())
        {
            if (!reader.Load(fileName))
            {
                return false;
            }
            TableSection section = reader["Table"];
            foreach (TableReader.IRecordReader record in section)
            {
                if (!ValidateEntry(record))
                {
                    return false;
                }
            }
        }
        return true;
    }
}
public class NoticeGridData : ItemBase
{
    public NoticeInfo data;
    public NoticeGridData(NoticeInfo pPELRINEXNoticeData)
    {
        data = pPELRINEXNoticeData;
    }
}
public class SpeedUpGridData : ItemBase
{
    public SpeedUpEntry data;
    public SpeedUpGridData(SpeedUpEntry pPELRINEXSpeedUpData)
    {
        data = pPELRINEXSpeedUpData;
    }
}
public class CraftingSlotInfo
{
    public CooldownSource Owner;
    public int StartIndex;
    public int EndIndex;
    public int slot;
    public long Timestamp;
    public int Flags;
    public CooldownSource MainType { get => Owner; set => Owner = value; }
    public CooldownSource type { get => Owner; set => Owner = value; }
    public CooldownSource Source { get => Owner; set => Owner = value; }
    public CooldownSource battleType { get => Owner; set => Owner = value; }
    public CooldownSource TimerTypeRIdx { get => Owner; set => Owner = value; }
    public CooldownSource makingState { get => Owner; set => Owner = value; }
    public int SubType { get => StartIndex; set => StartIndex = value; }
    public int subTypeIndex { get => StartIndex; set => StartIndex = value; }
    public int TargetType { get => StartIndex; set => StartIndex = value; }
    public int battleTypeId { get => StartIndex; set => StartIndex = value; }
    public int MakingType { get => StartIndex; set => StartIndex = value; }
    public int itemKind { get => StartIndex; set => StartIndex = value; }
    public int Index { get => EndIndex; set => EndIndex = value; }
    public int index { get => EndIndex; set => EndIndex = value; }
    public int targetIndex { get => EndIndex; set => EndIndex = value; }
    public int ChestId { get => EndIndex; set => EndIndex = value; }
    public int MakingItemRIdx { get => EndIndex; set => EndIndex = value; }
    public int data_key { get => EndIndex; set => EndIndex = value; }
    public long EndTime { get => Timestamp; set => Timestamp = value; }
    public long endTime { get => Timestamp; set => Timestamp = value; }
    public long CompleteTime { get => Timestamp; set => Timestamp = value; }
    public long EventTime { get => Timestamp; set => Timestamp = value; }
    public long finishTime { get => Timestamp; set => Timestamp = value; }
    public long endTimestamp { get => Timestamp; set => Timestamp = value; }
    public long deliverTime { get => Timestamp; set => Timestamp = value; }
    public long endDateTime { get => Timestamp; set => Timestamp = value; }
    public long startTime { get => Timestamp; set => Timestamp = value; }
    public int NeedTime { get => Flags; set => Flags = value; }
    public int BaseTimeCostMin { get => Flags; set => Flags = value; }
    public int TotalMinutes { get => Flags; set => Flags = value; }
    public int makingTimeForMinute { get => Flags; set => Flags = value; }
    public int UseSlotIndex { get => slot; set => slot = value; }
}
public class AttractionToolData2
{
    public int index;
    public int count;
}
public class RewardInfo
{
    public string Label;
    public int Rank;
    public int Score;
}
public class ClassLevelEntry
{
    public int index;
    public ItemRarity Template;
    public ItemRarity Grade => Template;
    public int level;
    public int BaseStat;
    public int Bonus;
    public int Attack;
    public int Defense;
    public int Speed;
    public int Luck;
    public int Critical;
    public int Evasion;
    public int Range;
    public int MinLevel;
    public int MaxLevel;
    public int equipStep;
    public int Rarity;
}
public class EssenceData
{
    public int GroupIndex;
    public long time;
    public int BuildingCurrentStorage { get => GroupIndex; set => GroupIndex = value; }
}
public class AttractionData
{
    public int companionGroupIndex;
    public int level;
    public int exp;
    public bool IsUnlocked;
    public bool operateSkill { get => IsUnlocked; set => IsUnlocked = value; }
    public int point { get => exp; set => exp = value; }
}
public class CompanionGroupRef
{
    public int companionGroupIndex;
}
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
