/// <summary>
/// Plain data holder for one effect entry with 23 public fields and no logic or checks. Each of the
/// 23 properties below reads and writes exactly one field, so a value set through a property is the
/// same storage as its field. The property names do not follow the field names. For example,
/// skillEffPowerValue stores Delay, skillEff_CurKeepTurn stores MinRange and addPriorityEventAddVal
/// stores Threshold. Code that sets a value through one name and reads it through the other must
/// use this pairing. TargetSelector is used by four fields (SourceType, Target, Origin and their
/// aliases), so these are easy to mix up.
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
    public TriggerCondition skillActiveOptionEventType { get => TargetType; set => TargetType = value; }
    public TargetSelector skillActiveOptionSeachTarget { get => SourceType; set => SourceType = value; }
    public int skillActiveOptionNumVal { get => Duration; set => Duration = value; }
    public SkillTargetFilter skillActiveOptionVariableType { get => Value; set => Value = value; }
    public int skillEffActiveCondProb { get => Stacks; set => Stacks = value; }
    public EffectCatalog.EffType skillEffectType { get => EffectType; set => EffectType = value; }
    public EffectTiming skillEffPatten { get => Timing; set => Timing = value; }
    public TargetSelector skillEffTargetType { get => Target; set => Target = value; }
    public int skillEff_CurKeepTurn { get => MinRange; set => MinRange = value; }
    public int skillEff_SucceedKeepTurn { get => MaxRange; set => MaxRange = value; }
    public int spellCaIlingSkillIndex { get => Radius; set => Radius = value; }
    public int skillEffPowerValue { get => Delay; set => Delay = value; }
    public EffectValueKind AddSkillEffReferValType { get => Trigger; set => Trigger = value; }
    public TargetSelector AddSkillEffReferActorsType { get => Origin; set => Origin = value; }
    public StatType2 AddSkillEffReferActorsInfos { get => Stat; set => Stat = value; }
    public int AddSkillEffReferCoef { get => Priority; set => Priority = value; }
    public int AddSkillEffReferLimitVal { get => Cost; set => Cost = value; }
    public AIPriorityEventType addPriorityEventTypeM { get => Kind; set => Kind = value; }
    public CompareOperator aiAddPriorityInequalityCondTypeA { get => StartCheck; set => StartCheck = value; }
    public AIPriorityEventType addPriorityEventTypeA { get => AltKind; set => AltKind = value; }
    public CompareOperator aiAddPriorityInequalityCondTypeB { get => EndCheck; set => EndCheck = value; }
    public int addPriorityEventCondVal { get => Rank; set => Rank = value; }
    public int addPriorityEventAddVal { get => Threshold; set => Threshold = value; }
}
