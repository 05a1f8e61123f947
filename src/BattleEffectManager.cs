/*
 * Keeps pools of instantiated battle effect objects, one dictionary per effect kind, each mapping
 * a data name to the EffectComponent instances made from that name's prefab. Spawn fills a name's
 * pool, replacing whatever it held, by loading the prefab from the resolved resource path and
 * passing each copy through ReturnEffect. GetEffect later hands out the first inactive member of
 * that pool, or instantiates and registers one more when every member is active. A name that was
 * never spawned yields null and an error report. DestroyAllPools, also run when the singleton is
 * destroyed, destroys every pooled object kind by kind.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleEffectManager : PELRINEX.Libs.PELRINEXMonoSingleton<BattleEffectManager>
{
    /// <summary>
    /// Scratch slot that every private helper reuses as the out target of TryGetValue or as the
    /// list being walked; after a call it simply refers to whatever list was touched last, and
    /// ClearPool leaves it null.
    /// </summary>
    private List<EffectComponent> compo;
    /// <summary>
    /// Key is the data name, value is every instance created for it, active or not; the four
    /// dictionaries differ only in which EffectKind the switch statements route to them.
    /// </summary>
    private Dictionary<string, List<EffectComponent>> castList = new Dictionary<string, List<EffectComponent>>();
    private Dictionary<string, List<EffectComponent>> fireList = new Dictionary<string, List<EffectComponent>>();
    private Dictionary<string, List<EffectComponent>> shotList = new Dictionary<string, List<EffectComponent>>();
    private Dictionary<string, List<EffectComponent>> globalList = new Dictionary<string, List<EffectComponent>>();

    protected override void OnSingletonDestroy()
    {
        // Every pooled object is destroyed along with the manager, through the same path as an
        // explicit DestroyAllPools call.
        DestroyAllPools();
    }

    /// <summary>
    /// 배틀 이펙트 생성 함수
    /// </summary>
    /// <param name="effectType">이펙트 타입</param>
    /// <param name="dataName">데이터</param>
    /// <param name="createCount">생성할 갯수</param>
    /// <param name="isShowUnder">이펙트 보다 밑에 생성할까</param>
    public void Spawn(EffectComponent.EffectKind effectType, string dataName, int createCount, bool isShowUnder)
    {
        // Runs before the path is resolved, so an existing pool for this name is destroyed and
        // removed even if the path check below fails. Spawn therefore replaces rather than grows a
        // pool: Spawn(Cast, "a", 3, ...) then Spawn(Cast, "a", 2, ...) leaves two pooled objects,
        // the first three having been destroyed.
        InitTypeList(effectType, dataName);

        var resourcePath = string.Empty;
        // Each kind maps to its own resource kind; an EffectKind without a case is reported as an
        // enum setting error and nothing is spawned.
        switch (effectType)
        {
            case EffectComponent.EffectKind.Cast:
                resourcePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.FxCast, dataName);
                break;
            case EffectComponent.EffectKind.Fire:
                resourcePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.FxFire, dataName);
                break;
            case EffectComponent.EffectKind.Shot:
                resourcePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.FxShot, dataName);
                break;
            case EffectComponent.EffectKind.Global:
                resourcePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.FxGlobal, dataName);
                break;
            default:
                var error = string.Format("{0}의 {1} 설정이 되어 있지않습니다", effectType.GetType().Name, effectType);
                ErrorProcessManager.Instance.SetErrorData(ErrorProcessManager.ErrorCategory.EnumSetting, error, 1);
                return;
        }

        // A null or empty path from the resolver stops the spawn after a resource load error is
        // reported.
        if (string.IsNullOrEmpty(resourcePath) == true)
        {
            var error = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.SetErrorData(ErrorProcessManager.ErrorCategory.ResourceLoad, error, 1);
            return;
        }

        // The prefab is loaded once and cloned createCount times. With createCount 0 or less no
        // copy is made, so the name has no pool entry at all and a later GetEffect for it reports
        // an unknown data name and returns null.
        var preObj = UiHelper.Load<GameObject>(resourcePath);
        for (int i = 0; i < createCount; i++)
        {
            var obj = Instantiate(preObj);
            var effectComponet = obj.GetComponent<EffectComponent>();
            // Prefabs lacking an EffectComponent get one added, so every pooled object can be
            // driven the same way.
            if (effectComponet == null)
            {
                effectComponet = obj.AddComponent<EffectComponent>();
            }

            // ReturnEffect and SettingEffectData pick the dictionary and key from these two
            // fields, so they must be set before the object is returned.
            effectComponet.effectType = effectType;
            effectComponet.dataName = dataName;

            // isShowUnder picks the under layer instead of the normal battle effect layer for the
            // copies made here.
            if (isShowUnder == true)
            {
                TransformHelper.SetParent(effectComponet.transform, LayerUtility.FindLayerInfo(LayerUtility.LayerKind.BattleEffectUnder));
            }
            else
            {
                TransformHelper.SetParent(effectComponet.transform, LayerUtility.FindLayerInfo(LayerUtility.LayerKind.BattleEffect));
            }

            // Each fresh copy goes through ReturnEffect, which stops it, passes the manager's
            // transform to the component's SetParent and adds it to the pool, so it starts out the
            // same way as a returned effect.
            ReturnEffect(effectComponet);
        }
    }

    /// <summary>
    /// 등록된 풀에 이펙트 넣기
    /// </summary>
    public void ReturnEffect(EffectComponent comp)
    {
        // A null component is ignored without any error report.
        if (comp == null)
        {
            return;
        }

        // Stopped and reparented before registration; an instance already in its pool is not added
        // twice, so returning it repeatedly keeps the pool size unchanged.
        comp.Stop();
        comp.SetParent(transform, false);
        switch (comp.effectType)
        {
            case EffectComponent.EffectKind.Cast:
                SettingEffectData(comp, ref castList);
                break;
            case EffectComponent.EffectKind.Fire:
                SettingEffectData(comp, ref fireList);
                break;
            case EffectComponent.EffectKind.Shot:
                SettingEffectData(comp, ref shotList);
                break;
            case EffectComponent.EffectKind.Global:
                SettingEffectData(comp, ref globalList);
                break;
            default:
                var error = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", comp.effectType.GetType().Name, comp.effectType);
                ErrorProcessManager.Instance.SetErrorData(ErrorProcessManager.ErrorCategory.EnumSetting, error, 1);
                break;
        }
    }

    /// <summary>
    /// 새로운 이펙트 생성
    /// </summary>
    public EffectComponent GetEffect(string dataName, EffectComponent.EffectKind effectType, bool isPlayStart)
    {
        // The caller receives a reused instance, a newly made one, or null for an unhandled kind,
        // a missing path or a name Spawn never registered.
        switch (effectType)
        {
            case EffectComponent.EffectKind.Cast:
                return CreateEffect(dataName, ref castList, effectType, isPlayStart);
            case EffectComponent.EffectKind.Fire:
                return CreateEffect(dataName, ref fireList, effectType, isPlayStart);
            case EffectComponent.EffectKind.Shot:
                return CreateEffect(dataName, ref shotList, effectType, isPlayStart);
            case EffectComponent.EffectKind.Global:
                return CreateEffect(dataName, ref globalList, effectType, isPlayStart);
            default:
                var error = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", effectType.GetType().Name, effectType);
                ErrorProcessManager.Instance.SetErrorData(ErrorProcessManager.ErrorCategory.EnumSetting, error, 1);
                return null;
        }
    }

    /// <summary>
    /// Destroys the objects of every pool and clears each dictionary, one kind at a time.
    /// </summary>
    public void DestroyAllPools()
    {
        // Walks the enum by name and parses each back into an EffectKind, so every declared kind
        // is visited; a declared kind without a case in ClearPool only produces an error report.
        string[] names = typeof(EffectComponent.EffectKind).GetEnumNames();
        for (int i = 0; i < names.Length; i++)
        {
            ClearPool(UiHelper.GetEnum<EffectComponent.EffectKind>(names[i]));
        }
    }

    #region private 배틀 이펙트 - Cast(시전), Fire(투사체), Shot(피격)
    private void SettingEffectData(EffectComponent comp, ref Dictionary<string, List<EffectComponent>> targetList)
    {
        // The equality scan over the whole list keeps one entry per instance, at a cost linear in
        // the pool size.
        if (targetList.TryGetValue(comp.dataName, out compo) == true)
        {
            for (int i = 0; i < compo.Count; i++)
            {
                if (compo[i].Equals(comp) == true)
                {
                    return;
                }
            }

            compo.Add(comp);
        }
        else
        {
            // The first instance for a name creates both the list and its key.
            compo = new List<EffectComponent>();
            compo.Add(comp);
            targetList.Add(comp.dataName, compo);
        }
    }

    private EffectComponent CreateEffect(string dataName, ref Dictionary<string, List<EffectComponent>> targetList, EffectComponent.EffectKind effectType, bool isPlayStart)
    {
        // No key means Spawn never ran for this name or its pool was cleared; that case falls to
        // the unknown-name error at the bottom instead of creating a pool here.
        if (targetList.TryGetValue(dataName, out compo) == true)
        {
            for (int i = 0; i < compo.Count; i++)
            {
                // The first inactive member in list order is reused: in a pool of three whose
                // first two are active, the third is shown and returned. isPlayStart also plays
                // the animation under EffectNames.AnimationKey.
                if (compo[i].isActive == false)
                {
                    compo[i].Show();
                    if (isPlayStart == true)
                    {
                        compo[i].PlayAnimation(EffectNames.AnimationKey, false, 0);
                    }
                    return compo[i];
                }
            }

            // Reached only when every member is active: one more instance is made from the same
            // prefab and appended, so the pool grows under load and is discarded only by Spawn or
            // ClearPool.
            string resourcePath = string.Empty;
            switch (effectType)
            {
                case EffectComponent.EffectKind.Cast:
                    resourcePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.FxCast, dataName);
                    break;
                case EffectComponent.EffectKind.Fire:
                    resourcePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.FxFire, dataName);
                    break;
                case EffectComponent.EffectKind.Shot:
                    resourcePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.FxShot, dataName);
                    break;
                case EffectComponent.EffectKind.Global:
                    resourcePath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.FxGlobal, dataName);
                    break;
                default:
                    var effectTypeError = string.Format("{0}의 {1} 설정이 되어 있지않습니다", effectType.GetType().Name, effectType);
                    ErrorProcessManager.Instance.SetErrorData(ErrorProcessManager.ErrorCategory.EnumSetting, effectTypeError, 1);
                    return null;
            }

            if (string.IsNullOrEmpty(resourcePath) == true)
            {
                var error = string.Format("리소스 경로가 없습니다");
                ErrorProcessManager.Instance.SetErrorData(ErrorProcessManager.ErrorCategory.ResourceLoad, error, 1);
                return null;
            }

            var preObj = UiHelper.Load<GameObject>(resourcePath);
            var obj = Instantiate(preObj);
            var effectComponet = obj.GetComponent<EffectComponent>();
            if (effectComponet == null)
            {
                effectComponet = obj.AddComponent<EffectComponent>();
            }

            effectComponet.effectType = effectType;
            effectComponet.dataName = dataName;
            // Instances made on this path always get the normal BattleEffect layer; there is no
            // under option here.
            TransformHelper.SetParent(effectComponet.transform, LayerUtility.FindLayerInfo(LayerUtility.LayerKind.BattleEffect));
            effectComponet.SetParent(transform, false);

            // Registering the new instance lets later GetEffect calls reuse it once it is
            // inactive.
            SettingEffectData(effectComponet, ref targetList);
            if (isPlayStart == true)
            {
                effectComponet.PlayAnimation(EffectNames.AnimationKey, false, 0);
            }
            return effectComponet;
        }

        // Only a name that has no key in this kind's dictionary ends here.
        var resultError = string.Format("생성되지 않은 데이터 이름 입니다 : {0}", dataName);
        ErrorProcessManager.Instance.SetErrorData(ErrorProcessManager.ErrorCategory.Unknown, resultError, 1);
        return null;
    }

    private void ClearPool(EffectComponent.EffectKind effectType)
    {
        switch (effectType)
        {
            case EffectComponent.EffectKind.Cast:
                ClearPool(ref castList);
                break;
            case EffectComponent.EffectKind.Fire:
                ClearPool(ref fireList);
                break;
            case EffectComponent.EffectKind.Shot:
                ClearPool(ref shotList);
                break;
            case EffectComponent.EffectKind.Global:
                ClearPool(ref globalList);
                break;
            default:
                var error = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", effectType.GetType().Name, effectType);
                ErrorProcessManager.Instance.SetErrorData(ErrorProcessManager.ErrorCategory.EnumSetting, error, 1);
                break;
        }
    }

    private void ClearPool(ref Dictionary<string, List<EffectComponent>> targetList)
    {
        // An empty dictionary needs no work.
        if (targetList.Count <= 0)
        {
            return;
        }

        var iterator = targetList.Values.GetEnumerator();
        while (iterator.MoveNext())
        {
            compo = iterator.Current;
            for (int i = 0; i < compo.Count; i++)
            {
                // Unity's overloaded null check also skips objects already destroyed elsewhere, so
                // dead entries in a pool do not stop the loop.
                if (compo[i] != null && compo[i].gameObject != null)
                {
                    Destroy(compo[i].gameObject);
                }
            }

            // Each list is emptied, then the dictionary, so afterwards GetEffect for any name of
            // this kind returns null until Spawn runs again.
            compo.Clear();
        }

        compo = null;
        targetList.Clear();
    }

    private void InitTypeList(EffectComponent.EffectKind effectType, string dataName)
    {
        switch (effectType)
        {
            case EffectComponent.EffectKind.Cast:
                InitTypeList(dataName, ref castList);
                break;
            case EffectComponent.EffectKind.Fire:
                InitTypeList(dataName, ref fireList);
                break;
            case EffectComponent.EffectKind.Shot:
                InitTypeList(dataName, ref shotList);
                break;
            case EffectComponent.EffectKind.Global:
                InitTypeList(dataName, ref globalList);
                break;
            default:
                var error = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", effectType.GetType().Name, effectType);
                ErrorProcessManager.Instance.SetErrorData(ErrorProcessManager.ErrorCategory.EnumSetting, error, 1);
                break;
        }
    }

    private void InitTypeList(string dataName, ref Dictionary<string, List<EffectComponent>> targetList)
    {
        // Destroys every instance of the name, including ones currently active and in use, and
        // removes the key so Spawn starts from an empty list.
        if (targetList.TryGetValue(dataName, out compo) == true)
        {
            for (int i = 0; i < compo.Count; i++)
            {
                if (compo[i] != null && compo[i].gameObject != null)
                {
                    Destroy(compo[i].gameObject);
                }
            }

            compo.Clear();
            targetList.Remove(dataName);
        }
    }
    #endregion
}
