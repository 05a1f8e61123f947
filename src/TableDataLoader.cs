/*
 * Fills singleton data tables from resource files under the "dapt/" resource folder, handing each
 * load a table instance and a factory lambda that creates one row object per entry.
 * LoadLanguageData reads the saved locale, loads the Language index table, looks up the entry for
 * that locale and loads its system message file, then has the system popup manager reload its
 * messages. ReloadAllTables first reloads the locale-specific text tables and the UI text and
 * popup message state built from them, then the non-localized game tables, and last checks that
 * each Money row's index matches its role. Both paths load the Language table before looking up
 * the locale, because that lookup reads it.
 */
using PELRINEX.Libs;

public class TableDataLoader
{
    public static void LoadLanguageData()
    {
        // LoadLocale runs before GetLocale so the lookup uses the stored locale; the reload path
        // in LoadLanguageTables calls only GetLocale and uses whatever locale is already held.
        Singleton<UserData2>.Instance.LoadLocale();
        var langInfo = Singleton<UserData2>.Instance.GetLocale();
        // The locale's ToString text becomes a folder name, so a locale printing as X gives
        // "dapt/common_language/X/" followed by the file name taken from the language entry.
        var langName = langInfo.ToString();

        // The Language table maps each locale to its per-language file names, so it has to be
        // loaded before FindLanguage can return an entry.
        AssetLoader.LoadTableFromResources("dapt/common_language/Language", Singleton<LanguageTable>.Instance, () => new LanguageEntry());
        var languageInfo = Singleton<LanguageTable>.Instance.FindLanguage(langInfo);

        // With no entry for the locale, nothing else loads and the popup manager is left as it is.
        if (languageInfo == null)
        {
            return;
        }

        // Only an existing manager is destroyed, so the manager whose messages are reloaded below
        // is not one left over from before this load.
        if (PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.HasInstance)
        {
            PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.DestroySingleton();
        }

        AssetLoader.LoadTableFromResources(string.Format("dapt/common_language/{0}/{1}", langName, languageInfo.SystemMessageFile), Singleton<SystemMessageTable>.Instance, () => new SystemMessageData());
        // Runs after the SystemMessageTable load so the reloaded messages come from the file just
        // read.
        PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ReloadMessages();
    }

    /// <summary>
    /// Reloads every table; skip is passed as false, so no load is skipped.
    /// </summary>
    public static void ReloadAllTables()
    {
        LoadLanguageTables(false);
        // The text index and popup messages are rebuilt only after the language tables have been
        // reloaded, because they read localized text from those tables.
        PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.RebuildIndex();
        PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ReloadMessages();

        LoadTables(false);
        // Must follow LoadTables, which fills the MoneyDataTable that this check reads.
        ValidateMoneyTable();
    }

    /// <summary>
    /// Each call links a resource name to a singleton table and a row factory. Only the call sets
    /// that link; the table and row type names need not match the resource name, as "EnemyGroup"
    /// goes into ElementTable with ClassLevelTable rows. When skip is true, every call returns
    /// without loading anything.
    /// </summary>
    static void LoadTables(bool skip)
    {
        LoadTables(skip, "AccessReward", Singleton<AccessRewardTable>.Instance, () => new AccessRewardData());
        LoadTables(skip, "AttractionLevel", Singleton<AttractionLevelTable>.Instance, () => new AttractionLevelData());
        LoadTables(skip, "AttractionTool", Singleton<AttractionToolDataTable>.Instance, () => new AttractionToolData());
        LoadTables(skip, "Background", Singleton<BattleBackgroundTable>.Instance, () => new BattleBackgroundData());
        LoadTables(skip, "BattleQuest", Singleton<ModeDataTable>.Instance, () => new QuestModeData());
        LoadTables(skip, "BattleSpeech", Singleton<BattleSpeechTable>.Instance, () => new BattleSpeechData());
        LoadTables(skip, "BattleTalk", Singleton<TalkTable2>.Instance, () => new BattleTalkRecord());
        LoadTables(skip, "Building", Singleton<BuildingTable>.Instance, () => new BuildingLevel());
        LoadTables(skip, "Chest", Singleton<ChestDataTable>.Instance, () => new ChestInfo());
        LoadTables(skip, "Companion", Singleton<CompanionTable>.Instance, () => new CompanionData2());
        LoadTables(skip, "CompanionBoss", Singleton<RecordTable3>.Instance, () => new EnemyTalkRecord());
        LoadTables(skip, "CompanionGroup", Singleton<CompanionGroupTable>.Instance, () => new CompanionGroup());
        LoadTables(skip, "CompanionMaking", Singleton<CompanionMakingGroupManager>.Instance, () => new CompanionMakingData());
        LoadTables(skip, "CompanionMakingGroup", Singleton<CompanionDatabase>.Instance, () => new Companion2());
        LoadTables(skip, "EnemyGroup", Singleton<ElementTable>.Instance, () => new ClassLevelTable());
        LoadTables(skip, "EnemyRuneInfo", Singleton<EnemyRuneInfoTable>.Instance, () => new EnemyRuneInfoData());
        LoadTables(skip, "Equipment", Singleton<EquipStepTable>.Instance, () => new CompanionStatRow());
        LoadTables(skip, "EventAttendance", Singleton<EventAttendanceTable>.Instance, () => new EventAttendanceData());
        LoadTables(skip, "EventMission", Singleton<EventMissionTable>.Instance, () => new EventMissionData());
        LoadTables(skip, "EventMode", Singleton<EventTableManager>.Instance, () => new EventTable());
        LoadTables(skip, "EventPlan", Singleton<EventPlanTable>.Instance, () => new EventInfo());
        LoadTables(skip, "EventPoint", Singleton<EventPointTable>.Instance, () => new EventPointData());
        LoadTables(skip, "Evolution", Singleton<EvolutionTable>.Instance, () => new EvolutionStage());
        LoadTables(skip, "Help", Singleton<HelpTable>.Instance, () => new HelpData());
        LoadTables(skip, "InfoMode", Singleton<ModeStepTable>.Instance, () => new ModeStep());
        LoadTables(skip, "InfoReward", Singleton<RewardTable>.Instance, () => new RewardRow());
        LoadTables(skip, "InfoStoryMap", Singleton<StoryMapTable>.Instance, () => new StoryMap());
        LoadTables(skip, "Ingredient", Singleton<IngredientDataTable>.Instance, () => new EntryWidget());
        LoadTables(skip, "ItemIcon", Singleton<ItemIconTable>.Instance, () => new ItemIconData());
        LoadTables(skip, "LevelUp", Singleton<LevelUpTable>.Instance, () => new LevelUpData());
        LoadTables(skip, "LobbyBG", Singleton<QuestTable2>.Instance, () => new NoteRecord());
        LoadTables(skip, "MakingRecipe", Singleton<MakingRecipeTable>.Instance, () => new MakingRecipe());
        LoadTables(skip, "MasterIcon", Singleton<MasterTable>.Instance, () => new MasterInfo());
        LoadTables(skip, "MasterLevel", Singleton<LevelTable>.Instance, () => new LevelData());
        LoadTables(skip, "MenuLock", Singleton<ModeUnlockTable>.Instance, () => new ModeUnlockRow());
        LoadTables(skip, "ModeAncientGod", Singleton<AncientGodStageTable>.Instance, () => new AncientGodStageData());
        LoadTables(skip, "ModeArena", Singleton<ArenaStageTable>.Instance, () => new ArenaStageData());
        LoadTables(skip, "ModeChallenge", Singleton<ChallengeStageTable>.Instance, () => new ChallengeStageData());
        LoadTables(skip, "ModeElement", Singleton<ElementTable2>.Instance, () => new ElementStageData());
        LoadTables(skip, "ModeStory", Singleton<StageRepository>.Instance, () => new StoryStageData());
        LoadTables(skip, "ModeSubStory", Singleton<SubStoryTable>.Instance, () => new SaveRecord());
        // This Money load supplies the rows that ValidateMoneyTable checks after the load
        // finishes.
        LoadTables(skip, "Money", Singleton<MoneyDataTable>.Instance, () => new MoneyData());
        LoadTables(skip, "NavigationQuest", Singleton<QuestTable>.Instance, () => new QuestData());
        LoadTables(skip, "NavigationQuestGroup", Singleton<QuestGroupTable>.Instance, () => new QuestGroupData());
        LoadTables(skip, "OperateSkill", Singleton<OperateSkillTable>.Instance, () => new OperateSkill());
        LoadTables(skip, "PlaybackTutorial", Singleton<SkillTable4>.Instance, () => new ItemDetailRecord());
        LoadTables(skip, "Quest", Singleton<QuestInfoTable>.Instance, () => new QuestInfoData());
        LoadTables(skip, "Reward", Singleton<ItemTable6>.Instance, () => new ItemRecord());
        LoadTables(skip, "RotationCompanion", Singleton<RotationRepository>.Instance, () => new RotationEntry());
        LoadTables(skip, "RotationPlan", Singleton<RotationPlanTable>.Instance, () => new RotationPlanData());
        LoadTables(skip, "Rune", Singleton<RuneTable>.Instance, () => new RuneData2());
        LoadTables(skip, "RuneEnchant", Singleton<RuneEnchantCostTable>.Instance, () => new RecipeCostSet());
        LoadTables(skip, "RuneGroup", Singleton<RuneGroupTable>.Instance, () => new RuneCategory());
        LoadTables(skip, "RuneMaking", Singleton<ItemRepository>.Instance, () => new RuneItem());
        LoadTables(skip, "RuneShop", Singleton<RuneShopTable>.Instance, () => new RuneShopData());
        LoadTables(skip, "RuneUnequip", Singleton<RuneUnequipTable>.Instance, () => new RuneUnequipData());
        LoadTables(skip, "ShopGroup", Singleton<ShopGroupTable>.Instance, () => new ShopGroupEntry());
        LoadTables(skip, "ShopItem", Singleton<ItemCatalog>.Instance, () => new ItemData2());
        LoadTables(skip, "ShopProduct", Singleton<ProductDatabase>.Instance, () => new ProductEntry());
        LoadTables(skip, "Skill", Singleton<SkillTable3>.Instance, () => new SkillData());
        LoadTables(skip, "SkillEnchant", Singleton<CardStackCostManager>.Instance, () => new CardStackCost());
        LoadTables(skip, "SkillFx", Singleton<SkillTable2>.Instance, () => new EffectData2());
        LoadTables(skip, "SkillFxTarget", Singleton<EffectTable>.Instance, () => new EffectSpec());
        LoadTables(skip, "Sound", Singleton<SoundDataTable>.Instance, () => new SoundRecord());
        LoadTables(skip, "SoundSet", Singleton<SoundSetTable>.Instance, () => new SoundSetData());
        LoadTables(skip, "SpeedUp", Singleton<ItemTable>.Instance, () => new SpeedUpEntry());
        LoadTables(skip, "StageSkillGroup", Singleton<StageMonsterTable>.Instance, () => new StageMonsterData());
        LoadTables(skip, "Story", Singleton<StoryCueTable>.Instance, () => new StoryCue());
        LoadTables(skip, "SystemCheckRange", Singleton<SystemCheckRangeTable>.Instance, () => new SystemCheckRangeData());
        LoadTables(skip, "TalkGroup", Singleton<TalkGroupTable>.Instance, () => new TalkGroupData());
        LoadTables(skip, "Timer", Singleton<ItemTable4>.Instance, () => new TimerInfo());
        LoadTables(skip, "Tutorial", Singleton<TutorialTable>.Instance, () => new StageInfoRow());
        LoadTables(skip, "TutorialCond", Singleton<TutorialConditionTable>.Instance, () => new TutorialConditionData());
        LoadTables(skip, "UI_EffPattern", Singleton<DataTable>.Instance, () => new ActorData2());
    }

    /// <summary>
    /// Builds the path by prefixing "dapt/", so "Skill" loads from "dapt/Skill" into the given
    /// table, with rows made by the factory.
    /// </summary>
    static void LoadTables(bool skip, string tableName, IClearable table, AssetLoader.TableFactory factory)
    {
        if (skip)
        {
            return;
        }

        AssetLoader.LoadTableFromResources(string.Format("dapt/{0}", tableName), table, factory);
    }

    /// <summary>
    /// Repeats the first part of LoadLanguageData without calling LoadLocale and without loading
    /// system messages. If the locale has no entry, none of the eleven text tables below load, but
    /// ReloadAllTables still goes on to rebuild the text index and popup messages.
    /// </summary>
    static void LoadLanguageTables(bool skip)
    {
        var langInfo = Singleton<UserData2>.Instance.GetLocale();
        var langName = langInfo.ToString();

        AssetLoader.LoadTableFromResources("dapt/common_language/Language", Singleton<LanguageTable>.Instance, () => new LanguageEntry());
        var languageInfo = Singleton<LanguageTable>.Instance.FindLanguage(langInfo);

        if (languageInfo == null)
        {
            return;
        }

        // Every file name here comes from a field of the language entry, so one locale folder
        // serves all eleven tables and each table can point at its own file.
        LoadLanguageTables(skip, langName, languageInfo.ItemDescFile, Singleton<ItemDescTable>.Instance, () => new UpgradeDescription());
        LoadLanguageTables(skip, langName, languageInfo.ClassFile, Singleton<ClassTable>.Instance, () => new ClassRecord());
        LoadLanguageTables(skip, langName, languageInfo.MessageFile, Singleton<MessageTable>.Instance, () => new MessageData());
        LoadLanguageTables(skip, langName, languageInfo.SpellFile, Singleton<SpellTable>.Instance, () => new SpellData());
        LoadLanguageTables(skip, langName, languageInfo.TalkFile, Singleton<TalkTable>.Instance, () => new TalkRecord());
        LoadLanguageTables(skip, langName, languageInfo.TextFile, Singleton<GameData>.Instance, () => new TextRecord());
        LoadLanguageTables(skip, langName, languageInfo.SkillDescriptionFile, Singleton<SkillDescriptionTable>.Instance, () => new SkillDescriptionRecord());
        LoadLanguageTables(skip, langName, languageInfo.SkillNameFile, Singleton<SkillNameTable>.Instance, () => new AwakenNameData());
        LoadLanguageTables(skip, langName, languageInfo.StoryLineFile, Singleton<StoryLineTable>.Instance, () => new StoryLine());
        LoadLanguageTables(skip, langName, languageInfo.SkillEnchantFile, Singleton<SkillEnchantEntry>.Instance, () => new EnchantStepRecord());
        LoadLanguageTables(skip, langName, languageInfo.LocalizedTextFile, Singleton<LocalizedTextTable>.Instance, () => new LocalizedTextRecord());
    }

    /// <summary>
    /// Same as the non-localized helper except for the path: langName X and fileName Y load
    /// "dapt/common_language/X/Y".
    /// </summary>
    static void LoadLanguageTables(bool skip, string langName, string fileName, IClearable table, AssetLoader.TableFactory factory)
    {
        if (skip)
        {
            return;
        }

        AssetLoader.LoadTableFromResources(string.Format("dapt/common_language/{0}/{1}", langName, fileName), table, factory);
    }

    /// <summary>
    /// Goes through every row of the loaded Money table and sends each problem to
    /// ErrorProcessManager with category Unknown and the argument 1. It finds two kinds of problem:
    /// a row that is not a MoneyData, and a row whose Index differs from the integer value of its
    /// Role.
    /// </summary>
    static void ValidateMoneyTable()
    {
        MoneyData money = null;
        // The non-generic enumerator yields Current as object, so each row needs the cast below
        // before its fields can be read.
        System.Collections.IEnumerator enumerator = Singleton<MoneyDataTable>.Instance.GetRows().Values.GetEnumerator();

        while (enumerator.MoveNext())
        {
            money = enumerator.Current as MoneyData;
            // A row that is not MoneyData gets a message naming both types, and continue skips the
            // order check, which would fail on a null row.
            if (null == money)
            {
                string typeMessage = string.Format("{0} 테이블과 {1} 데이터가 일치 하지 않습니다", typeof(MoneyDataTable), typeof(MoneyData));
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.Unknown, typeMessage, 1);
                continue;
            }

            // The table order has to match the client's currency order. For example, a row with
            // Index 3 whose Role casts to 4 is reported. The message also shows
            // (CurrencyKind)Index, the client enum member at that index, next to the row's actual
            // Role.
            if (money.Index != (int)money.Role)
            {
                string orderMessage = string.Format("Money 테이블 인덱스 {0}, Role {1} : 클라이언트 {2} 타입 순서가 일치 하지 않습니다", money.Index, money.Role, (CurrencyKind)money.Index);
                PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ProcessError(ErrorProcessManager.ErrorCategory.Unknown, orderMessage, 1);
            }
        }

        money = null;
    }
}
