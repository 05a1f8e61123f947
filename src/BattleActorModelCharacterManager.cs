/*
 * Pools character models per companion, keyed by the string `Companion.GetCompanionName` returns.
 * Card models in BattleActorModelCardManager are keyed by title instead. `AddCharacter` creates
 * and sets up a model, then hands it to `RegisterCharacter`. That method hides the model, parents
 * it under this object and appends it to the list for its name, skipping an instance already
 * there. `TakeInactiveCharacter` returns the first model whose `isActive` is false, after showing
 * it and detaching it from this object. `ReleaseAll` releases and drops everything, and singleton
 * destruction calls it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 액터 모델 매니져 클래스
/// </summary>
public class BattleActorModelCharacterManager : PELRINEXMonoSingleton<BattleActorModelCharacterManager>
{
    /// <summary>
    /// 액터 모델 카운트 리스트
    /// </summary>
    private List<CompanionView> characterModels;

    /// <summary>
    /// 액터 모델 관리 리스트
    /// </summary>
    private Dictionary<string, List<CompanionView>> characterModelMap = new Dictionary<string, List<CompanionView>>();

    protected override void OnSingletonDestroy()
    {
        ReleaseAll();
    }

    /// <summary>
    /// 캐릭터 모델을 만들어 준다.
    /// </summary>
    public void AddCharacter(int companionIndex, CompanionActor.ActorType actorType)
    {
        var characterModel = new CompanionView();
        characterModel.Setup(companionIndex, actorType);
        RegisterCharacter(characterModel);
    }

    /// <summary>
    /// 캐릭터 모델 스택에 넣어주기
    /// </summary>
    public void RegisterCharacter(CompanionView characterModel)
    {
        if (null == characterModel)
        {
            return;
        }

        characterModel.Hide();
        characterModel.SetParent(transform, false);

        // The key is the companion name, so every index that maps to the same name draws from one
        // shared list.
        string actorPath = Companion.GetCompanionName(characterModel.companionIndex);

        // `characterModels` is overwritten here and reused as scratch by the other methods, so it
        // holds no state between calls.
        if (characterModelMap.TryGetValue(actorPath, out characterModels))
        {
            for (int i = 0; i < characterModels.Count; ++i)
            {
                // Duplicate instances are skipped, though the hide and reparent above have already
                // run on them.
                if(characterModels[i].Equals(characterModel))
                {
                    return;
                }
            }

            characterModels.Add(characterModel);
        }
        else
        {
            characterModels = new List<CompanionView>();
            characterModels.Add(characterModel);

            characterModelMap.Add(actorPath, characterModels);
        }
    }

    /// <summary>
    /// 캐릭터 모델 가져오기
    /// </summary>
    /// <returns>The character model.</returns>
    public CompanionView TakeInactiveCharacter(int companionIndex)
    {
        string actorPath = Companion.GetCompanionName(companionIndex);

        if (characterModelMap.TryGetValue(actorPath, out characterModels))
        {
            for (int i = 0; i < characterModels.Count; ++i)
            {
                // Takes the first model in registration order whose `isActive` is false.
                if (!characterModels[i].isActive)
                {
                    characterModels[i].Show();
                    characterModels[i].SetParent(null, false);
                    return characterModels[i];
                }
            }

            // When a list exists but has no inactive model, this warning is reported and control
            // falls through, so the "not created" error below is reported as well before null is
            // returned.
            string warningMessage = $"{this} 에서 {characterModels.Count} 카운트를 초과 하였습니다";
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, 
                                                                       warningMessage,
                                                                       1);
        }

        // Also the only report when no model was ever registered for this name.
        string errorMessage = $"생성되지 않은 액터 모델 입니다. Index : {companionIndex}";
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown,
                                                                   errorMessage,
                                                                   1);
        return null;
    }

    /// <summary>
    /// Releases every model in every list, empties each list, then clears the map. An empty map
    /// just clears it again.
    /// </summary>
    public void ReleaseAll()
    {
        if (characterModelMap.Count != 0)
        {
            var enumerator = characterModelMap.Values.GetEnumerator();

            while (enumerator.MoveNext())
            {
                characterModels = enumerator.Current;

                for (int i = 0; i < characterModels.Count; ++i)
                {
                    characterModels[i].Release();
                }
                // Emptying the list keeps no released model reachable through it, even briefly.
                characterModels.Clear();
            }
        }

        characterModels = null;
        characterModelMap.Clear();
    }

    /// <summary>
    /// Returns how many models are registered for the companion's name, active or not, and 0 for a
    /// name never registered.
    /// </summary>
    public int CountCharacters(int companionIndex)
    {
        string targetPath = Companion.GetCompanionName(companionIndex);

        if (characterModelMap.TryGetValue(targetPath, out characterModels))
        {
            return characterModels.Count;
        }

        return 0;
    }
}
