/// <summary>
/// Declares the value sets and small contracts that the rest of the program passes between its
/// parts. Enum members without an explicit value count up from 0, or from the first explicit value,
/// so any number stored or read from data depends on member order, and inserting a member shifts
/// every later value. Several enums reuse the same names with different numbering, so values must
/// be matched by name and not by casting. The interfaces are single-purpose contracts for updating,
/// processing, clearing, deserializing, socket messaging and skeleton access, and two of them
/// extend GameSparks types.
/// </summary>
public enum StatType
{
    None,
    ATK,
    MaxHp,
    CurHp,
    Critical,
    CriticalDamage,
    Defence,
    DamageReduce,
    Infect,
    Resist,
    Speed
}

/// <summary>
/// 유닛 타입(아군, 적군, 보스)
/// </summary>
public enum BattleSide
{
    /// <summary>
    /// Ally is 0 and Enemy is 1, while the two boss kinds take 2 and 3, so a test for equality with
    /// Enemy alone matches neither boss.
    /// </summary>
    Ally,
    Enemy,
    Boss_Element,
    Boss_AncientGod
}

public enum ToggleState
{
    /// <summary>
    /// Disable is 0 and Enable is 1, so a fresh field holds Disable and the integer lines up with a
    /// false or true flag.
    /// </summary>
    Disable,
    Enable
}

public enum UnlockContent
{
    /// <summary>
    /// Numbering starts at 1, so 0, the default of a fresh field, is not a member; counting on from
    /// MasterBase, Rotation ends up as 19.
    /// </summary>
    MasterBase = 1,
    MasterIcon,
    Reservation,
    AccessReward,
    Adventure,
    Inven,
    Chest,
    Building,
    Attraction,
    AttractionRequest,
    Quest,
    RuneShop,
    EquipmentGain,
    Shop,
    Event,
    NavigationQuest,
    OpenContents,
    Tutorial,
    Rotation
}

public enum ConversionKind
{
    ConversionCard
}

/// <summary>
/// None is 0 and Money is 1. TutorialCondition reuses many of these names with other values (Money
/// is 7 there), so the two must not be cast into each other.
/// </summary>
public enum RewardType
{
    None,
    Money,
    Companion,
    RandomBox,
    AttractionTool,
    Rune,
    Stamina,
    Ingredient,
    SpeedUp,
    RandomChest,
    Chest,
    EventPoint
}

public enum ElementType
{
    /// <summary>
    /// Fire to Dark run from 1 to 5 here, in SkillElement, and in AttackElement, where None takes
    /// 0, so the three convert by integer value.
    /// </summary>
    Fire = 1,
    Water,
    Wood,
    Light,
    Dark
}

public enum CompanionClass
{
    Assassin,
    Devil,
    Berserker,
    Knight,
    Fairy,
    Sorcerer,
    Housekeeper,
    Mystic,
    Witch,
    Priests,
    Wizard,
    SpiritualBeast,
    Prophet,
    Nobility,
    Guardian,
    Wise,
    Musician,
    Warlock,
    Pythoness,
    Soldier,
    Epicure,
    Mercenary,
    Gambler
}

public enum Rarity
{
    /// <summary>
    /// Normal to Legend are 0 to 4 here. CardRarity puts None at 0 and shifts the same names to 1
    /// to 5, so a cast between the two moves the rarity one step.
    /// </summary>
    Normal,
    Rare,
    Magic,
    Hero,
    Legend
}

public enum TownFacility
{
    None,
    RubyGain,
    DiamondGain,
    RuneMaking,
    RuneEnchant,
    EquipmentGain,
    CompanionMaking,
    Attraction,
    Auction,
    Casino,
    CompRandomMaking,
    IngredientChange,
    RequestQuest,
    RotationShop,
    SkillEnchantMaking,
    SoulStoneEnchant,
    SoulStoneMaking
}

public enum ResetCycle
{
    None,
    NotRenewed,
    Daily,
    Weekly,
    Monthly,
    /// <summary>
    /// Each Free member sits four after its plain counterpart: NotRenewed 1 and FreeNotRenewed 5,
    /// Daily 2 and FreeDaily 6, up to Monthly 4 and FreeMonthly 8.
    /// </summary>
    FreeNotRenewed,
    FreeDaily,
    FreeWeekly,
    FreeMonthly,
}

public enum ExchangeMode
{
    Collect,
    Random,
    Exchange,
}

public enum ItemUsage
{
    Gain,
    Consume,
    BuildingRole
}

public enum MenuScene
{
    None,
    MenuShop,
    MenuCompanion,
    MenuLobby,
    MenuTown,
    MenuBattle
}

public enum TutorialCondition
{
    Session,
    Master,
    Mode,
    Companion,
    Building,
    Upgrade,
    Action,
    Money,
    Stamina,
    Ingredient,
    Rune,
    AttractionTool,
    SpeedUp,
    Chest,
    Shop,
    RandomBox,
    RandomChest,
    Event,
    Condition,
    Tutorial,
}

public enum BlendMode
{
    Normal,
    Additive,
    Multiply,
    Screen,
}

/// <summary>
/// The handler receives the ISkeletonUpdates instance as its argument, so one method can serve
/// several instances and tell them apart.
/// </summary>
public delegate void SkeletonAnimatedHandler(ISkeletonUpdates animated);

public delegate void EventCallback(SkeletonEvent e);

/// <summary>
/// Extends the GameSparks timer contract with an Update that the caller hands a tick count.
/// </summary>
public interface IGameTimer : GameSparks.IGameSparksTimer
{
    void Update(long ticks);
}

/// <summary>
/// Pairs Clear with Subscribe, so every implementer must accept an IBattleEventListener
/// registration as well as reset itself.
/// </summary>
public interface IClearable
{
    void Clear();
    void Subscribe(IBattleEventListener listener);
}

public enum BattleGauge
{
    /// <summary>
    /// The four HP gauges and the four action-stamina gauges list the same owners in the same
    /// order. Each stamina gauge is therefore its HP gauge plus 4 (CompanionAllyHP 0,
    /// CompanionAllyActionStamina 4), and StatusStun comes last at 8.
    /// </summary>
    CompanionAllyHP,
    CompanionEnemyHP,
    ElementBossHP,
    AncientBossHP,
    CompanionAllyActionStamina,
    CompanionEnemyActionStamina,
    ElementBossActionStamina,
    AncientBossActionStamina,
    StatusStun
}

public enum EffectValueKind
{
    None,
    AddCoefVal,
    Turn,
    PowerVal,
    AddUnprocessed,
}

public enum CooldownSource
{
    Chest,
    GainCoolTime,
    Making,
}

public enum CardRarity
{
    None,
    Normal,
    Rare,
    Magic,
    Hero,
    Legend
}

public enum SkillCategory
{
    /// <summary>
    /// Members 0 to 7 are in alphabetical order. The Role_ members of SkillTargetFilter list the
    /// same eight roles in a different order, so no fixed offset maps one onto the other.
    /// </summary>
    Buff,
    Control,
    Damage,
    Debuff,
    Dispel,
    Fabrication,
    Heal,
    Protect
}

public enum ValueMode
{
    Const,
    Percent
}

public enum BonusKind
{
    /// <summary>
    /// Numbering starts at 1, so 0 is not a member; the 40 members run up to
    /// Stamina_ChargeTime_Down at 40.
    /// </summary>
    AccessRewardIndex = 1,
    Achievement_CompleteNeedTime_Up,
    Achievement_ResultBonusProb_Up,
    Achievement_ResultValue_Up,
    BraveSeal_MakingCoolTime_Down,
    BraveSealMaking_Money_Down,
    BuildingUpgrade_FreeCompleteTime_Up,
    BuildingUpgrade_Money_Down,
    Chest_Bonus_Up,
    Chest_ChestNeedTime_Down,
    Chest_FreeCompleteTime_Up,
    Chest_OpenAgainProb_Up,
    Chest_ResultValue_Up,
    Evolution_Money_Down,
    LevelUp_Money_Down,
    ModeAncientGod_ResultBonusProb_Up,
    ModeAncientGod_ResultValue_Up,
    ModeArena_ResultBonusProb_Up,
    ModeArena_ResultValue_Up,
    ModeChallenge_ResultBonusProb_Up,
    ModeChallenge_ResultValue_Up,
    ModeElement_ResultBonusProb_Up,
    ModeElement_ResultValue_Up,
    ModeStory_ResultBonusProb_Up,
    ModeStory_ResultValue_Up,
    Quest_QuestSpecialProb_Up,
    Quest_ResultBonusProb_Up,
    Quest_ResultValue_Up,
    RubyMine_MaxStorage_Up,
    RubyMine_Output_Up,
    Rune_EnchantTime_Down,
    Rune_MakingCoolTime_Down,
    RuneEnchant_FreeCompleteTime_Up,
    RuneEnchant_Money_Down,
    RuneMaking_Money_Down,
    RuneMaking_ResultBonusProb_Up,
    RuneMaking_ResultValue_Up,
    RuneUnequip_Money_Down,
    Shop_PopupShopShowProb_Up,
    Stamina_ChargeTime_Down,
}

public enum EffectDisplayMode
{
    Cast,
    Global,
    Global_UnderShow,
    Shot,
    Fire_Screen,
    Fire_Party,
    Fire_Target
}

public interface IEffectPlayer
{
    /// <summary>
    /// PlayEffect gets both the previous and the current time, plus a list for fired events, an
    /// alpha, a blend mode and a direction, so an implementation can act on the span between two
    /// times. PropertyId gives each implementation an integer key.
    /// </summary>
    void PlayEffect(SkeletonHandle skeleton, float lastTime, float time, ItemList<SkeletonEvent> firedEvents, float alpha, MixBlend blend, TransitionDirection direction);
    int PropertyId { get; }
}

public enum TextureFilter
{
    Nearest,
    Linear,
    MipMap,
    MipMapNearestNearest,
    MipMapLinearNearest,
    MipMapNearestLinear,
    MipMapLinearLinear
}

public interface IRendererHolder
{
    /// <summary>
    /// RendererObject is typed as object, so each caller must cast it back to whatever type was
    /// stored.
    /// </summary>
    object RendererObject { get; set; }
}

public interface IUpdatable
{
    void Update();
}

public interface ISkeletonHolder
{
    Spine.Unity.SkeletonDataAsset SkeletonDataAsset { get; }
    SkeletonHandle Skeleton { get; }
}

public enum Axis
{
    Horizontal,
    Vertical,
}

public interface IProcessable
{
    void Process();
}

public interface IBinaryDeserializable
{
    /// <summary>
    /// Implementations read from a shared BinaryReader that advances as it reads. Each must consume
    /// exactly the bytes written for it, in the same order, or every later read on that stream goes
    /// out of step.
    /// </summary>
    void Deserialize(System.IO.BinaryReader reader);
}

public enum BattleEventType
{
    /// <summary>
    /// None is 0, so a default-initialised event type matches no real event.
    /// </summary>
    None,
    StageStartParty,
    PhaseStartParty,
    TurnStartManager,
    TurnStartParty,
    TurnStartCaster,
    AIProcess,
    CasterNormalSkillInput,
    CasterUltimateSkillInput,
    BattleCond,
    CallSkill,
    CallSpell,
}

public enum SkillTargetFilter
{
    None,
    All,
    SkillType_Normal,
    SkillType_Ultimate,
    SkillType_AwakenExp,
    SkillType_AwakenPassive,
    SkillType_Unique,
    SkillType_Manager,
    SkillType_NormalOrUltimate,
    Judge_Normal,
    Judge_Critical,
    Judge_Defence,
    Judge_Resist,
    Judge_Infect,
    Judge_Immune,
    Judge_Invincible,
    Judge_Absorb,
    Spell_All,
    Spell_Buff,
    Spell_Debuff,
    Spell_Neutral,
    Dispel_All,
    Dispel_Buff,
    Dispel_Debuff,
    Dispel_Neutral,
    Dispel_Mezz,
    Dispel_Duration_Damage,
    Dispel_Duration_Heal,
    /// <summary>
    /// The CC_ members follow StatusEffectKind from Mezz to Disease in the same order, so each CC_
    /// value is the StatusEffectKind value plus 26: Stun is 3 there and CC_Stun is 29 here.
    /// StatusEffectKind's Immune has no CC_ counterpart.
    /// </summary>
    CC_Mezz,
    CC_Stun,
    CC_Restraint,
    CC_Curse,
    CC_Injury,
    CC_Silence,
    CC_Disease,
    Eff_All_Damage,
    Eff_Instant_Damage,
    Eff_Repeat_Damage,
    Eff_After_Damage,
    Eff_All_Heal,
    Eff_Instant_Heal,
    Eff_Repeat_Heal,
    Eff_After_Heal,
    Eff_Def_Up,
    Eff_Def_Down,
    Eff_Shield,
    Eff_AwakenExp_Up,
    Eff_AwakenExp_Down,
    Eff_Provoke,
    Eff_Spell_Turn_Up,
    Eff_Buff_Turn_Up,
    Eff_Debuff_Turn_Up,
    Eff_Spell_Turn_Down,
    Eff_Buff_Turn_Down,
    Eff_Debuff_Turn_Down,
    Element_Advantage_Instant_Damage,
    Element_Disadvantage_Instant_Damage,
    Element_Fire,
    Element_Water,
    Element_Wood,
    Element_Light,
    Element_Dark,
    Role_Damage,
    Role_Heal,
    Role_Buff,
    Role_Debuff,
    Role_Fabrication,
    Role_Protect,
    Role_Dispel,
    Role_Control,
    Mark_Mark
}

public enum SkillFxTarget
{
    None,
    PassiveActivate,
    MeleeAttackTarget,
    FxFireTarget,
    FxFireHold,
    Special,
    FxFireScreen
}

public enum StatusEffectKind
{
    None,
    Immune,
    Mezz,
    Stun,
    Restraint,
    Curse,
    Injury,
    Silence,
    Disease,
}

public enum EffectDurationKind
{
    None,
    All,
    Duration,
    Eternal,
    Temp
}

public enum SpellKind
{
    None,
    Buff,
    Debuff,
    Neutral,
    AllSpell
}

public enum PlayerKind
{
    Pc,
    Npc,
    BotPc,
    Monster,
    Manager
}

public enum MonsterKind
{
    Chimera = 1,
    Elephant,
    AncientWorm,
    Angel,
    Devil
}

public enum CostSource
{
    /// <summary>
    /// The numbering starts at 1. CooldownSource shares the names Chest and Making but numbers them
    /// 0 and 2, against 1 and 3 here.
    /// </summary>
    Chest = 1,
    BuildingUpgrade,
    Making,
    MoneyOnly
}

public enum QuestEventType
{
    None,
    Access,
    Enter,
    Win,
    Lose,
    Gain,
    Consume,
    Open,
    Use,
    Complete,
    MaxLevel,
    Level,
    Reach,
}

public enum ConsumeItemType
{
    UseCardStack,
    UseIngredient
}

public enum MixBlend
{
    Setup,
    First,
    Replace,
    Add,
}

public enum AttachmentType
{
    Region,
    Boundingbox,
    Mesh,
    Linkedmesh,
    Path,
    Point,
    Clipping,
}

public interface IOrderedUpdatable : IUpdatable
{
    int Order { get; }
}

public enum ScaleMode
{
    Fixed,
    Percent
}

public enum BoneTransformMode
{
    Tangent,
    Chain,
    ChainScale
}

[DoNotObfuscate]
public enum ButtonEventType
{
    OnClick,
    OnHover,
    OnPress,
    OnHoverTrue,
    OnHoverFalse,
    OnPressTrue,
    OnPressFalse,
    OnActivate,
    OnActivateTrue,
    OnActivateFalse,
    OnDoubleClick,
    OnSelect,
    OnSelectTrue,
    OnSelectFalse
}

[DoNotObfuscate]
public enum TweenDirection
{
    /// <summary>
    /// The sign carries the direction: Reverse is -1, Toggle is 0 and Forward is 1, so
    /// default(TweenDirection) is Toggle.
    /// </summary>
    Reverse = -1,
    Toggle,
    Forward
}

public interface IBattleEventListener
{
    /// <summary>
    /// Listeners receive the raw TableReader record reader instead of a typed event, so each
    /// listener reads the fields it needs.
    /// </summary>
    void OnEvent(TableReader.IRecordReader record);
}

public enum SkillFilter
{
    None,
    All,
    /// <summary>
    /// None, All and the first four skill kinds take 0 to 5, the same values as SkillTargetFilter's
    /// SkillType_ members. After that the two diverge: PassiveSkill is 6 here, while 6 is
    /// SkillType_Unique there.
    /// </summary>
    NormalSkill,
    UltimateSkill,
    AwakenExpSkill,
    AwakenPassiveSkill,
    PassiveSkill,
    UniqueSkill,
    ManagerSkill,
    CallSkill,
    CallSpell
}

public enum SkillDataField
{
    /// <summary>
    /// The six skill-level fields take 1 to 6, and the field block for the first effect starts at 7
    /// with EffActiveOptionEventType1.
    /// </summary>
    None,
    SkillActiveProb,
    SkillActiveOptionNumVal,
    SkillCoolDownTurn,
    SkillAIBasePriority,
    SkillRepeatCount,
    SkillEffCurActiveCount,
    //효과 발동 옵션
    EffActiveOptionEventType1,
    //효과 발동 옵션값
    EffActiveOptionNumVal1,
    // 효과 발동 조건 관통 확률
    EffActiveCondProb1,
    //발동 효과
    EffType1,
    //발동 효과 패턴
    EffPattern1,
    //타겟 타입 
    EffTargetType1,
    //효과 유지 턴
    EffCurKeepTurn1,
    EffSucceedKeepTurn1,
    // 소환할 스킬 인덱스
    EffSpellCallingSkillIndex1,
    //적용값
    EffPowerVal1,
    EffAddedReferValueType1,
    EffAddedReferActorsType1,
    EffAddedReferActorsInfos1,
    EffAddedReferCoef1,
    EffAddedReferLimitVal1,
    //AI 전략 우선 순위 상수
    EffAIAddPriorityEventTypeM1,
    //AI 전략 입력값 A
    EffAIInequalityCondTypeA1,
    //AI 우선순위 결정
    EffAIAddPriorityEventTypeA1,
    //AI 전략 입력값 B
    EffAIInequalityCondTypeB1,
    EffAIAddPriorityEventCondValB1,
    //AI 최종 우선순위 증감치
    EffAIAddPriorityEventAddVal1,
    /// <summary>
    /// The second effect block repeats the first block's 21 fields in the same order, so the blocks
    /// start at 7, 28 and 49. For example, EffType1 is 10, EffType2 is 28 + 3 = 31 and EffType3 is
    /// 52.
    /// </summary>
    EffActiveOptionEventType2,
    EffActiveOptionNumVal2,
    EffActiveCondProb2,
    EffType2,
    EffPattern2,
    EffTargetType2,
    EffCurKeepTurn2,
    EffSucceedKeepTurn2,
    EffSpellCallingSkillIndex2,
    EffPowerVal2,
    EffAddedReferValueType2,
    EffAddedReferActorsType2,
    EffAddedReferActorsInfos2,
    EffAddedReferCoef2,
    EffAddedReferLimitVal2,
    EffAIAddPriorityEventTypeM2,
    EffAIInequalityCondTypeA2,
    EffAIAddPriorityEventTypeA2,
    EffAIInequalityCondTypeB2,
    EffAIAddPriorityEventCondValB2,
    EffAIAddPriorityEventAddVal2,
    EffActiveOptionEventType3,
    EffActiveOptionNumVal3,
    EffActiveCondProb3,
    EffType3,
    EffPattern3,
    EffTargetType3,
    EffCurKeepTurn3,
    EffSucceedKeepTurn3,
    EffSpellCallingSkillIndex3,
    EffPowerVal3,
    EffAddedReferValueType3,
    EffAddedReferActorsType3,
    EffAddedReferActorsInfos3,
    EffAddedReferCoef3,
    EffAddedReferLimitVal3,
    EffAIAddPriorityEventTypeM3,
    EffAIInequalityCondTypeA3,
    EffAIAddPriorityEventTypeA3,
    EffAIInequalityCondTypeB3,
    EffAIAddPriorityEventCondValB3,
    EffAIAddPriorityEventAddVal3
}

public enum Multiplier
{
    /// <summary>
    /// Speed1x is 0, x2 is 1 and x3 is 2, so the integer is one less than the speed factor and a
    /// fresh field holds Speed1x.
    /// </summary>
    Speed1x,
    x2,
    x3
}

public enum CurrencyKind
{
    None,
    Diamond,
    Ruby
}

public enum MaterialKind
{
    /// <summary>
    /// Numbering starts at 1, so EvolutionMaterial is 10 and 0 is not a member.
    /// </summary>
    ExpStone = 1,
    BraveSeal,
    SkillEnchant,
    SoulEnchant,
    ChallengeSeal,
    ClassMaterial,
    AncientGodMaterial,
    StoryMaterial,
    Elixir,
    EvolutionMaterial
}

public enum StoreKind
{
    None,
    /// <summary>
    /// Google is 1 here but 2 in LoginPlatform, where Local comes before it.
    /// </summary>
    Google
}

public enum PopupKind
{
    None,
    Attendance,
    Booster,
    ModeEvent,
    Mission,
    Point,
    Shop
}

public enum TargetingMode
{
    None,
    AllTargeting,
    CasterTargeting,
    AllyTargeting,
    EnemyTargeting,
}

public enum DialogKind
{
    BattleDlg,
    ChestDlg,
    LobbyDlg,
    DeckDlg,
    GNBDlg,
    PopupDlg,
    TutorialDlg
}

public interface IBoneIndexed
{
    int BoneIndex { get; }
}

public enum TextureFormat
{
    Alpha,
    Intensity,
    LuminanceAlpha,
    RGB565,
    RGBA4444,
    RGB888,
    RGBA8888
}

public enum PlayerState
{
    Idle,
    Running,
    Jumping
}

public interface IWebSocketClient : GameSparks.IGameSparksWebSocket
{
    /// <summary>
    /// Adds connect and disconnect calls and string callbacks for messages and errors to the
    /// GameSparks socket contract; SocketId gives each client an integer id.
    /// </summary>
    void Connect();
    void Disconnect();
    void OnMessage(string message);
    void OnError(string error);
    int SocketId { get; }
}

public enum BattleLogType
{
    None,
    Encounter_Normal,
    Encounter_Ally_Link,
    Encounter_Enemy_Link,
    Victory,
    Defeat,
    Stay,
    Activate_Eff,
    AwakenExp_Up,
    DieAlly,
    DieEnemy,
    DeadlyAttack,
    DeadlyShot
}

public enum AttackElement
{
    None,
    Fire,
    Water,
    Wood,
    Light,
    Dark
}

public enum ConversionTarget
{
    Rune,
    Companion,
}

public enum SequenceMode
{
    Sequential,
    Concurrent,
    Repeat,
}

public enum DifficultyKind
{
    Difficulty,
}

public enum LanguageCode
{
    /// <summary>
    /// Kor 1 and Eng 2 have the same values as KOR and ENG in LocaleCode, which starts at 1. None
    /// at 0 has no LocaleCode counterpart.
    /// </summary>
    None,
    Kor,
    Eng,
}

public enum TutorialStep
{
    TutorialStart,
    ButtonClick,
    ScreenClick,
    BattleVictory,
    GuideInfo,
    TextInfo,
    ImageInfo
}

public interface IAnimationStateHolder
{
    SpineStateEvents AnimationState { get; }
}

public enum CompareOperator
{
    /// <summary>
    /// None at 0 names no comparison. Strict and inclusive forms alternate: IsLesserThan 1,
    /// IsLesserThanOrEqualTo 2, IsGreaterThan 3 and IsGreaterThanOrEqualTo 4.
    /// </summary>
    None,
    IsLesserThan,
    IsLesserThanOrEqualTo,
    IsGreaterThan,
    IsGreaterThanOrEqualTo
}

public enum ConditionValueType
{
    None,
    Value,
    ActiveOptionEventType,
    EffType,
    EffPattern,
    TargetType,
    ActiveOptionVariableType,
    ApplyReferValType,
    ActorsInfo,
    EffAIPriorityEventType,
    InequalityCondType
}

public enum LoginPlatform
{
    None,
    Local,
    Google
}

public enum LocaleCode
{
    KOR = 1,
    ENG
}

public enum ContentShortcut
{
    Mode_Element,
    Mode_AncientGod,
    Mode_Challenge,
    Mode_Arena,
    /// <summary>
    /// The Town_ members list TownFacility's members after None in the same order, starting at 4,
    /// so each Town_ value is its TownFacility value plus 3: RubyGain 1 becomes 4 and
    /// SoulStoneMaking 16 becomes 19.
    /// </summary>
    Town_RubyGain,
    Town_DiamondGain,
    Town_RuneMaking,
    Town_RuneEnchant,
    Town_EquipmentGain,
    Town_CompanionMaking,
    Town_Attraction,
    Town_Auction,
    Town_Casino,
    Town_CompRandomMaking,
    Town_IngredientChange,
    Town_RequestQuest,
    Town_RotationShop,
    Town_SkillEnchantMaking,
    Town_SoulStoneEnchant,
    Town_SoulStoneMaking
}

public enum UnlockRequirement
{
    MasterLevel,
    Building_Attraction,
    /// <summary>
    /// OperateSkill_n has the value n + 1, so OperateSkill_1 is 2 and OperateSkill_9 is 10, leaving
    /// Event at 11.
    /// </summary>
    OperateSkill_1,
    OperateSkill_2,
    OperateSkill_3,
    OperateSkill_4,
    OperateSkill_5,
    OperateSkill_6,
    OperateSkill_7,
    OperateSkill_8,
    OperateSkill_9,
    Event
}

public enum SkillElement
{
    Fire = 1,
    Water,
    Wood,
    Light,
    Dark
}

public enum CharacterStat
{
    /// <summary>
    /// CurHP 0, MaxHP 1 and Atk 2 differ from StatType's ATK 1, MaxHp 2 and CurHp 3 in order, not
    /// just offset, and this enum has no Speed, so stats must be matched by name.
    /// </summary>
    CurHP,
    MaxHP,
    Atk,
    Critical,
    CriticalDamage,
    Defence,
    DamageReduce,
    Infect,
    Resist
}

public enum BodyPart
{
    Face,
    Hair,
    Breast,
    Arm,
    Hand,
    Abdominal,
    Back,
    Hip,
    Leg,
    Foot
}

public enum BuildingStat
{
    None,
    OutputPerHour,
    MaxStorage,
    MoneyGainBonusGroup,
    MakingSlotNum,
    RoleOpenStep,
    MaxRuneEnchant,
    RoleStep,
    EquipmentGainSlotNum,
    RandomBoxIndex,
    CompanionMakingStep
}

public enum UiScreen
{
    None,
    Mode,
    Mode_Story,
    Mode_Element,
    Mode_AncientGod,
    Mode_Challenge,
    Mode_Arena,
    Companion,
    Companion_Info,
    Companion_LevelUp,
    Companion_Evolution,
    Companion_Rune,
    Companion_Conversion,
    Town,
    Town_Rune_Enchant,
    Town_Rune_Making,
    Town_Rune_Upgrade,
    Town_RubyMine_Info,
    Town_RubyMine_Upgrade,
    Town_Attraction_Info,
    Town_Attraction_Upgrade,
    Town_Quest_Info,
    Town_Quest_Upgrade,
    Town_Achievement_Info,
    Town_Achievement_Upgrade,
    Town_CompanionLimit_Info,
    Town_CompanionLimit_Upgrade,
    Town_Braveseal_Info,
    Town_Braveseal_Upgrade,
    Shop,
    Shop_Category1
}

public enum PlaybackMode
{
    None,
    Once,
    Loop,
}

public enum SystemCheck
{
    None,
    SystemCheckRange,
}

public enum AwakenSkillSlot
{
    /// <summary>
    /// The passive slots come after Normal 0 and Ultimate 1, so AwakenPassive n holds the value n +
    /// 1.
    /// </summary>
    Normal,
    Ultimate,
    AwakenPassive1,
    AwakenPassive2,
    AwakenPassive3
}
