/// <summary>
/// Plain field holder for one effect row. Unset fields stay zero or the enum's zero value, and
/// nothing checks ranges such as MinRange against MaxRange.
/// </summary>
public class EffectData {
    public TriggerCondition TargetType;
    public TargetSelector SourceType;
    public int Duration;
    public SkillTargetFilter Value;
    public int Stacks;
    public EffectCatalog.EffType EffectType;
    public EffectTiming Timing;
    public TargetSelector Target;
    public int MinRange;
    public int MaxRange;
    public int Radius;
    public int Delay;
    public EffectValueKind Trigger;
    public TargetSelector Origin;
    public StatType2 Stat;
    public int Priority;
    public int Cost;
    public AIPriorityEventType Kind;
    public CompareOperator StartCheck;
    public AIPriorityEventType AltKind;
    public CompareOperator EndCheck;
    public int Rank;
    public int Threshold;
}
