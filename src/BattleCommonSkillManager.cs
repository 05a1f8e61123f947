/*
 * Builds and caches one seed object per skill and upgrade step for turn battles, by copying a
 * skill record from SkillTable3 and then overlaying that record's upgrade overrides. GetSkillSeed,
 * and FindSkillSeed, which only forwards to it, looks in a dictionary keyed by skill id whose
 * value holds the seeds built so far for that skill. On a miss it creates a seed, stores it and
 * fills it through ApplySkillRecord. ApplySkillRecord copies the base fields and effect entries
 * first and only then feeds the record's upgrade items to SetOptionValue, whose effect-slot cases
 * need those entries to exist. ClearCache, which also runs when the singleton is destroyed, drops
 * every cached seed.
 */
using PELRINEX.Libs;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// 게임 턴 배틀 공용으로 사용하는 스킬 기능 구현부
public class BattleCommonSkillManager : PELRINEXMonoSingleton<BattleCommonSkillManager>
{
    /// <summary>
    /// Cache from skill id to the seeds built so far for that skill, one per upgrade step. Lists
    /// grow on demand and are emptied only by ClearCache.
    /// </summary>
    Dictionary<int, List<SkillSeedData>> upgradSkillDic=new Dictionary<int, List<SkillSeedData>>();
    /// <summary>
    /// Scratch reference reused by GetSkillSeed. Each TryGetValue call overwrites it with the
    /// requested skill's list, or with null on a miss before a new list replaces it, so its value
    /// means nothing between calls.
    /// </summary>
    List<SkillSeedData> upgStepList = new List<SkillSeedData>();
    /// <summary>
    /// Empties the cache when the singleton is torn down, so the dictionary lets go of its seed
    /// lists.
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        ClearCache();
    }

    //스킬 업그레이드 단계별로 스킬 시드 데이터 가져오기
    public SkillSeedData GetSkillSeed(int skillId,int upgStep)
    {
        // Skill id 0 counts as no skill: it returns null and never touches the cache, so callers
        // must check for null.
        if (skillId == 0)
            return null;

        SkillSeedData data = null;
        // On a miss an empty list is registered at once, so the dictionary gains a key for every
        // nonzero id that is asked for, even before any seed for it is built.
        if (!upgradSkillDic.TryGetValue(skillId, out upgStepList))
        {
            upgStepList = new List<SkillSeedData>();
            upgradSkillDic.Add(skillId, upgStepList);
        }
        // Linear search by upgrade step. Each step appears at most once per skill, because a new
        // seed is added only when this search fails.
        for(int i=0;i< upgStepList.Count;i++)
        {
            // A hit returns the cached object itself, not a copy, so any change a caller makes to
            // it is seen by every later caller asking for the same id and step.
            if (upgStepList[i].upgradeStep == upgStep)
                return upgStepList[i];
        }
        // upgradeStep must be set before ApplySkillRecord runs, because that method reads it to
        // decide how many upgrade items to apply. The seed is put in the cache first and then
        // filled in place, so the cached entry and the returned object are the same instance.
        data = new SkillSeedData();
        data.upgradeStep = upgStep;
        upgStepList.Add(data);
        ApplySkillRecord(skillId, ref data);
        return data;
    }

    /// <summary>
    /// Behaves exactly like GetSkillSeed: it returns null for id 0, and on a miss it builds and
    /// caches a new seed.
    /// </summary>
    public SkillSeedData FindSkillSeed(int skillId, int upgStep)
    {
        return GetSkillSeed(skillId, upgStep);
    }
    // 스킬 데이터 리셋
    public void ClearCache()
    {
        // Seeds already handed out stay with their holders, but later requests build new objects,
        // so a ClearCache between two calls yields different instances for the same id and step.
        upgradSkillDic.Clear();
    }
    //스킬정보 데이터 복사해서 가져오기
    public static void ApplySkillRecord(int iSkillTableIdx, ref SkillSeedData targetData)
    {
        // The record is fetched from the SkillTable3 singleton by the same id that GetSkillSeed
        // uses as its cache key.
        SkillData table = Singleton<SkillTable3>.Instance.GetRecord(iSkillTableIdx);

        // Each base seed field takes one record column whose name differs from it, so follow these
        // assignments when tracing a seed value back to its table column.
        targetData.skillType = table.Offset;

        targetData.skillActiveSystemEventType = table.Shape;  // 체크 타이밍
        targetData.skillActiveOptionEventType = table.Weight;  // 감지조건
        targetData.skillActiveOptionSeachTarget = table.Status; // 판정 대상 조건
        targetData.skillActiveOptionNumVal = table.Kind;         // 감지 대상과의 사거리 판정 너비
        targetData.skillActiveOptionVariableType = table.Mode;
        targetData.skillActiveProb = table.Param1;             // 발동확률
        targetData.skillCost = table.Speed;         //스킬 코스트
        targetData.skillCoolDownTurn = table.Range;         // 무한 발동체크 안함으로 한것

        targetData.skillEffCurActiveCount = table.Param2;  // 1시작, 최초 스킬 발동 카운트..발동후 1증가
        targetData.skillEffMaxActiveCount = table.EffectCount;  // 0은 무한발동가능
        targetData.skillRepeatCount = table.Priority;  // 반복 횟수

        
        // One EffectData is built per AffectEffList entry, in record order; list position is what
        // SetOptionValue's 1/2/3 cases address as slots 0/1/2. Entries are appended, not replaced,
        // so running this twice on one seed would duplicate effects; GetSkillSeed only passes
        // freshly created seeds.
        for (int i = 0; i < table.AffectEffList.Count; i++)
        {
            EffectData seedData = new EffectData();
            targetData.effectDataList.Add(seedData);
            //스킬 발동 체크 발동 타입
            seedData.skillActiveOptionEventType = table.AffectEffList[i].TargetType;

            //스킬 발동 체크 대상
            seedData.skillActiveOptionSeachTarget = table.AffectEffList[i].SourceType;

            //스킬 발동에 필요한 체크 밸류
            seedData.skillActiveOptionNumVal = table.AffectEffList[i].Duration;

            //스킬 발동 체크 변수 타입
            seedData.skillActiveOptionVariableType = table.AffectEffList[i].Value;

            //스킬 발동 조건 발동 체크 (최대 100)
            seedData.skillEffActiveCondProb = table.AffectEffList[i].Stacks;

            //효과 타입
            seedData.skillEffectType = table.AffectEffList[i].EffectType;

            //발동 패턴
            seedData.skillEffPatten = table.AffectEffList[i].Timing;
            //효과 타겟
            seedData.skillEffTargetType = table.AffectEffList[i].Target;

            //유지 턴수
            seedData.skillEff_CurKeepTurn = table.AffectEffList[i].MinRange;
            //성공했을때 유지 턴수
            seedData.skillEff_SucceedKeepTurn = table.AffectEffList[i].MaxRange;
            //소환할 스킬 인덱스
            seedData.spellCaIlingSkillIndex = table.AffectEffList[i].Radius;
            //효과 기본 밸류
            seedData.skillEffPowerValue = table.AffectEffList[i].Delay;

            //추가 스킬효과 기준  참조 유닛 수치(기본 공격력, 기본 방어력, 던전 레벨, 최대 생명, 방어력, 마법저항, 추가 공격력)
            seedData.AddSkillEffReferValType = table.AffectEffList[i].Trigger;

            //추가 스킬효과 대상자 판정 (본인, 남의 클론)
            seedData.AddSkillEffReferActorsType = table.AffectEffList[i].Origin;

            //추가 스킬 효과 대상자 정보(파티원 수, 파티원 직업별 마패, 파티원 스킬별 마패)
            seedData.AddSkillEffReferActorsInfos = table.AffectEffList[i].Stat;

            //추가 스킬효과 파워에 계산해줄 기준 수치
            seedData.AddSkillEffReferCoef = table.AffectEffList[i].Priority;
            //추가 스킬효과의 참조수치 수치 한계 설정
            seedData.AddSkillEffReferLimitVal = table.AffectEffList[i].Cost;

            //AI 우선도 줄여줄 이벤트 타입들 ---ob Mob
            seedData.addPriorityEventTypeM = table.AffectEffList[i].Kind;
            //AI 우선도 줄여줄 대상 타입 ( < <= >= >   or ==)  --- Var1
            seedData.aiAddPriorityInequalityCondTypeA = table.AffectEffList[i].StartCheck;
            //AI 우선도 줄여줄 이벤트 타입들 ---ob
            seedData.addPriorityEventTypeA = table.AffectEffList[i].AltKind;
            //AI 우선도 줄여줄 대상 타입 ( < <= >= > ) --- Var2
            seedData.aiAddPriorityInequalityCondTypeB = table.AffectEffList[i].EndCheck;
            //AI 우선도 줄여줄 이벤트 비교대상 값  --- Var1 Var2
            seedData.addPriorityEventCondVal = table.AffectEffList[i].Rank;
            //AI 우선도 줄여줄 값  --- Var1 Var2
            seedData.addPriorityEventAddVal = table.AffectEffList[i].Threshold;
        }
        //스킬 시드 데이터중 스킬 업그레이드 해줄 데이터
        if (targetData.upgradeStep > 0 && table.TotalEntries>0)
        {
            // Applies the first min(upgradeStep, TotalEntries) upgrade items in order, so each
            // step unlocks one more item. For example, step 3 with 5 items applies Items[0] to
            // Items[2], and step 7 with 5 items applies all five. Because SetOptionValue
            // overwrites, a later item naming the same field wins over an earlier one. This runs
            // after the effect list is built because the effect-slot cases index into it.
            int iLimitVal = Mathf.Min(targetData.upgradeStep,table.TotalEntries);
            for (int i = 0; i < iLimitVal; i++)
            {
                SlotPair info = table.Items[i];
                // Primary selects which field is overwritten and Count supplies the new value.
                SetOptionValue(ref targetData, info.Primary, info.Secondary, info.Count);
            }
        }

        // ToList makes new lists, so adding or removing items on the seed's lists leaves the table
        // record's collections unchanged.
        targetData.SkillRepeatActionIntervalFrameList = table.Values.ToList();
        targetData.fireFxTargetEffNum = table.Depth;
        targetData.fireFxStartFrameList= table.Tags.ToList();
        targetData.effShotDataList = table.Slots.ToList();

     }

    //스킬 시드데이터중 업그레이드 해줄 데이터
    public static void SetOptionValue(ref SkillSeedData sourceData, SkillDataField type, ConditionValueType itemIdx, int addData)
    {
        // Despite the parameter name, every case assigns addData outright rather than adding it to
        // the current value. Cases ending in 1, 2 and 3 write effectDataList[0], [1] and [2], so
        // the skill record must have at least that many effect entries. Enum-typed fields take
        // addData by a plain cast, which C# accepts even for numbers that no enum member defines.
        switch (type)
        {
            // None leaves the seed unchanged, so an upgrade item of this type has no effect.
            case SkillDataField.None:
                break;
            case SkillDataField.SkillActiveProb:
                sourceData.skillActiveProb = addData;
                break;
            case SkillDataField.SkillActiveOptionNumVal:
                sourceData.skillActiveOptionNumVal = addData;
                break;
            case SkillDataField.SkillCoolDownTurn:
                sourceData.skillCoolDownTurn = addData;
                break;
            case SkillDataField.SkillAIBasePriority:
                // ApplySkillRecord never sets skillAIBasePriority from the record, so in this
                // class this upgrade case is the only place it gets a value.
                sourceData.skillAIBasePriority = addData;
                break;
            case SkillDataField.SkillRepeatCount:
                sourceData.skillRepeatCount = addData;
                break;
            case SkillDataField.SkillEffCurActiveCount:
                sourceData.skillEffCurActiveCount = addData;
                break;
            case SkillDataField.EffActiveOptionEventType1:
                // First effect slot: these cases cover the same per-effect fields that
                // ApplySkillRecord fills from AffectEffList, written into the first entry.
                sourceData.effectDataList[0].skillActiveOptionEventType = (TriggerCondition)addData;
                break;
            case SkillDataField.EffActiveOptionNumVal1:
                sourceData.effectDataList[0].skillActiveOptionNumVal = addData;
                break;
            case SkillDataField.EffActiveCondProb1:
                sourceData.effectDataList[0].skillEffActiveCondProb = addData;
                break;
            case SkillDataField.EffType1:
                sourceData.effectDataList[0].skillEffectType = (EffectCatalog.EffType)addData;
                break;
            case SkillDataField.EffPattern1:
                sourceData.effectDataList[0].skillEffPatten = (EffectTiming)addData;
                break;
            case SkillDataField.EffTargetType1:
                sourceData.effectDataList[0].skillEffTargetType = (TargetSelector)addData;
                break;
            case SkillDataField.EffCurKeepTurn1:
                sourceData.effectDataList[0].skillEff_CurKeepTurn = addData;
                break;
            case SkillDataField.EffSucceedKeepTurn1:
                sourceData.effectDataList[0].skillEff_SucceedKeepTurn = addData;
                break;
            case SkillDataField.EffSpellCallingSkillIndex1:
                sourceData.effectDataList[0].spellCaIlingSkillIndex = addData;
                break;
            case SkillDataField.EffPowerVal1:
                sourceData.effectDataList[0].skillEffPowerValue = addData;
                break;
            case SkillDataField.EffAddedReferValueType1:
                sourceData.effectDataList[0].AddSkillEffReferValType = (EffectValueKind)addData;
                break;
            case SkillDataField.EffAddedReferActorsType1:
                sourceData.effectDataList[0].AddSkillEffReferActorsType = (TargetSelector)addData;
                break;
            case SkillDataField.EffAddedReferActorsInfos1:
                sourceData.effectDataList[0].AddSkillEffReferActorsInfos = (StatType2)addData;
                break;
            case SkillDataField.EffAddedReferCoef1:
                sourceData.effectDataList[0].AddSkillEffReferCoef = addData;
                break;
            case SkillDataField.EffAddedReferLimitVal1:
                sourceData.effectDataList[0].AddSkillEffReferLimitVal = addData;
                break;
            case SkillDataField.EffAIAddPriorityEventTypeM1:
                sourceData.effectDataList[0].addPriorityEventTypeM = (AIPriorityEventType)addData;
                break;
            case SkillDataField.EffAIInequalityCondTypeA1:
                sourceData.effectDataList[0].aiAddPriorityInequalityCondTypeA = (CompareOperator)addData;
                break;
            case SkillDataField.EffAIAddPriorityEventTypeA1:
                sourceData.effectDataList[0].addPriorityEventTypeA = (AIPriorityEventType)addData;
                break;
            case SkillDataField.EffAIInequalityCondTypeB1:
                sourceData.effectDataList[0].aiAddPriorityInequalityCondTypeB = (CompareOperator)addData;
                break;
            case SkillDataField.EffAIAddPriorityEventCondValB1:
                sourceData.effectDataList[0].addPriorityEventCondVal = addData;
                break;
            case SkillDataField.EffAIAddPriorityEventAddVal1:
                sourceData.effectDataList[0].addPriorityEventAddVal = addData;
                break;
            case SkillDataField.EffActiveOptionEventType2:
                // Second effect slot: the same field set as the first slot, written into
                // effectDataList[1].
                sourceData.effectDataList[1].skillActiveOptionEventType = (TriggerCondition)addData;
                break;
            case SkillDataField.EffActiveOptionNumVal2:
                sourceData.effectDataList[1].skillActiveOptionNumVal = addData;
                break;
            case SkillDataField.EffActiveCondProb2:
                sourceData.effectDataList[1].skillEffActiveCondProb = addData;
                break;
            case SkillDataField.EffType2:
                sourceData.effectDataList[1].skillEffectType = (EffectCatalog.EffType)addData;
                break;
            case SkillDataField.EffPattern2:
                sourceData.effectDataList[1].skillEffPatten = (EffectTiming)addData;
                break;
            case SkillDataField.EffTargetType2:
                sourceData.effectDataList[1].skillEffTargetType = (TargetSelector)addData;
                break;
            case SkillDataField.EffCurKeepTurn2:
                sourceData.effectDataList[1].skillEff_CurKeepTurn = addData;
                break;
            case SkillDataField.EffSucceedKeepTurn2:
                sourceData.effectDataList[1].skillEff_SucceedKeepTurn = addData;
                break;
            case SkillDataField.EffSpellCallingSkillIndex2:
                sourceData.effectDataList[1].spellCaIlingSkillIndex = addData;
                break;
            case SkillDataField.EffPowerVal2:
                sourceData.effectDataList[1].skillEffPowerValue = addData;
                break;
            case SkillDataField.EffAddedReferValueType2:
                sourceData.effectDataList[1].AddSkillEffReferValType = (EffectValueKind)addData;
                break;
            case SkillDataField.EffAddedReferActorsType2:
                sourceData.effectDataList[1].AddSkillEffReferActorsType = (TargetSelector)addData;
                break;
            case SkillDataField.EffAddedReferActorsInfos2:
                sourceData.effectDataList[1].AddSkillEffReferActorsInfos = (StatType2)addData;
                break;
            case SkillDataField.EffAddedReferCoef2:
                sourceData.effectDataList[1].AddSkillEffReferCoef = addData;
                break;
            case SkillDataField.EffAddedReferLimitVal2:
                sourceData.effectDataList[1].AddSkillEffReferLimitVal = addData;
                break;

            case SkillDataField.EffAIAddPriorityEventTypeM2:
                sourceData.effectDataList[1].addPriorityEventTypeM = (AIPriorityEventType)addData;
                break;
            case SkillDataField.EffAIInequalityCondTypeA2:
                sourceData.effectDataList[1].aiAddPriorityInequalityCondTypeA = (CompareOperator)addData;
                break;
            case SkillDataField.EffAIAddPriorityEventTypeA2:
                sourceData.effectDataList[1].addPriorityEventTypeA = (AIPriorityEventType)addData;
                break;
            case SkillDataField.EffAIInequalityCondTypeB2:
                sourceData.effectDataList[1].aiAddPriorityInequalityCondTypeB = (CompareOperator)addData;
                break;
            case SkillDataField.EffAIAddPriorityEventCondValB2:
                sourceData.effectDataList[1].addPriorityEventCondVal = addData;
                break;
            case SkillDataField.EffAIAddPriorityEventAddVal2:
                sourceData.effectDataList[1].addPriorityEventAddVal = addData;
                break;


            case SkillDataField.EffActiveOptionEventType3:
                // Third effect slot: the same field set again. There are no cases for a fourth
                // slot, so effects past the third cannot be changed by upgrade items.
                sourceData.effectDataList[2].skillActiveOptionEventType = (TriggerCondition)addData;
                break;
            case SkillDataField.EffActiveOptionNumVal3:
                sourceData.effectDataList[2].skillActiveOptionNumVal = addData;
                break;
            case SkillDataField.EffActiveCondProb3:
                sourceData.effectDataList[2].skillEffActiveCondProb = addData;
                break;
            case SkillDataField.EffType3:
                sourceData.effectDataList[2].skillEffectType = (EffectCatalog.EffType)addData;
                break;
            case SkillDataField.EffPattern3:
                sourceData.effectDataList[2].skillEffPatten = (EffectTiming)addData;
                break;
            case SkillDataField.EffTargetType3:
                sourceData.effectDataList[2].skillEffTargetType = (TargetSelector)addData;
                break;
            case SkillDataField.EffCurKeepTurn3:
                sourceData.effectDataList[2].skillEff_CurKeepTurn = addData;
                break;
            case SkillDataField.EffSucceedKeepTurn3:
                sourceData.effectDataList[2].skillEff_SucceedKeepTurn = addData;
                break;
            case SkillDataField.EffSpellCallingSkillIndex3:
                sourceData.effectDataList[2].spellCaIlingSkillIndex = addData;
                break;
            case SkillDataField.EffPowerVal3:
                sourceData.effectDataList[2].skillEffPowerValue = addData;
                break;
            case SkillDataField.EffAddedReferValueType3:
                sourceData.effectDataList[2].AddSkillEffReferValType = (EffectValueKind)addData;
                break;
            case SkillDataField.EffAddedReferActorsType3:
                sourceData.effectDataList[2].AddSkillEffReferActorsType = (TargetSelector)addData;
                break;
            case SkillDataField.EffAddedReferActorsInfos3:
                sourceData.effectDataList[2].AddSkillEffReferActorsInfos = (StatType2)addData;
                break;
            case SkillDataField.EffAddedReferCoef3:
                sourceData.effectDataList[2].AddSkillEffReferCoef = addData;
                break;
            case SkillDataField.EffAddedReferLimitVal3:
                sourceData.effectDataList[2].AddSkillEffReferLimitVal = addData;
                break;

            case SkillDataField.EffAIAddPriorityEventTypeM3:
                sourceData.effectDataList[2].addPriorityEventTypeM = (AIPriorityEventType)addData;
                break;
            case SkillDataField.EffAIInequalityCondTypeA3:
                sourceData.effectDataList[2].aiAddPriorityInequalityCondTypeA = (CompareOperator)addData;
                break;
            case SkillDataField.EffAIAddPriorityEventTypeA3:
                sourceData.effectDataList[2].addPriorityEventTypeA = (AIPriorityEventType)addData;
                break;
            case SkillDataField.EffAIInequalityCondTypeB3:
                sourceData.effectDataList[2].aiAddPriorityInequalityCondTypeB = (CompareOperator)addData;
                break;
            case SkillDataField.EffAIAddPriorityEventCondValB3:
                sourceData.effectDataList[2].addPriorityEventCondVal = addData;
                break;
            case SkillDataField.EffAIAddPriorityEventAddVal3:
                sourceData.effectDataList[2].addPriorityEventAddVal = addData;
                break;

            default:
                // Any SkillDataField value without a case, including members added later, ends up
                // here. The message names the enum type and the value, it is reported under the
                // EnumSetting category, and the seed is left unchanged.
                string strError = string.Format("{0}의 {1} 설정이 되어 있지않습니다", type.GetType().Name, type);
                ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, strError, 1);
                break;
        }
    }
}
