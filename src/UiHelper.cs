/*
 * Static helpers for a Unity UI layer. They turn table strings into enums, int lists and vectors,
 * and convert frame counts to seconds. They look up reward display strings and unlock rows in
 * singleton data tables, and check whether the player holds a building's next-level ingredient
 * costs. They also open UI forms by type name, find Spine animations, skins and resources, set up
 * actor stats, format time spans and show popups. Parsing, lookup and load failures go to
 * ErrorProcessManager and return empty, null or default values instead of throwing, except where a
 * parse call throws. The helpers keep no shared state, so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 유틸 함수 모음
/// </summary>
public class UiHelper
{
	#region 유틸제네릭 함수
	/// <summary>
	/// Converts a frame count to seconds at a fixed rate of 30 frames per second, so 45 frames
	/// gives 1.5f and 30 gives 1f.
	/// </summary>
	public static float FramesToSeconds(int aFrameCount)
	{
		// The cast to float comes before the division; with integer division 45 / 30 would
		// truncate to 1.
		return (float)aFrameCount / 30;
	}

	/// <summary>
	/// Passing a string makes Enum.IsDefined match member names only, case-sensitively, so a
	/// numeric string such as "3" is not treated as defined. It throws if T is not an enum type.
	/// </summary>
	public static bool IsEnumDefined<T>(string dataName)
	{
		return System.Enum.IsDefined(typeof(T), dataName);
	}

	/// <summary>
	/// Parses an enum name with three outcomes: an empty or null input yields the member named
	/// None, a defined name yields that member, and any other name is reported and yields
	/// default(T).
	/// </summary>
	public static T ParseEnumOrDefault<T>(string dataName)
	{
		if (string.IsNullOrEmpty(dataName))
		{
			// T must define a member named None for this branch, since Enum.Parse throws when the
			// name is absent.
			return (T)System.Enum.Parse(typeof(T), "None");
		}

		// Checking first keeps the Enum.Parse below from throwing on unknown names such as
		// misspelled table entries.
		if (IsEnumDefined<T>(dataName))
		{
			return (T)System.Enum.Parse(typeof(T), dataName);
		}

		string errorString = string.Format("{0}는 {1} 타입으로 변경 할 수 없습니다", dataName, typeof(T).Name);
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.StringToEnum, errorString, 2);
		// default(T) is the enum's zero value, which is not necessarily the None member returned
		// for empty input.
		return default(T);
	}

    /// <summary>
    /// Splits a semicolon-separated string into ints; "1;;2;" gives [1, 2] because empty segments
    /// are skipped.
    /// </summary>
    public static List<int> ParseIntList(string aString)
    {
        List<int> aData = new List<int>();

        // A null input throws here, and a non-numeric segment makes int.Parse below throw a
        // FormatException rather than being reported.
        string[] aStringArray = aString.Split(';');
        for (int index = 0; index < aStringArray.Length; index++)
        {
            if (string.IsNullOrEmpty(aStringArray[index])) continue;
            aData.Add(int.Parse(aStringArray[index]));
        }

        return aData;
    }

    /// <summary>
    /// Reads up to two semicolon-separated floats into x and y; "1.5;2" gives (1.5, 2), "3" gives
    /// (3, 0), and extra segments are ignored.
    /// </summary>
    public static Vector2 StringToVector2(string aString)
    {
        Vector2 aResult = Vector2.zero;

        string[] aStringArray = aString.Split(';');

        float aVector;
        // TryParse leaves a missing or unparsable component at its zero starting value instead of
        // failing, so "abc;4" gives (0, 4).
        if (aStringArray.Length > 0 && float.TryParse(aStringArray[0], out aVector))
        {
            aResult.x = aVector;
        }
        if (aStringArray.Length > 1 && float.TryParse(aStringArray[1], out aVector))
        {
            aResult.y = aVector;
        }

        return aResult;
    }

    /// <summary>
    /// Parses a semicolon-separated list of enum names through ParseEnumOrDefault; "A;;B" yields
    /// two entries because empty segments are skipped.
    /// </summary>
    public static List<T> ParseEnumList<T>(string aString)
    {
        List<T> aData = new List<T>();

        string[] aStringArray = aString.Split(';');
        for (int index = 0; index < aStringArray.Length; index++)
        {
            if (string.IsNullOrEmpty(aStringArray[index])) continue;
            // An unknown name is reported and still adds default(T), so the result has one entry
            // per non-empty segment.
            aData.Add(ParseEnumOrDefault<T>(aStringArray[index]));
        }

        return aData;
    }
    #endregion

    #region 유틸인게임데이터 함수
    /// <summary>
    /// Returns one display string for a reward, looked up in the table that owns that reward type.
    /// Each case returns a different field: Label, image_path, Description or Name. An absent row
    /// gives an empty string.
    /// </summary>
    public static string GetRewardValue(RewardType aType, int aItemID)
    {
        switch (aType)
        {
            case RewardType.Money:
                // Money is the only ItemTable6 case that searches by aItemID; the other ItemTable6
                // cases below pass 0, so their aItemID is not used.
                ItemRecord aMoneyData = Singleton<ItemTable6>.Instance.FindByItem(aType, aItemID);
                return aMoneyData != null ? aMoneyData.Label : string.Empty;
            case RewardType.RandomBox:
                ItemRecord aRandomBoxData = Singleton<ItemTable6>.Instance.FindByItem(aType, 0);
                return aRandomBoxData != null ? aRandomBoxData.Label : string.Empty;
            case RewardType.AttractionTool:
                AttractionToolData aAttractionToolData = Singleton<AttractionToolDataTable>.Instance.Get(aItemID);
                if (aAttractionToolData == null) return string.Empty;
                return aAttractionToolData != null ? aAttractionToolData.image_path : string.Empty;
            case RewardType.Rune:
                RuneData2 aRuneData = Singleton<RuneTable>.Instance.GetRecord(aItemID);
                if (aRuneData == null) return string.Empty;
                return aRuneData != null ? aRuneData.Description : string.Empty;
            case RewardType.Stamina:
                ItemRecord aStaminaData = Singleton<ItemTable6>.Instance.FindByItem(aType, 0);
                return aStaminaData != null ? aStaminaData.Label : string.Empty;
            case RewardType.Ingredient:
                EntryWidget aIngredientData = Singleton<IngredientDataTable>.Instance.Get(aItemID);
                if (aIngredientData == null) return string.Empty;
                return aIngredientData != null ? aIngredientData.Description : string.Empty;
            case RewardType.SpeedUp:
                SpeedUpEntry aSpeedUpData = Singleton<ItemTable>.Instance.Get(aItemID);
                if (aSpeedUpData == null) return string.Empty;
                return aSpeedUpData != null ? aSpeedUpData.Description : string.Empty;
            case RewardType.RandomChest:
                ItemRecord aRandomChestData = Singleton<ItemTable6>.Instance.FindByItem(aType, 0);
                return aRandomChestData != null ? aRandomChestData.Label : string.Empty;
            case RewardType.Chest:
                ChestInfo aChestData = Singleton<ChestDataTable>.Instance.GetRow(aItemID);
                if (aChestData == null) return string.Empty;
                return aChestData != null ? aChestData.Name : string.Empty;
            case RewardType.EventPoint:
                ItemRecord aEventPointData = Singleton<ItemTable6>.Instance.FindByItem(aType, 0);
                return aEventPointData != null ? aEventPointData.Label : string.Empty;
        }

		// Reached for any RewardType without a case above; the gap is reported and an empty string
		// returned.
		string errorString = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", aType.GetType().Name, aType);
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errorString, 1);
		return string.Empty;
    }

	/// <summary>
	/// Returns a description from ClassTable for a reward. The reward's own row is found in the
	/// same tables as GetRewardValue, then one of its fields is used as the ClassTable key. That
	/// field is Level, Rarity, Goal, Grade or Cost, depending on the type.
	/// </summary>
	public static string GetRewardDetail(RewardType aType, int aItemID)
    {
        switch (aType)
        {
            case RewardType.Money:
                ItemRecord aMoneyData = Singleton<ItemTable6>.Instance.FindByItem(aType, aItemID);
                // For Money an absent item row returns an empty string before the ClassTable
                // lookup.
                if (aMoneyData == null) return string.Empty;
                ClassRecord aMoneyInfoData = Singleton<ClassTable>.Instance.Get(aMoneyData.Level);
                return aMoneyInfoData != null ? aMoneyInfoData.description : string.Empty;
            case RewardType.RandomBox:
                ItemRecord aRandomBoxData = Singleton<ItemTable6>.Instance.FindByItem(aType, 0);
                ClassRecord aRandomBoxInfoData = Singleton<ClassTable>.Instance.Get(aRandomBoxData.Level);
                return aRandomBoxInfoData != null ? aRandomBoxInfoData.description : string.Empty;
            case RewardType.AttractionTool:
                AttractionToolData aAttractionToolData = Singleton<AttractionToolDataTable>.Instance.Get(aItemID);
                ClassRecord aAttractionToolDataInfoData = Singleton<ClassTable>.Instance.Get(aAttractionToolData.Level);
                return aAttractionToolDataInfoData != null ? aAttractionToolDataInfoData.description : string.Empty;
            case RewardType.Rune:
                RuneData2 aRuneData = Singleton<RuneTable>.Instance.GetRecord(aItemID);
                ClassRecord aRuneInfoData = Singleton<ClassTable>.Instance.Get(aRuneData.Rarity);
                return aRuneInfoData != null ? aRuneInfoData.description : string.Empty;
            case RewardType.Stamina:
                ItemRecord aStaminaData = Singleton<ItemTable6>.Instance.FindByItem(aType, 0);
                ClassRecord aStaminaInfoData = Singleton<ClassTable>.Instance.Get(aStaminaData.Level);
                return aStaminaInfoData != null ? aStaminaInfoData.description : string.Empty;
            case RewardType.Ingredient:
                EntryWidget aIngredientData = Singleton<IngredientDataTable>.Instance.Get(aItemID);
                ClassRecord aIngredientInfoData = Singleton<ClassTable>.Instance.Get(aIngredientData.Goal);
                return aIngredientInfoData != null ? aIngredientInfoData.description : string.Empty;
            case RewardType.SpeedUp:
                SpeedUpEntry aSpeedUpData = Singleton<ItemTable>.Instance.Get(aItemID);
                ClassRecord aSpeedUpInfoData = Singleton<ClassTable>.Instance.Get(aSpeedUpData.Grade);
                return aSpeedUpInfoData != null ? aSpeedUpInfoData.description : string.Empty;
            case RewardType.RandomChest:
                ItemRecord aRandomChestData = Singleton<ItemTable6>.Instance.FindByItem(aType, 0);
                ClassRecord aRandomChestInfoData = Singleton<ClassTable>.Instance.Get(aRandomChestData.Level);
                return aRandomChestInfoData != null ? aRandomChestInfoData.description : string.Empty;
            case RewardType.Chest:
                ChestInfo aChestData = Singleton<ChestDataTable>.Instance.GetRow(aItemID);
                // For chests the row's Cost value is the ClassTable key.
                ClassRecord aChestInfoData = Singleton<ClassTable>.Instance.Get(aChestData.Cost);
                return aChestInfoData != null ? aChestInfoData.description : string.Empty;
            case RewardType.EventPoint:
                ItemRecord aEventPointData = Singleton<ItemTable6>.Instance.FindByItem(aType, 0);
                ClassRecord aEventPointInfoData = Singleton<ClassTable>.Instance.Get(aEventPointData.Level);
                return aEventPointInfoData != null ? aEventPointInfoData.description : string.Empty;
        }

        // Unhandled reward types are reported the same way as in GetRewardValue and yield an empty
        // string.
        string errorString = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", aType.GetType().Name, aType);
        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errorString, 1);
        return string.Empty;
	}

    /// <summary>
    /// Picks the unlock row for a crafting slot. battleType chooses the branch, and for two of the
    /// branches battleTypeId is cast to a second enum to narrow the choice. Any combination without
    /// a case is reported and returns null, so callers must handle null.
    /// </summary>
    public static TimerInfo GetContentTrigger(CraftingSlotData aType)
    {
        TimerInfo aTreeData = null;
        switch (aType.Data.battleType)
        {
            case CooldownSource.Chest:
                aTreeData = Singleton<ItemTable4>.Instance.FindRowByType(UnlockContent2.ChestOpen);
                break;
            case CooldownSource.GainCoolTime:
                // The same integer battleTypeId is read as a ConversionKind here and as a
                // ConversionTarget in the Making branch; its meaning depends on battleType.
                ConversionKind aConvertCardType = (ConversionKind)aType.Data.battleTypeId;
                switch (aConvertCardType)
                {
                    case ConversionKind.ConversionCard:
                        aTreeData = Singleton<ItemTable4>.Instance.FindRowByType(UnlockContent2.ConversionCardGainCoolTime);
                        break;
                    default:
                        string errorString = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", aConvertCardType.GetType().Name, aConvertCardType);
                        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errorString, 1);
                        break;
                }
                break;

            case CooldownSource.Making:
                // A Rune target maps to RuneMaking and a Companion target to CompanionMaking;
                // other targets fall to the default and leave the result null.
                ConversionTarget aCraftType = (ConversionTarget)aType.Data.battleTypeId;
                switch (aCraftType)
                {
                    case ConversionTarget.Rune:
                        aTreeData = Singleton<ItemTable4>.Instance.FindRowByType(UnlockContent2.RuneMaking);
                        break;

                    case ConversionTarget.Companion:
                        aTreeData = Singleton<ItemTable4>.Instance.FindRowByType(UnlockContent2.CompanionMaking);
                        break;

                    default:
                        string errorString = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", aCraftType.GetType().Name, aCraftType);
                        PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errorString, 1);
                        break;
                }
                break;
            default:
                string eString = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", aType.Data.battleType.GetType().Name, aType.Data.battleType);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, eString, 1);
                break;
        }

        return aTreeData;
    }

    /// <summary>
    /// True only when the player owns this building, it is below its maximum level, and the next
    /// level lists ingredient costs the player can cover.
    /// </summary>
    public static bool CanUpgradeBuilding(TownFacility aBuildingType)
    {
        Building aBuilding = Singleton<UserData2>.Instance.GetBuilding(aBuildingType);
        if (aBuilding == null)
        {
            return false;
        }

        // The maximum level is the number of rows in the building's group, so with 5 rows a
        // building at level 5 can go no further.
        int aMaxLevel = Singleton<BuildingTable>.Instance.GetSortedByGroup(aBuilding.State.evNexusType).Count;
        if (aBuilding.State.level >= aMaxLevel)
        {
            return false;
        }

        // Reads the row for level + 1; the Rewards list of that row holds the upgrade costs, and
        // only Ingredient entries are checked.
        BuildingLevel aNextBuildingInfo = Singleton<BuildingTable>.Instance.FindByGroupAndLevel(aBuilding.State.evNexusType, aBuilding.State.level + 1);
        List<ItemMatcher> aConsumeGameItemDatas = aNextBuildingInfo.Rewards.FindAll(x => x.ItemKind == RewardType.Ingredient);
        // A next level with no ingredient entries returns false, so upgrades that cost only other
        // reward types are never reported as possible here.
        if (aConsumeGameItemDatas.Count == 0)
        {
            return false;
        }

        return HasRequiredIngredients(aConsumeGameItemDatas);
    }

    //보유 재화 체크
    public static bool HasRequiredIngredients(List<ItemMatcher> pGameItemDataList)
    {
        // An empty cost list counts as not affordable rather than trivially affordable.
        if (pGameItemDataList.Count == 0)
        {
            return false;
        }

        // 데이터 각각 타입별 합산
        ItemMatcher aResultGameItemData = null;
        // Merging duplicates first means combined amounts are checked: (Ingredient, 7, 3) and
        // (Ingredient, 7, 2) become one (Ingredient, 7, 5) and are tested once against the
        // player's holdings.
        List<ItemMatcher> aSumGameItemDataList = new List<ItemMatcher>();
        for (int index = 0; index < pGameItemDataList.Count; index++)
        {
            // Entries match on both ItemKind and Id; the same Id under a different kind stays a
            // separate entry.
            aResultGameItemData = aSumGameItemDataList.Find(x => x.ItemKind == pGameItemDataList[index].ItemKind && x.Id == pGameItemDataList[index].Id);
            if (aResultGameItemData != null)
            {
                aResultGameItemData.SecondaryId += pGameItemDataList[index].SecondaryId;
            }
            else
            {
                // New ItemMatcher objects are built rather than reusing input entries, so the +=
                // above never changes the caller's list.
                aResultGameItemData = new ItemMatcher();
                aResultGameItemData.ItemKind = pGameItemDataList[index].ItemKind;
                aResultGameItemData.Id = pGameItemDataList[index].Id;
                aResultGameItemData.SecondaryId = pGameItemDataList[index].SecondaryId;
                aSumGameItemDataList.Add(aResultGameItemData);
            }
        }

        //소모 재화 보유 체크
        for (int sumIndex = 0; sumIndex < aSumGameItemDataList.Count; sumIndex++)
        {
            aResultGameItemData = aSumGameItemDataList[sumIndex];
            // The first item the player cannot cover ends the check with false; true needs every
            // merged entry to pass.
            if (Singleton<UserData2>.Instance.IsCanUsingGameItem(aResultGameItemData.ItemKind, aResultGameItemData.Id, aResultGameItemData.SecondaryId) == false)
            {
                return false;
            }
        }

        return true;
    }
    #endregion

    /// <summary>
    /// Forms are keyed by their type name and parented under "UI Root", so each form's registered
    /// name must equal its class name.
    /// </summary>
    public static T OpenUIForm<T>() where T : UIForm, new()
    {
        return UIFormManager.Instance.OpenForm<T>(typeof(T).Name, "UI Root");
    }

    /// <summary>
    /// Uses the same type-name key as the other form helpers.
    /// </summary>
    public static T GetUIForm<T>() where T : UIForm
    {
        return UIFormManager.Instance.CloseForm<T>(typeof(T).Name);
    }

    /// <summary>
    /// Goes through GetOrLoadForm with the same key and parent as OpenUIForm.
    /// </summary>
    public static T ShowUIForm<T>() where T : UIForm, new()
    {
        return UIFormManager.Instance.GetOrLoadForm<T>(typeof(T).Name, "UI Root");
    }

    /// <summary>
    /// Looks up an animation by name in the skeleton data; a missing name is reported with the
    /// GameObject's name and null is returned.
    /// </summary>
    public static AnimationLibrary.Animation FindSpineAnimation(Spine.Unity.SkeletonAnimation spineObject, string animationName)
    {
        AnimationLibrary.Animation spAnimation = spineObject.Skeleton.Data.FindAnimation(animationName);
        if (spAnimation == null)
        {
            string errorString = string.Format("{0}에서 {1} 애니메이션을 찾을 수 없습니다", spineObject.gameObject.name, animationName);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.SpineAnimation, errorString, 2);
            return null;
        }

        return spAnimation;
    }

    /// <summary>
    /// Same lookup-and-report pattern as FindSpineAnimation, applied to skins.
    /// </summary>
    public static SkeletonContext FindSpineSkin(Spine.Unity.SkeletonAnimation spineObject, string skinName)
    {
        SkeletonContext spSkin = spineObject.Skeleton.Data.FindSkin(skinName);
        if (spSkin == null)
        {
            string errorString = string.Format("{0}에서 {1} 스킨을 찾을 수 없습니다", spineObject.gameObject.name, skinName);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.SpineSkin, errorString, 2);
            return null;
        }

        return spSkin;
    }

    /// <summary>
    /// Resources.Load returns null when no asset of type T exists at the path; that case is
    /// reported and the null is still returned, so callers must check.
    /// </summary>
    public static T LoadResource<T>(string path) where T : UnityEngine.Object
    {
        T res = default(T);
        res = Resources.Load<T>(path);
        if (res == null)
        {
            string errorString = string.Format("{0} 찾을 수 없습니다", path);
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, errorString, 2);
        }

        return res;
    }

    /// <summary>
    /// Unlike LoadResource, a missing clip here is not reported; the null from Resources.Load is
    /// returned as is.
    /// </summary>
    public static AudioClip LoadAudioClip(string path)
    {
        return Resources.Load<AudioClip>(path);
    }

    /// <summary>
    /// Fills an actor's level and combat stats from Companion.CalculateStat, then sets its caster
    /// group and applies runes. The caller's variable is written in place through ref.
    /// </summary>
    public static void InitializeActor(ref ActorData actorData, int actorTableID, int level, int[] aRuneIDs, BattleAIManager.CasterGroup group)
    {
        // Levels above 50 are cut to 50 before both the stat calculation and the stored level, so
        // level 60 gives level-50 stats and baseData.level 50.
        level = Mathf.Min(50, level);

        int valHp = Companion.CalculateStat(CharacterStat.MaxHP, actorTableID, level);
        int valAtk = Companion.CalculateStat(CharacterStat.Atk, actorTableID, level);
        int valDef = Companion.CalculateStat(CharacterStat.Defence, actorTableID, level);
        int valCritical = Companion.CalculateStat(CharacterStat.Critical, actorTableID, level);
        int valInfect = Companion.CalculateStat(CharacterStat.Infect, actorTableID, level);
        int valResist = Companion.CalculateStat(CharacterStat.Resist, actorTableID, level);

        actorData.baseData.level = level;
        actorData.statData.maxHP = valHp;
        // The actor starts at full health, so curHP must be set after maxHP.
        actorData.statData.curHP = actorData.statData.maxHP;
        actorData.statData.atk = valAtk;
        actorData.statData.defence = valDef;
        actorData.statData.critical = valCritical;
        actorData.statData.infect = valInfect;
        actorData.statData.resist = valResist;
        actorData.totalSlotIndex = 999;

        actorData.casterGroup = group;
        // A null rune array skips rune setup; otherwise each ID is applied in array order through
        // ChangeRune.
        if (aRuneIDs != null)
        {
            for (int i = 0; i < aRuneIDs.Length; i++)
            {
                actorData.ChangeRune(aRuneIDs[i], 0);
            }
        }

    }

    public static string FormatMinutesAsTime(int seconds)
    {
        int m = seconds / 60;
        int s = seconds % 60;

        if (m <= 99)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", m, s, 0); ;
        }
        else
        {
            return string.Format("{0}[i]D[/i] {1:D2}[i]H[/i] {2:D2}[i]M[/i]", m / 24, m % 24, s);
        }
    }


    /// <summary>
    /// Formats a remaining time: zero or negative gives "00:00:00". More than one day gives day,
    /// hour and minute fields, so 1 day 2 h 5 min becomes "1[i]D[/i] 02[i]H[/i] 05[i]M[/i]".
    /// Anything else gives hours, minutes and seconds, so 3 h 4 min 5 s becomes "03:04:05".
    /// </summary>
    public static string FormatTimeSpan(TimeSpan timeSpan)
    {
        if (timeSpan.TotalMilliseconds <= 0d)
        {
            return string.Format("{0:D2}:{1:D2}:{2:D2}", 0, 0, 0);
        }
        if (timeSpan.TotalDays > 1d)
        {
            // Seconds are dropped in this branch.
            return string.Format("{0}[i]D[/i] {1:D2}[i]H[/i] {2:D2}[i]M[/i]", timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
        }

        return string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);

    }

    public static void ShowDevelopingPopup()
    {
        // Shows the fixed Now_Developing message with no close callback.
        PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Now_Developing, null);
    }

    /// <summary>
    /// Passes the text and the optional close callback straight to the popup manager.
    /// </summary>
    public static void ShowPopup(string aMessage, PopupDlg.PopupCallback doExitCallback = null)
    {
        PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(aMessage, doExitCallback);
    }

    public static void ShowMessagePopup(string aMessage, PopupDlg.PopupCallback doExitCallback = null)
    {
        PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(aMessage, doExitCallback);
    }

    /// <summary>
    /// Fills the Menu_Lock message template with the unlock level, so the template is expected to
    /// contain a {0} placeholder.
    /// </summary>
    public static void ShowMenuLockPopup(int aMenuUnlockLevel)
    {
        string aMessage = string.Format(PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.GetMessageText(PELRINEXPopupMessageManager.MessageType.Menu_Lock), aMenuUnlockLevel);
        PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(aMessage, null);
    }

    /// <summary>
    /// Works like ShowMenuLockPopup but uses the BuildingUpgrade_Lock template, with the level as
    /// the {0} value.
    /// </summary>
    public static void ShowBuildingUpgradeLockPopup(int aLevel)
    {
        string aMessage = string.Format(PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.GetMessageText(PELRINEXPopupMessageManager.MessageType.BuildingUpgrade_Lock), aLevel);
        PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(aMessage, null);
    }

    public static string GetMarketPriceLabel(string aPriceInfo)
    {
		string mPrice = string.Empty;
		mPrice = string.Format("{0}", "마켓 가격");
        return mPrice;
	}

    public static void MoveToQuest()
    {
        // The quest in progress is the player's first unfinished one; its TargetScreen names the
        // lobby screen to open, e.g. Mode_Story opens the battle screen.
        NavigationQuest quest = Singleton<UserData2>.Instance.GetNavigationQuests().Find(x => !x.IsComplete());
        // Nothing happens when every navigation quest is complete.
        if (quest == null)
            return;
        string target = Singleton<QuestTable>.Instance.FindEntry(quest.Data.index).TargetScreen.ToString();
        GetUIForm<NavigationQuestDlg>();
        // The target name is matched by prefix in this order: Mode, Companion, Town, Shop. A name
        // matching none of them opens the lobby panel itself.
        LobbyDlg.OpenDlg(target.StartsWith("Mode") ? LobbyDlg.LobbyPanel.BattleDlg : target.StartsWith("Companion") ? LobbyDlg.LobbyPanel.CompanionDlg
            : target.StartsWith("Town") ? LobbyDlg.LobbyPanel.TownDlg : target.StartsWith("Shop") ? LobbyDlg.LobbyPanel.ShopDlg : LobbyDlg.LobbyPanel.LobbyDlg);
    }

    public static void PlaySound(int aSfxSoundId)
    {
        // Forwards the sound ID to SoundManager.
        PELRINEXMonoSingleton<SoundManager>.Instance.PlaySoundEffectById(aSfxSoundId);
    }

    #region 호출 이름
    /// <summary>
    /// Alternate names that forward to the helpers above. The Get and Find names go to ShowUIForm,
    /// which gets or loads a form. Show, Open, OpenDlg, OpenDialog and OpenForm go to OpenUIForm.
    /// The enum names all go to ParseEnumOrDefault, and the frame names to FramesToSeconds.
    /// </summary>
    public static T ParseEnum<T>(string dataName) { return ParseEnumOrDefault<T>(dataName); }
    public static T StringToEnum<T>(string dataName) { return ParseEnumOrDefault<T>(dataName); }
    public static T GetEnum<T>(string dataName) { return ParseEnumOrDefault<T>(dataName); }
    public static T String_TO_Enum<T>(string dataName) { return ParseEnumOrDefault<T>(dataName); }
    public static T EnumParse<T>(string dataName) { return ParseEnumOrDefault<T>(dataName); }
    public static T GetDlgWidgetEnum<T>(string dataName) { return ParseEnumOrDefault<T>(dataName); }
    public static T GetSafeEnum<T>(string dataName) { return ParseEnumOrDefault<T>(dataName); }
    public static float FrameToSeconds(int aFrameCount) { return FramesToSeconds(aFrameCount); }
    public static float Frm2Sec(int aFrameCount) { return FramesToSeconds(aFrameCount); }
    public static float WaitFrames(int aFrameCount) { return FramesToSeconds(aFrameCount); }
    public static T GetDialog<T>() where T : UIForm, new() { return ShowUIForm<T>(); }
    public static T FindDialog<T>() where T : UIForm, new() { return ShowUIForm<T>(); }
    public static T GetForm<T>() where T : UIForm, new() { return ShowUIForm<T>(); }
    public static T GetDlg<T>() where T : UIForm, new() { return ShowUIForm<T>(); }
    public static T FindDlg<T>() where T : UIForm, new() { return ShowUIForm<T>(); }
    public static T FindForm<T>() where T : UIForm, new() { return ShowUIForm<T>(); }
    public static T Get<T>() where T : UIForm, new() { return ShowUIForm<T>(); }
    public static T Show<T>() where T : UIForm, new() { return OpenUIForm<T>(); }
    public static T GetDlgInstance<T>() where T : UIForm, new() { return ShowUIForm<T>(); }
    public static T GetLowerDlg<T>() where T : UIForm, new() { return ShowUIForm<T>(); }
    public static T OpenDlg<T>() where T : UIForm, new() { return OpenUIForm<T>(); }
    public static T OpenDialog<T>() where T : UIForm, new() { return OpenUIForm<T>(); }
    public static T Open<T>() where T : UIForm, new() { return OpenUIForm<T>(); }
    public static T OpenForm<T>() where T : UIForm, new() { return OpenUIForm<T>(); }
    public static AnimationLibrary.Animation FindAnimation(Spine.Unity.SkeletonAnimation spineObject, string animationName) { return FindSpineAnimation(spineObject, animationName); }
    public static SkeletonContext FindSkin(Spine.Unity.SkeletonAnimation spineObject, string skinName) { return FindSpineSkin(spineObject, skinName); }
    public static T LoadAsset<T>(string path) where T : UnityEngine.Object { return LoadResource<T>(path); }
    public static T Load<T>(string path) where T : UnityEngine.Object { return LoadResource<T>(path); }
    public static T LoadResourcesPrefab<T>(string path) where T : UnityEngine.Object { return LoadResource<T>(path); }
    public static void PlaySe(int aSfxSoundId) { PlaySound(aSfxSoundId); }
    public static void OnProductClicked() { ShowDevelopingPopup(); }
    /// <summary>
    /// The icon and sprite names return GetRewardValue's string, and GetItemName returns
    /// GetRewardDetail's.
    /// </summary>
    public static string GetItemIconName(RewardType aType, int aItemID) { return GetRewardValue(aType, aItemID); }
    public static string GetItemIcon(RewardType aType, int aItemID) { return GetRewardValue(aType, aItemID); }
    public static string GetSpriteName(RewardType aType, int aItemID) { return GetRewardValue(aType, aItemID); }
    public static string GetItemName(RewardType aType, int aItemID) { return GetRewardDetail(aType, aItemID); }
    public static string FormatTime(int seconds) { return FormatMinutesAsTime(seconds); }
    public static string FormatTime(TimeSpan timeSpan) { return FormatTimeSpan(timeSpan); }
    public static string FormatRemainTime(TimeSpan timeSpan) { return FormatTimeSpan(timeSpan); }
    public static void InitActorData(ref ActorData actorData, int actorTableID, int level, int[] aRuneIDs, BattleAIManager.CasterGroup group) { InitializeActor(ref actorData, actorTableID, level, aRuneIDs, group); }
    /// <summary>
    /// CanAfford and CheckShowRedDot forward to the ingredient and building-upgrade checks with
    /// their rules unchanged.
    /// </summary>
    public static bool CanAfford(List<ItemMatcher> pGameItemDataList) { return HasRequiredIngredients(pGameItemDataList); }
    public static bool CheckShowRedDot(TownFacility aBuildingType) { return CanUpgradeBuilding(aBuildingType); }
    public static string FormatPrice(int aPrice) { return GetMarketPriceLabel(aPrice.ToString()); }
    public static void ShowToast(string aMessage, PopupDlg.PopupCallback doExitCallback = null) { ShowPopup(aMessage, doExitCallback); }
    public static void ShowComingSoon() { ShowDevelopingPopup(); }
    public static void Refresh() { ShowDevelopingPopup(); }
    public static void ShowNotAvailable() { ShowDevelopingPopup(); }
    public static void OpenNetworkErrorModal() { ShowDevelopingPopup(); }
    public static void ClosePopup() { ShowDevelopingPopup(); }
    #endregion
}
