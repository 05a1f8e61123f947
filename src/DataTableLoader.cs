/*
 * Fills the game's singleton lookup tables from serialized table assets, read either from
 * Resources under a "dapt/" path or from asset bundles by bare asset name. LoadSystemLanguage is a
 * narrow path that loads only the language index and the system message table, then has the system
 * popup manager reload its messages. LoadResourceTables and LoadBundleTables run one shared
 * sequence: localized text tables, then the UI text index and popup messages are rebuilt, then
 * every data table, then a consistency check of the money table. The language index is read from
 * Resources in both modes, and the per-locale file names in its matching entry decide which
 * localized tables load.
 */
using PELRINEX.Libs;

/// <summary>
/// Holds only static loaders; nothing is kept in instance state, and every loaded table lives in
/// its own Singleton instance.
/// </summary>
public class DataTableLoader {
	public DataTableLoader() {
	}

	/// <summary>
	/// Loads just enough text for system popups. It calls RefreshLocale before GetLocale so the
	/// locale used here reflects the current setting; the bulk loaders below read GetLocale without
	/// refreshing.
	/// </summary>
	public static void LoadSystemLanguage() {
		Singleton<UserData2>.Instance.RefreshLocale();
		LocaleCode locale = Singleton<UserData2>.Instance.GetLocale();
		// The locale enum's name is used as a folder name, so renaming a LocaleCode member changes
		// the Resources path that is searched.
		string str = locale.ToString();
		// The language index is always read from Resources here, and the lookup on the next line
		// depends on it being loaded first.
		AssetLoader.LoadTableFromResources("dapt/common_language/Language", Singleton<LanguageTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new LanguageEntry();
		}));
		// With no entry for the current locale, nothing else happens: the popup manager is left
		// alone and SystemMessageTable is not reloaded.
		LanguageEntry language = Singleton<LanguageTable>.Instance.FindLanguage(locale);
		if (language != null) {
			// An existing popup manager is destroyed before the new messages load; HasInstance is
			// checked first so this step is skipped when none exists.
			if (PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.HasInstance) {
				PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.DestroySingleton();
			}
			// Path is built from the locale name and the entry's SystemMessageFile; for a locale
			// named X and a file named Y the Resources path is "dapt/common_language/X/Y". This
			// always comes from Resources, never a bundle.
			AssetLoader.LoadTableFromResources(string.Format("dapt/common_language/{0}/{1}", str, language.SystemMessageFile), Singleton<SystemMessageTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new SystemMessageData();
			}));
			// Called only after SystemMessageTable has been refilled, so the manager reads the
			// messages of the newly loaded locale.
			PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ReloadMessages();
		}
	}

	/// <summary>
	/// Resources variant of the full load. Language tables go first because the UI text index and
	/// popup messages are rebuilt right after them; the money check comes last because the Money
	/// table is only filled inside LoadDataTables.
	/// </summary>
	public static void LoadResourceTables() {
		LoadLanguageTables(false);
		PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.RebuildIndex();
		PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ReloadMessages();
		LoadDataTables(false);
		ValidateMoneyTable();
	}

	/// <summary>
	/// Same order as LoadResourceTables; the only difference is that the localized and data tables
	/// are read from asset bundles instead of Resources.
	/// </summary>
	public static void LoadBundleTables() {
		LoadLanguageTables(true);
		PELRINEXMonoSingleton<DAPUITextManager_Old>.Instance.RebuildIndex();
		PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ReloadMessages();
		LoadDataTables(true);
		ValidateMoneyTable();
	}

	/// <summary>
	/// Each call pairs an asset name with the singleton table it fills and a factory that makes one
	/// row object per record. The asset name, not the table class name, decides which file fills
	/// which table (for example "EnemyGroup" fills ElementTable), so the name, table and row type
	/// must be changed together.
	/// </summary>
	private static void LoadDataTables(bool fromBundle) {
		// Calls run one after another in this fixed order; any dependency between tables during
		// loading rests on this order.
		LoadDataTable(fromBundle, "AccessReward", Singleton<AccessRewardTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new AccessRewardData();
		}));
		LoadDataTable(fromBundle, "AttractionLevel", Singleton<AttractionLevelTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new AttractionLevelData();
		}));
		LoadDataTable(fromBundle, "AttractionTool", Singleton<AttractionToolDataTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new AttractionToolData();
		}));
		LoadDataTable(fromBundle, "Background", Singleton<BattleBackgroundTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new BattleBackgroundData();
		}));
		LoadDataTable(fromBundle, "BattleQuest", Singleton<ModeDataTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new QuestModeData();
		}));
		LoadDataTable(fromBundle, "BattleSpeech", Singleton<BattleSpeechTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new BattleSpeechData();
		}));
		LoadDataTable(fromBundle, "BattleTalk", Singleton<TalkTable2>.Instance, new AssetLoader.TableFactory(delegate {
			return new BattleTalkRecord();
		}));
		LoadDataTable(fromBundle, "Building", Singleton<BuildingTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new BuildingLevel();
		}));
		LoadDataTable(fromBundle, "Chest", Singleton<ChestDataTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new ChestInfo();
		}));
		LoadDataTable(fromBundle, "Companion", Singleton<CompanionTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new CompanionData2();
		}));
		LoadDataTable(fromBundle, "CompanionBoss", Singleton<RecordTable3>.Instance, new AssetLoader.TableFactory(delegate {
			return new EnemyTalkRecord();
		}));
		LoadDataTable(fromBundle, "CompanionGroup", Singleton<CompanionGroupTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new CompanionGroup();
		}));
		LoadDataTable(fromBundle, "CompanionMaking", Singleton<CompanionMakingGroupManager>.Instance, new AssetLoader.TableFactory(delegate {
			return new CompanionMakingData();
		}));
		LoadDataTable(fromBundle, "CompanionMakingGroup", Singleton<CompanionDatabase>.Instance, new AssetLoader.TableFactory(delegate {
			return new Companion2();
		}));
		LoadDataTable(fromBundle, "EnemyGroup", Singleton<ElementTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new ClassLevelTable();
		}));
		LoadDataTable(fromBundle, "EnemyRuneInfo", Singleton<EnemyRuneInfoTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new EnemyRuneInfoData();
		}));
		LoadDataTable(fromBundle, "Equipment", Singleton<EquipStepTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new CompanionStatRow();
		}));
		LoadDataTable(fromBundle, "EventAttendance", Singleton<EventAttendanceTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new EventAttendanceData();
		}));
		LoadDataTable(fromBundle, "EventMission", Singleton<EventMissionTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new EventMissionData();
		}));
		LoadDataTable(fromBundle, "EventMode", Singleton<EventTableManager>.Instance, new AssetLoader.TableFactory(delegate {
			return new EventTable();
		}));
		LoadDataTable(fromBundle, "EventPlan", Singleton<EventPlanTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new EventInfo();
		}));
		LoadDataTable(fromBundle, "EventPoint", Singleton<EventPointTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new EventPointData();
		}));
		LoadDataTable(fromBundle, "Evolution", Singleton<EvolutionTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new EvolutionStage();
		}));
		LoadDataTable(fromBundle, "Help", Singleton<HelpTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new HelpData();
		}));
		LoadDataTable(fromBundle, "InfoMode", Singleton<ModeStepTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new ModeStep();
		}));
		LoadDataTable(fromBundle, "InfoReward", Singleton<RewardTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new RewardRow();
		}));
		LoadDataTable(fromBundle, "InfoStoryMap", Singleton<StoryMapTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new StoryMap();
		}));
		LoadDataTable(fromBundle, "Ingredient", Singleton<IngredientDataTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new EntryWidget();
		}));
		LoadDataTable(fromBundle, "ItemIcon", Singleton<ItemIconTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new ItemIconData();
		}));
		LoadDataTable(fromBundle, "LevelUp", Singleton<LevelUpTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new LevelUpData();
		}));
		LoadDataTable(fromBundle, "LobbyBG", Singleton<QuestTable2>.Instance, new AssetLoader.TableFactory(delegate {
			return new NoteRecord();
		}));
		LoadDataTable(fromBundle, "MakingRecipe", Singleton<MakingRecipeTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new MakingRecipe();
		}));
		LoadDataTable(fromBundle, "MasterIcon", Singleton<MasterTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new MasterInfo();
		}));
		LoadDataTable(fromBundle, "MasterLevel", Singleton<LevelTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new LevelData();
		}));
		LoadDataTable(fromBundle, "MenuLock", Singleton<ModeUnlockTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new ModeUnlockRow();
		}));
		LoadDataTable(fromBundle, "ModeAncientGod", Singleton<AncientGodStageTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new AncientGodStageData();
		}));
		LoadDataTable(fromBundle, "ModeArena", Singleton<ArenaStageTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new ArenaStageData();
		}));
		LoadDataTable(fromBundle, "ModeChallenge", Singleton<ChallengeStageTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new ChallengeStageData();
		}));
		LoadDataTable(fromBundle, "ModeElement", Singleton<ElementTable2>.Instance, new AssetLoader.TableFactory(delegate {
			return new ElementStageData();
		}));
		LoadDataTable(fromBundle, "ModeStory", Singleton<StageRepository>.Instance, new AssetLoader.TableFactory(delegate {
			return new StoryStageData();
		}));
		LoadDataTable(fromBundle, "ModeSubStory", Singleton<SubStoryTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new SaveRecord();
		}));
		// The Money table must be filled with MoneyData rows: ValidateMoneyTable later reports
		// every row that is not a MoneyData or whose Index does not match its Role.
		LoadDataTable(fromBundle, "Money", Singleton<MoneyDataTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new MoneyData();
		}));
		LoadDataTable(fromBundle, "NavigationQuest", Singleton<QuestTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new QuestData();
		}));
		LoadDataTable(fromBundle, "NavigationQuestGroup", Singleton<QuestGroupTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new QuestGroupData();
		}));
		LoadDataTable(fromBundle, "Notice", Singleton<NoticeTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new NoticeInfo();
		}));
		LoadDataTable(fromBundle, "OperateSkill", Singleton<OperateSkillTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new OperateSkill();
		}));
		LoadDataTable(fromBundle, "PlaybackTutorial", Singleton<SkillTable4>.Instance, new AssetLoader.TableFactory(delegate {
			return new ItemDetailRecord();
		}));
		LoadDataTable(fromBundle, "Quest", Singleton<QuestInfoTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new QuestInfoData();
		}));
		LoadDataTable(fromBundle, "Reward", Singleton<ItemTable6>.Instance, new AssetLoader.TableFactory(delegate {
			return new ItemRecord();
		}));
		LoadDataTable(fromBundle, "RotationCompanion", Singleton<RotationRepository>.Instance, new AssetLoader.TableFactory(delegate {
			return new RotationEntry();
		}));
		LoadDataTable(fromBundle, "RotationPlan", Singleton<RotationPlanTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new RotationPlanData();
		}));
		LoadDataTable(fromBundle, "Rune", Singleton<RuneTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new RuneData2();
		}));
		LoadDataTable(fromBundle, "RuneEnchant", Singleton<RuneEnchantCostTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new RecipeCostSet();
		}));
		LoadDataTable(fromBundle, "RuneGroup", Singleton<RuneGroupTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new RuneCategory();
		}));
		LoadDataTable(fromBundle, "RuneMaking", Singleton<ItemRepository>.Instance, new AssetLoader.TableFactory(delegate {
			return new RuneItem();
		}));
		LoadDataTable(fromBundle, "RuneShop", Singleton<RuneShopTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new RuneShopData();
		}));
		LoadDataTable(fromBundle, "RuneUnequip", Singleton<RuneUnequipTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new RuneUnequipData();
		}));
		LoadDataTable(fromBundle, "ShopGroup", Singleton<ShopGroupTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new ShopGroupEntry();
		}));
		LoadDataTable(fromBundle, "ShopItem", Singleton<ItemCatalog>.Instance, new AssetLoader.TableFactory(delegate {
			return new ItemData2();
		}));
		LoadDataTable(fromBundle, "ShopProduct", Singleton<ProductDatabase>.Instance, new AssetLoader.TableFactory(delegate {
			return new ProductEntry();
		}));
		LoadDataTable(fromBundle, "Skill", Singleton<SkillTable3>.Instance, new AssetLoader.TableFactory(delegate {
			return new SkillData();
		}));
		LoadDataTable(fromBundle, "SkillEnchant", Singleton<CardStackCostManager>.Instance, new AssetLoader.TableFactory(delegate {
			return new CardStackCost();
		}));
		LoadDataTable(fromBundle, "SkillFx", Singleton<SkillTable2>.Instance, new AssetLoader.TableFactory(delegate {
			return new EffectData2();
		}));
		LoadDataTable(fromBundle, "SkillFxTarget", Singleton<EffectTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new EffectSpec();
		}));
		LoadDataTable(fromBundle, "Sound", Singleton<SoundDataTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new SoundRecord();
		}));
		LoadDataTable(fromBundle, "SoundSet", Singleton<SoundSetTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new SoundSetData();
		}));
		LoadDataTable(fromBundle, "SpeedUp", Singleton<ItemTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new SpeedUpEntry();
		}));
		LoadDataTable(fromBundle, "StageSkillGroup", Singleton<StageMonsterTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new StageMonsterData();
		}));
		LoadDataTable(fromBundle, "Story", Singleton<StoryCueTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new StoryCue();
		}));
		LoadDataTable(fromBundle, "SystemCheckRange", Singleton<SystemCheckRangeTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new SystemCheckRangeData();
		}));
		LoadDataTable(fromBundle, "TalkGroup", Singleton<TalkGroupTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new TalkGroupData();
		}));
		LoadDataTable(fromBundle, "Timer", Singleton<ItemTable4>.Instance, new AssetLoader.TableFactory(delegate {
			return new TimerInfo();
		}));
		LoadDataTable(fromBundle, "Tutorial", Singleton<TutorialTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new StageInfoRow();
		}));
		LoadDataTable(fromBundle, "TutorialCond", Singleton<TutorialConditionTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new TutorialConditionData();
		}));
		// Last table in the sequence; adding a new table means adding one more call here with its
		// own asset name, singleton and row factory.
		LoadDataTable(fromBundle, "UI_EffPattern", Singleton<DataTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new ActorData2();
		}));
	}

	/// <summary>
	/// Picks the source for one data table. In bundle mode the bare name is the asset name;
	/// otherwise "dapt/" is prefixed, so "Money" becomes the Resources path "dapt/Money".
	/// </summary>
	private static void LoadDataTable(bool fromBundle, string tableName, IClearable table, AssetLoader.TableFactory factory) {
		if (fromBundle) {
			AssetLoader.LoadTableFromBundle(tableName, table, factory);
		} else {
			AssetLoader.LoadTableFromResources(string.Format("dapt/{0}", tableName), table, factory);
		}
	}

	/// <summary>
	/// Loads the per-locale text tables. Unlike LoadSystemLanguage it does not call RefreshLocale,
	/// so it uses whatever locale UserData2 already holds. The language index itself is read from
	/// Resources even when fromBundle is true.
	/// </summary>
	private static void LoadLanguageTables(bool fromBundle) {
		LocaleCode locale = Singleton<UserData2>.Instance.GetLocale();
		string str = locale.ToString();
		AssetLoader.LoadTableFromResources("dapt/common_language/Language", Singleton<LanguageTable>.Instance, new AssetLoader.TableFactory(delegate {
			return new LanguageEntry();
		}));
		// If the locale has no entry, none of the localized tables below are loaded, yet the
		// callers still go on to rebuild the UI text index and popup messages.
		LanguageEntry language = Singleton<LanguageTable>.Instance.FindLanguage(locale);
		if (language != null) {
			// File names come from fields of the language entry, so each locale can point each
			// table at a differently named file; the factory fixes the row type the table is
			// filled with.
			LoadLanguageTable(fromBundle, str, language.ItemDescFile, Singleton<ItemDescTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new UpgradeDescription();
			}));
			LoadLanguageTable(fromBundle, str, language.ClassFile, Singleton<ClassTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new ClassRecord();
			}));
			LoadLanguageTable(fromBundle, str, language.MessageFile, Singleton<MessageTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new MessageData();
			}));
			LoadLanguageTable(fromBundle, str, language.SpellFile, Singleton<SpellTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new SpellData();
			}));
			LoadLanguageTable(fromBundle, str, language.TalkFile, Singleton<TalkTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new TalkRecord();
			}));
			LoadLanguageTable(fromBundle, str, language.TextFile, Singleton<GameData>.Instance, new AssetLoader.TableFactory(delegate {
				return new TextRecord();
			}));
			LoadLanguageTable(fromBundle, str, language.SkillDescriptionFile, Singleton<SkillDescriptionTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new SkillDescriptionRecord();
			}));
			LoadLanguageTable(fromBundle, str, language.SkillNameFile, Singleton<SkillNameTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new AwakenNameData();
			}));
			LoadLanguageTable(fromBundle, str, language.StoryLineFile, Singleton<StoryLineTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new StoryLine();
			}));
			LoadLanguageTable(fromBundle, str, language.SkillEnchantFile, Singleton<SkillEnchantEntry>.Instance, new AssetLoader.TableFactory(delegate {
				return new EnchantStepRecord();
			}));
			// Last localized table; a new one needs a file-name field on the language entry plus a
			// matching call here.
			LoadLanguageTable(fromBundle, str, language.LocalizedTextFile, Singleton<LocalizedTextTable>.Instance, new AssetLoader.TableFactory(delegate {
				return new LocalizedTextRecord();
			}));
		}
	}

	/// <summary>
	/// Picks the source for one localized table. In bundle mode only fileName is used and
	/// localeName is ignored, so the entry's file name alone names the bundle asset; from Resources
	/// the path is "dapt/common_language/&lt;localeName&gt;/&lt;fileName&gt;".
	/// </summary>
	private static void LoadLanguageTable(bool fromBundle, string localeName, string fileName, IClearable table, AssetLoader.TableFactory factory) {
		if (fromBundle) {
			AssetLoader.LoadTableFromBundle(fileName, table, factory);
		} else {
			AssetLoader.LoadTableFromResources(string.Format("dapt/common_language/{0}/{1}", localeName, fileName), table, factory);
		}
	}

	/// <summary>
	/// Checks that every Money row lines up with the client's currency enum. Problems are passed to
	/// ErrorProcessManager and the loop keeps going, so one bad row does not hide later ones and
	/// nothing is thrown from here.
	/// </summary>
	private static void ValidateMoneyTable() {
		MoneyData money = null;
		// Walks the row values through a non-generic enumerator, so each element must be cast
		// before use.
		System.Collections.IEnumerator enumerator = Singleton<MoneyDataTable>.Instance.GetRows().Values.GetEnumerator();
		while (enumerator.MoveNext()) {
			money = (enumerator.Current as MoneyData);
			// A row of another type means the table and row class do not match; it is reported
			// with both type names and skipped, since its fields cannot be read.
			if (money == null) {
				string message = string.Format("{0} 테이블과 {1} 데이터가 일치 하지 않습니다", typeof(MoneyDataTable), typeof(MoneyData));
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, message, 1);
				continue;
			}
			// Rule kept here: a row's Index must equal the integer value of its Role. For example,
			// a row with Index 3 whose Role converts to 4 is reported, and the message also shows
			// (CurrencyKind)3, the enum member that index maps to.
			if (money.Index != (int)money.Role) {
				string message2 = string.Format("Money 테이블 인덱스 {0}, Role {1} : 클라이언트 {2} 타입 순서가 일치 하지 않습니다", money.Index, money.Role, (CurrencyKind)money.Index);
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, message2, 1);
			}
		}
		money = null;
	}
}
