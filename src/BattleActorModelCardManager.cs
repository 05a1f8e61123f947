/*
 * Pools card illustration models per companion and hands them out on request, keyed by the string
 * `Companion.GetCompanionTitle` returns for a companion index. `AddCard` builds and sets up a
 * model and passes it to `RegisterCard`. `RegisterCard` hides the model, parents it under this
 * object and files it in its key's list. `TakeInactiveCard` gives back the first model in that
 * list whose `isActive` is false, shown and detached. `ReleaseAll` releases every model and
 * empties the map, and also runs when the singleton is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 카드 일러스트 모델 매니져
/// </summary>
public class BattleActorModelCardManager : PELRINEXMonoSingleton<BattleActorModelCardManager>
{
    /// <summary>
    /// Scratch reference used by every method as the `TryGetValue` out target, so its value only
    /// means something inside the call that last set it.
    /// </summary>
    private List<CompanionView> cardModels;
    /// <summary>
    /// Keyed by title, not by index, so two companion indices with the same title share one list.
    /// </summary>
    private Dictionary<string, List<CompanionView>> cardModelMap = new Dictionary<string, List<CompanionView>>();


    protected override void OnSingletonDestroy()
    {
        ReleaseAll();
    }

    /// <summary>
    /// 카드 모델을 생성해준다.
    /// </summary>
    /// <param name="companionIndex">조련사 카드 인덱스</param>
    public void AddCard(int companionIndex, CompanionActor.ActorType actorType)
    {
        var actorModel = new CompanionView();
        actorModel.Setup(companionIndex, actorType);
        RegisterCard(actorModel);
    }

    /// <summary>
    /// 카드 모델 스택에 넣어주기
    /// </summary>
    public void RegisterCard(CompanionView cardModel)
    {
        if(null == cardModel )
        {
            return;
        }

        // Hiding and reparenting run before the duplicate check, so re-registering a model already
        // in the pool still hides it and moves it back under this object.
        cardModel.Hide();
        cardModel.SetParent(transform, false);

        string actorPath = Companion.GetCompanionTitle(cardModel.companionIndex);

        if (cardModelMap.TryGetValue(actorPath, out cardModels))
        {
            for (int i = 0; i < cardModels.Count; ++i)
            {
                // A model found by `Equals` is not added twice, so registering the same instance
                // again leaves `CountCards` unchanged.
                if (cardModels[i].Equals(cardModel))
                {
                    return;
                }
            }

            cardModels.Add(cardModel);
        }
        else
        {
            cardModels = new List<CompanionView>();
            cardModels.Add(cardModel);

            cardModelMap.Add(actorPath, cardModels);
        }
    }

    /// <summary>
    /// 조련사의 카드 정보 가져오기
    /// </summary>
    public CompanionView TakeInactiveCard(int companionIndex)
    {
        string actorPath = Companion.GetCompanionTitle(companionIndex);

        if (cardModelMap.TryGetValue(actorPath, out cardModels))
        {
            for (int i = 0; i < cardModels.Count; ++i)
            {
                // Linear scan in registration order; the first model with `isActive` false wins.
                if (!cardModels[i].isActive)
                {
                    cardModels[i].Show();
                    cardModels[i].SetParent(null,false);
                    return cardModels[i];
                }
            }

            // Reached when the title exists but every model in its list is active. Execution then
            // falls through, so the error below is reported as well and null is returned.
            string warningMessage = $"{this} 에서 {cardModels.Count} 카운트를 초과 하였습니다";
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown,
                                                                       warningMessage,
                                                                       1);
        }

        // Also reached when no model was ever registered under this title.
        string errorMessage = $"생성되지 않은 액터 모델 입니다. Index : {companionIndex}";
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, 
                                                                   errorMessage,
                                                                   1);

        return null;
    }

    /// <summary>
    /// 발급된 카드 정리 해주기
    /// </summary>
    public void ReleaseAll()
    {
        if (cardModelMap.Count != 0)
        {
            var enumerator = cardModelMap.Values.GetEnumerator();

            while (enumerator.MoveNext())
            {
                cardModels = enumerator.Current;

                for (int i = 0; i < cardModels.Count; ++i)
                {
                    cardModels[i].Release();
                }
                // Each list is emptied after its models are released, and the map itself is
                // cleared below.
                cardModels.Clear();
            }
        }

        cardModels = null;
        cardModelMap.Clear();
    }

    /// <summary>
    /// Counts every model registered under the companion's title, active or not. An unknown title
    /// gives 0.
    /// </summary>
    public int CountCards(int companionIndex)
    {
        string targetPath = Companion.GetCompanionTitle(companionIndex);

        if (cardModelMap.TryGetValue(targetPath, out cardModels))
        {
            return cardModels.Count;
        }

        return 0;
    }
 
    
}
