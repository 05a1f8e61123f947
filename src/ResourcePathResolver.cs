/// <summary>
/// Turns a resource kind and a name into a relative load path by joining that kind's folder and the
/// name with a slash. For example, Building and "Hall" give "Prefabs/OutGame/Town/Hall". Several
/// kinds share one folder, so their names share one namespace. A value with no matching case is
/// reported to the error manager under the enum-setting category, and the caller gets an empty
/// string instead of a path.
/// </summary>
public class ResourcePathResolver
{
    /// <summary>
    /// Every member below has its own case in GetResourcePath, so a new member needs a matching
    /// case or it falls into the error branch.
    /// </summary>
    public enum ResourceKind
    {
        BattleBackground,
        BattleQuestStillSpineDataName,
        Building,
        CompanionBattleCharacterSpineDataName,
        CompanionBattleCardSpineDataName,
        CompanionBattleBossSpineDataName,
        CompanionUltimateSkillSpineDataName,
        CompanionAwakenSkillSpineDataName,
        CompanionUISpineDataName,
        CompanionThumbnail,
        CompanionMakingTree,
        CompanionMakingGroupImageName,
        FxCast,
        FxFire,
        FxShot,
        FxGlobal,
        LobbyBGSpine,
        ModeStoryMapSpineDataName,
        ModeStoryUIPrefabName,
        NavigationQuestTree,
        NavigationQuestGroupImageName,
        ShopImage,
        ShopUIPrefab,
        StoryBackground,
        TutorialTexture,
        TutorialImgae,
        TutorialSpineDataName,
        VideoDataName
    }

    /// <summary>
    /// pName is inserted unchanged and string.Format writes a null argument as empty, so Building
    /// with a null name gives "Prefabs/OutGame/Town/" with a trailing slash.
    /// </summary>
    public static string GetResourcePath(ResourceKind pPrefabEnum, string pName)
    {
        switch (pPrefabEnum)
        {
            case ResourceKind.BattleBackground:
                return string.Format("{0}/{1}", "Prefabs/InGame/Background", pName);

            case ResourceKind.BattleQuestStillSpineDataName:
                return string.Format("{0}/{1}", "Prefabs/InGame/BattleQuest/StillData", pName);

            case ResourceKind.Building:
                return string.Format("{0}/{1}", "Prefabs/OutGame/Town", pName);

            case ResourceKind.CompanionBattleCharacterSpineDataName:
                return string.Format("{0}/{1}", "Prefabs/Companion/Character", pName);

            case ResourceKind.CompanionBattleCardSpineDataName:
                return string.Format("{0}/{1}", "Prefabs/Companion/Card/Character", pName);

            // Boss spines resolve to the same folder as battle characters, so a boss and a
            // character with the same name yield the same path.
            case ResourceKind.CompanionBattleBossSpineDataName:
                return string.Format("{0}/{1}", "Prefabs/Companion/Character", pName);

            case ResourceKind.CompanionUltimateSkillSpineDataName:
                return string.Format("{0}/{1}", "Prefabs/Companion/UltimateSkill", pName);

            case ResourceKind.CompanionAwakenSkillSpineDataName:
                return string.Format("{0}/{1}", "Prefabs/Companion/Awaken", pName);

            case ResourceKind.CompanionUISpineDataName:
                return string.Format("{0}/{1}", "Prefabs/Companion_UI", pName);

            // Thumbnails live in a top-level "Thumbnail" folder rather than under Prefabs or
            // Texture.
            case ResourceKind.CompanionThumbnail:
                return string.Format("{0}/{1}", "Thumbnail", pName);

            case ResourceKind.CompanionMakingTree:
                return string.Format("{0}/{1}", "Prefabs/OutGame/Town/CompanionMaking", pName);

            case ResourceKind.CompanionMakingGroupImageName:
                return string.Format("{0}/{1}", "Texture/CompanionMaking", pName);

            case ResourceKind.FxCast:
                // Cast and fire effects share one folder, so an effect name resolves the same way
                // under either kind.
                return string.Format("{0}/{1}", "Prefabs/InGame/Fx", pName);

            case ResourceKind.FxFire:
                return string.Format("{0}/{1}", "Prefabs/InGame/Fx", pName);

            case ResourceKind.FxShot:
                return string.Format("{0}/{1}", "prefabs/Ingame/Fx", pName);

            case ResourceKind.FxGlobal:
                return string.Format("{0}/{1}", "prefabs/Ingame/Fx", pName);

            case ResourceKind.LobbyBGSpine:
                return string.Format("{0}/{1}", "Prefabs/OutGame/LobbyBG", pName);

            case ResourceKind.ModeStoryMapSpineDataName:
                return string.Format("{0}/{1}", "Prefabs/OutGame/StoryMap", pName);

            case ResourceKind.ModeStoryUIPrefabName:
                return string.Format("{0}/{1}", "Prefabs/OutGame/BattleUI", pName);

            case ResourceKind.NavigationQuestTree:
                return string.Format("{0}/{1}", "Prefabs/OutGame/NavigationQuest", pName);

            // Navigation quest group images, story backgrounds, tutorial textures and tutorial
            // images all resolve into the root "Texture" folder. For example, "Bg01" gives
            // "Texture/Bg01" for any of them.
            case ResourceKind.NavigationQuestGroupImageName:
                return string.Format("{0}/{1}", "Texture", pName);


            case ResourceKind.ShopImage:
                return string.Format("{0}/{1}", "Texture/Shop", pName);

            case ResourceKind.ShopUIPrefab:
                return string.Format("{0}/{1}", "Prefabs/OutGame/Shop", pName);

            case ResourceKind.StoryBackground:
                return string.Format("{0}/{1}", "Texture", pName);

            case ResourceKind.TutorialTexture:
                return string.Format("{0}/{1}", "Texture", pName);

            case ResourceKind.TutorialImgae:
                return string.Format("{0}/{1}", "Texture", pName);

            case ResourceKind.TutorialSpineDataName:
                return string.Format("{0}/{1}", "Prefabs/Tutorial", pName);

            // Videos use a top-level "Video" folder, separate from the Prefabs and Texture trees.
            case ResourceKind.VideoDataName:
                return string.Format("{0}/{1}", "Video", pName);

            // Because every named member has a case, this branch is reached only by an integer
            // cast to ResourceKind outside the named values.
            default:
                // The message holds the enum's type name and the unmatched value, so the report
                // shows which value lacked a case.
                string tError = string.Format(" {0}의 {1} 설정이 되어 있지 않습니다", pPrefabEnum.GetType(), pPrefabEnum);
                PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, tError, 1);
                // Callers get an empty string here instead of a path, and should check for it
                // before loading.
                return string.Empty;
        }
    }

}
