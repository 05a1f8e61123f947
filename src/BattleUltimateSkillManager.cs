/*
 * Manages a battle's companion ultimate skills and its single charge effect. AddSkill loads one
 * hidden UltimateSkillView per companion name into a dictionary keyed by that name. GetReadySkills
 * maps a companion's table tags onto those keys, shows the hidden views and returns them.
 * SpawnSkillEffect builds the charge effect from the battle scriptable's prefab path, and
 * GetSkillFx hands it out. When the singleton is destroyed, both the effect and every stored view
 * are released.
 */
using PELRINEX.Libs;
using System.Collections.Generic;
using UnityEngine;

public class BattleUltimateSkillManager : PELRINEXMonoSingleton<BattleUltimateSkillManager>
{
    /// <summary>
    /// 배틀 차지 이펙트 컴포넌트
    /// </summary>
    private UltimateSkillAbleFxComponent m_battleEffectComponent = null;

    /// <summary>
    /// Companion 울티메이트 스킬 리스트
    /// </summary>
    private Dictionary<string, UltimateSkillView> m_companionUltimateSkillDictioinary = new Dictionary<string, UltimateSkillView>();

    /// <summary>
    /// Companion 울티메이트 이름
    /// </summary>
    private readonly string m_companionName = "MuraAlphaWm 1";

    /// <summary>
    /// OnSingletonDestroy
    /// </summary>
    protected override void OnSingletonDestroy()
    {
        // The effect is destroyed before the views are released. Both calls return early when
        // there is nothing to free.
        DestroySkillEffect();
        DestroyCompanionUltimateSkill();
    }

    /// <summary>
    /// Companion 울티메이트 스킬 생성
    /// </summary>
    /// <param name="pCompanionName"></param>
    /// <param name="pUltimateSkillLevel"></param>
    public void AddSkill(string pCompanionName, int pUltimateSkillLevel)
    {
        // The companion name resolves the Spine data path and is also the dictionary key.
        // Dictionary.Add throws on a duplicate key, so adding the same name twice fails unless
        // DestroyCompanionUltimateSkill has cleared the dictionary in between.
        string ultimateSkillSpineDataName = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionUltimateSkillSpineDataName, pCompanionName);
        UltimateSkillView ultimateSkillComponent = new UltimateSkillView();
        ultimateSkillComponent.Create(ultimateSkillSpineDataName);
        ultimateSkillComponent.SetParent(transform, false);
        ultimateSkillComponent.SetLayer(LayerUtility.LayerKind.UltimateSkill);
        // Views start hidden so that GetReadySkills can treat "not active" as "available".
        ultimateSkillComponent.Hide();
        m_companionUltimateSkillDictioinary.Add(pCompanionName, ultimateSkillComponent);
    }

    /// <summary>
    /// 배틀 이펙트 생성
    /// </summary>
    public void SpawnSkillEffect()
    {
        // Any earlier effect is destroyed first, so at most one charge effect exists and the field
        // always points at the newest one.
        DestroySkillEffect();

        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();

        GameObject battleEffectPrefab = UiHelper.LoadResource<GameObject>(battleScriptable.UltimateFxPath);
        GameObject battleEffectGameObject = Instantiate(battleEffectPrefab);
        // The component is added at runtime when the prefab lacks it, so later calls on the field
        // can assume it is present.
        m_battleEffectComponent = battleEffectGameObject.GetComponent<UltimateSkillAbleFxComponent>();
        if (m_battleEffectComponent == null)
        {
            m_battleEffectComponent = battleEffectGameObject.AddComponent<UltimateSkillAbleFxComponent>();
        }
        // The effect is moved to the BattleEffect layer, while AddSkill puts views on the
        // UltimateSkill layer.
        TransformHelper.SetLayer(m_battleEffectComponent.transform, LayerUtility.GetLayerIndex(LayerUtility.LayerKind.BattleEffect));
        m_battleEffectComponent.AttachTo(transform, false);
        m_battleEffectComponent.Hide();
    }

    /// <summary>
    /// Companion 울티메이트 스킬 제거
    /// </summary>
    public void DestroyCompanionUltimateSkill()
    {
        if (m_companionUltimateSkillDictioinary.Count == 0)
        {
            return;
        }

        UltimateSkillView ultimateSkillSpine = null;
        // Each non-null view is released before the dictionary is cleared. Clearing lets AddSkill
        // register the same names again afterwards.
        var valueEnumerator = m_companionUltimateSkillDictioinary.Values.GetEnumerator();
        while (valueEnumerator.MoveNext())
        {
            ultimateSkillSpine = (UltimateSkillView)valueEnumerator.Current;
            if (ultimateSkillSpine != null)
            {
                ultimateSkillSpine.Release();
            }
        }

        m_companionUltimateSkillDictioinary.Clear();
    }

    /// <summary>
    /// 배틀 이펙트 제거
    /// </summary>
    public void DestroySkillEffect()
    {
        if (m_battleEffectComponent != null && m_battleEffectComponent.gameObject != null)
        {
            GameObject.Destroy(m_battleEffectComponent.gameObject);
            // Nulling the field makes GetSkillFx return null until SpawnSkillEffect runs again.
            // The null check above uses Unity's overloaded equality, so an object that was already
            // destroyed is also skipped.
            m_battleEffectComponent = null;
        }
    }

    public void OnAiActionStarted(BattleAIManager.CasterGroup pUseCharacterCard, int pCardPosition)
    {
    }

    public void OnAiActionEnded(BattleAIManager.CasterGroup pUseCharacterCard, int pCardPosition)
    {
    }

    public void OnAiActionCanceled(BattleAIManager.CasterGroup pUseCharacterCard)
    {
    }

    public void OnAiTargetChanged(BattleAIManager.CasterGroup pUseCharacterCard)
    {
    }

    public int GetAiCost(BattleAIManager.CasterGroup pUseCharacterCard)
    {
        return 0;
    }

    public bool CanUseAiAction(BattleAIManager.CasterGroup pUseCharacterCard)
    {
        return true;
    }

    /// <summary>
    /// 사용 가능한 Companion 울티메이트 스킬 반환
    /// </summary>
    /// <param name="pCompanionIndex"></param>
    /// <returns></returns>
    public List<UltimateSkillView> GetReadySkills(int pCompanionIndex)
    {
        List<UltimateSkillView> readySkillList = new List<UltimateSkillView>();
        UltimateSkillView ultimateSkillSpine = null;
        CompanionData2 companionData = Singleton<CompanionTable>.Instance.GetData(pCompanionIndex);
        string ultimateSkillName = string.Empty;
        // Each tag of the companion's table entry is used as a key into the views registered by
        // AddSkill. For example, with tags ["A","B"], where A is registered and hidden and B was
        // never added, A is shown and returned while B only reports an error.
        for (int i = 0; i < companionData.Tags.Count; i++)
        {
            ultimateSkillName = companionData.Tags[i];
            if (m_companionUltimateSkillDictioinary.TryGetValue(ultimateSkillName, out ultimateSkillSpine))
            {
                if (ultimateSkillSpine.isActive == false)
                {
                    // Showing the view marks it active, so it is not returned again until
                    // something hides it.
                    ultimateSkillSpine.Show();
                    readySkillList.Add(ultimateSkillSpine);
                    continue;
                }

                // This branch is reached when the view for this tag is already showing.
                string countMessage = string.Format("{0} 에서 {1} 카운트를 초과 하였습니다", this, 1);
                ErrorProcessManager.Instance.ProcessError(ErrorProcessManager.ErrorCategory.Unknown, countMessage, 1);
            }

            // Reached for tags with no registered view, and also after the already-active error
            // above.
            string message = string.Format("생성되지 않은 Companion 울티메이트 스킬 데이터 입니다. Index : {0}, Name : {1}", pCompanionIndex, ultimateSkillName);
            ErrorProcessManager.Instance.ProcessError(ErrorProcessManager.ErrorCategory.Unknown, message, 1);
        }

        return readySkillList;
    }

    public VideoView GetSkillData(int pSkillIndex)
    {
        return null;
    }

    /// <summary>
    /// 배틀 차지 이펙트 반환
    /// </summary>
    /// <returns></returns>
    public UltimateSkillAbleFxComponent GetSkillFx()
    {
        return m_battleEffectComponent;
    }
}
