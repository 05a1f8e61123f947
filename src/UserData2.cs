/*
 * Keeps the signed-in player's client-side state in one singleton. One part is device preferences
 * stored through PlayerPrefsUtil, such as account type, language, battle speed and auto mode, plus
 * per-user keys for mode decks, the typical companion, seen stories and the last played stages.
 * The other part is data fed from the server, such as currencies, companions, runes, timed
 * reservations, stage progress, shops, quests and events. Server JSON enters through Set/Update
 * methods that build model objects, merge them into lists or dictionaries and often refresh
 * visible dialogs. Reset starts an empty session, and RefreshUserData later loads the per-user
 * preferences that depend on progress, companions and the rotation set. The short members at the
 * end forward to these methods under other names.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The constructor is private, so the only instance is the one served by
/// Singleton&lt;UserData2&gt;.Instance.
/// </summary>
public class UserData2 : Singleton<UserData2>
{
	/// <summary>
	/// isPlayModeChanged reads and writes this same field, so both names share one value.
	/// </summary>
	public bool isModeChanged;

	public bool isPendingSync;

	public bool isGateOpened;

	/// <summary>
	/// Reset sets this flag to true and every other flag to false, so a fresh session starts with
	/// the tutorial pending.
	/// </summary>
	public bool isTutorialPending;

	/// <summary>
	/// UpdateNavigationQuest recomputes this after every navigation quest update. It is true when
	/// at least one quest is completed but not yet rewarded.
	/// </summary>
	public bool isRewardAvailable;

	public string userToken;

	public string userSessionId;

	private AccessReward accessReward;

	/// <summary>
	/// Current stamina. UpdateStaminaRecovery raises it one point per elapsed fill interval, up to
	/// staminaMaxCount.
	/// </summary>
	private int staminaCount;

	private int reservedValue;

	/// <summary>
	/// Millisecond offset from baseDateTime. GetQuestResetTime turns it into the next midnight
	/// after that moment.
	/// </summary>
	private long questTime;

	private int questChangeCount;

	private long runeShopTime;

	private long dailyQuestTime;

	/// <summary>
	/// SetNavigationQuests clears the quest list whenever the server sends a different group index
	/// than this one.
	/// </summary>
	private int navigationQuestGroupIndex;

	private Tutorial tutorial;

	private DeckRotationSet currentRotationSet;

	private readonly string keyUserAccount = "userAccount";

	private readonly string keyUserLanguage = "userLanguage";

	private readonly string keyAppFirstExecution = "userAppFirstExcution";

	private readonly string keyBattlePlaySpeed = "userBattlePlaySpeed";

	private readonly string keyBattleAutoActive = "userBattleAutoActive";

	/// <summary>
	/// Holds one DataList per deck mode. SubStory never gets its own key, because GetDeckModeType
	/// folds it into Story.
	/// </summary>
	private Dictionary<ContentCategory, DataList> modeDecks = new Dictionary<ContentCategory, DataList>();

	/// <summary>
	/// Formatted with userId and the folded mode name, so each account on the device keeps separate
	/// decks, for example a key ending in "_Deck_Story" for both Story and SubStory.
	/// </summary>
	private readonly string keyDeckFormat = "{0}_Deck_{1}";

	private readonly string keyTypicalCompanionFormat = "{0}_typicalCompanion";

	/// <summary>
	/// Records the story start indices already shown, per GameMode. It is persisted as one JSON
	/// array under keyStoryDisplay, which is not per user.
	/// </summary>
	private Dictionary<GameMode, List<int>> storyDisplayIndices = new Dictionary<GameMode, List<int>>();

	private readonly string keyStoryDisplay = "userStoryDisplay";

	private readonly string keyModeLastPlayFormat = "{0}_ModeLastPlay";

	/// <summary>
	/// Sorted ascending by SetMasterIcons. DeckSlot hands out this same list, not a copy.
	/// </summary>
	private List<int> masterIconSlots = new List<int>();

	/// <summary>
	/// Timed jobs grouped by CooldownSource. Within a group, an entry is identified by the pair of
	/// subTypeIndex and slot.
	/// </summary>
	private Dictionary<CooldownSource, List<CraftingSlotData>> reservations = new Dictionary<CooldownSource, List<CraftingSlotData>>();

	/// <summary>
	/// The value is 0 for opened and 1 for cleared. A missing key means the stage is not opened.
	/// </summary>
	private Dictionary<int, int> storyStates = new Dictionary<int, int>();

	private Dictionary<int, ElementState> elementStates = new Dictionary<int, ElementState>();

	private Dictionary<int, int> subStoryStates = new Dictionary<int, int>();

	private Dictionary<CurrencyKind, int> moneys = new Dictionary<CurrencyKind, int>();

	/// <summary>
	/// LoadShopCompanions fills this with a Companion for every table row whose IsEnabled is true.
	/// EnableCompanion moves entries from here into enabledCompanions.
	/// </summary>
	private List<Companion> disabledCompanions = new List<Companion>();

	private List<Companion> enabledCompanions = new List<Companion>();

	private List<AttractionTool> attractionTools = new List<AttractionTool>();

	/// <summary>
	/// Holds only runes with a positive count, grouped by rune group and sorted by enchantStep. By
	/// contrast, runes holds one entry per table row.
	/// </summary>
	private Dictionary<int, List<Rune>> runeGroups = new Dictionary<int, List<Rune>>();

	private List<Rune> runes = new List<Rune>();

	private List<Ingredient> ingredients = new List<Ingredient>();

	private List<SpeedUp> speedUps = new List<SpeedUp>();

	private Dictionary<int, int> equippedSlots = new Dictionary<int, int>();

	private Dictionary<TownFacility, Building> buildings = new Dictionary<TownFacility, Building>();

	private List<Attraction> attractions = new List<Attraction>();

	private List<AttractionRequest2> attractionRequests = new List<AttractionRequest2>();

	private List<Quest> quests = new List<Quest>();

	private List<RuneShop> runeShops = new List<RuneShop>();

	private List<DailyQuest> dailyQuests = new List<DailyQuest>();

	/// <summary>
	/// Keyed by the shop's group index. Each list is kept sorted by priority descending, then by
	/// shopGroupIndex ascending.
	/// </summary>
	private Dictionary<int, List<ShopData>> normalShops = new Dictionary<int, List<ShopData>>();

	private Dictionary<int, List<ShopData>> specialShops = new Dictionary<int, List<ShopData>>();

	private List<EventData> gameEvents = new List<EventData>();

	private List<NavigationQuest> navigationQuests = new List<NavigationQuest>();

	private List<ContentShortcut> openedContents = new List<ContentShortcut>();

	/// <summary>
	/// Private, so code outside the class reaches the instance only through the singleton base.
	/// </summary>
	private UserData2()
	{
	}

	/// <summary>
	/// The epoch that every millisecond timestamp in this class is added to, such as the quest,
	/// rune shop and daily quest times.
	/// </summary>
	public static DateTime baseDateTime => UserData.baseDateTime;

	public LoginPlatform userAccountType
	{
		get;
		private set;
	}

	public LocaleCode userLanguageType
	{
		get;
		private set;
	}

	public bool isAppFirstExcution
	{
		get;
		private set;
	}

	public Multiplier userBattlePlaySpeedType
	{
		get;
		private set;
	}

	public bool userBattleAutoActive
	{
		get;
		private set;
	}

	public int typicalCompanionIndex
	{
		get;
		private set;
	}

	public ContentCategory selectModeCommonType
	{
		get;
		private set;
	}

	public int selectModeTableIndex
	{
		get;
		private set;
	}

	public int lastStoryTableIndex
	{
		get;
		private set;
	}

	public int lastElementTableIndex
	{
		get;
		private set;
	}

	public int lastSubStoryTableIndex
	{
		get;
		private set;
	}

	public ContentCategory lastPlayModeCommonType
	{
		get;
		private set;
	}

	public int lastPlayModeTableIndex
	{
		get;
		private set;
	}

	public int userLevel
	{
		get;
		private set;
	}

	public int userExp
	{
		get;
		private set;
	}

	/// <summary>
	/// Read from the manager singleton on every access. It is part of every per-user preference
	/// key, so the decks, typical companion and last play mode load and save under whichever user
	/// that manager reports at the time.
	/// </summary>
	[Obsolete("유저 아이디 전체 적인 구조 변경 필요")]
	public string userId => PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXGameSparksManager>.Instance.GetUserId();

	public string userDisplayName
	{
		get;
		private set;
	}

	public int userMasterIconIndex
	{
		get;
		private set;
	}

	/// <summary>
	/// Fixed cap of 100. Stamina recovery stops at this value, and the dialogs show it as the
	/// maximum.
	/// </summary>
	private int staminaMaxCount => 100;

	/// <summary>
	/// Millisecond timestamp of the next fill point. UpdateStaminaRecovery advances it in 600000 ms
	/// steps and sets it to 0 once stamina is full.
	/// </summary>
	public long staminaLastFillTime
	{
		get;
		private set;
	}

	/// <summary>
	/// Tears down the battle and tutorial managers if they exist, reloads the device-level
	/// preferences, then empties every per-session collection and scalar. Per-user preferences such
	/// as decks are only cleared here; RefreshUserData reloads them once the server data they
	/// filter against has arrived.
	/// </summary>
	public void Reset()
	{
		// Each manager is destroyed only when an instance exists, so calling Reset before any
		// battle does not create one just to destroy it.
		if (PELRINEX.Libs.PELRINEXMonoSingleton<BattlePlayManager>.HasInstance)
		{
			PELRINEX.Libs.PELRINEXMonoSingleton<BattlePlayManager>.Instance.DestroySingleton();
		}
		if (PELRINEX.Libs.PELRINEXMonoSingleton<BattleRewardManager>.HasInstance)
		{
			PELRINEX.Libs.PELRINEXMonoSingleton<BattleRewardManager>.Instance.DestroySingleton();
		}
		if (PELRINEX.Libs.PELRINEXMonoSingleton<BattleGateManager_Old>.HasInstance)
		{
			PELRINEX.Libs.PELRINEXMonoSingleton<BattleGateManager_Old>.Instance.DestroySingleton();
		}
		if (PELRINEX.Libs.PELRINEXMonoSingleton<PlaybackTutorialManager>.HasInstance)
		{
			PELRINEX.Libs.PELRINEXMonoSingleton<PlaybackTutorialManager>.Instance.DestroySingleton();
		}
		// These loads read device-wide keys that do not include userId, so they can run before
		// login. Some of them write defaults back when the stored text is missing or invalid.
		LoadUserAccountType();
		LoadUserLanguage();
		LoadIsAppFirstExecution();
		LoadBattlePlaySpeed();
		LoadBattleAutoActive();
		LoadUnlockedIndices();
		// The decks are cleared and not reloaded here. LoadAllModeDecks needs the enabled
		// companions and currentRotationSet, which are only filled later from server data.
		modeDecks.Clear();
		typicalCompanionIndex = 0;
		selectModeCommonType = ContentCategory.None;
		selectModeTableIndex = 0;
		isModeChanged = false;
		lastStoryTableIndex = 0;
		lastElementTableIndex = 0;
		lastSubStoryTableIndex = 0;
		lastPlayModeCommonType = ContentCategory.None;
		lastPlayModeTableIndex = 0;
		isPendingSync = false;
		isGateOpened = false;
		isTutorialPending = true;
		isRewardAvailable = false;
		userToken = string.Empty;
		userSessionId = string.Empty;
		userLevel = 0;
		userExp = 0;
		userDisplayName = string.Empty;
		userMasterIconIndex = 0;
		masterIconSlots.Clear();
		accessReward = null;
		reservations.Clear();
		// chestSlots is declared near the end of the class but is cleared here along with the
		// other collections.
		chestSlots.Clear();
		storyStates.Clear();
		elementStates.Clear();
		subStoryStates.Clear();
		moneys.Clear();
		disabledCompanions.Clear();
		enabledCompanions.Clear();
		attractionTools.Clear();
		runeGroups.Clear();
		runes.Clear();
		staminaCount = 0;
		staminaLastFillTime = 0L;
		ingredients.Clear();
		speedUps.Clear();
		reservedValue = 0;
		equippedSlots.Clear();
		buildings.Clear();
		attractions.Clear();
		attractionRequests.Clear();
		questTime = 0L;
		questChangeCount = 0;
		quests.Clear();
		runeShopTime = 0L;
		runeShops.Clear();
		dailyQuestTime = 0L;
		dailyQuests.Clear();
		normalShops.Clear();
		specialShops.Clear();
		gameEvents.Clear();
		navigationQuestGroupIndex = 0;
		navigationQuests.Clear();
		openedContents.Clear();
		// tutorial and currentRotationSet become null. LoadModeDeck reads currentRotationSet.Data,
		// so a rotation set has to be assigned again before decks are loaded.
		tutorial = null;
		currentRotationSet = null;
	}

	/// <summary>
	/// Missing text or a name that is not a LoginPlatform member gives None. Unlike the language
	/// and battle settings, that fallback is not written back to preferences.
	/// </summary>
	public void LoadUserAccountType()
	{
		string text = PlayerPrefsUtil.GetString(keyUserAccount);
		if (string.IsNullOrEmpty(text) || !UiHelper.IsEnumDefined<LoginPlatform>(text))
		{
			userAccountType = LoginPlatform.None;
		}
		else
		{
			userAccountType = UiHelper.ParseEnum<LoginPlatform>(text);
		}
	}

	/// <summary>
	/// Updates memory and storage together, storing the enum name so LoadUserAccountType can parse
	/// it back.
	/// </summary>
	public void SetUserAccountType(LoginPlatform accountType)
	{
		userAccountType = accountType;
		PlayerPrefsUtil.SetString(keyUserAccount, accountType.ToString());
	}

	/// <summary>
	/// Does nothing when no platform is recorded. Otherwise the stored type is cleared first, then
	/// the Google sign-in session and the server session are logged out.
	/// </summary>
	public void LogoutIfLoggedIn()
	{
		if (userAccountType != LoginPlatform.None)
		{
			SetUserAccountType(LoginPlatform.None);
			Singleton<GoogleSignInManager>.Instance.Logout();
			PELRINEX.Libs.PELRINEXMonoSingleton<PELRINEXGameSparksManager>.Instance.Logout();
		}
	}

	/// <summary>
	/// Whatever is stored, the result is ENG. Missing or invalid text writes ENG. A valid non-ENG
	/// value is parsed and then overwritten with ENG in both memory and preferences.
	/// </summary>
	public void LoadUserLanguage()
	{
		string text = PlayerPrefsUtil.GetString(keyUserLanguage);
		if (string.IsNullOrEmpty(text) || !UiHelper.IsEnumDefined<LocaleCode>(text))
		{
			userLanguageType = LocaleCode.ENG;
			SetUserLanguage(userLanguageType);
		}
		else
		{
			userLanguageType = UiHelper.ParseEnum<LocaleCode>(text);
			// SetUserLanguage replaces the parsed value, so userLanguageType never stays non-ENG
			// after this method.
			if (userLanguageType != LocaleCode.ENG)
			{
				SetUserLanguage(LocaleCode.ENG);
			}
		}
	}

	public void SetUserLanguage(LocaleCode languageType)
	{
		userLanguageType = languageType;
		PlayerPrefsUtil.SetString(keyUserLanguage, languageType.ToString());
	}

	public string GetUserLanguageName()
	{
		return userLanguageType.ToString();
	}

	public LocaleCode GetUserLanguage()
	{
		return userLanguageType;
	}

	/// <summary>
	/// Missing or unparsable text reads as false and is not written back. Only
	/// MarkAppFirstExecution stores a value under this key.
	/// </summary>
	public void LoadIsAppFirstExecution()
	{
		string s = PlayerPrefsUtil.GetString(keyAppFirstExecution);
		if (bool.TryParse(s, out var result))
		{
			isAppFirstExcution = result;
		}
		else
		{
			isAppFirstExcution = false;
		}
	}

	/// <summary>
	/// Writes "True" once. Later calls see the flag already set and skip the preference write.
	/// </summary>
	public void MarkAppFirstExecution()
	{
		if (!isAppFirstExcution)
		{
			isAppFirstExcution = true;
			PlayerPrefsUtil.SetString(keyAppFirstExecution, isAppFirstExcution.ToString());
		}
	}

	/// <summary>
	/// An invalid or missing value falls back to Speed1x and is saved, so the next load finds a
	/// valid name.
	/// </summary>
	public void LoadBattlePlaySpeed()
	{
		string text = PlayerPrefsUtil.GetString(keyBattlePlaySpeed);
		if (string.IsNullOrEmpty(text) || !UiHelper.IsEnumDefined<Multiplier>(text))
		{
			SetBattlePlaySpeed(Multiplier.Speed1x);
		}
		else
		{
			userBattlePlaySpeedType = UiHelper.ParseEnum<Multiplier>(text);
		}
	}

	public void SetBattlePlaySpeed(Multiplier playSpeed)
	{
		userBattlePlaySpeedType = playSpeed;
		PlayerPrefsUtil.SetString(keyBattlePlaySpeed, playSpeed.ToString());
	}

	/// <summary>
	/// Unparsable text becomes false and is saved through SetBattleAutoActive. A stored "True" or
	/// "False" is used as is without a write.
	/// </summary>
	public void LoadBattleAutoActive()
	{
		string s = PlayerPrefsUtil.GetString(keyBattleAutoActive);
		if (bool.TryParse(s, out var result))
		{
			userBattleAutoActive = result;
		}
		else
		{
			SetBattleAutoActive(false);
		}
	}

	public void SetBattleAutoActive(bool isAuto)
	{
		userBattleAutoActive = isAuto;
		PlayerPrefsUtil.SetString(keyBattleAutoActive, isAuto.ToString());
	}

	/// <summary>
	/// Walks every ContentCategory value and loads its deck. None has no deck and SubStory shares
	/// Story's deck, so both are skipped, which avoids loading the Story key twice.
	/// </summary>
	public void LoadAllModeDecks()
	{
		Array values = Enum.GetValues(typeof(ContentCategory));
		for (int i = 0; i < values.Length; i++)
		{
			ContentCategory modeType = (ContentCategory)values.GetValue(i);
			switch (modeType)
			{
			case ContentCategory.None:
			case ContentCategory.SubStory:
				continue;
			}
			LoadModeDeck(modeType);
		}
	}

	/// <summary>
	/// An empty list writes an empty array, so the stored text for that mode no longer holds the
	/// old line-up.
	/// </summary>
	public void SaveModeDeck(ContentCategory modeType, List<ItemData> deckItems)
	{
		// Each item becomes an object with "type" set to the FollowMode name and "index" set to
		// the table index as text, for example [{"type":"Companion","index":"12"}].
		if (deckItems.Count != 0)
		{
			JsonArray jsonArray = new JsonArray();
			for (int i = 0; i < deckItems.Count; i++)
			{
				JsonObject jsonObject = new JsonObject();
				jsonArray.Add("", jsonObject);
				jsonObject.Add("type", deckItems[i].type.ToString());
				jsonObject.Add("index", deckItems[i].index.ToString());
			}
			string key = string.Format(keyDeckFormat, userId, GetDeckModeType(modeType));
			string s = jsonArray.ToString();
			PlayerPrefsUtil.SetString(key, s);
		}
		else
		{
			PlayerPrefsUtil.SetString(string.Format(keyDeckFormat, userId, GetDeckModeType(modeType)), new JsonArray().ToString());
		}
	}

	/// <summary>
	/// Rebuilds the in-memory deck for the mode from preferences, keeping only entries that are
	/// still usable. The deck is cleared only after the stored text parses, so a missing key leaves
	/// the current deck untouched. Needs currentRotationSet set and the enabled companions loaded.
	/// </summary>
	public void LoadModeDeck(ContentCategory modeType)
	{
		string s = PlayerPrefsUtil.GetString(string.Format(keyDeckFormat, userId, GetDeckModeType(modeType)));
		if (string.IsNullOrEmpty(s))
		{
			return;
		}
		Json.JSONNode jSONNode = JsonParser.Parse(s);
		if (jSONNode == null)
		{
			return;
		}
		DateTime now = UserData.GetServerTime();
		bool isRotationOpen = false;
		// A rotation set whose Data.index is 0 leaves isRotationOpen false. Otherwise the plan's
		// StartDate and EndDate strings from RotationPlanTable are parsed and compared with server
		// time, start inclusive and end exclusive.
		if (currentRotationSet.Data.index != 0)
		{
			RotationPlanData schedule = Singleton<RotationPlanTable>.Instance.GetData(currentRotationSet.Data.index);
			isRotationOpen = (DateTime.Parse(schedule.StartDate).Ticks <= now.Ticks && now.Ticks < DateTime.Parse(schedule.EndDate).Ticks);
		}
		DataList deck = GetModeDeck(modeType);
		deck.Items.Clear();
		JsonArray deckArray = jSONNode.AsArray;
		int tableIndex = 0;
		List<int> groupIndices = new List<int>();
		// Stops after five entries, matching the five-slot limit in AddDeckSlot. Skipped entries
		// still count toward the five, because the check uses the array position, not the number
		// of kept items.
		for (int i = 0; i < deckArray.Count; i++)
		{
			if (i >= 5)
			{
				break;
			}
			// Entries whose "type" text is not a FollowMode name are dropped silently.
			if (!UiHelper.IsEnumDefined<FollowMode>((string)deckArray[i]["type"]))
			{
				continue;
			}
			FollowMode followType = UiHelper.ParseEnum<FollowMode>((string)deckArray[i]["type"]);
			tableIndex = deckArray[i]["index"].AsInt;
			switch (followType)
			{
			// A companion is kept only if it is currently enabled and no earlier kept entry has
			// the same CompanionGroupIndex. With two companions from group 7 stored, only the
			// first one survives.
			case FollowMode.Companion:
			{
				if (!IsCompanionEnabled(tableIndex))
				{
					continue;
				}
				CompanionData2 companionData = Singleton<CompanionTable>.Instance.GetData(tableIndex);
				if (groupIndices.Exists((int x) => x == companionData.CompanionGroupIndex))
				{
					continue;
				}
				groupIndices.Add(companionData.CompanionGroupIndex);
				break;
			}
			// Rotation entries need the plan window open and a matching slot in
			// currentRotationSet.Slots. The slot is skipped while GetRemainTime on its endTime is
			// above zero.
			case FollowMode.Rotation:
			{
				if (!isRotationOpen)
				{
					continue;
				}
				IndexTime rotationSlot = currentRotationSet.Slots.Find((IndexTime x) => x.index == tableIndex);
				if (rotationSlot == null || GetRemainTime(rotationSlot.endTime).TotalMilliseconds > 0.0)
				{
					continue;
				}
				// The rotation entry resolves to a companion, so rotation picks share the same
				// one-per-group rule as direct companions.
				RotationEntry rotationEntry = Singleton<RotationRepository>.Instance.GetData(tableIndex);
				CompanionData2 companionData = Singleton<CompanionTable>.Instance.GetData(rotationEntry.CompanionIndex);
				if (groupIndices.Exists((int x) => x == companionData.CompanionGroupIndex))
				{
					continue;
				}
				groupIndices.Add(companionData.CompanionGroupIndex);
				break;
			}
			default:
				continue;
			}
			// Reached only through a break in the switch. Every rejected case uses continue, so it
			// never adds an item.
			ItemData item = new ItemData();
			item.type = followType;
			item.index = tableIndex;
			deck.Items.Add(item);
		}
	}

	/// <summary>
	/// Adds the item and saves the whole deck at once. When five items are already present, nothing
	/// is added and an error is reported instead.
	/// </summary>
	public void AddDeckSlot(ContentCategory modeType, FollowMode followType, int tableIndex)
	{
		DataList deck = GetModeDeck(modeType);
		if (5 > deck.Items.Count)
		{
			ItemData item = new ItemData
			{
				type = followType,
				index = tableIndex
			};
			deck.Items.Add(item);
			SaveModeDeck(modeType, deck.Items);
			return;
		}
		string errMessage = $"ModeType : {modeType}, Deck Companion Count : 최대 슬롯 카운트 {deck.Items.Count}를 초과 하였습니다";
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errMessage, 1);
	}

	/// <summary>
	/// Removes by position and saves the result. An index at or past the count reports an error and
	/// leaves the deck as it was.
	/// </summary>
	public void RemoveDeckSlot(ContentCategory modeType, int slotIndex)
	{
		DataList deck = GetModeDeck(modeType);
		if (deck.Items.Count > slotIndex)
		{
			deck.Items.RemoveAt(slotIndex);
			SaveModeDeck(modeType, deck.Items);
			return;
		}
		string errMessage = $"덱 정보가 없는 ModeType : {modeType}, 슬롯 {slotIndex}를 호출 하였습니다";
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errMessage, 1);
	}

	/// <summary>
	/// Returns the stored ItemData itself, so changes to it show up in the deck. An index at or
	/// past the count reports an error and gives null.
	/// </summary>
	public ItemData GetDeckSlot(ContentCategory modeType, int slotIndex)
	{
		DataList deck = GetModeDeck(modeType);
		if (deck.Items.Count > slotIndex)
		{
			return deck.Items[slotIndex];
		}
		string errMessage = $"덱 정보가 없는 ModeType : {modeType}, 슬롯 {slotIndex}를 호출 하였습니다";
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errMessage, 1);
		return null;
	}

	/// <summary>
	/// Creates and registers an empty DataList on first use, so callers never receive null and
	/// SubStory always resolves to the Story list.
	/// </summary>
	public DataList GetModeDeck(ContentCategory modeType)
	{
		ContentCategory key = GetDeckModeType(modeType);
		modeDecks.TryGetValue(key, out var value);
		if (value == null)
		{
			value = new DataList();
			modeDecks.Add(key, value);
		}
		return value;
	}

	public int GetDeckSlotCount(ContentCategory modeType)
	{
		DataList deck = GetModeDeck(modeType);
		return deck.Items.Count;
	}

	/// <summary>
	/// The only mapping is SubStory to Story; every other category keeps its own deck.
	/// </summary>
	private ContentCategory GetDeckModeType(ContentCategory modeType)
	{
		if (modeType == ContentCategory.SubStory)
		{
			return ContentCategory.Story;
		}
		return modeType;
	}

	/// <summary>
	/// Needs enabledCompanions filled first. If the stored index is not an enabled companion, the
	/// first enabled one becomes the typical companion and is saved. With no enabled companions, an
	/// error is reported and the index stays as loaded.
	/// </summary>
	public void LoadTypicalCompanion()
	{
		LoadTypicalCompanionIndex();
		if (enabledCompanions.FindIndex((Companion x) => x.Info.index == typicalCompanionIndex) == -1)
		{
			if (enabledCompanions.Count == 0)
			{
				string errMessage = "Enable Companion 카운트가 0 입니다";
				PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errMessage, 1);
			}
			else
			{
				Companion companion = enabledCompanions[0];
				SetTypicalCompanion(companion.Info.index);
			}
		}
	}

	public void SetTypicalCompanion(int companionIndex)
	{
		typicalCompanionIndex = companionIndex;
		SaveTypicalCompanion();
	}

	private void SaveTypicalCompanion()
	{
		PlayerPrefsUtil.SetString(string.Format(keyTypicalCompanionFormat, userId), typicalCompanionIndex.ToString());
	}

	/// <summary>
	/// Unparsable or missing text leaves typicalCompanionIndex unchanged; Reset sets it to 0
	/// beforehand.
	/// </summary>
	private void LoadTypicalCompanionIndex()
	{
		string s = PlayerPrefsUtil.GetString(string.Format(keyTypicalCompanionFormat, userId));
		if (int.TryParse(s, out var result))
		{
			typicalCompanionIndex = result;
		}
	}

	/// <summary>
	/// Expects an array of objects with "type" (a GameMode name) and "indices" (an int array).
	/// Entries with an unknown type or an empty indices array are skipped, so no empty list is
	/// created for them.
	/// </summary>
	public void LoadUnlockedIndices()
	{
		storyDisplayIndices.Clear();
		string text = PlayerPrefsUtil.GetString(keyStoryDisplay);
		if (!string.IsNullOrEmpty(text))
		{
			Json.JSONNode jSONNode = JsonParser.Parse(text);
			JsonArray entries = jSONNode.AsArray;
			JsonArray indices = null;
			List<int> value = null;
			for (int i = 0; i < entries.Count; i++)
			{
				if (!UiHelper.IsEnumDefined<GameMode>((string)entries[i]["type"]))
				{
					continue;
				}
				GameMode gameMode = UiHelper.ParseEnum<GameMode>((string)entries[i]["type"]);
				indices = entries[i]["indices"].AsArray;
				if (indices.Count == 0)
				{
					continue;
				}
				for (int j = 0; j < indices.Count; j++)
				{
					value = null;
					if (!storyDisplayIndices.TryGetValue(gameMode, out value))
					{
						value = new List<int>();
						storyDisplayIndices.Add(gameMode, value);
					}
					value.Add(indices[j].AsInt);
				}
			}
		}
	}

	/// <summary>
	/// GameMode.None and indices already present are ignored. Otherwise the index is appended and
	/// the whole map is rewritten to preferences.
	/// </summary>
	public void AddStoryDisplayIndex(GameMode gameMode, int index)
	{
		if (gameMode != GameMode.None && !HasStoryDisplayIndex(gameMode, index))
		{
			if (!storyDisplayIndices.TryGetValue(gameMode, out var value))
			{
				value = new List<int>();
				storyDisplayIndices.Add(gameMode, value);
			}
			value.Add(index);
			SaveStoryDisplayIndices();
		}
	}

	public bool HasStoryDisplayIndex(GameMode gameMode, int storyStartIndex)
	{
		if (storyDisplayIndices.TryGetValue(gameMode, out var value))
		{
			return value.Exists((int x) => x == storyStartIndex);
		}
		return false;
	}

	/// <summary>
	/// Writes the inverse of LoadUnlockedIndices' format. Nothing is written when the map is empty,
	/// so the earlier stored text stays in place in that case.
	/// </summary>
	private void SaveStoryDisplayIndices()
	{
		if (storyDisplayIndices.Count != 0)
		{
			JsonArray entries = new JsonArray();
			Dictionary<GameMode, List<int>>.Enumerator enumerator = storyDisplayIndices.GetEnumerator();
			while (enumerator.MoveNext())
			{
				KeyValuePair<GameMode, List<int>> current = enumerator.Current;
				GameMode key = current.Key;
				List<int> value = current.Value;
				JsonObject entry = new JsonObject();
				entries.Add("", entry);
				entry.Add("type", key.ToString());
				JsonArray indices = new JsonArray();
				entry.Add("indices", indices);
				for (int i = 0; i < value.Count; i++)
				{
					indices.Add("", value[i].ToString());
				}
			}
			PlayerPrefsUtil.SetString(keyStoryDisplay, entries.ToString());
		}
	}

	/// <summary>
	/// Reads "level" and "exp" from the node and pushes both to the GNB dialog straight away.
	/// </summary>
	public void SetUserLevel(Json.JSONNode levelData)
	{
		userLevel = levelData["level"].AsInt;
		userExp = levelData["exp"].AsInt;
		GNBDlg gNBDlg = UiHelper.GetDialog<GNBDlg>();
		gNBDlg.RefreshMasterLevel(userLevel, userExp);
	}

	public void SetUserDisplayName(string displayName)
	{
		userDisplayName = displayName;
	}

	/// <summary>
	/// "equipIdx" becomes the equipped icon, which also updates the GNB dialog. "slots" replaces
	/// the owned icon list and is sorted ascending, so [5,2,9] is stored as [2,5,9].
	/// </summary>
	public void SetMasterIcons(Json.JSONNode iconData)
	{
		int iconIndex = iconData["equipIdx"].AsInt;
		SetMasterIconIndex(iconIndex);
		masterIconSlots.Clear();
		JsonArray slots = iconData["slots"].AsArray;
		for (int i = 0; i < slots.Count; i++)
		{
			masterIconSlots.Add(slots[i].AsInt);
		}
		masterIconSlots.Sort((int x, int y) => x.CompareTo(y));
	}

	/// <summary>
	/// Returns the sorted master icon list built by SetMasterIcons, not deck data.
	/// </summary>
	public List<int> DeckSlot()
	{
		return masterIconSlots;
	}

	public void SetMasterIconIndex(int iconIndex)
	{
		userMasterIconIndex = iconIndex;
		GNBDlg gNBDlg = UiHelper.GetDialog<GNBDlg>();
		gNBDlg.SetMasterIcon(iconIndex);
	}

	public void SetAccessRewardFromJson(Json.JSONNode rewardData)
	{
		AccessReward reward = new AccessReward(rewardData);
		SetAccessReward(reward);
	}

	public AccessReward GetAccessReward()
	{
		return accessReward;
	}

	public void SetAccessReward(AccessReward reward)
	{
		accessReward = reward;
	}

	/// <summary>
	/// A null array is ignored. Each element goes through AddReservation, so existing entries are
	/// updated in place rather than duplicated, and nothing is removed.
	/// </summary>
	public void SetReservations(Json.JSONNode reservationData)
	{
		JsonArray reservationArray = reservationData.AsArray;
		if (reservationArray != null)
		{
			for (int i = 0; i < reservationArray.Count; i++)
			{
				AddReservation(new CraftingSlotData(reservationArray[i]));
			}
		}
	}

	/// <summary>
	/// Creates the list for a new CooldownSource on demand. A match on subTypeIndex plus slot has
	/// its fields overwritten, so references already held to that CraftingSlotData see the new
	/// times.
	/// </summary>
	public void AddReservation(CraftingSlotData reservation)
	{
		reservations.TryGetValue(reservation.Data.type, out var value);
		if (value == null)
		{
			value = new List<CraftingSlotData>();
			reservations.Add(reservation.Data.type, value);
		}
		CraftingSlotData existing = value.Find((CraftingSlotData x) => x.Data.subTypeIndex == reservation.Data.subTypeIndex && x.Data.slot == reservation.Data.slot);
		if (existing != null)
		{
			existing.Data.type = reservation.Data.type;
			existing.Data.subTypeIndex = reservation.Data.subTypeIndex;
			existing.Data.startTime = reservation.Data.startTime;
			existing.Data.slot = reservation.Data.slot;
			existing.Data.endTime = reservation.Data.endTime;
			existing.Data.targetIndex = reservation.Data.targetIndex;
		}
		else
		{
			// The GNB timer count is refreshed only when an entry is added, since an in-place
			// update does not change the count.
			value.Add(reservation);
			GNBDlg gNBDlg = UiHelper.GetDialog<GNBDlg>();
			if (gNBDlg.Visible)
			{
				gNBDlg.RefreshTimerCount();
			}
		}
	}

	/// <summary>
	/// Matches by type, subTypeIndex and slot, not by reference. The GNB timer count refreshes only
	/// when something was removed.
	/// </summary>
	public void RemoveReservation(CraftingSlotData reservation)
	{
		if (reservations.TryGetValue(reservation.Data.type, out var value))
		{
			int num = value.FindIndex((CraftingSlotData x) => x.Data.subTypeIndex == reservation.Data.subTypeIndex && x.Data.slot == reservation.Data.slot);
			if (num != -1)
			{
				value.RemoveAt(num);
				GNBDlg gNBDlg = UiHelper.GetDialog<GNBDlg>();
				if (gNBDlg.Visible)
				{
					gNBDlg.RefreshTimerCount();
				}
			}
		}
	}

	public CraftingSlotData GetReservation(CooldownSource reservationType, int reservationSubTypeIndex, int slot)
	{
		if (reservations.TryGetValue(reservationType, out var value))
		{
			return value.Find((CraftingSlotData x) => x.Data.subTypeIndex == reservationSubTypeIndex && x.Data.slot == slot);
		}
		return null;
	}

	/// <summary>
	/// Returns the live list for the type, or null if that type has never had a reservation.
	/// </summary>
	public List<CraftingSlotData> GetReservations(CooldownSource reservationType)
	{
		if (reservations.TryGetValue(reservationType, out var value))
		{
			return value;
		}
		return null;
	}

	/// <summary>
	/// Sums the entries across all types. A type whose list has been emptied still exists as a key
	/// but adds 0.
	/// </summary>
	public int GetReservationCount()
	{
		int num = 0;
		foreach (object value in reservations.Values)
		{
			List<CraftingSlotData> obj = value as List<CraftingSlotData>;
			num += obj.Count;
		}
		return num;
	}

	public bool HasReservation(CooldownSource reservationType, int reservationSubTypeIndex, int slot)
	{
		if (reservations.TryGetValue(reservationType, out var value))
		{
			return value.FindIndex((CraftingSlotData x) => x.Data.subTypeIndex == reservationSubTypeIndex && x.Data.slot == slot) != -1;
		}
		return false;
	}

	/// <summary>
	/// Rebuilds stage progress from scratch: the three state maps are cleared first. The last play
	/// mode in "play" is applied only in memory, not saved.
	/// </summary>
	public void SetModeProgress(Json.JSONNode progressData)
	{
		storyStates.Clear();
		elementStates.Clear();
		subStoryStates.Clear();
		Json.JSONNode jSONNode = progressData["play"];
		if (jSONNode != null)
		{
			lastPlayModeCommonType = (ContentCategory)jSONNode["mode"].AsInt;
			lastPlayModeTableIndex = jSONNode["idx"].AsInt;
		}
		// "story" holds only the highest reached index "last" and its "state". Indices 1 to last-1
		// are marked cleared. For example, last=4 and state=0 clears 1, 2 and 3 and opens 4.
		Json.JSONNode jSONNode2 = progressData["story"];
		if (jSONNode2 != null)
		{
			int asInt = jSONNode2["last"].AsInt;
			int asInt2 = jSONNode2["state"].AsInt;
			for (int i = 1; i < asInt; i++)
			{
				SetModeCleared(ContentCategory.Story, i);
			}
			if (asInt2 == 0)
			{
				SetModeOpened(ContentCategory.Story, asInt);
			}
			else
			{
				SetModeCleared(ContentCategory.Story, asInt);
			}
		}
		Json.JSONNode jSONNode3 = progressData["element"];
		// "element" and "subStory" are skipped when missing or when their value is the text
		// "null". Otherwise each "datas" entry with a nonzero state is cleared and the rest are
		// opened.
		if (jSONNode3 != null && !jSONNode3.Value.Equals("null"))
		{
			JsonArray asArray = jSONNode3["datas"].AsArray;
			for (int j = 0; j < asArray.Count; j++)
			{
				Json.JSONNode jSONNode4 = asArray[j];
				if (jSONNode4["state"].AsInt != 0)
				{
					SetModeCleared(ContentCategory.Element, jSONNode4["idx"].AsInt);
				}
				else
				{
					SetModeOpened(ContentCategory.Element, jSONNode4["idx"].AsInt);
				}
			}
		}
		Json.JSONNode jSONNode5 = progressData["subStory"];
		if (jSONNode5 != null && !jSONNode5.Value.Equals("null"))
		{
			JsonArray asArray2 = jSONNode5["datas"].AsArray;
			for (int k = 0; k < asArray2.Count; k++)
			{
				Json.JSONNode jSONNode6 = asArray2[k];
				if (jSONNode6["state"].AsInt != 0)
				{
					SetModeCleared(ContentCategory.SubStory, jSONNode6["idx"].AsInt);
				}
				else
				{
					SetModeOpened(ContentCategory.SubStory, jSONNode6["idx"].AsInt);
				}
			}
		}
	}

	/// <summary>
	/// Marks a stage cleared (state 1), creating the entry if needed. Element entries also store
	/// the table row's Kind as groupIndex and Power as orderIndex. Other categories only report an
	/// EnumSetting error.
	/// </summary>
	public void SetModeCleared(ContentCategory modeType, int tableIndex)
	{
		switch (modeType)
		{
		case ContentCategory.Story:
			if (storyStates.ContainsKey(tableIndex))
			{
				storyStates[tableIndex] = 1;
			}
			else
			{
				storyStates.Add(tableIndex, 1);
			}
			break;
		case ContentCategory.Element:
			if (elementStates.ContainsKey(tableIndex))
			{
				elementStates[tableIndex].state = 1;
				break;
			}
			ElementStageData elementData = Singleton<ElementTable2>.Instance.GetData(tableIndex);
			ElementState elementState = new ElementState();
			elementState.groupIndex = (int)elementData.Kind;
			elementState.orderIndex = elementData.Power;
			elementState.state = 1;
			elementStates.Add(tableIndex, elementState);
			break;
		case ContentCategory.SubStory:
			if (subStoryStates.ContainsKey(tableIndex))
			{
				subStoryStates[tableIndex] = 1;
			}
			else
			{
				subStoryStates.Add(tableIndex, 1);
			}
			break;
		default:
		{
			string errMessage = $" {modeType.GetType().Name}의 {modeType} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			break;
		}
		}
	}

	/// <summary>
	/// Adds an entry with state 0 only if none exists, so opening a stage never downgrades one that
	/// is already cleared.
	/// </summary>
	public void SetModeOpened(ContentCategory modeType, int tableIndex)
	{
		switch (modeType)
		{
		case ContentCategory.Story:
			if (!storyStates.ContainsKey(tableIndex))
			{
				storyStates.Add(tableIndex, 0);
			}
			break;
		case ContentCategory.Element:
			if (!elementStates.ContainsKey(tableIndex))
			{
				ElementStageData elementData = Singleton<ElementTable2>.Instance.GetData(tableIndex);
				ElementState elementState = new ElementState();
				elementState.groupIndex = (int)elementData.Kind;
				elementState.orderIndex = elementData.Power;
				elementState.state = 0;
				elementStates.Add(tableIndex, elementState);
			}
			break;
		case ContentCategory.SubStory:
			if (!subStoryStates.ContainsKey(tableIndex))
			{
				subStoryStates.Add(tableIndex, 0);
			}
			break;
		default:
		{
			string errMessage = $" {modeType.GetType().Name}의 {modeType} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			break;
		}
		}
	}

	/// <summary>
	/// An existing entry is cleared when its state is nonzero. A missing entry, AncientGod, or an
	/// unhandled category gives false, and only the unhandled case reports an error.
	/// </summary>
	public bool IsModeCleared(ContentCategory modeType, int tableIndex)
	{
		switch (modeType)
		{
		case ContentCategory.Story:
			if (storyStates.ContainsKey(tableIndex))
			{
				return storyStates[tableIndex] != 0;
			}
			break;
		case ContentCategory.Element:
			if (elementStates.ContainsKey(tableIndex))
			{
				return elementStates[tableIndex].state != 0;
			}
			break;
		case ContentCategory.AncientGod:
			return false;
		case ContentCategory.SubStory:
			if (subStoryStates.ContainsKey(tableIndex))
			{
				return subStoryStates[tableIndex] != 0;
			}
			break;
		default:
		{
			string errMessage = $" {modeType.GetType().Name}의 {modeType} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			break;
		}
		}
		return false;
	}

	/// <summary>
	/// A stage counts as opened when it has any entry, cleared or not. AncientGod is always false.
	/// </summary>
	public bool IsModeOpened(ContentCategory modeType, int tableIndex)
	{
		switch (modeType)
		{
		case ContentCategory.Story:
			return storyStates.ContainsKey(tableIndex);
		case ContentCategory.Element:
			return elementStates.ContainsKey(tableIndex);
		case ContentCategory.AncientGod:
			return false;
		case ContentCategory.SubStory:
			return subStoryStates.ContainsKey(tableIndex);
		default:
		{
			string errMessage = $"{modeType.GetType().Name}의 {modeType} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			break;
		}
		}
		return false;
	}

	/// <summary>
	/// Only sets the pair in memory; unlike SetLastPlayMode, nothing is persisted.
	/// </summary>
	public void SetSelectMode(ContentCategory modeType, int tableIndex)
	{
		selectModeCommonType = modeType;
		selectModeTableIndex = tableIndex;
	}

	/// <summary>
	/// The common type and index are set before the switch, so an unhandled category still changes
	/// them, but it returns before saving.
	/// </summary>
	public void SetLastPlayMode(ContentCategory modeType, int tableIndex)
	{
		lastPlayModeCommonType = modeType;
		lastPlayModeTableIndex = tableIndex;
		// Story and SubStory zero each other's last index, so at most one of them stays nonzero.
		// Element leaves both untouched.
		switch (modeType)
		{
		case ContentCategory.Story:
			lastStoryTableIndex = tableIndex;
			lastSubStoryTableIndex = 0;
			break;
		case ContentCategory.Element:
			lastElementTableIndex = tableIndex;
			break;
		case ContentCategory.SubStory:
			lastStoryTableIndex = 0;
			lastSubStoryTableIndex = tableIndex;
			break;
		default:
		{
			string errMessage = $"{modeType.GetType().Name}의 {modeType} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			return;
		}
		}
		SaveLastPlayMode();
	}

	/// <summary>
	/// Stores the three last indices as strings under the per-user key, for example
	/// {"Story":"3","Element":"0","SubStory":"0"}.
	/// </summary>
	private void SaveLastPlayMode()
	{
		JsonObject jsonObject = new JsonObject();
		jsonObject.Add(ContentCategory.Story.ToString(), $"{lastStoryTableIndex}");
		jsonObject.Add(ContentCategory.Element.ToString(), $"{lastElementTableIndex}");
		jsonObject.Add(ContentCategory.SubStory.ToString(), $"{lastSubStoryTableIndex}");
		string key = string.Format(keyModeLastPlayFormat, userId);
		string s = jsonObject.ToString();
		PlayerPrefsUtil.SetString(key, s);
	}

	/// <summary>
	/// Each stored index is adopted only if the stage is currently opened, so SetModeProgress has
	/// to run first. Values that fail the check leave the current last index unchanged.
	/// </summary>
	public void LoadLastPlayMode()
	{
		string text = PlayerPrefsUtil.GetString(string.Format(keyModeLastPlayFormat, userId));
		if (!string.IsNullOrEmpty(text))
		{
			Json.JSONNode jSONNode = JsonParser.Parse(text);
			if (jSONNode != null)
			{
				int asInt = jSONNode[ContentCategory.Story.ToString()].AsInt;
				// The same asInt variable is reused for each category and checked against that
				// category's map.
				if (IsModeOpened(ContentCategory.Story, asInt))
				{
					lastStoryTableIndex = asInt;
				}
				asInt = jSONNode[ContentCategory.Element.ToString()].AsInt;
				if (IsModeOpened(ContentCategory.Element, asInt))
				{
					lastElementTableIndex = asInt;
				}
				asInt = jSONNode[ContentCategory.SubStory.ToString()].AsInt;
				if (IsModeOpened(ContentCategory.SubStory, asInt))
				{
					lastSubStoryTableIndex = asInt;
				}
			}
		}
	}

	/// <summary>
	/// Each entry has "type" (a RewardType as an int) and "data". Money and stamina are absolute
	/// sets. Companions go through AddCompanion, which enables them or adds experience. Tools,
	/// runes, ingredients and speed-ups go through their Update methods with the sent count.
	/// </summary>
	public void AddRewards(JsonArray rewards)
	{
		for (int i = 0; i < rewards.Count; i++)
		{
			RewardType rewardType = (RewardType)rewards[i]["type"].AsInt;
			Json.JSONNode jSONNode = rewards[i]["data"];
			switch (rewardType)
			{
			case RewardType.Money:
				SetMoney(jSONNode);
				break;
			case RewardType.Companion:
				AddCompanion(new Companion(jSONNode));
				break;
			case RewardType.AttractionTool:
				AddAttractionTool(jSONNode);
				break;
			case RewardType.Rune:
				AddRuneFromJson(jSONNode);
				break;
			case RewardType.Stamina:
				SetStamina(jSONNode);
				break;
			case RewardType.Ingredient:
				AddIngredientFromJson(jSONNode);
				break;
			case RewardType.SpeedUp:
				AddSpeedUpFromJson(jSONNode);
				break;
			// An unknown type reports an error and returns, so the entries after it in the array
			// are not applied.
			default:
			{
				string errMessage = $"{rewardType.GetType().Name}의 {rewardType} 설정이 되어 있지않습니다";
				PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
				return;
			}
			}
		}
	}

	/// <summary>
	/// Like AddRewards, but a companion that is already enabled is replaced by a fresh Companion
	/// built from the data instead of having its exp added. An empty or non-array node does
	/// nothing.
	/// </summary>
	public void UpdateRewards(Json.JSONNode rewardData)
	{
		JsonArray rewards = rewardData.AsArray;
		if (rewards == null || rewards.Count <= 0)
		{
			return;
		}
		Json.JSONNode jSONNode = null;
		for (int i = 0; i < rewards.Count; i++)
		{
			jSONNode = rewards[i]["data"];
			RewardType rewardType = (RewardType)rewards[i]["type"].AsInt;
			switch (rewardType)
			{
			case RewardType.Money:
				SetMoney(jSONNode);
				break;
			case RewardType.Companion:
			{
				int asInt = jSONNode["idx"].AsInt;
				Companion companion = FindCompanion(ToggleState.Enable, asInt);
				if (companion != null)
				{
					Companion sourceComponion = new Companion(jSONNode);
					ReplaceCompanion(companion, sourceComponion);
				}
				else
				{
					AddCompanion(new Companion(jSONNode));
				}
				break;
			}
			case RewardType.AttractionTool:
				UpdateAttractionTool(new AttractionTool(jSONNode));
				break;
			case RewardType.Rune:
				UpdateRune(new Rune(jSONNode));
				break;
			case RewardType.Stamina:
				SetStamina(jSONNode);
				break;
			case RewardType.Ingredient:
				UpdateIngredient(new Ingredient(jSONNode));
				break;
			case RewardType.SpeedUp:
				UpdateSpeedUp(new SpeedUp(jSONNode));
				break;
			default:
			{
				string errMessage = $"{rewardType.GetType().Name}의 {rewardType} 설정이 되어 있지않습니다";
				PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
				return;
			}
			}
		}
	}

	/// <summary>
	/// Maps a reward type and index to the owned amount. Companions report their exp, and stamina
	/// answers only for index 1. Unknown types report an error and give 0.
	/// </summary>
	public int GetRewardCount(RewardType rewardType, int index)
	{
		switch (rewardType)
		{
		case RewardType.Money:
			return GetMoney((CurrencyKind)index);
		case RewardType.Companion:
			return GetCompanionExp(index);
		case RewardType.AttractionTool:
			return GetAttractionToolCount(index);
		case RewardType.Rune:
			return GetRuneCount(index);
		case RewardType.Stamina:
			if (index == 1)
			{
				return staminaCount;
			}
			return 0;
		case RewardType.Ingredient:
			return GetIngredientCount(index);
		case RewardType.SpeedUp:
			return GetSpeedUpCount(index);
		default:
		{
			string errMessage = $"{rewardType.GetType().Name}의 {rewardType} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			return 0;
		}
		}
	}

	/// <summary>
	/// True when the owned amount is at least one.
	/// </summary>
	public bool HasReward(RewardType rewardType, int index)
	{
		return GetRewardCount(rewardType, index) > 0;
	}

	/// <summary>
	/// For example, owning 30 Ruby with count 50 gives false, and count 30 gives true.
	/// </summary>
	public bool HasEnoughReward(RewardType rewardType, int index, int count)
	{
		return GetRewardCount(rewardType, index) >= count;
	}

	/// <summary>
	/// Stores the absolute "value" for the currency from "idx". Only Diamond and Ruby update
	/// dialogs, and only those currently visible. Other currencies are still stored but report an
	/// EnumSetting error.
	/// </summary>
	private void SetMoney(Json.JSONNode moneyData)
	{
		GNBDlg gNBDlg = UiHelper.GetDialog<GNBDlg>();
		CompanionDlg companionDlg = UiHelper.GetDialog<CompanionDlg>();
		ShopDlg shopDlg = UiHelper.GetDialog<ShopDlg>();
		CurrencyKind currencyKind = (CurrencyKind)moneyData["idx"].AsInt;
		int num = moneyData["value"].AsInt;
		if (moneys.ContainsKey(currencyKind))
		{
			moneys[currencyKind] = num;
		}
		else
		{
			moneys.Add(currencyKind, num);
		}
		switch (currencyKind)
		{
		case CurrencyKind.Diamond:
			if (gNBDlg.Visible)
			{
				gNBDlg.SetDiamondValue(num);
			}
			if (shopDlg.Visible)
			{
				shopDlg.SetDiamondValue(num);
			}
			break;
		case CurrencyKind.Ruby:
			if (gNBDlg.Visible)
			{
				gNBDlg.SetRubyValue(num);
			}
			if (companionDlg.Visible)
			{
				companionDlg.SetRubyValue(num);
			}
			if (shopDlg.Visible)
			{
				shopDlg.SetRubyValue(num);
			}
			break;
		default:
		{
			string errMessage = $"{currencyKind.GetType().Name}의 {currencyKind} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			break;
		}
		}
	}

	public int GetMoney(CurrencyKind currencyKind)
	{
		if (moneys.ContainsKey(currencyKind))
		{
			return moneys[currencyKind];
		}
		return 0;
	}

	/// <summary>
	/// Rebuilds the disabled list from every CompanionTable row whose IsEnabled is true.
	/// enabledCompanions is not touched, so a companion already enabled can appear in both lists
	/// after this runs.
	/// </summary>
	public void LoadShopCompanions()
	{
		disabledCompanions.Clear();
		foreach (object value in Singleton<CompanionTable>.Instance.GetAll().Values)
		{
			CompanionData2 companionData = (CompanionData2)value;
			if (companionData.IsEnabled)
			{
				disabledCompanions.Add(new Companion(companionData));
			}
		}
	}

	/// <summary>
	/// Returns the live list, not a copy. An unhandled state reports an error and returns null.
	/// </summary>
	public List<Companion> GetCompanions(ToggleState toggleState)
	{
		switch (toggleState)
		{
		case ToggleState.Disable:
			return disabledCompanions;
		case ToggleState.Enable:
			return enabledCompanions;
		default:
		{
			string errMessage = $"{toggleState.GetType().Name}의 {toggleState} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			return null;
		}
		}
	}

	public Companion FindCompanion(ToggleState toggleState, int companionIndex)
	{
		Companion companion = null;
		switch (toggleState)
		{
		case ToggleState.Disable:
			companion = disabledCompanions.Find((Companion x) => x.Info.index == companionIndex);
			break;
		case ToggleState.Enable:
			companion = enabledCompanions.Find((Companion x) => x.Info.index == companionIndex);
			break;
		default:
		{
			string errMessage = $"{toggleState.GetType().Name}의 {toggleState} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			break;
		}
		}
		return companion;
	}

	/// <summary>
	/// Searches enabled companions first, then disabled ones. An error is reported only when
	/// neither list has the index.
	/// </summary>
	public Companion FindCompanion(int companionIndex)
	{
		Companion companion = null;
		companion = FindCompanion(ToggleState.Enable, companionIndex);
		if (companion != null)
		{
			return companion;
		}
		companion = FindCompanion(ToggleState.Disable, companionIndex);
		if (companion != null)
		{
			return companion;
		}
		string errMessage = $"찾을 수 없는 Companion 인덱스 {companionIndex} 입니다";
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errMessage, 1);
		return null;
	}

	public int GetCompanionExp(int companionIndex)
	{
		Companion companion = FindCompanion(ToggleState.Enable, companionIndex);
		if (companion == null)
		{
			return 0;
		}
		return companion.Info.exp;
	}

	/// <summary>
	/// A companion still in the disabled list is moved into the enabled list as the new instance.
	/// An enabled one gains the new instance's exp, so 40 plus 15 gives 55. A companion in neither
	/// list only reports an error.
	/// </summary>
	public void AddCompanion(Companion newCompanion)
	{
		Companion companion = FindCompanion(ToggleState.Disable, newCompanion.Info.index);
		if (companion != null)
		{
			EnableCompanion(newCompanion);
			return;
		}
		companion = FindCompanion(ToggleState.Enable, newCompanion.Info.index);
		if (companion != null)
		{
			companion.Info.exp += newCompanion.Info.exp;
			return;
		}
		string errMessage = $"찾을 수 없는 Companion 인덱스 {newCompanion.Info.index} 입니다";
		PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errMessage, 1);
	}

	public bool IsCompanionEnabled(int companionIndex)
	{
		return FindCompanion(ToggleState.Enable, companionIndex) != null;
	}

	/// <summary>
	/// The passed instance goes into the enabled list, and the disabled one with the same index is
	/// removed, so the disabled copy's data is not carried over.
	/// </summary>
	private void EnableCompanion(Companion companion)
	{
		int num = disabledCompanions.FindIndex((Companion x) => x.Info.index == companion.Info.index);
		if (num == -1)
		{
			string errMessage = $"Companion {companion.Info.index} 비활성 목록이 없습니다.";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, errMessage, 1);
			return;
		}
		enabledCompanions.Add(companion);
		disabledCompanions.RemoveAt(num);
	}

	/// <summary>
	/// Works only when both have the same index. The replacement is appended, so the companion
	/// moves to the end of the enabled list.
	/// </summary>
	public void ReplaceCompanion(Companion targetCompanion, Companion sourceCompanion)
	{
		if (targetCompanion.Info.index == sourceCompanion.Info.index)
		{
			Companion item = FindCompanion(ToggleState.Enable, targetCompanion.Info.index);
			enabledCompanions.Remove(item);
			enabledCompanions.Add(sourceCompanion);
		}
	}

	private void AddAttractionTool(Json.JSONNode toolData)
	{
		AttractionTool companion = new AttractionTool(toolData);
		UpdateAttractionTool(companion);
	}

	public List<AttractionTool> GetAttractionTools()
	{
		return attractionTools;
	}

	public AttractionTool FindAttractionTool(int attractionToolIndex)
	{
		return attractionTools.Find((AttractionTool x) => x.Data.index == attractionToolIndex);
	}

	public int GetAttractionToolCount(int attractionToolIndex)
	{
		AttractionTool attractionTool = attractionTools.Find((AttractionTool x) => x.Data.index == attractionToolIndex);
		if (attractionTool == null)
		{
			return 0;
		}
		return attractionTool.Data.count;
	}

	/// <summary>
	/// The sent count replaces the stored count. A count of 0 removes the tool. An unknown tool is
	/// added only when its count is positive, and the list is then re-sorted by index.
	/// </summary>
	public void UpdateAttractionTool(AttractionTool newAttractionTool)
	{
		AttractionTool attractionTool = attractionTools.Find((AttractionTool x) => x.Data.index == newAttractionTool.Data.index);
		if (attractionTool != null)
		{
			attractionTool.Data.count = newAttractionTool.Data.count;
			if (attractionTool.Data.count == 0)
			{
				attractionTools.Remove(attractionTool);
			}
		}
		else if (newAttractionTool.Data.count > 0)
		{
			attractionTools.Add(newAttractionTool);
			attractionTools.Sort((AttractionTool x, AttractionTool y) => x.Data.index.CompareTo(y.Data.index));
		}
	}

	/// <summary>
	/// Creates one Rune per RuneTable row, with the count the Rune constructor gives it. The list
	/// is sorted by group, then by enchantStep within a group.
	/// </summary>
	public void LoadRunes()
	{
		runes.Clear();
		foreach (object value in Singleton<RuneTable>.Instance.GetAll().Values)
		{
			RuneData2 runeData = (RuneData2)value;
			runes.Add(new Rune(runeData));
		}
		runes.Sort((Rune p1, Rune p2) => (p1.Data.group == p2.Data.group) ? p1.Data.enchantStep.CompareTo(p2.Data.enchantStep) : p1.Data.group.CompareTo(p2.Data.group));
	}

	private void AddRuneFromJson(Json.JSONNode runeData)
	{
		Rune rune = new Rune(runeData);
		UpdateRune(rune);
	}

	public List<Rune> GetRunes()
	{
		return runes;
	}

	/// <summary>
	/// Looks only in runeGroups, so a rune with count 0 is not found here even though it exists in
	/// runes.
	/// </summary>
	public Rune FindRune(int runeGroup, int runeEnchantStep)
	{
		if (runeGroups.TryGetValue(runeGroup, out var value))
		{
			return value.Find((Rune x) => x.Data.enchantStep == runeEnchantStep);
		}
		return null;
	}

	public int GetRuneCount(int runeIndex)
	{
		Rune rune = runes.Find((Rune x) => x.Data.index == runeIndex);
		if (rune == null)
		{
			return 0;
		}
		return rune.Data.count;
	}

	/// <summary>
	/// Creates and registers an empty group on first request, so callers always get a list they can
	/// hold on to.
	/// </summary>
	public List<Rune> GetRuneGroup(int runeGroup)
	{
		List<Rune> value = null;
		if (!runeGroups.TryGetValue(runeGroup, out value))
		{
			value = new List<Rune>();
			runeGroups.Add(runeGroup, value);
		}
		return value;
	}

	public int GetRuneGroupCount(int runeGroup)
	{
		List<Rune> value = null;
		runeGroups.TryGetValue(runeGroup, out value);
		return value?.Count ?? 0;
	}

	/// <summary>
	/// Updates two views. runeGroups keeps only positive counts and drops a rune at 0. runes keeps
	/// every entry and just copies the count, appending and re-sorting only when the index is not
	/// yet present.
	/// </summary>
	public void UpdateRune(Rune newRune)
	{
		if (!runeGroups.TryGetValue(newRune.Data.group, out var value))
		{
			value = new List<Rune>();
			runeGroups.Add(newRune.Data.group, value);
		}
		Rune rune = value.Find((Rune x) => x.Data.index == newRune.Data.index);
		if (rune != null)
		{
			rune.Data.count = newRune.Data.count;
			if (rune.Data.count == 0)
			{
				value.Remove(rune);
			}
		}
		else if (newRune.Data.count > 0)
		{
			value.Add(newRune);
			value.Sort((Rune x, Rune y) => x.Data.enchantStep.CompareTo(y.Data.enchantStep));
		}
		Rune rune2 = runes.Find((Rune x) => x.Data.index == newRune.Data.index);
		if (rune2 != null)
		{
			rune2.Data.count = newRune.Data.count;
			return;
		}
		runes.Add(newRune);
		runes.Sort((Rune p1, Rune p2) => (p1.Data.group == p2.Data.group) ? p1.Data.enchantStep.CompareTo(p2.Data.enchantStep) : p1.Data.group.CompareTo(p2.Data.group));
	}

	/// <summary>
	/// Takes the absolute value and next fill time from the server. long.Parse throws if
	/// "lastFillTime" is not numeric text. Both stamina displays refresh with the 100 cap.
	/// </summary>
	private void SetStamina(Json.JSONNode staminaData)
	{
		staminaCount = staminaData["value"].AsInt;
		staminaLastFillTime = long.Parse(staminaData["lastFillTime"]);
		GNBDlg gNBDlg = UiHelper.GetDialog<GNBDlg>();
		gNBDlg.SetStamina(staminaCount, staminaMaxCount);
		DeckDlg deckDlg = UiHelper.GetDialog<DeckDlg>();
		deckDlg.SetStaminaDisplay(staminaCount, staminaMaxCount);
	}

	public int GetStamina()
	{
		return staminaCount;
	}

	/// <summary>
	/// Does nothing at full stamina. Each pass where GetRemainTime reports no time left adds one
	/// point and moves the fill time 600000 ms (ten minutes) forward. For example, at 98 with two
	/// due steps the count reaches 100 and the loop stops at the cap.
	/// </summary>
	public void UpdateStaminaRecovery()
	{
		if (staminaMaxCount > staminaCount)
		{
			for (TimeSpan remainTime = GetRemainTime(staminaLastFillTime); staminaCount < staminaMaxCount && remainTime.TotalMilliseconds <= 0.0; remainTime = GetRemainTime(staminaLastFillTime))
			{
				staminaLastFillTime += 600000;
				staminaCount++;
			}
			// At the cap the fill time becomes 0, the same value Reset uses for "no fill pending".
			if (staminaCount >= staminaMaxCount)
			{
				staminaLastFillTime = 0L;
			}
			GNBDlg gNBDlg = UiHelper.GetDialog<GNBDlg>();
			gNBDlg.SetStamina(staminaCount, staminaMaxCount);
			DeckDlg deckDlg = UiHelper.GetDialog<DeckDlg>();
			deckDlg.SetStaminaDisplay(staminaCount, staminaMaxCount);
		}
	}

	private void AddIngredientFromJson(Json.JSONNode ingredientData)
	{
		Ingredient ingredient = new Ingredient(ingredientData);
		UpdateIngredient(ingredient);
	}

	public List<Ingredient> GetIngredients()
	{
		return ingredients;
	}

	public int GetIngredientCount(int ingredientIndex)
	{
		Ingredient ingredient = ingredients.Find((Ingredient x) => x.Data.index == ingredientIndex);
		if (ingredient == null)
		{
			return 0;
		}
		return ingredient.Data.count;
	}

	/// <summary>
	/// Same count rules as UpdateAttractionTool: the sent count replaces the stored one, 0 removes
	/// the entry, and new entries need a positive count and keep the list sorted by index.
	/// </summary>
	public void UpdateIngredient(Ingredient newIngredient)
	{
		Ingredient ingredient = ingredients.Find((Ingredient x) => x.Data.index == newIngredient.Data.index);
		if (ingredient != null)
		{
			ingredient.Data.count = newIngredient.Data.count;
			if (ingredient.Data.count == 0)
			{
				ingredients.Remove(ingredient);
			}
		}
		else if (newIngredient.Data.count > 0)
		{
			ingredients.Add(newIngredient);
			ingredients.Sort((Ingredient x, Ingredient y) => x.Data.index.CompareTo(y.Data.index));
		}
	}

	private void AddSpeedUpFromJson(Json.JSONNode speedUpData)
	{
		SpeedUp speedUp = new SpeedUp(speedUpData);
		UpdateSpeedUp(speedUp);
	}

	public List<SpeedUp> GetSpeedUps()
	{
		return speedUps;
	}

	public int GetSpeedUpCount(int speedUpIndex)
	{
		SpeedUp speedUp = speedUps.Find((SpeedUp x) => x.Entry.index == speedUpIndex);
		if (speedUp == null)
		{
			return 0;
		}
		return speedUp.Entry.count;
	}

	/// <summary>
	/// Speed-ups store their data in Entry rather than Data, but follow the same replace, remove at
	/// 0 and add-if-positive rules.
	/// </summary>
	public void UpdateSpeedUp(SpeedUp newSpeedUp)
	{
		SpeedUp speedUp = speedUps.Find((SpeedUp x) => x.Entry.index == newSpeedUp.Entry.index);
		if (speedUp != null)
		{
			speedUp.Entry.count = newSpeedUp.Entry.count;
			if (speedUp.Entry.count == 0)
			{
				speedUps.Remove(speedUp);
			}
		}
		else if (newSpeedUp.Entry.count > 0)
		{
			speedUps.Add(newSpeedUp);
			speedUps.Sort((SpeedUp x, SpeedUp y) => x.Entry.index.CompareTo(y.Entry.index));
		}
	}

	/// <summary>
	/// Rebuilds the slot-to-index map from "slot" and "idx". AddEquippedSlot uses Dictionary.Add,
	/// so a slot repeated in the array throws ArgumentException.
	/// </summary>
	public void SetEquippedSlots(Json.JSONNode slotData)
	{
		equippedSlots.Clear();
		JsonArray slotArray = slotData.AsArray;
		if (slotArray != null)
		{
			for (int i = 0; i < slotArray.Count; i++)
			{
				AddEquippedSlot(slotArray[i]["slot"].AsInt, slotArray[i]["idx"].AsInt);
			}
		}
	}

	public bool HasEquippedSlot(int slot)
	{
		return equippedSlots.ContainsKey(slot);
	}

	/// <summary>
	/// Returns 0 for an empty slot, so a stored index of 0 cannot be told apart from an empty slot
	/// without HasEquippedSlot.
	/// </summary>
	public int GetEquippedSlot(int slot)
	{
		int value = 0;
		if (equippedSlots.TryGetValue(slot, out value))
		{
			return value;
		}
		return 0;
	}

	public void AddEquippedSlot(int slot, int index)
	{
		equippedSlots.Add(slot, index);
	}

	public void RemoveEquippedSlot(int slot)
	{
		if (equippedSlots.ContainsKey(slot))
		{
			equippedSlots.Remove(slot);
		}
	}

	/// <summary>
	/// Keyed by facilityType. A repeated facility in the array makes Dictionary.Add throw, while
	/// UpdateBuilding replaces the entry instead.
	/// </summary>
	public void SetBuildings(Json.JSONNode buildingData)
	{
		buildings.Clear();
		JsonArray buildingArray = buildingData.AsArray;
		if (buildingArray != null)
		{
			for (int i = 0; i < buildingArray.Count; i++)
			{
				Building building = new Building(buildingArray[i]);
				buildings.Add(building.Data.facilityType, building);
			}
		}
	}

	public Building GetBuilding(TownFacility facilityType)
	{
		if (buildings.ContainsKey(facilityType))
		{
			return buildings[facilityType];
		}
		return null;
	}

	public void UpdateBuilding(Json.JSONNode buildingData)
	{
		Building building = new Building(buildingData);
		if (buildings.ContainsKey(building.Data.facilityType))
		{
			buildings[building.Data.facilityType] = building;
		}
		else
		{
			buildings.Add(building.Data.facilityType, building);
		}
	}

	/// <summary>
	/// Merges without clearing, so attractions missing from the payload stay as they were.
	/// </summary>
	public void SetAttractions(Json.JSONNode attractionData)
	{
		JsonArray attractionArray = attractionData.AsArray;
		Attraction sourceAttraction = null;
		for (int i = 0; i < attractionArray.Count; i++)
		{
			sourceAttraction = new Attraction(attractionArray[i]);
			UpdateAttraction(sourceAttraction);
		}
	}

	public Attraction FindAttraction(int companionGroupIndex)
	{
		return attractions.Find((Attraction x) => x.Data.companionGroupIndex == companionGroupIndex);
	}

	public List<Attraction> GetAttractions()
	{
		return attractions;
	}

	/// <summary>
	/// Existing entries keep their identity and receive level, exp and point. New ones are inserted
	/// and the list is re-sorted by companionGroupIndex.
	/// </summary>
	public void UpdateAttraction(Attraction newAttraction)
	{
		Attraction attraction = attractions.Find((Attraction x) => x.Data.companionGroupIndex == newAttraction.Data.companionGroupIndex);
		if (attraction != null)
		{
			attraction.Data.level = newAttraction.Data.level;
			attraction.Data.exp = newAttraction.Data.exp;
			attraction.Data.point = newAttraction.Data.point;
		}
		else
		{
			attractions.Add(newAttraction);
			attractions.Sort((Attraction x, Attraction y) => x.Data.companionGroupIndex.CompareTo(y.Data.companionGroupIndex));
		}
	}

	/// <summary>
	/// Merges into the request list without clearing it; an empty or missing array leaves it
	/// unchanged.
	/// </summary>
	public void SetAttractionRequests(Json.JSONNode requestData)
	{
		JsonArray requestArray = requestData.AsArray;
		if (requestArray == null || requestArray.Count == 0)
		{
			return;
		}
		for (int i = 0; i < requestArray.Count; i++)
		{
			UpdateAttractionRequest(new AttractionRequest2(requestArray[i]));
		}
	}

	public bool HasAttractionRequests()
	{
		return attractionRequests.Count != 0;
	}

	/// <summary>
	/// Gives the earliest inserted request, or null. A replaced request moves to the end, so it is
	/// served after the older ones.
	/// </summary>
	public AttractionRequest2 GetFirstAttractionRequest()
	{
		if (attractionRequests.Count == 0)
		{
			return null;
		}
		return attractionRequests[0];
	}

	public void RemoveAttractionRequest(AttractionRequest2 attractionRequest)
	{
		int num = attractionRequests.FindIndex((AttractionRequest2 x) => x.Data.companionGroupIndex == attractionRequest.Data.companionGroupIndex);
		if (num != -1)
		{
			attractionRequests.RemoveAt(num);
		}
	}

	/// <summary>
	/// Requests are unique per companionGroupIndex. A newer request replaces the old object and is
	/// appended.
	/// </summary>
	public void UpdateAttractionRequest(AttractionRequest2 attractionRequest)
	{
		AttractionRequest2 existing = attractionRequests.Find((AttractionRequest2 x) => x.Data.companionGroupIndex == attractionRequest.Data.companionGroupIndex);
		if (existing != null)
		{
			attractionRequests.Remove(existing);
			attractionRequests.Add(attractionRequest);
		}
		else
		{
			attractionRequests.Add(attractionRequest);
		}
	}

	/// <summary>
	/// Sets the reset time and change count, then merges the "datas" entries by slot without
	/// clearing, so quests whose slots are not sent stay.
	/// </summary>
	public void SetQuests(Json.JSONNode questData)
	{
		questTime = long.Parse(questData["time"]);
		questChangeCount = questData["change"].AsInt;
		JsonArray questArray = questData["datas"].AsArray;
		for (int i = 0; i < questArray.Count; i++)
		{
			Quest pelrinexEvent = new Quest(questArray[i]);
			UpdateQuest(pelrinexEvent);
		}
	}

	public Quest FindQuest(int slot)
	{
		return quests.Find((Quest x) => x.Data.slot == slot);
	}

	public List<Quest> GetQuests()
	{
		return quests;
	}

	public int GetQuestChangeCount()
	{
		return questChangeCount;
	}

	/// <summary>
	/// Adds questTime to the epoch, drops the time of day and adds one day, giving the next
	/// midnight. For example, a moment at 15:30 gives midnight 8.5 hours later. Server time is
	/// subtracted from that midnight.
	/// </summary>
	public TimeSpan GetQuestResetTime()
	{
		DateTime dateTime = baseDateTime.AddMilliseconds(questTime);
		dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
		dateTime = dateTime.AddDays(1.0);
		return dateTime - GetServerTime();
	}

	/// <summary>
	/// A quest with a matching slot is replaced by the new object. The list is sorted by slot after
	/// every update.
	/// </summary>
	public void UpdateQuest(Quest newQuest)
	{
		Quest pelrinexEvent = FindQuest(newQuest.Data.slot);
		if (pelrinexEvent != null)
		{
			quests.Remove(pelrinexEvent);
			quests.Add(newQuest);
		}
		else
		{
			quests.Add(newQuest);
		}
		quests.Sort((Quest x, Quest y) => x.Data.slot.CompareTo(y.Data.slot));
	}

	/// <summary>
	/// True once server time has passed the computed midnight.
	/// </summary>
	public bool IsQuestResetTime()
	{
		return GetQuestResetTime().TotalMilliseconds < 0.0;
	}

	/// <summary>
	/// Unlike SetQuests, this clears the list first, so only the sent slots remain.
	/// </summary>
	public void SetRuneShops(Json.JSONNode runeShopData)
	{
		runeShops.Clear();
		runeShopTime = long.Parse(runeShopData["time"]);
		JsonArray runeShopArray = runeShopData["datas"].AsArray;
		for (int i = 0; i < runeShopArray.Count; i++)
		{
			RuneShop runeShop = new RuneShop(runeShopArray[i]);
			UpdateRuneShop(runeShop);
		}
	}

	public RuneShop FindRuneShop(int slot)
	{
		return runeShops.Find((RuneShop x) => x.Data.slot == slot);
	}

	public List<RuneShop> GetRuneShopItems()
	{
		return runeShops;
	}

	public TimeSpan GetRuneShopResetTime()
	{
		DateTime dateTime = baseDateTime.AddMilliseconds(runeShopTime);
		dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
		dateTime = dateTime.AddDays(1.0);
		return dateTime - GetServerTime();
	}

	/// <summary>
	/// Existing slots keep their object and receive index and buyCount. The list stays sorted by
	/// slot.
	/// </summary>
	public void UpdateRuneShop(RuneShop newRuneShop)
	{
		RuneShop runeShop = FindRuneShop(newRuneShop.Data.slot);
		if (runeShop != null)
		{
			runeShop.Data.index = newRuneShop.Data.index;
			runeShop.Data.buyCount = newRuneShop.Data.buyCount;
		}
		else
		{
			runeShops.Add(newRuneShop);
		}
		runeShops.Sort((RuneShop x, RuneShop y) => x.Data.slot.CompareTo(y.Data.slot));
	}

	public bool IsRuneShopResetTime()
	{
		return GetRuneShopResetTime().TotalMilliseconds < 0.0;
	}

	/// <summary>
	/// Clears first, like SetRuneShops. The reset time uses the same next-midnight rule as the
	/// quests.
	/// </summary>
	public void SetDailyQuests(Json.JSONNode dailyQuestData)
	{
		dailyQuests.Clear();
		dailyQuestTime = long.Parse(dailyQuestData["time"]);
		JsonArray dailyQuestArray = dailyQuestData["datas"].AsArray;
		for (int i = 0; i < dailyQuestArray.Count; i++)
		{
			DailyQuest pelrinexEvent = new DailyQuest(dailyQuestArray[i]);
			UpdateDailyQuest(pelrinexEvent);
		}
	}

	public DailyQuest FindDailyQuest(int slot)
	{
		return dailyQuests.Find((DailyQuest x) => x.Data.slot == slot);
	}

	public List<DailyQuest> GetDailyQuests()
	{
		return dailyQuests;
	}

	public TimeSpan GetDailyQuestResetTime()
	{
		DateTime dateTime = baseDateTime.AddMilliseconds(dailyQuestTime);
		dateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day);
		dateTime = dateTime.AddDays(1.0);
		return dateTime - GetServerTime();
	}

	/// <summary>
	/// Copies the progress values and reward flag into the existing slot object, so views holding
	/// that object see the change.
	/// </summary>
	public void UpdateDailyQuest(DailyQuest newDailyQuest)
	{
		DailyQuest dailyQuest = FindDailyQuest(newDailyQuest.Data.slot);
		if (dailyQuest != null)
		{
			dailyQuest.Data.progress.current = newDailyQuest.Data.progress.current;
			dailyQuest.Data.progress.target = newDailyQuest.Data.progress.target;
			dailyQuest.Data.progress.state = newDailyQuest.Data.progress.state;
			dailyQuest.Data.isRewarded = newDailyQuest.Data.isRewarded;
		}
		else
		{
			dailyQuests.Add(newDailyQuest);
		}
		dailyQuests.Sort((DailyQuest x, DailyQuest y) => x.Data.slot.CompareTo(y.Data.slot));
	}

	public bool IsDailyQuestResetTime()
	{
		return GetDailyQuestResetTime().TotalMilliseconds < 0.0;
	}

	/// <summary>
	/// The payload is an array of entries, each with a "groups" array. Every group becomes a
	/// ShopData routed through UpdateShop.
	/// </summary>
	public void SetShops(Json.JSONNode shopData)
	{
		JsonArray shopArray = shopData.AsArray;
		JsonArray groups = null;
		ShopData shop = null;
		for (int i = 0; i < shopArray.Count; i++)
		{
			groups = shopArray[i]["groups"].AsArray;
			for (int j = 0; j < groups.Count; j++)
			{
				shop = new ShopData(groups[j]);
				UpdateShop(shop);
			}
		}
	}

	/// <summary>
	/// Creates an empty group list on demand. For a kind other than Normal or Special,
	/// GetShopDictionary reports an error and returns null.
	/// </summary>
	public List<ShopData> GetShopGroup(StageKind shopType, int groupIndex)
	{
		List<ShopData> value = null;
		Dictionary<int, List<ShopData>> dictionary = GetShopDictionary(shopType);
		if (!dictionary.TryGetValue(groupIndex, out value))
		{
			value = new List<ShopData>();
			dictionary.Add(groupIndex, value);
		}
		return value;
	}

	/// <summary>
	/// Normal and Special shops are found through the group table entry's Kind and Order. Event
	/// shops are searched inside every game event that has a Shop popup.
	/// </summary>
	public ShopData FindShop(int shopGroupIndex)
	{
		int pShopGroupIndex = shopGroupIndex;
		ShopGroupEntry shopGroupEntry = Singleton<ShopGroupTable>.Instance.GetEntry(pShopGroupIndex);
		switch (shopGroupEntry.Kind)
		{
		case StageKind.Normal:
		case StageKind.Special:
		{
			List<ShopData> value = GetShopGroup(shopGroupEntry.Kind, shopGroupEntry.Order);
			return value.Find((ShopData x) => x.Data.shopGroupIndex == pShopGroupIndex);
		}
		case StageKind.Normal_Event:
		case StageKind.Special_Event:
		{
			ShopEntry shopEntry = null;
			List<EventData> events = GetGameEvents();
			for (int i = 0; i < events.Count; i++)
			{
				if (events[i].HasEvent(PopupKind.Shop))
				{
					for (int j = 0; j < events[i].Shops.Count; j++)
					{
						shopEntry = events[i].Shops[j];
						if (shopEntry.shop.Data.shopGroupIndex == pShopGroupIndex)
						{
							return shopEntry.shop;
						}
					}
				}
			}
			break;
		}
		}
		return null;
	}

	public void RefreshShop(ShopData shop)
	{
	}

	/// <summary>
	/// Event shops only replace an entry already listed in an event with the same shopGroupIndex.
	/// If none matches, the shop is not stored anywhere. Other shops go into the dictionary for
	/// their type.
	/// </summary>
	public void UpdateShop(ShopData shop)
	{
		ShopData pShop = shop;
		if (pShop.Data.shopType == StageKind.Normal_Event || pShop.Data.shopType == StageKind.Special_Event)
		{
			ShopEntry shopEntry = null;
			List<EventData> events = GetGameEvents();
			for (int i = 0; i < events.Count; i++)
			{
				if (events[i].HasEvent(PopupKind.Shop))
				{
					for (int j = 0; j < events[i].Shops.Count; j++)
					{
						shopEntry = events[i].Shops[j];
						if (shopEntry.shop.Data.shopGroupIndex == pShop.Data.shopGroupIndex)
						{
							shopEntry.shop = pShop;
							break;
						}
						// Resetting to null after a mismatch lets the check below tell whether the
						// inner loop found a match before it ran out.
						shopEntry = null;
					}
					if (shopEntry != null)
					{
						break;
					}
				}
			}
			return;
		}
		List<ShopData> value = null;
		Dictionary<int, List<ShopData>> dictionary = GetShopDictionary(pShop.Data.shopType);
		if (!dictionary.TryGetValue(pShop.Data.groupIndex, out value))
		{
			value = new List<ShopData>();
			dictionary.Add(pShop.Data.groupIndex, value);
		}
		ShopData existing = value.Find((ShopData x) => x.Data.shopGroupIndex == pShop.Data.shopGroupIndex);
		if (existing != null)
		{
			value.Remove(existing);
			value.Add(pShop);
			// Sorts by priority descending, then shopGroupIndex ascending. For example, priorities
			// 9, 5, 5 with ids 2, 3, 1 end up ordered 2, 1, 3.
			value.Sort(delegate(ShopData p1, ShopData p2)
			{
				int num2 = p2.Data.priority.CompareTo(p1.Data.priority);
				return (num2 == 0) ? p1.Data.shopGroupIndex.CompareTo(p2.Data.shopGroupIndex) : num2;
			});
		}
		else
		{
			value.Add(pShop);
			value.Sort(delegate(ShopData p1, ShopData p2)
			{
				int num = p2.Data.priority.CompareTo(p1.Data.priority);
				return (num == 0) ? p1.Data.shopGroupIndex.CompareTo(p2.Data.shopGroupIndex) : num;
			});
		}
	}

	/// <summary>
	/// Only Normal and Special have dictionaries. Any other kind reports an error and returns null.
	/// </summary>
	private Dictionary<int, List<ShopData>> GetShopDictionary(StageKind shopType)
	{
		switch (shopType)
		{
		case StageKind.Normal:
			return normalShops;
		case StageKind.Special:
			return specialShops;
		default:
		{
			string errMessage = $"{shopType.GetType().Name}의 {shopType} 설정이 되어 있지않습니다";
			PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMessage, 1);
			return null;
		}
		}
	}

	/// <summary>
	/// Merges events by planIndex without clearing the list.
	/// </summary>
	public void SetGameEvents(Json.JSONNode eventData)
	{
		JsonArray eventArray = eventData.AsArray;
		for (int i = 0; i < eventArray.Count; i++)
		{
			EventData sourcePlanEvent = new EventData(eventArray[i]);
			UpdateGameEvent(sourcePlanEvent);
		}
	}

	public List<EventData> GetGameEvents()
	{
		return gameEvents;
	}

	public EventData FindGameEvent(int planIndex)
	{
		int pPlanIndex = planIndex;
		return gameEvents.Find((EventData x) => x.Header.planIndex == pPlanIndex);
	}

	public int GetGameEventCount()
	{
		return gameEvents.Count;
	}

	public void RemoveGameEvent(EventData gameEvent)
	{
		EventData pGameEvent = gameEvent;
		int num = gameEvents.FindIndex((EventData x) => x.Header.planIndex == pGameEvent.Header.planIndex);
		if (num != -1)
		{
			gameEvents.RemoveAt(num);
		}
	}

	/// <summary>
	/// An event with the same planIndex is replaced by the new object. With two or more events, the
	/// list is sorted by priority descending, then planIndex ascending.
	/// </summary>
	public void UpdateGameEvent(EventData gameEvent)
	{
		EventData pGameEvent = gameEvent;
		EventData existing = gameEvents.Find((EventData x) => x.Header.planIndex == pGameEvent.Header.planIndex);
		if (existing != null)
		{
			gameEvents.Remove(existing);
			gameEvents.Add(pGameEvent);
		}
		else
		{
			gameEvents.Add(pGameEvent);
		}
		if (gameEvents.Count > 1)
		{
			gameEvents.Sort(delegate(EventData p1, EventData p2)
			{
				int num = p2.Header.priority.CompareTo(p1.Header.priority);
				return (num == 0) ? p1.Header.planIndex.CompareTo(p2.Header.planIndex) : num;
			});
		}
	}

	/// <summary>
	/// A different "groupIdx" clears the old group's quests before the new ones merge in. Under the
	/// same group, the quests are merged by index.
	/// </summary>
	public void SetNavigationQuests(Json.JSONNode navigationQuestData)
	{
		int num = navigationQuestData["groupIdx"].AsInt;
		if (navigationQuestGroupIndex != num)
		{
			navigationQuestGroupIndex = num;
			navigationQuests.Clear();
		}
		JsonArray navigationQuestArray = navigationQuestData["datas"].AsArray;
		for (int i = 0; i < navigationQuestArray.Count; i++)
		{
			NavigationQuest pelrinexEvent = new NavigationQuest(navigationQuestArray[i]);
			UpdateNavigationQuest(pelrinexEvent);
		}
	}

	public NavigationQuest FindNavigationQuest(int navigationQuestIndex)
	{
		return navigationQuests.Find((NavigationQuest x) => x.Data.index == navigationQuestIndex);
	}

	public List<NavigationQuest> GetNavigationQuests()
	{
		return navigationQuests;
	}

	public int GetNavigationQuestGroupIndex()
	{
		return navigationQuestGroupIndex;
	}

	/// <summary>
	/// Replaces or adds by index, keeps the list sorted by index, then recomputes isRewardAvailable
	/// over the whole list.
	/// </summary>
	public void UpdateNavigationQuest(NavigationQuest navigationQuest)
	{
		NavigationQuest existing = navigationQuests.Find((NavigationQuest x) => x.Data.index == navigationQuest.Data.index);
		if (existing != null)
		{
			navigationQuests.Remove(existing);
			navigationQuests.Add(navigationQuest);
		}
		else
		{
			navigationQuests.Add(navigationQuest);
			navigationQuests.Sort((NavigationQuest x, NavigationQuest y) => x.Data.index.CompareTo(y.Data.index));
		}
		navigationQuests.Sort((NavigationQuest x, NavigationQuest y) => x.Data.index.CompareTo(y.Data.index));
		// Cleared before the scan, so the flag can go back to false once every completed quest has
		// been rewarded.
		isRewardAvailable = false;
		if (navigationQuests.Count == 0)
		{
			return;
		}
		for (int i = 0; i < navigationQuests.Count; i++)
		{
			if (navigationQuests[i].IsCompleted() && !navigationQuests[i].IsRewarded())
			{
				isRewardAvailable = true;
				break;
			}
		}
	}

	/// <summary>
	/// Replaces the opened content list with the array's ints cast to ContentShortcut.
	/// </summary>
	public void SetOpenedContents(Json.JSONNode contentData)
	{
		openedContents.Clear();
		JsonArray contentArray = contentData.AsArray;
		for (int i = 0; i < contentArray.Count; i++)
		{
			openedContents.Add((ContentShortcut)contentArray[i].AsInt);
		}
	}

	public bool IsContentOpened(ContentShortcut contentType)
	{
		return openedContents.Exists((ContentShortcut x) => x == contentType);
	}

	public void SetTutorialFromJson(Json.JSONNode tutorialData)
	{
		Tutorial sourceTutorial = new Tutorial(tutorialData);
		SetTutorial(sourceTutorial);
	}

	public Tutorial GetTutorial()
	{
		return tutorial;
	}

	/// <summary>
	/// Tells TutorialManager to start at one past the stored amount, so an Amount of 3 sets step 4.
	/// </summary>
	public void SetTutorial(Tutorial newTutorial)
	{
		tutorial = newTutorial;
		PELRINEX.Libs.PELRINEXMonoSingleton<TutorialManager>.Instance.SetStep(newTutorial.Data.Amount + 1);
	}

	/// <summary>
	/// The parsed set becomes currentRotationSet, which LoadModeDeck uses to decide whether
	/// rotation deck entries are still valid.
	/// </summary>
	public void SetRotationSetFromJson(Json.JSONNode rotationData)
	{
		DeckRotationSet sourcePelrinexEconomyComponent = new DeckRotationSet(rotationData);
		SetRotationSet(sourcePelrinexEconomyComponent);
	}

	public DeckRotationSet GetCurrentEvent()
	{
		return currentRotationSet;
	}

	public void SetRotationSet(DeckRotationSet rotationSet)
	{
		currentRotationSet = rotationSet;
	}

	/// <summary>
	/// These static helpers forward to UserData, so both classes share one server clock.
	/// </summary>
	public static TimeSpan GetRemainTime(long targetTime)
	{
		return UserData.GetRemainTime(targetTime);
	}

	public static void SetServerTime(long serverTime)
	{
		UserData.SetServerTime(serverTime);
	}

	public static DateTime GetServerTime()
	{
		return UserData.GetServerTime();
	}

	public string accountId;

	public string accountPassword;

	public bool isLastBattleRequested;

	/// <summary>
	/// The three properties here have no fields of their own: each one reads and writes a field
	/// declared nearby, so the two names always hold the same value.
	/// </summary>
	public bool isDeckEdit { get => isRetryBattle; set => isRetryBattle = value; }

	public bool isDeckChange { get => isNextBattleGateSet; set => isNextBattleGateSet = value; }

	public bool battleDlgDisplay { get => isLastBattleRequested; set => isLastBattleRequested = value; }

	public bool isRetryBattle;

	public bool isNextBattleGateSet;

	public bool isNoneClearBattleGateCoroutine;

	public bool keepLastPlayMode;

	public bool deckSpeedEnabled;

	/// <summary>
	/// Maps a chest slot to the chest index it holds.
	/// </summary>
	private Dictionary<int, int> chestSlots = new Dictionary<int, int>();

	public bool isPlayModeChanged { get => isModeChanged; set => isModeChanged = value; }

	public bool IsAutoBattle => userBattleAutoActive;

	/// <summary>
	/// Rebuilds the disabled companions list from the companion table.
	/// </summary>
	public void InitializeTables()
	{
		LoadShopCompanions();
	}

	public void RefreshTableData()
	{
		LoadRunes();
	}

	public void SetBaseInfo(Json.JSONNode baseData)
	{
		SetUserLevel(baseData);
	}

	/// <summary>
	/// Owned things go back to the table state (every companion disabled, every rune at 0) before
	/// the inventory is applied.
	/// </summary>
	public void ClearInventory()
	{
		moneys.Clear();
		enabledCompanions.Clear();
		attractionTools.Clear();
		runeGroups.Clear();
		ingredients.Clear();
		speedUps.Clear();
		staminaCount = 0;
		staminaLastFillTime = 0L;
		// InitializeTables rebuilds the disabled list, and RefreshTableData rebuilds runes from
		// the rune table, so later inventory rewards update those fresh entries.
		InitializeTables();
		RefreshTableData();
	}

	/// <summary>
	/// Applies the inventory through AddRewards, so companions are enabled or gain exp, and an
	/// unknown reward type stops the rest.
	/// </summary>
	public void SetInventory(JsonArray inventory)
	{
		AddRewards(inventory);
	}

	public void RefreshInventory()
	{
		UpdateStaminaRecovery();
	}

	/// <summary>
	/// The order follows the dependencies: the last play mode needs stage progress, the decks need
	/// enabled companions and the rotation set, and the typical companion needs enabled companions.
	/// </summary>
	public void RefreshUserData()
	{
		LoadLastPlayMode();
		LoadAllModeDecks();
		LoadTypicalCompanion();
	}

	/// <summary>
	/// A last mode can be played when its stage is opened; cleared state is not checked.
	/// </summary>
	public bool CanPlayLastMode(ContentCategory modeType, int tableIndex)
	{
		return IsModeOpened(modeType, tableIndex);
	}

	/// <summary>
	/// Each entry of the array holds a chest slot and the chest index in it; the slots not sent
	/// are emptied.
	/// </summary>
	public void SetChest(Json.JSONNode chestData)
	{
		chestSlots.Clear();
		JsonArray chestArray = chestData.AsArray;
		for (int i = 0; i < chestArray.Count; i++)
		{
			SetChest(chestArray[i]["slot"].AsInt, chestArray[i]["idx"].AsInt);
		}
	}

	/// <summary>
	/// Uses the indexer, so an existing slot is overwritten instead of throwing as Dictionary.Add
	/// would.
	/// </summary>
	public void SetChest(int slot, int chestIndex)
	{
		chestSlots[slot] = chestIndex;
	}

	public bool isUserChestSlot(int slot)
	{
		return chestSlots.ContainsKey(slot);
	}

	/// <summary>
	/// A slot with no chest gives 0, the default for int.
	/// </summary>
	public int getSlotChestIndex(int slot)
	{
		chestSlots.TryGetValue(slot, out var value);
		return value;
	}

	/// <summary>
	/// Also drops the Chest reservation for that slot. It is looked up with subTypeIndex 0, so a
	/// chest timer under any other subTypeIndex stays.
	/// </summary>
	public void removeUserChestSlot(int slot)
	{
		chestSlots.Remove(slot);
		CraftingSlotData reservation = GetReservation(CooldownSource.Chest, 0, slot);
		if (reservation != null)
		{
			RemoveReservation(reservation);
		}
	}

	/// <summary>
	/// From here on, each member forwards to one of the methods above. A change in behavior belongs
	/// in the target method, so every name that points to it follows.
	/// </summary>
	public void AddChest(int slot, int chestIndex) => SetChest(slot, chestIndex);
	public void SetChestSlot(int slot, int chestIndex) => SetChest(slot, chestIndex);
	public void SetChestStatus(int slot, int chestIndex) => SetChest(slot, chestIndex);
	public bool HasChestInSlot(int slot) => isUserChestSlot(slot);
	public int GetChestIdInSlot(int slot) => getSlotChestIndex(slot);

	/// <summary>
	/// SetMasterBase and ApplyPlayerExp both run SetUserLevel, which replaces level and exp with
	/// the sent values instead of adding to them.
	/// </summary>
	public void SetMasterBase(Json.JSONNode levelData) => SetUserLevel(levelData);
	public void ApplyPlayerExp(Json.JSONNode levelData) => SetUserLevel(levelData);
	public void SetMasterIcon(Json.JSONNode iconData) => SetMasterIcons(iconData);
	public void SetNickName(string displayName) => SetUserDisplayName(displayName);
	public void SetAccessReward(Json.JSONNode rewardData) => SetAccessRewardFromJson(rewardData);
	public void SetReservation(Json.JSONNode reservationData) => SetReservations(reservationData);
	/// <summary>
	/// Every reservation setter below goes through AddReservation, so each one updates in place
	/// when the type, subTypeIndex and slot match.
	/// </summary>
	public void SetReservation(CraftingSlotData reservation) => AddReservation(reservation);
	public void UpdateReservation(CraftingSlotData reservation) => AddReservation(reservation);
	public void setChestSlotReservation(CraftingSlotData reservation) => AddReservation(reservation);
	public void updateChestSlotReservation(CraftingSlotData reservation) => AddReservation(reservation);
	public CraftingSlotData getUserChestSlot(CooldownSource type, int subTypeIndex, int slot) => GetReservation(type, subTypeIndex, slot);
	public CraftingSlotData GetCraftingSlot(CooldownSource type, int subTypeIndex, int slot) => GetReservation(type, subTypeIndex, slot);
	public CraftingSlotData GetMakingBuilding(CooldownSource type, int subTypeIndex, int slot) => GetReservation(type, subTypeIndex, slot);
	public CraftingSlotData GetImmediateCompleteData(CooldownSource type, int subTypeIndex, int slot) => GetReservation(type, subTypeIndex, slot);
	/// <summary>
	/// This overload takes a CraftingSlotData and removes it, while the three-argument
	/// GetReservation looks one up.
	/// </summary>
	public void GetReservation(CraftingSlotData reservation) => RemoveReservation(reservation);
	public CraftingSlotData GetOneMakingData(CooldownSource type, int subTypeIndex, int slot) => GetReservation(type, subTypeIndex, slot);
	public bool hasChestSlotReservation(CooldownSource type, int subTypeIndex, int slot) => HasReservation(type, subTypeIndex, slot);
	public bool IsTimerRunning(CooldownSource type, int subTypeIndex, int slot) => HasReservation(type, subTypeIndex, slot);
	public bool IsCoolingDown(CooldownSource type, int subTypeIndex, int slot) => HasReservation(type, subTypeIndex, slot);
	public List<CraftingSlotData> getUserChestSlots(CooldownSource type) => GetReservations(type);
	public List<CraftingSlotData> GetCooldownSlots(CooldownSource type) => GetReservations(type);
	public int GetTimerCount() => GetReservationCount();
	/// <summary>
	/// Both names rebuild stage progress from scratch through SetModeProgress.
	/// </summary>
	public void SetAdventure(Json.JSONNode progressData) => SetModeProgress(progressData);
	public void ApplyAdventure(Json.JSONNode progressData) => SetModeProgress(progressData);
	public void SetBuilding(Json.JSONNode buildingData) => SetBuildings(buildingData);
	public void UpdateBuildings(Json.JSONNode buildingData) => UpdateBuilding(buildingData);
	public void ApplyBuilding(Json.JSONNode buildingData) => UpdateBuilding(buildingData);
	public Building GetUserBuilding(TownFacility facilityType) => GetBuilding(facilityType);
	public Building FindBuilding(TownFacility facilityType) => GetBuilding(facilityType);
	public Building GetBulidingData(TownFacility facilityType) => GetBuilding(facilityType);
	public void SetAttraction(Json.JSONNode attractionData) => SetAttractions(attractionData);
	public void ApplyAttraction(Json.JSONNode attractionData) => SetAttractions(attractionData);
	public void UpdateAttraction(Json.JSONNode attractionData) => SetAttractions(attractionData);
	public void attractionEvent(Json.JSONNode attractionData) => SetAttractions(attractionData);
	public void SetAttractionStatus(Json.JSONNode attractionData) => SetAttractions(attractionData);
	public Attraction GetAttraction(int companionGroupIndex) => FindAttraction(companionGroupIndex);
	public void SetAttractionRequest(Json.JSONNode requestData) => SetAttractionRequests(requestData);
	public void SetAttractionCompanionGroup(Json.JSONNode requestData) => SetAttractionRequests(requestData);
	public void SetReportAttractionStatus(Json.JSONNode requestData) => SetAttractionRequests(requestData);
	public void SetShop(Json.JSONNode shopData) => SetShops(shopData);
	public void ApplyShop(Json.JSONNode shopData) => SetShops(shopData);
	public void UpdateShopData(ShopData shop) => UpdateShop(shop);
	public List<ShopData> GetShopGroups(StageKind shopType, int groupIndex) => GetShopGroup(shopType, groupIndex);
	public void SetOpenContents(Json.JSONNode contentData) => SetOpenedContents(contentData);
	public void ApplyOpenContents(Json.JSONNode contentData) => SetOpenedContents(contentData);
	public bool IsContentOpen(ContentShortcut contentType) => IsContentOpened(contentType);
	public void SetTutorial(Json.JSONNode tutorialData) => SetTutorialFromJson(tutorialData);
	public void SetRotation(Json.JSONNode rotationData) => SetRotationSetFromJson(rotationData);
	public void SetRotationPlan(Json.JSONNode rotationData) => SetRotationSetFromJson(rotationData);
	public void ApplyRotation(Json.JSONNode rotationData) => SetRotationSetFromJson(rotationData);
	public DeckRotationSet GetRotationPlan() => GetCurrentEvent();
	public DeckRotationSet GetCurrentRotationSet() => GetCurrentEvent();
	public void SetEquipmentGain(Json.JSONNode dailyQuestData) => SetDailyQuests(dailyQuestData);
	/// <summary>
	/// These two names act on the daily quest list and the daily quest reset check.
	/// </summary>
	public List<DailyQuest> GetEnterableBanTypeList() => GetDailyQuests();
	public bool CheckBanMaking() => IsDailyQuestResetTime();
	public void SetQuest(Json.JSONNode questData) => SetQuests(questData);
	public void SetCompanionQuest(Json.JSONNode questData) => SetQuests(questData);
	public void SetQuestStatus(Json.JSONNode questData) => SetQuests(questData);
	public void SetNavigationQuest(Json.JSONNode navigationQuestData) => SetNavigationQuests(navigationQuestData);
	public void SetCompanionNavigationQuest(Json.JSONNode navigationQuestData) => SetNavigationQuests(navigationQuestData);
	public NavigationQuest GetNavigationQuest(int navigationQuestIndex) => FindNavigationQuest(navigationQuestIndex);
	public int GetCurrentQuestGroup() => GetNavigationQuestGroupIndex();
	public int GetCurrentChapter() => GetNavigationQuestGroupIndex();
	public int GetNavigationQuestStep() => GetNavigationQuestGroupIndex();
	public void SetEvent(Json.JSONNode eventData) => SetGameEvents(eventData);
	public void SetRuneShop(Json.JSONNode runeShopData) => SetRuneShops(runeShopData);
	/// <summary>
	/// Each of these applies a reward array through UpdateRewards, so enabled companions are
	/// replaced rather than gaining exp.
	/// </summary>
	public void ApplyChange(Json.JSONNode rewardData) => UpdateRewards(rewardData);
	public void ApplyChanges(Json.JSONNode rewardData) => UpdateRewards(rewardData);
	public void ApplyChangeContent(Json.JSONNode rewardData) => UpdateRewards(rewardData);
	public void ChangeUserData(Json.JSONNode rewardData) => UpdateRewards(rewardData);
	public void ApplyStatusSlotInfo(Json.JSONNode rewardData) => UpdateRewards(rewardData);
	/// <summary>
	/// All of these compare the owned amount from GetRewardCount with count using greater-or-equal.
	/// </summary>
	public bool HasEnough(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool CheckCondition(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool CheckIsEnoughMoney(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool PossibleConsume(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool IsPriceSufficient(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool IsPossibleRequestTranceeData(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool IsMoneyAble(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool IsCountEnough(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool IsCanUsingGameItem(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool IsAbleUseRubyCount(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool HasEnoughItem(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool CheckItemSufficient(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public bool CheckIngredient(RewardType rewardType, int index, int count) => HasEnoughReward(rewardType, index, count);
	public int GetItemCount(RewardType rewardType, int index) => GetRewardCount(rewardType, index);
	/// <summary>
	/// The single-argument overload counts speed-ups only, whatever the index refers to elsewhere.
	/// </summary>
	public int GetItemCount(int speedUpIndex) => GetSpeedUpCount(speedUpIndex);
	public int GetOwnedCount(RewardType rewardType, int index) => GetRewardCount(rewardType, index);
	public int GetOwned(RewardType rewardType, int index) => GetRewardCount(rewardType, index);
	public int ItemCount(RewardType rewardType, int index) => GetRewardCount(rewardType, index);
	public int GetPersonalInvenCount(RewardType rewardType, int index) => GetRewardCount(rewardType, index);
	public int GetMyOwnItemCount(RewardType rewardType, int index) => GetRewardCount(rewardType, index);
	public int GetItemViewValue(RewardType rewardType, int index) => GetRewardCount(rewardType, index);
	public int GetCount(RewardType rewardType, int index) => GetRewardCount(rewardType, index);
	public int GetCurrency(CurrencyKind currencyKind) => GetMoney(currencyKind);
	public Companion GetCompanion(ToggleState toggleState, int companionIndex) => FindCompanion(toggleState, companionIndex);
	public Companion GetCompanion(int companionIndex) => FindCompanion(companionIndex);
	/// <summary>
	/// Looks only at enabled companions and gives null otherwise, with no error report, unlike
	/// GetCompanion(int).
	/// </summary>
	public Companion GetOwned(int companionIndex) => FindCompanion(ToggleState.Enable, companionIndex);
	public List<Companion> GetCompanionList(ToggleState toggleState) => GetCompanions(toggleState);
	public List<Companion> GetCurrentUserCompanions(ToggleState toggleState) => GetCompanions(toggleState);
	public List<Companion> GetAllCompanion(ToggleState toggleState) => GetCompanions(toggleState);
	public bool HasCompanion(int companionIndex) => IsCompanionEnabled(companionIndex);
	public bool IsCardDataStorageInYn(int companionIndex) => IsCompanionEnabled(companionIndex);
	public void SetRepresentCompanion(int companionIndex) => SetTypicalCompanion(companionIndex);
	/// <summary>
	/// All four names return the same lazily created deck, with SubStory folded into Story.
	/// </summary>
	public DataList GetDeck(ContentCategory modeType) => GetModeDeck(modeType);
	public DataList GetModeData(ContentCategory modeType) => GetModeDeck(modeType);
	public DataList GetTeamData(ContentCategory modeType) => GetModeDeck(modeType);
	public DataList GetDeckList(ContentCategory modeType) => GetModeDeck(modeType);
	public int GetDeckCount(ContentCategory modeType) => GetDeckSlotCount(modeType);
	public void SaveDeck(ContentCategory modeType, List<ItemData> deckItems) => SaveModeDeck(modeType, deckItems);
	public void LoadDeck(ContentCategory modeType) => LoadModeDeck(modeType);
	public bool IsStageOpened(ContentCategory modeType, int tableIndex) => IsModeOpened(modeType, tableIndex);
	public bool IsStageReachable(ContentCategory modeType, int tableIndex) => IsModeOpened(modeType, tableIndex);
	public bool IsCanOpenBattleGate(ContentCategory modeType, int tableIndex) => IsModeOpened(modeType, tableIndex);
	public bool isOpen(ContentCategory modeType, int tableIndex) => IsModeOpened(modeType, tableIndex);
	public bool IsStageCleared(ContentCategory modeType, int tableIndex) => IsModeCleared(modeType, tableIndex);
	public void UnlockContent(ContentCategory modeType, int tableIndex) => SetModeOpened(modeType, tableIndex);
	public void SetBattleGateInfoStage(ContentCategory modeType, int tableIndex) => SetSelectMode(modeType, tableIndex);
	public void SetCurrentMode(ContentCategory modeType, int tableIndex) => SetSelectMode(modeType, tableIndex);
	public void SetPlayMode(ContentCategory modeType, int tableIndex) => SetSelectMode(modeType, tableIndex);
	/// <summary>
	/// Records the stage as the last played and saved mode, then as the selected mode. For an
	/// unhandled category, nothing is saved but the selection is still set.
	/// </summary>
	public void SetLastStage(ContentCategory modeType, int tableIndex) { SetLastPlayMode(modeType, tableIndex); SetSelectMode(modeType, tableIndex); }
	public bool IsStorySeen(GameMode gameMode, int index) => HasStoryDisplayIndex(gameMode, index);
	public bool HasStory(GameMode gameMode, int index) => HasStoryDisplayIndex(gameMode, index);
	public void MarkStorySeen(GameMode gameMode, int index) => AddStoryDisplayIndex(gameMode, index);
	public LocaleCode GetLocale() => GetUserLanguage();
	public LocaleCode GetLanguage() => GetUserLanguage();
	public void RefreshLocale() => LoadUserLanguage();
	public void LoadLocale() => LoadUserLanguage();
	public string GetLanguageText() => GetUserLanguageName();
	/// <summary>
	/// Returns the language enum name.
	/// </summary>
	public string GetSkinName() => GetUserLanguageName();
	public void SetBattlePlaySpeedType(Multiplier playSpeed) => SetBattlePlaySpeed(playSpeed);
	public void UpdateStamina() => UpdateStaminaRecovery();
	public void CalculateStamina() => UpdateStaminaRecovery();
	/// <summary>
	/// These three names run the full Reset, which tears down the battle managers and empties all
	/// session data.
	/// </summary>
	public void LoadData() => Reset();
	public void Load() => Reset();
	public void Init() => Reset();
	/// <summary>
	/// Each static name here returns the shared server time or the remaining time from UserData.
	/// </summary>
	public static DateTime GetNowDateTime() => GetServerTime();
	public static TimeSpan GetRemainingTime(long targetTime) => GetRemainTime(targetTime);
	public static TimeSpan GetDestEndTime(long targetTime) => GetRemainTime(targetTime);
	public static TimeSpan GetRemainTimeSpan(long targetTime) => GetRemainTime(targetTime);
	public static TimeSpan GetStaminaUpdateTime(long targetTime) => GetRemainTime(targetTime);
	public static TimeSpan GetMakingLeftTime(long targetTime) => GetRemainTime(targetTime);
	public static TimeSpan GetMakingTime(long targetTime) => GetRemainTime(targetTime);
}
