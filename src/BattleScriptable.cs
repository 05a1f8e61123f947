/*
 * Holds battle settings as a Unity ScriptableObject asset: resource path strings, effect index
 * tables, durations, tints, counts and positions, grouped into nested serializable classes. It has
 * no methods, so other code fetches the asset and reads its fields directly.
 * BattleSkillInfoManager, for example, gets it through PELRINEXScriptableManager and reads
 * SkillInfoPath. Header and Space attributes only lay out the inspector. Range attributes limit
 * inspector sliders but do not check values assigned from code.
 */
using System;
using UnityEngine;

public class BattleScriptable : ScriptableObject
{
    /// <summary>
    /// Because the nested classes are marked Serializable, Unity stores them inline in the asset
    /// and shows each one as a foldout. Without the attribute, fields of these types would not be
    /// saved.
    /// </summary>
    [Serializable]
    public class AwakenUIPathData
    {
        public string framePath;
        public string gaugePath;
        public string SkillStatus;
        public string skillIconPath;
    }
    [Serializable]
    public class BattleQuestPathData
    {
        public string framePath;
        public string imagePath;
        public string bgPath;
        public string infoPath;
    }
    [Serializable]
    public class BattleQuestSpawnData
    {
        /// <summary>
        /// The two arrays are independent, and nothing here keeps their lengths equal.
        /// </summary>
        public Vector3[] startPositions;
        public Vector3[] IdlePositions;
    }
    [Serializable]
    public class ButtonSpinePathData
    {
        public string autoPath;
        public string pausePath;
        public string speedPath;
        public string turnSkipPath;
        public string battleLogPath;
        [Space]
        public string skillIconBGPath;
        public string skillIconFramePath;
        public string skillIStatusPath;
        public string skillFramePath;
        public string skillIconPath;
    }
    [Serializable]
    public class CompanionActionStaminaPathData
    {
        public string framePath;
        public string gaugeLightPath;
        public string glowGaugePath;
        public string innerGaugePath;
        public string outerGaugePath;
        /// <summary>
        /// The slider runs from 0.1 to 1, so the default of 1 is its maximum.
        /// </summary>
        [Range(0.1f, 1f)]
        public float frameScale = 1f;
    }
    [Serializable]
    public class CompanionDisplaySlotCountData
    {
        /// <summary>
        /// These initial values (1, 3, 1) apply only to a newly created asset, and values saved in
        /// the asset replace them on load.
        /// </summary>
        public int damageSlotCount = 1;
        public int spellInfoSlotCount = 3;
        public int judgeSlotCount = 1;
    }
    [Serializable]
    public class CompanionHPPathData
    {
        public string framePath;
        public string gaugeLightPath_Inner;
        public string gaugeLightPath_Outer;
        public string glowGaugePath_Inner;
        public string innerGaugePath;
        public string outerGaugePath;
        [Range(0.1f, 1f)]
        public float frameScale = 1f;
    }
    [Serializable]
    public class CompanonActorColliderData
    {
        /// <summary>
        /// Both vectors default to zero. Four fields of BattleScriptable use this type: collider,
        /// bounds, trigger collider and guard collider.
        /// </summary>
        public Vector2 offset;
        public Vector2 size;
    }
    [Serializable]
    public class DamageElementFxData
    {
        /// <summary>
        /// These are plain ints with no range, so each index defaults to 0 until it is set in the
        /// asset.
        /// </summary>
        public int FireFxIndex;
        public int WaterFxIndex;
        public int WoodFxIndex;
        public int LightFxIndex;
        public int DarkFxIndex;
        public int CommonFxIndex;
    }
    [Serializable]
    public class EnemyBossData
    {
        /// <summary>
        /// The three arrays are separate lists, and their lengths are not tied together here.
        /// </summary>
        public Vector3[] enmeyPositions;
        public Vector3[] enmeyScales;
        public int[] enemyDisplaySlotIndexs;
        [Space]
        public string bossActorPath;
        public string preifxBossBGPath;
        [Space]
        public string cardFramePath;
        public string upgradeStepPath;
        public string upgradeStepFxPath;
        [Space]
        public string hpFramePath;
        public string hpGaugeLightPath_Inner;
        public string hpGaugeLightPath_Outer;
        public string hpGlowGaugePath_Inner;
        public string hpInnerGaugePath;
        public string hpOuterGaugePath;
        [Space]
        public string actionStaminaFramePath;
        public string actionStaminaGaugeLightPath;
        public string actionStaminaGlowGaugePath;
        public string actionStaminaInnerGaugePath;
        public string actionStaminaOuterGaugePath;
        [Space]
        public string spellTurnListPath;
    }
    [Serializable]
    public class FrameSpinePathData
    {
        public string topPath;
        public string bottomPath;
    }
    [Serializable]
    public class GlobalCommonFxData
    {
        public int questCompleteFxIndex;
    }
    [Serializable]
    public class GlobalJudgeFxData
    {
        public int criticalFxIndex;
        public int defenceFxIndex;
        public int infectFxIndex;
        public int resistFxIndex;
        public int absorbFxIndex;
        public int immuneFxIndex;
        public int invincibleFxIndex;
        public int ignoreFxIndex;
        public int cantHealFxIndex;
        public int invalidityFxIndex;
        public int silenceFxIndex;
    }
    [Serializable]
    public class GlobalShotFxData
    {
        public int baseFxIndex;
        public int powerFxIndex;
        public int directFxIndex;
        public int groundFxIndex;
    }
    [Serializable]
    public class RoundOrderListData
    {
        public string roundOrderListPath;
        public string roundOrderIdentifyPath;
        public string roundOrderThumbnailPath;
        /// <summary>
        /// Vector3.one means unscaled, so both turn scales leave size unchanged until the asset
        /// sets them.
        /// </summary>
        public Vector3 activeTurnScale = Vector3.one;
        public Vector3 commonTurnScale = Vector3.one;
    }
    [Serializable]
    public class SkillNamePathData
    {
        public string bgPath;
        public string iconFramePath;
        public string skillIconPath;
        public string skillNamePath;
    }
    [Serializable]
    public class UltimateSkillPathData
    {
        public string buttonPath;
        public string coverGaugePath;
        public string flowPath;
        public string numberPath;
    }

    [Header("[스폰 좌표]")]
    public Vector3[] SpawnPositions;
    public Vector3[] SpawnOffsets;

    [Header("[Companion Acotr 경로]")]
    public string CompanionActorPath;

    [Header("[Companion Actor CardFrame]")]
    [Obsolete("삭제 예정")]
    public string CompanionCardFramePath;

    [Header("[Companion Actor Element]")]
    [Obsolete("삭제 예정")]
    public string CompanionActorElementPath;

    [Header("[Companion Actor Target]")]
    public string CompanionActorTargetPath;

    [Header("[Companion Awaken Fx]")]
    public string CompanionAwakenFxPath;

    [Header("[Companion Stun]")]
    public string CompanionStunPath;

    [Header("[Companion Level]")]
    public string CompanionLevelPath;

    [Header("[Companion Class]")]
    public string CompanionClassPath;

    [Header("[Companion Awaken]")]
    public string CompanionAwakenPath;

    public string CompanionDetailPath;

    [Header("[Companion Pos]")]
    public string CompanionPosPath;

    [Header("[Companion Particle]")]
    [Obsolete("사용 보류")]
    public string CompanionParticlePath;

    [Header("[Companion UpgradeStep]")]
    [Obsolete("사용 보류")]
    public string CompanionUpgradeStepPath;

    [Header("[Companion Turn]")]
    public string CompanionTurnPath;

    public string CompanionTurnEffectPath;

    public string CompanionStatePath;

    /// <summary>
    /// Defaults to false on a new asset.
    /// </summary>
    public bool IsCompanionEnabled;

    [Header("[데미지 텍스트]")]
    public string DamageTextPath;

    [Header("[판정]")]
    public string JudgePath;

    [Header("[대화]")]
    public string DialoguePath;

    [Header("[스펠 인포]")]
    public string SpellInfoPath;

    [Header("[스펠 턴]")]
    public string SpellTurnPath;

    /// <summary>
    /// SkillInfoPath is read by BattleSkillInfoManager.SpawnSkillInfos. If it is null or empty,
    /// that method reports a ResourceLoad error and spawns nothing.
    /// </summary>
    public string SpellBasePath;

    public string SpellEffectPath;

    public string SpellCastPath;

    public string SpellRangePath;

    [Header("[스펠 Get]")]
    public string SpellGetPath;

    public string SpellFxPath;

    public string SkillDetailPath;

    [Header("[스킬 인포]")]
    public string SkillInfoPath;

    public string SkillExtraPath;

    /// <summary>
    /// Defaults to Vector3.zero.
    /// </summary>
    public Vector3 SkillOffset;

    [Header("[궁극 스킬 가능 Fx]")]
    public string UltimateFxPath;

    [Header("[업그레이드 이름]")]
    public string UpgradeNamePath;

    [Header("[각성 패시브 이름]")]
    public string AwakenPassiveNamePath;

    [Header("[각성 활성화]")]
    public string AwakenActivePath;

    [Header("[Miseenscene Hide]")]
    public string MiseensceneHidePath;

    public string ScenePath;

    [Header("[Phase Info]")]
    public string PhaseInfoPath;

    [Header("[임시 각성 연출 표시]")]
    public bool ShowTempAwakenEffect;

    [Space]
    public int[] PrimaryFxIndexes = new int[5];

    /// <summary>
    /// A new asset starts with three zero entries, with the same resizing caveat as
    /// PrimaryFxIndexes.
    /// </summary>
    [Space]
    public int[] SecondaryFxIndexes = new int[3];

    [Header("[Companion Acotr Collider]")]
    public CompanonActorColliderData CompanionActorCollider = new CompanonActorColliderData();

    public CompanonActorColliderData CompanionActorBounds = new CompanonActorColliderData();

    [Space]
    public CompanonActorColliderData CompanionActorTriggerCollider = new CompanonActorColliderData();

    public CompanonActorColliderData CompanionActorGuardCollider = new CompanonActorColliderData();

    [Header("[Companion Appear]")]
    public float CompanionAppearTime = 0.2f;

    public float CompanionAppearDelay = 0.2f;

    [Header("[Companion Status]")]
    public CompanionHPPathData CompanionHPPaths = new CompanionHPPathData();

    [Space]
    public CompanionHPPathData CompanionHPPathsSecondary = new CompanionHPPathData();

    [Space]
    public CompanionActionStaminaPathData CompanionActionStaminaPaths = new CompanionActionStaminaPathData();

    [Space]
    public CompanionActionStaminaPathData CompanionActionStaminaPathsSecondary = new CompanionActionStaminaPathData();

    [Header("[Companion Display Slot]")]
    public CompanionDisplaySlotCountData CompanionDisplaySlotCounts = new CompanionDisplaySlotCountData();

#region HP - Decrease, Increase, Inner, Glow

    /// <summary>
    /// HP durations use sliders from 0.1 to 10 with a default of 1. The two fields marked Obsolete
    /// here still serialize like the rest.
    /// </summary>
    [Range(0.1f, 10.0f)]
    [Obsolete("2018.7.7 삭제 예정")]
    [Header("[HP Inner 시간]")]
    public float HpInnerDuration = 1;

    [Obsolete("2018.7.7 삭제 예정")]
    [Range(0.1f, 10.0f)]
    [Header("[HP Glow 시간]")]
    public float HpGlowDuration = 1;

    [Header("[HP Increase 시간]")]
    [Range(0.1f, 10.0f)]
    public float HpIncreaseDuration = 1;

    [Range(0.1f, 10.0f)]
    public float HpIncreaseEffectDuration = 1;

    [Range(0.1f, 10.0f)]
    public float HpIncreaseFlashDuration = 1;

    [Header("[HP Decrease 시간]")]
    [Range(0.1f, 10.0f)]
    public float HpDecreaseDuration = 1;

    [Range(0.1f, 10.0f)]
    public float HpDecreaseEffectDuration = 1;

    [Range(0.1f, 10.0f)]
    public float HpDecreaseFlashDuration = 1;

    [Range(0.1f, 10.0f)]
    public float HpDecreaseTrailDuration = 1;

#endregion

#region Transition - Companion

    [Header("[Speed 증가 시간]")]
    [Range(0.01f, 10.0f)]
    public float SpeedIncreaseDuration = 1;

#endregion

    /// <summary>
    /// Range with float bounds on an int field gives an integer slider from 1 to 100 in the
    /// inspector.
    /// </summary>
    [Range(1f, 100f)]
    public int DefaultShotCount = 1;

    [Header("[데미지 속성 Fx 인덱스]")]
    [Obsolete("사용 보류")]
    public DamageElementFxData DamageElementFxIndexes = new DamageElementFxData();

    [Header("[판정 Fx 인덱스]")]
    public GlobalJudgeFxData JudgeFxIndexes = new GlobalJudgeFxData();

    [Header("[피격 Fx 인덱스]")]
    public GlobalShotFxData ShotFxIndexes = new GlobalShotFxData();

    [Header("[공통 Fx 인덱스]")]
    public GlobalCommonFxData CommonFxIndexes = new GlobalCommonFxData();

    [Range(0.1f, 5f)]
    public float AwakenEffectScale = 1f;

    [Space]
    public Color PrimaryTint = Color.white;

    public Color SecondaryTint = Color.white;

    public Color TertiaryTint = Color.white;

    [Space]
    public Color HighlightTint = Color.white;

    public Color ShadowTint = Color.white;

    public Color OutlineTint = Color.white;

    /// <summary>
    /// The element, shot and global effect counts each default to 10 and have no range limit.
    /// </summary>
    public int ElementFxCount = 10;

    [Header("[Shot Fx Count]")]
    public int ShotFxCount = 10;

    [Header("[Global Fx Count]")]
    public int GlobalFxCount = 10;

    [Header("[스킬 이름]")]
    public SkillNamePathData SkillNamePaths = new SkillNamePathData();

    public int SkillSlotCount = 10;

    [Range(0.0f, 5f)]
    public float UltimateCastDuration = 0.1f;

    [Header("[궁극 스킬]")]
    public float UltimateSkillDuration = 0.5f;

    /// <summary>
    /// The rate (0.5) and maximum (2) are independent floats, and nothing here makes the rate stay
    /// below the maximum.
    /// </summary>
    public float UltimateGaugeRate = 0.5f;

    public float UltimateGaugeMax = 2f;

    [Header("[궁극 스킬 게이지]")]
    public UltimateSkillPathData UltimateSkillGaugePaths = new UltimateSkillPathData();

    /// <summary>
    /// An int, unlike the float gauge rate and maximum.
    /// </summary>
    public int UltimateGaugeCost = 9;

    /// <summary>
    /// Round and turn counts both start at 1 on a new asset.
    /// </summary>
    public int InitialRoundCount = 1;

    public int InitialTurnCount = 1;

    [Header("[Enemy Boss]")]
    [Space]
    public EnemyBossData EnemyBossPaths = new EnemyBossData();

    /// <summary>
    /// A separate instance from EnemyBossPaths, so each boss set holds its own arrays and paths.
    /// </summary>
    [Space]
    public EnemyBossData EnemyBossSecondaryPaths = new EnemyBossData();

    [Header("[Round Order]")]
    public RoundOrderListData RoundOrderPaths = new RoundOrderListData();

    [Header("[전투 퀘스트]")]
    public BattleQuestPathData BattleQuestPaths = new BattleQuestPathData();

    [Header("[전투 퀘스트 좌표]")]
    public BattleQuestSpawnData BattleQuestSpawnPositions = new BattleQuestSpawnData();

    [Header("[버튼]")]
    public ButtonSpinePathData ButtonSpinePaths = new ButtonSpinePathData();

    [Header("[프레임]")]
    public FrameSpinePathData FrameSpinePaths = new FrameSpinePathData();

    [Header("[AwakenUI]")]
    public AwakenUIPathData AwakenUIPaths = new AwakenUIPathData();

    [Range(0.1f, 2.0f)]
    [Header("[Companion 정보 보기 터치 대기 시간]")]
    public float CompanionInfoTouchDelay = 1;

    [Range(0.0f, 10.0f)]
    [Header("[Shot Camera Shake]")]
    public float ShotCameraShakeAmount = 1;

    [Range(0.0f, 10.0f)]
    public float ShotCameraShakeDuration = 1;

#region Battle - Transition

    /// <summary>
    /// The range keeps the limit above zero, from 0.001 up to 1000, with a default of 10.
    /// </summary>
    [Range(0.001f, 1000f)]
    public float TimeScaleLimit = 10;

#endregion
}
