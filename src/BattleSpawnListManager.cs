/*
 * Keeps per-category pools of prebuilt CompanionActor objects and arranges them into an ally group
 * and an enemy group for a battle. CreatePool loads one prefab per category and parks the copies,
 * inactive and parented under this manager, in a MyStorage. GetObjectForType moves an actor from
 * the idle list to the in-use list, and DeactivateAndReAllocateData moves it back. SpawnAllies and
 * SpawnEnemies first reset their group, which hands the previous actors back to the pools, then
 * draw new ones and set names, parents, positions and slot indexes. CreatePool must have run, with
 * enough copies, for every category a spawn needs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public class BattleSpawnListManager : PELRINEXMonoSingleton<BattleSpawnListManager>
{
    /// <summary>
    /// Created on the first SpawnAllies as a child of this manager; every ally is parented here and
    /// placed by local position.
    /// </summary>
    private GameObject allyCenter;
    /// <summary>
    /// Created on the first SpawnEnemies; only enemies of a round without a boss are parented here,
    /// while boss-round actors go under the manager's own transform.
    /// </summary>
    private GameObject enemyCenter;
    private IEnumerator coroutine;
    /// <summary>
    /// Ally group, filled by SpawnAllies and emptied by ResetAllyGroup; it draws from the Common
    /// pool, the same pool non-boss enemies use.
    /// </summary>
    private CompanionGroup spawnCommonList = new CompanionGroup();
    private CompanionGroup spawnEnemyList = new CompanionGroup();
    /// <summary>
    /// One MyStorage per NoticeCategory, filled by CreatePool. GetObjectForType fails for any kind
    /// not created here first.
    /// </summary>
    private Dictionary<NoticeCategory, MyStorage> listEnablrSpawnDic = new Dictionary<NoticeCategory, MyStorage>();
    
    public  bool             isRotate { get; private set; }
    
    /// <summary>
    /// Destroy시 호출
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        //각 스폰 정보 초기화
        spawnCommonList?.Reset();
        // Reset hands group actors back to the pools only while HasInstance is true.
        // DestroyAllPools then destroys every pooled actor, idle or in use, so none is left behind
        // either way.
        spawnEnemyList?.Reset();
        
        //부를 수 있는 스폰 오브젝트 제거
        DestroyAllPools();
        
        //라운드 리준을 꺼 줍니다
        if (allyCenter != null)
        {
            Destroy(allyCenter);
        }
        if (enemyCenter != null)
        {
            Destroy(enemyCenter);
        }

        if (coroutine != null)
        {
            StopCoroutine(coroutine);
            coroutine = null;
        }
        isRotate = false;
    }
    
    /// <summary>
    /// 생성시에 각 종류별 몬스터를 지정한 갯수 만큼 생성하여 둡니다
    /// 전투 시작 및 전투 중 소환 과정에서 사용될 스폰리스트 풀을 관리 합니다
    /// </summary>
    /// <param name="pCompanionType"></param>
    /// <param name="pSpawnCount"></param>
    public void CreatePool(NoticeCategory pCompanionType, int pSpawnCount)
    {
        // ClearPool destroys every actor already built for this category, including any still held
        // in a group, before new copies are made. It runs even when the category turns out to be
        // unsupported below.
        ClearPool(pCompanionType);

        BattleScriptable pBattleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        
        string pCompanionResPath = string.Empty;
        
        // Only Common, Boss_Element and Boss_AncientGod have a prefab path; any other category
        // logs an EnumSetting error and returns, leaving that category with no pool.
        switch (pCompanionType)
        {
            case NoticeCategory.Common:
                pCompanionResPath = pBattleScriptable.CompanionActorPath;
                break;
            case NoticeCategory.Boss_Element:
                pCompanionResPath = pBattleScriptable.EnemyBossPaths.bossActorPath;
                break;
            case NoticeCategory.Boss_AncientGod:
                pCompanionResPath = pBattleScriptable.EnemyBossSecondaryPaths.bossActorPath;
                break;
            default:
                string pLogMsg = string.Format("{0}의 {1} 설정이 되어 있지않습니다", pCompanionType.GetType().Name, pCompanionType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.SetError(ErrorProcessManager.ErrorCategory.EnumSetting, pLogMsg);
                return;
        }

        if (string.IsNullOrEmpty(pCompanionResPath))
        {
            string pBuilderLog = string.Format("리소스 경로가 없습니다");
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.SetError(ErrorProcessManager.ErrorCategory.ResourceLoad, pBuilderLog);
            return;
        }
        var pObjBaseCompanion = UiHelper.LoadResource<GameObject>(pCompanionResPath);
        
        // A prefab that fails to load returns without an error report here and leaves no pool
        // entry, so later draws for this category log the "not created" error.
        if (pObjBaseCompanion == null)
        {
            return;
        }
        // With pSpawnCount of zero or less no copy is made. The MyStorage entry is only created
        // when the first copy reaches DeactivateAndReAllocateData, so the category stays absent
        // from listEnablrSpawnDic.
        for (var i = 0; i < pSpawnCount; i++)
        {
            var pNewObject = Instantiate(pObjBaseCompanion);
            TransformHelper.SetLayer(pNewObject.transform, LayerUtility.GetLayerIndex(LayerUtility.LayerKind.CompanionActor));
            // The prefab may lack a CompanionActor; one is added so every pooled object can be
            // handled through that type.
            CompanionActor pNewCompanionActor = pNewObject.GetComponent<CompanionActor>();
            if (pNewCompanionActor == null)
            {
                pNewCompanionActor = pNewObject.AddComponent<CompanionActor>();
            }
            
            // companionType must be set before DeactivateAndReAllocateData, which files the actor
            // under that key.
            pNewCompanionActor.companionType = pCompanionType;
            // Gives the pooled name, e.g. CompanionActor_Common; CompanionGroup.Reset restores
            // this same form when an actor comes back.
            pNewCompanionActor.name = string.Format("{0}_{1}", pNewCompanionActor.GetType().Name, pNewCompanionActor.companionType);
                
            // Parks the copy inactive under this manager at the back of the idle list for its
            // category.
            DeactivateAndReAllocateData(pNewCompanionActor);
        }
    }
    
    /// <summary>
    /// 부를 수 있는 스폰 오브젝트 제거
    /// </summary>
    public void DestroyAllPools()
    {
        // Destroys idle and in-use actors of every category and empties the dictionary; after this
        // each category needs CreatePool again before any spawn.
        if (listEnablrSpawnDic.Count != 0)
        {
            foreach (var item in listEnablrSpawnDic.Values)
            {
                item.DestroyObject();
            }
            listEnablrSpawnDic.Clear();
        }
    }
    
    /// <summary>
    /// 몬스터 소환사전에서 스폰오브젝트를 제거 한다
    /// </summary>
    /// <param name="pCompanionType"></param>
    public void ClearPool(NoticeCategory pCompanionType)
    {
        // A category with no entry is ignored; otherwise every actor built for it is destroyed,
        // whether idle or handed out.
        if (listEnablrSpawnDic.TryGetValue(pCompanionType, out var sListVo))
        {
            sListVo.DestroyObject();
            sListVo = null;
            listEnablrSpawnDic.Remove(pCompanionType);
        }
    }
    
    /// <summary>
    /// Returns the group object itself, not a copy, so callers see later spawns and resets.
    /// </summary>
    public CompanionGroup GetAllyGroup()
    {
        return spawnCommonList;
    }
    
    public CompanionGroup GetEnemyGroup()
    {
        return spawnEnemyList;
    }

    /// <summary>
    /// 아군 소환정보 생성
    /// </summary>
    /// <param name="pActorDataArray"></param>
    /// <param name="pMainCompanionIndex">메인캐릭터의 위치</param>
    /// <param name="pSubCompanionIndex">서브캐릭터의 위치</param>
    public void SpawnAllies(ActorData[] pActorDataArray, int pMainCompanionIndex, int pSubCompanionIndex)
    {
        // Returning the previous allies first puts them back in the Common pool, so the same
        // actors can be drawn again in this call.
        ResetAllyGroup();
        
        if (allyCenter == null)
        {
            allyCenter = new GameObject("AllyCenter");
            allyCenter.transform.SetParent(this.transform, false);
        }
        
        CompanionActor pBaseCompanionActor = null;
        for (int i = 0; i < pActorDataArray.Length; i++)
        {
            // Allies and non-boss enemies both draw from the Common pool, so it must hold enough
            // idle actors for both groups at once. When the pool is missing or exhausted this
            // returns null after logging an error.
            pBaseCompanionActor = GetObjectForType(NoticeCategory.Common);
            pBaseCompanionActor.name = string.Format("{0}_{1}_{2}", pBaseCompanionActor.GetType().Name, CompanionActor.ActorType.Ally, i);
            
            spawnCommonList.AddCompanionActor(pBaseCompanionActor);
            pBaseCompanionActor.SetActorMotion(pActorDataArray[i], CompanionActor.ActorType.Ally);
            
            // worldPositionStays is false, so the actor keeps its local values under AllyCenter;
            // SetActiveSummonState sets the final local position.
            pBaseCompanionActor.transform.SetParent(allyCenter.transform, false);
            // For allies the slot index, the spawnListIndex from AddCompanionActor and the array
            // position are all the same number i.
            pBaseCompanionActor.displaySlotIndex = i;
        }
        
        spawnCommonList.mainCompanionIndex = pMainCompanionIndex;
        spawnCommonList.subCompanionIndex  = pSubCompanionIndex;
        
        // Places ally i at SpawnPositions[i] relative to AllyCenter; SpawnPositions must have at
        // least as many entries as allies.
        SetActiveSummonState(spawnCommonList, true, 0);
    }
    
    /// <summary>
    /// 적군 소환정보 생성
    /// </summary>
    /// <param name="pActorDataArray"></param>
    /// <param name="pMainCompanionIndex">메인캐릭터의 위치</param>
    /// <param name="pSubCompanionIndex">서브캐릭터의 위치</param>
    public void SpawnEnemies(ActorData[] pActorDataArray, int pMainCompanionIndex, int pSubCompanionIndex)
    {
        // Returns the previous enemies, boss actors included, to their own category pools before
        // the new draw.
        ResetEnemyGroup();
        BattleScriptable pBattleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();

        if (enemyCenter == null)
        {
            enemyCenter = new GameObject("EnemyCenter");
            enemyCenter.transform.SetParent(this.transform, false);
        }

        CompanionActor pBaseCompanionActor = null;
        // isBoss is cleared here rather than in CompanionGroup.Reset, so it reflects only the
        // current call.
        spawnEnemyList.isBoss = false;
        
        NoticeCategory pCompanionActorType = NoticeCategory.Common;
        // Only the first boss entry decides the layout. For data typed Common, Boss_Element,
        // Common the loop stops at index 1, selects the Boss_Element branch and sets isBoss. With
        // no boss entry the type stays Common.
        for (int i = 0; i < pActorDataArray.Length; i++)
        {
            if (pActorDataArray[i].baseData.type == NoticeCategory.Boss_Element || pActorDataArray[i].baseData.type == NoticeCategory.Boss_AncientGod)
            {
                pCompanionActorType = pActorDataArray[i].baseData.type;
                spawnEnemyList.isBoss = true;
                break;
            }
        }
        
        // The slot table depends on head count. With exactly three enemies SecondaryFxIndexes is
        // used, and with any other count PrimaryFxIndexes. The chosen table needs at least one
        // entry per enemy.
        if (pCompanionActorType == NoticeCategory.Common)
        {
            //몬스터 인원수
            int[] pCompanionIndexArray = pActorDataArray.Length == 3 ? pBattleScriptable.SecondaryFxIndexes : pBattleScriptable.PrimaryFxIndexes;
            
            for (int i = 0; i < pActorDataArray.Length; i++)
            {
                pBaseCompanionActor = GetObjectForType(NoticeCategory.Common);
                pBaseCompanionActor.name = string.Format("{0}_{1}_{2}", pBaseCompanionActor.GetType().Name, CompanionActor.ActorType.Enemy, i);
                spawnEnemyList.AddCompanionActor(pBaseCompanionActor);
                pBaseCompanionActor.SetActorMotion(pActorDataArray[i], CompanionActor.ActorType.Enemy);
                pBaseCompanionActor.transform.SetParent(enemyCenter.transform, false);
                // Each enemy's slot number is looked up once and used twice. For example, actor 2
                // of three goes to world position SpawnOffsets[SecondaryFxIndexes[2]] and gets
                // that same number as displaySlotIndex.
                pBaseCompanionActor.transform.position = pBattleScriptable.SpawnOffsets[pCompanionIndexArray[i]];
                // Scale is reset to one because a Common actor reused from a boss round may still
                // carry a scale from enmeyScales.
                pBaseCompanionActor.transform.localScale = Vector3.one;
                pBaseCompanionActor.displaySlotIndex = pCompanionIndexArray[i];
            }
        }
        else if (pCompanionActorType == NoticeCategory.Boss_Element)
        {
            // In a Boss_Element round every entry is placed by its index i from EnemyBossPaths.
            // enmeyPositions, enmeyScales and enemyDisplaySlotIndexs therefore each need an entry
            // per enemy.
            for (int i = 0; i < pActorDataArray.Length; i++)
            {
                CompanionActor.ActorType sCompanionActorType = CompanionActor.ActorType.Enemy;
                // Only Boss_Element entries take the boss pool and the Boss actor type. Any other
                // entry, including a Boss_AncientGod one, takes a Common actor as an ordinary
                // Enemy.
                if (pActorDataArray[i].baseData.type == NoticeCategory.Boss_Element)
                {
                    pBaseCompanionActor = GetObjectForType(NoticeCategory.Boss_Element);
                    pBaseCompanionActor.name = string.Format("{0}_{1}_{2}", pBaseCompanionActor.GetType().Name, CompanionActor.ActorType.Boss, i);
                    sCompanionActorType = CompanionActor.ActorType.Boss;
                }
                else
                {
                    pBaseCompanionActor = GetObjectForType(NoticeCategory.Common);
                    pBaseCompanionActor.name = string.Format("{0}_{1}_{2}", pBaseCompanionActor.GetType().Name, CompanionActor.ActorType.Enemy, i);
                    sCompanionActorType = CompanionActor.ActorType.Enemy;
                }
                
                spawnEnemyList.AddCompanionActor(pBaseCompanionActor);
                pBaseCompanionActor.SetActorMotion(pActorDataArray[i], sCompanionActorType);
                // Boss-round actors are parented to the manager itself, not EnemyCenter, and then
                // placed in world space.
                pBaseCompanionActor.transform.SetParent(transform, false);
                pBaseCompanionActor.transform.position = pBattleScriptable.EnemyBossPaths.enmeyPositions[i];
                pBaseCompanionActor.transform.localScale = pBattleScriptable.EnemyBossPaths.enmeyScales[i];
                pBaseCompanionActor.displaySlotIndex = pBattleScriptable.EnemyBossPaths.enemyDisplaySlotIndexs[i];
            }
        }
        else if (pCompanionActorType == NoticeCategory.Boss_AncientGod)
        {
            // Works like the Boss_Element branch but reads EnemyBossSecondaryPaths and gives the
            // boss pool only to Boss_AncientGod entries.
            CompanionActor.ActorType sCompanionActorType = CompanionActor.ActorType.Enemy;
            //보스 라운드 이다.
            for (int i = 0; i < pActorDataArray.Length; i++)
            {
                if (pActorDataArray[i].baseData.type == NoticeCategory.Boss_AncientGod)
                {
                    pBaseCompanionActor = GetObjectForType(NoticeCategory.Boss_AncientGod);
                    pBaseCompanionActor.name = string.Format("{0}_{1}_{2}", pBaseCompanionActor.GetType().Name, CompanionActor.ActorType.Boss, i);
                    sCompanionActorType = CompanionActor.ActorType.Boss;
                }
                else
                {
                    pBaseCompanionActor = GetObjectForType(NoticeCategory.Common);
                    pBaseCompanionActor.name = string.Format("{0}_{1}_{2}", pBaseCompanionActor.GetType().Name, CompanionActor.ActorType.Enemy, i);
                    sCompanionActorType = CompanionActor.ActorType.Enemy;
                }
                
                spawnEnemyList.AddCompanionActor(pBaseCompanionActor);
                pBaseCompanionActor.SetActorMotion(pActorDataArray[i], sCompanionActorType);
                pBaseCompanionActor.transform.SetParent(transform, false);
                pBaseCompanionActor.transform.position = pBattleScriptable.EnemyBossSecondaryPaths.enmeyPositions[i];
                pBaseCompanionActor.transform.localScale = pBattleScriptable.EnemyBossSecondaryPaths.enmeyScales[i];
                pBaseCompanionActor.displaySlotIndex = pBattleScriptable.EnemyBossSecondaryPaths.enemyDisplaySlotIndexs[i];
            }
        }
        else
        {
            //발생할 수 없는 타입이다. pCompanionActorType 데이터 체크 할 것.
            if (pCompanionActorType == NoticeCategory.System)
            {
                //명시적 예외
                string pBuilderLog = string.Format("{0}의 {1}이면 처리를 할 수 없습니다", pCompanionActorType.GetType().Name, pCompanionActorType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.SetError(ErrorProcessManager.ErrorCategory.Unknown, pBuilderLog);
            }
            else
            {
                //전투 타입이 몬스터 소환라운드에 맞지 않음
                string pBuilderLog = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", pCompanionActorType.GetType().Name, pCompanionActorType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.SetError(ErrorProcessManager.ErrorCategory.Unknown, pBuilderLog);
            }
            return;
        }
        
        // Set only after one of the three layout branches has placed the enemies; the indexes are
        // stored as given.
        spawnEnemyList.mainCompanionIndex = pMainCompanionIndex;
        spawnEnemyList.subCompanionIndex  = pSubCompanionIndex;
    }

    /// <summary>
    /// 스폰 리스트의 스폰 카운트를 리셋
    /// </summary>
    public void ResetAllyGroup()
    {
        // Returns every ally to its pool and zeroes the main and sub indexes.
        spawnCommonList.Reset();
    }

    /// <summary>
    /// 스폰 리스트의 스폰 카운트를 리셋
    /// </summary>
    public void ResetEnemyGroup()
    {
        // Returns every enemy, boss included, to its category pool; isBoss keeps its value until
        // the next SpawnEnemies.
        spawnEnemyList.Reset();
    }

    /// <summary>
    /// 지정한 인덱스의 CompanionActor
    /// </summary>
    public CompanionActor GetAllyActor(int pCallIndex)
    {
        // Indexes at or past the group size give null.
        return spawnCommonList.GetCompanionActor(pCallIndex);
    }
    
    /// <summary>
    /// 지정한 인덱스의 CompanionActor
    /// </summary>
    public CompanionActor GetEnemyActor(int pCallIndex)
    {
        return spawnEnemyList.GetCompanionActor(pCallIndex);
    }

    /// <summary>
    /// 소환된 캐릭터가 있는지 확인
    /// </summary>
    public bool HasAllies()
    {
        return spawnCommonList.HasActors();
    }
    
    /// <summary>
    /// 소환된 캐릭터가 있는지 확인
    /// </summary>
    public bool HasEnemies()
    {
        return spawnEnemyList.HasActors();
    }
    
    //-------------------------------------------------------------------------기능 주석선 내부
    
    /// <summary>
    /// 스폰 위치로 배치
    /// </summary>
    /// <param name="pSpawnStyle"></param>
    /// <param name="pIsMine"></param>
    /// <param name="pNeedValue"></param>
    private void SetActiveSummonState(CompanionGroup pSpawnStyle, bool pIsMine, int pNeedValue)
    {
        // pIsMine selects SpawnPositions when true and SpawnOffsets when false; entry i of that
        // array goes to the actor at list position i.
        Vector3[] pPositionArray = GetSpawnTransformByType(pIsMine);

        CompanionActor pTmpData = null;

        for (int i = 0; i < pSpawnStyle.GetSpawnCount(); i++)
        {
            pTmpData = pSpawnStyle.spawnList[i];
            // localPosition is relative to the actor's parent, which is AllyCenter for allies.
            pTmpData.transform.localPosition = pPositionArray[i];
        }
    }

    private Vector3[] GetSpawnTransformByType(bool pIfLeft)
    {
        BattleScriptable pBattleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        return pIfLeft == true ? pBattleScriptable.SpawnPositions : pBattleScriptable.SpawnOffsets;
    }

    private void DeactivateAndReAllocateData(CompanionActor pSpawn)
    {
        CompanionActor pCompanionActor = pSpawn;
        // The actor is reparented and hidden before the duplicate check, so even an actor that is
        // already idle ends up inactive under this manager.
        pCompanionActor.transform.SetParent(transform, false);
        pCompanionActor.gameObject.SetActive(false);

        // 데이터에 해당 CompanionTyp이 있는지 체크
        if (listEnablrSpawnDic.TryGetValue(pCompanionActor.companionType, out var companionData))
        {
            // 중복 체크 추가
            for (int i = 0; i < companionData.enableSpawnBaseActor.Count; i++)
            {
                // An actor already in the idle list is not added twice, so returning it again
                // cannot make GetObjectForType hand it out twice.
                if (companionData.enableSpawnBaseActor[i].Equals(pCompanionActor))
                {
                    return;
                }
            }
            
            //소환 리스트에 이미 존재하는지 체크
            int pRemoveInverseIndex = companionData.listCallBaseActor.FindIndex(x => x == pCompanionActor);
            
            // Removing it from the in-use list before adding it to the idle list keeps a returned
            // actor in the idle list only.
            if (pRemoveInverseIndex != -1)
            {
                companionData.listCallBaseActor.RemoveAt(pRemoveInverseIndex);
            }
            
            // 사전에 객체를 재 할당 해 줍니다
            companionData.enableSpawnBaseActor.Add(pCompanionActor);
        }
        else
        {
            //데이터에 없으니 만들어 줍니다
            companionData = new MyStorage();
            // The first actor of a new category creates its MyStorage; this is how CreatePool's
            // copies get their dictionary entry.
            companionData.enableSpawnBaseActor.Add(pCompanionActor);
            
            listEnablrSpawnDic.Add(pCompanionActor.companionType, companionData);
        }
    }

    private CompanionActor GetObjectForType(NoticeCategory pCompanionType)
    {
        // Idle actors are handed out from the front and returned ones are appended at the back, so
        // reuse runs first in, first out.
        if (listEnablrSpawnDic.TryGetValue(pCompanionType, out var sSpawnInfo))
        {
            if (sSpawnInfo.enableSpawnBaseActor.Count != 0)
            {
                CompanionActor pGetSpawn = sSpawnInfo.enableSpawnBaseActor[0];
                sSpawnInfo.enableSpawnBaseActor.RemoveAt(0);
                sSpawnInfo.listCallBaseActor.Add(pGetSpawn);

                return pGetSpawn;
            }
            else
            {
                // Running dry logs the pool's total size, idle plus in use, and returns null. For
                // example, a Common pool of 6 with all 6 drawn logs 6.
                string pBuilderLog = string.Format("{0} 에서 {1} 카운트를 초과 하였습니다", GetType().Name, sSpawnInfo.listCallBaseActor.Count + sSpawnInfo.enableSpawnBaseActor.Count);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.SetError(ErrorProcessManager.ErrorCategory.Unknown, pBuilderLog);
                return null;
            }
        }
        else
        {
            // A category never pooled, or cleared by ClearPool or DestroyAllPools, logs its name
            // and returns null.
            string pBuilderLog = string.Format("생성되지 않은 CompanionType 리소스 입니다. Type : {0}", pCompanionType);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.SetError(ErrorProcessManager.ErrorCategory.Unknown, pBuilderLog);
            return null;
        }
    }

    /// <summary>
    /// 소환된 CompanionActor 목록
    /// </summary>
    public class CompanionGroup
    {
        /// <summary>
        /// Set by the spawn methods and zeroed by Reset.
        /// </summary>
        public int mainCompanionIndex;
        public int subCompanionIndex;
        /// <summary>
        /// Set only by SpawnEnemies.
        /// </summary>
        public bool isBoss;
        /// <summary>
        /// Order matches the spawnListIndex each actor got from AddCompanionActor.
        /// </summary>
        public List<CompanionActor> spawnList = new List<CompanionActor>();

        public void Reset()
        {
            if (spawnList.Count != 0)
            {
                for (int i = 0; i < spawnList.Count; i++)
                {
                    // Each actor gets ResetParts and its pooled name back before it returns to the
                    // idle list. Without a manager instance the actors are only renamed and
                    // dropped from this list.
                    spawnList[i].ResetParts();
                    spawnList[i].name = string.Format("{0}_{1}", spawnList[i].GetType().Name, spawnList[i].companionType);
                    if (PELRINEXMonoSingleton<BattleSpawnListManager>.HasInstance)
                    {
                        PELRINEXMonoSingleton<BattleSpawnListManager>.Instance.DeactivateAndReAllocateData(spawnList[i]);
                    }
                }
                spawnList.Clear();
            }
            mainCompanionIndex = 0;
            subCompanionIndex = 0;
        }

        public void AddCompanionActor(CompanionActor pCompanionActor)
        {
            // The index is taken before Add, so the first actor gets 0 and the second 1, matching
            // their list positions.
            pCompanionActor.spawnListIndex = spawnList.Count;
            spawnList.Add(pCompanionActor);
        }

        public bool HasActors()
        {
            return spawnList.Count != 0;
        }

        /// <summary>
        /// 캐릭터가 전부 죽어있는지 확인
        /// </summary>
        public bool IsAllDead()
        {
            // An empty group counts as all dead, so this returns true when nothing was spawned.
            for (int i = 0; i < spawnList.Count; i++)
            {
                if (spawnList[i].GetCurrentData().isAlive)
                {
                    return false;
                }
            }
            return true;
        }

        public int GetSpawnCount()
        {
            return spawnList.Count;
        }

        public int GetCount() => GetSpawnCount();

        /// <summary>
        /// Returns the same value as IsAllDead.
        /// </summary>
        public bool HasActiveTurn() => IsAllDead();

        public CompanionActor GetActor(int pIndex) => GetCompanionActor(pIndex);

        public CompanionActor GetCompanion(int pIndex) => GetCompanionActor(pIndex);

        public CompanionActor GetCompanionActor(int pIndex)
        {
            // Indexes at or past Count return null instead of reading the list.
            if (pIndex < spawnList.Count)
            {
                return spawnList[pIndex];
            }
            return null;
        }
    }

    /// <summary>
    /// 종류별 대기/소환 중인 CompanionActor 풀
    /// </summary>
    private class MyStorage
    {
        /// <summary>
        /// enableSpawnBaseActor holds idle actors ready to draw; listCallBaseActor holds actors
        /// handed out by GetObjectForType.
        /// </summary>
        public List<CompanionActor> enableSpawnBaseActor = new List<CompanionActor>();
        public List<CompanionActor> listCallBaseActor = new List<CompanionActor>();

        public void DestroyObject()
        {
            if (enableSpawnBaseActor.Count != 0)
            {
                for (int i = 0; i < enableSpawnBaseActor.Count; i++)
                {
                    // Unity's overloaded null check also skips actors already destroyed elsewhere.
                    if (enableSpawnBaseActor[i] != null && enableSpawnBaseActor[i].gameObject != null)
                    {
                        Destroy(enableSpawnBaseActor[i].gameObject);
                    }
                }
                enableSpawnBaseActor.Clear();
            }
            if (listCallBaseActor.Count != 0)
            {
                for (int i = 0; i < listCallBaseActor.Count; i++)
                {
                    if (listCallBaseActor[i] != null && listCallBaseActor[i].gameObject != null)
                    {
                        Destroy(listCallBaseActor[i].gameObject);
                    }
                }
                listCallBaseActor.Clear();
            }
        }
    }
}
