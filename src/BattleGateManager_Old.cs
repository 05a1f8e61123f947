/*
 * Runs the path from choosing a battle stage to the battle and back to the lobby. EnterMode checks
 * entry costs and records the mode, then PlayStageStory may show a first-time story before
 * RequestModeStart asks the server to begin. A successful start runs LoadBattle, which builds the
 * battle in four progress steps. After the fight, ReportBattleResult posts the outcome and
 * OnModeEndSuccess applies rewards; StartReturnToLobby tears the battle down.
 * currentModeCommonType and currentModeTableIndex are the shared state: EnterMode sets them,
 * LoadBattle overwrites them from the server, and the end-of-battle methods read them.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using Json;
using UnityEngine;


public class BattleGateManager_Old : PELRINEXMonoSingleton<BattleGateManager_Old>
{
	IEnumerator activeRoutine;

	/// <summary>
	/// Sent in the result body's "winner" field: "1" for Victory and "-1" for Defeat.
	/// </summary>
	readonly string victoryWinnerValue = "1";
	readonly string defeatWinnerValue = "-1";

	/// <summary>
	/// One cached instance is yielded everywhere, so each wait does not allocate a new yield
	/// instruction.
	/// </summary>
	WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

	/// <summary>
	/// Chooses which end request ReportBattleResult sends, so it must hold the mode of the battle
	/// being reported.
	/// </summary>
	public ContentCategory currentModeCommonType { get; private set; }

	public int currentModeTableIndex { get; private set; }

	protected override void OnSingletonDestroy()
	{
		// cleanup coroutine
		if (activeRoutine != null)
		{
			StopCoroutine(activeRoutine);
			activeRoutine = null;
		}
	}

	/// <summary>
	/// None returns with no message, and a category with no case reports an enum-setting error.
	/// Each supported category reads its entry-cost list from its own table, and the user must hold
	/// every listed item before the mode is recorded and the story step starts.
	/// </summary>
	public void EnterMode(ContentCategory modeCommonType, int modeTableIndex)
	{
		if (modeCommonType == ContentCategory.None)
		{
			return;
		}

		var costs = default(List<ItemMatcher>);
		switch (modeCommonType)
		{
			case ContentCategory.Story:
				{
					StoryStageData storyStage = Singleton<StageRepository>.Instance.GetData(modeTableIndex);
					costs = storyStage.Children;
				}
				break;

			case ContentCategory.Element:
				{
					ElementStageData elementStage = Singleton<ElementTable2>.Instance.GetData(modeTableIndex);
					costs = elementStage.Skills;
				}
				break;

			case ContentCategory.AncientGod:
				{
					AncientGodStageData ancientGodStage = Singleton<AncientGodStageTable>.Instance.GetData(modeTableIndex);
					costs = ancientGodStage.Rewards;
				}
				break;

			case ContentCategory.Challenge:
				{
					ChallengeStageData challengeStage = Singleton<ChallengeStageTable>.Instance.GetData(modeTableIndex);
					costs = challengeStage.Rewards;
				}
				break;

			case ContentCategory.Event:
				{
					EventTable eventStage = Singleton<EventTableManager>.Instance.Get(modeTableIndex);
					costs = eventStage.Units;
				}
				break;

			case ContentCategory.SubStory:
				{
					SaveRecord subStoryStage = Singleton<SubStoryTable>.Instance.GetData(modeTableIndex);
					costs = subStoryStage.Entries;
				}
				break;
			default:
				{
					string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", modeCommonType.GetType().Name, modeCommonType);
					PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
				}
				return;
		}

		// A null or empty cost list means free entry. Example: costs [A, B] where the user has A
		// but not B: A passes, B fails, the stamina popup shows once and the method returns.
		if (costs != null && costs.Count > 0)
		{
			for (int costIndex = 0; costIndex < costs.Count; costIndex++)
			{
				ItemMatcher cost = costs[costIndex];

				if (!Singleton<UserData2>.Instance.HasEnoughItem(cost.ItemKind, cost.Id, cost.SecondaryId))
				{
					PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Lack_Stamina, null);

					// 전투 입장불가
					return;
				}
			}
		}

		// These assignments come after every cost has passed, so a refused entry keeps the
		// previous mode.
		currentModeCommonType = modeCommonType;
		currentModeTableIndex = modeTableIndex;

		Singleton<UserData2>.Instance.SetCurrentMode(modeCommonType, modeTableIndex);

		StartCoroutine(PlayStageStory(modeCommonType, modeTableIndex));
	}

	/// <summary>
	/// Builds two parallel arrays in team-item order, so followModes[i] and slotIndexes[i] describe
	/// the same team entry. Only Story, Element and SubStory have start requests. AncientGod,
	/// Challenge and Event can pass EnterMode but reach the default branch here, which reports an
	/// error and sends nothing.
	/// </summary>
	public void RequestModeStart(ContentCategory modeCommonType, int modeTableIndex)
	{
		DataList teamData = Singleton<UserData2>.Instance.GetTeamData(modeCommonType);
		FollowMode[] followModes = new FollowMode[teamData.Items.Count];
		int[] slotIndexes = new int[teamData.Items.Count];

		for (int i = 0; i < teamData.Items.Count; i++)
		{
			followModes[i] = teamData.Items[i].FollowMode;
		}

		for (int j = 0; j < teamData.Items.Count; j++)
		{
			slotIndexes[j] = teamData.Items[j].SlotIndex;
		}

		bool isAutoBattle = Singleton<UserData2>.Instance.IsAutoBattle;

		switch (modeCommonType)
		{
			case ContentCategory.Story:
				{
					// Payload order is table index, follow modes, slot indexes, auto flag. On
					// success OnModeStartSuccess loads the battle; the fail callback does nothing.
					PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ModeStoryStart, new PELRINEXNetworkManager_Old.ResponseCallback(OnModeStartSuccess), new PELRINEXNetworkManager_Old.ResponseCallback(OnModeStartFail), new object[] { modeTableIndex, followModes, slotIndexes, isAutoBattle });
				}
				break;

			case ContentCategory.Element:
				{
					PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ModeElenmentStart, new PELRINEXNetworkManager_Old.ResponseCallback(OnModeStartSuccess), new PELRINEXNetworkManager_Old.ResponseCallback(OnModeStartFail), new object[] { modeTableIndex, followModes, slotIndexes, isAutoBattle });
				}
				break;

			case ContentCategory.SubStory:
				{
					PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ModeSubStoryStart, new PELRINEXNetworkManager_Old.ResponseCallback(OnModeStartSuccess), new PELRINEXNetworkManager_Old.ResponseCallback(OnModeStartFail), new object[] { modeTableIndex, followModes, slotIndexes, isAutoBattle });
				}
				break;
			default:
				{
					string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", modeCommonType.GetType().Name, modeCommonType);
					PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
				}
				return;
		}
	}

	/// <summary>
	/// The common panel is hidden first, even on the branch that returns without sending. The body
	/// holds phase and turn as strings, a numbered log object and a winner value. Only Victory and
	/// Defeat produce a winner; any other phase reports an error and sends nothing.
	/// </summary>
	public void ReportBattleResult(BattlePlayManager.PlayPhase playPhase, int phase, int turn, List<Json.JSONNode> logs)
	{
		BattlePlayDlg battlePlayDlg = UiHelper.GetDialog<BattlePlayDlg>();
		battlePlayDlg.SetCommonPanelActive(false);

		JsonObject body = new JsonObject();
		JsonObject logObject = new JsonObject();
		body.Add("phase", phase.ToString());
		body.Add("turn", turn.ToString());
		body.Add("log", logObject);

		// Keys are 1-based: three logs give keys "1", "2" and "3".
		for (int logIndex = 0; logIndex < logs.Count; logIndex++)
		{
			logObject.Add((logIndex + 1).ToString(), logs[logIndex]);
		}

		switch (playPhase)
		{
			case BattlePlayManager.PlayPhase.Victory:
				body.Add("winner", victoryWinnerValue);
				break;

			case BattlePlayManager.PlayPhase.Defeat:
				body.Add("winner", defeatWinnerValue);
				break;
			default:
				{
					string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", playPhase.GetType().Name, playPhase);
					PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
				}
				return;
		}


		// The request is chosen from the mode stored by the last LoadBattle, not from a parameter,
		// and the body goes out as one serialized string.
		switch (currentModeCommonType)
		{
			case ContentCategory.Story:
				PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ModeStoryEnd, new PELRINEXNetworkManager_Old.ResponseCallback(OnModeEndSuccess), new PELRINEXNetworkManager_Old.ResponseCallback(OnModeEndFail), new object[] { body.ToString() });
				break;

			case ContentCategory.Element:
				PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ModeElementEnd, new PELRINEXNetworkManager_Old.ResponseCallback(OnModeEndSuccess), new PELRINEXNetworkManager_Old.ResponseCallback(OnModeEndFail), new object[] { body.ToString() });
				break;

			case ContentCategory.SubStory:
				PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.ModeSubStoryEnd, new PELRINEXNetworkManager_Old.ResponseCallback(OnModeEndSuccess), new PELRINEXNetworkManager_Old.ResponseCallback(OnModeEndFail), new object[] { body.ToString() });
				break;
			default:
				{
					string message = string.Format("{0}의 {1} 설정이 되어 있지않습니다", currentModeCommonType.GetType().Name, currentModeCommonType);
					PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
				}
				break;
		}
	}

	public void StartReturnToLobby()
	{
		StartCoroutine(ReturnToLobby());
	}

	/// <summary>
	/// Switches to the Battle state, yields a frame, unloads unused assets and forces a garbage
	/// collection before any loading. The work is split into stepCount steps, and the loading bar
	/// is animated to each step's fraction.
	/// </summary>
	IEnumerator LoadBattle(string responseText)
	{
		Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.Battle, true);

		yield return null;

		yield return Resources.UnloadUnusedAssets();

		GC.Collect();
		GC.WaitForPendingFinalizers();

		yield return null;

		int stepIndex       = 0;
		int stepCount       = 4;
		float prevProgress  = 0f;
		float curProgress   = 0f;

		prevProgress = curProgress;
		// stepIndex is pre-incremented, so with stepCount 4 the targets are 0.25, 0.5, 0.75 and
		// 1.0, each lerped from the previous target.
		curProgress = (float)(++stepIndex) / stepCount;
		yield return LerpProgress(prevProgress, curProgress);

		Json.JSONNode response = JsonParser.Parse(responseText);

		prevProgress = curProgress;
		curProgress = (float)(++stepIndex) / stepCount;
		yield return LerpProgress(prevProgress, curProgress);

		// "change", "shop" and "rotation" are optional and applied only when present. "game" is
		// read without a null check.
		Json.JSONNode changeNode = response["change"];
		if (changeNode != null)
		{
			Singleton<UserData2>.Instance.ApplyChange(changeNode);
		}

		Json.JSONNode shopNode = response["shop"];
		if (shopNode != null)
		{
			Singleton<UserData2>.Instance.ApplyShop(shopNode);
		}

		Json.JSONNode rotationNode = response["rotation"];
		if (rotationNode != null)
		{
			Singleton<UserData2>.Instance.ApplyRotation(rotationNode);
		}

		Json.JSONNode gameNode = response["game"];
		// The server's type and idx replace the values EnterMode stored.
		currentModeCommonType = (ContentCategory)gameNode["type"].AsInt;
		currentModeTableIndex = gameNode["idx"].AsInt;

		BattleTeamManager.BattleTeam enemyTeam = new BattleTeamManager.BattleTeam();
		BattleTeamManager.BattleTeam playerTeam = new BattleTeamManager.BattleTeam();
		// Both teams are parsed before SetTeams, so BattleTeamManager receives them together as
		// player first, enemy second.
		enemyTeam.ParseTeam(gameNode["enemy"]);
		playerTeam.ParseTeam(gameNode["team"]);
		PELRINEXMonoSingleton<BattleTeamManager>.Instance.SetTeams(playerTeam, enemyTeam);

		prevProgress = curProgress;
		curProgress = (float)(++stepIndex) / stepCount;
		yield return LerpProgress(prevProgress, curProgress);

		// Waits for StartStage to finish before the final progress step.
		yield return PELRINEXMonoSingleton<BattlePlayManager>.Instance.StartStage(currentModeCommonType, currentModeTableIndex);

		prevProgress = curProgress;
		curProgress = (float)(++stepIndex) / stepCount;
		yield return LerpProgress(prevProgress, curProgress);

		// The transition completes only after the bar reaches 1.0 and a frame ends. The saved
		// speed is then applied and tutorial playback begins.
		yield return waitForEndOfFrame;

		Singleton<GameStateManager>.Instance.CompleteTransition();

		var battlePlayDlg = UiHelper.GetDialog<BattlePlayDlg>();
		battlePlayDlg.SetBattleSpeed(Singleton<UserData2>.Instance.userBattlePlaySpeedType);

		PELRINEXMonoSingleton<BattlePlayManager>.Instance.StartPlaybackTutorial();
	}

	/// <summary>
	/// Stops and destroys the battle manager, and the reward manager if one exists, before
	/// switching to the Lobby state. It then unloads assets while reporting progress. This
	/// singleton is destroyed last, after every earlier step of this coroutine has run.
	/// </summary>
	IEnumerator ReturnToLobby()
	{
		PELRINEXMonoSingleton<BattlePlayManager>.Instance.StopBattle();
		PELRINEXMonoSingleton<BattlePlayManager>.Instance.DestroySingleton();

		if (PELRINEXMonoSingleton<BattleRewardManager>.HasInstance)
			PELRINEXMonoSingleton<BattleRewardManager>.Instance.DestroySingleton();

		yield return null;

		// 로비이동
		Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.Lobby, true);

		yield return null;

		var loadingAsync = Resources.UnloadUnusedAssets();
		var loadingingDlg = UiHelper.GetDialog<LoadingDlg>();

		// Progress is updated at each end of frame until the unload finishes. It is set once more
		// afterwards so the final value is shown.
		while (!loadingAsync.isDone)
		{
			yield return waitForEndOfFrame;
			loadingingDlg.SetProgress(loadingAsync.progress);
		}

		yield return waitForEndOfFrame;
		loadingingDlg.SetProgress(loadingAsync.progress);

		yield return null;
		GC.Collect();
		GC.WaitForPendingFinalizers();

		Singleton<GameStateManager>.Instance.CompleteTransition();

		DestroySingleton();
	}

	/// <summary>
	/// Only Story looks up a story cue; the other supported categories go straight to
	/// RequestModeStart. An unsupported category reports an error and stops.
	/// </summary>
	IEnumerator PlayStageStory(ContentCategory modeCommonType, int modeTableIndex)
	{
		StoryCue storyStage = null;

		switch (modeCommonType)
		{
			case ContentCategory.Story:
				{
					storyStage = Singleton<StoryCueTable>.Instance.FindEntry(GameMode.ModeStory, modeTableIndex);
				}
				break;

			case ContentCategory.Element:
				break;

			case ContentCategory.AncientGod:
				break;

			case ContentCategory.Challenge:
				break;

			case ContentCategory.Event:
				break;

			case ContentCategory.SubStory:
				break;
			default:
				{
					string message = string.Format(" {0}의 {1} 설정이 되어 있지않습니다", modeCommonType.GetType().Name, modeCommonType);
					PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, message, 1);
				}
				yield break;
		}

		if (storyStage != null)
		{
			// The cue is marked seen before it plays, so it counts as seen from that point whether
			// or not it is watched to the end.
			if (Singleton<UserData2>.Instance.IsStorySeen(storyStage.Anchor, storyStage.Scale) == false)
			{
				Singleton<UserData2>.Instance.MarkStorySeen(storyStage.Anchor, storyStage.Scale);

				// Switches to the Story state, passing false where the lobby and battle switches
				// pass true. It then unloads assets and collects garbage before opening the story
				// dialog.
				Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.Story, false);

				yield return null;

				var loadingAsync = Resources.UnloadUnusedAssets();

				yield return loadingAsync;

				GC.Collect();
				GC.WaitForPendingFinalizers();

				var dialog = UiHelper.OpenDialog<StoryDlg>();
				dialog.Play(storyStage.Rows);

				// Polls once per frame until the story dialog is hidden.
				while (dialog.Visible)
					yield return null;

				// A story ending on a fade-out has already requested the start itself.
				if (Singleton<GameStateManager>.Instance.currentGameType != GameStateManager.GameType.Story)
					yield break;
			}
		}

		RequestModeStart(modeCommonType, modeTableIndex);
	}

	/// <summary>
	/// Time advances by smoothDeltaTime × 4, so a step takes about a quarter second. Example: 0.25
	/// to 0.5 at 60 fps adds about 0.067 per frame and needs about 15 frames. Mathf.Lerp clamps t
	/// to 1, so curValue reaches toValue and the loop ends. If toValue is 0 or below, the loop
	/// never runs.
	/// </summary>
	IEnumerator LerpProgress(float fromValue, float toValue)
	{
		var loadingDlg  = UiHelper.GetDialog<LoadingDlg>();

		// Waits one frame before the first update.
		yield return null;

		var speed       = 4f;
		float time      = 0f;
		float curValue  = 0f;

		while (curValue < toValue)
		{
			curValue = Mathf.Lerp(fromValue, toValue, time);
			loadingDlg.SetProgress(curValue);

			time = time + Time.smoothDeltaTime * speed;
			yield return null;
		}
	}

	void OnModeStartSuccess(params object[] args)
	{
		// The first callback argument is the server's response text. The as cast gives null if it
		// is not a string.
		StartCoroutine(LoadBattle(args[0] as string));
	}

	void OnModeStartFail(params object[] args)
	{
	}

	void OnModeEndSuccess(params object[] args)
	{
		// The end response is parsed and passed to BattleRewardManager with the stored mode. Shop
		// data is applied if present, and then the reward panels for that mode are shown.
		Json.JSONNode result = JsonParser.Parse(args[0] as string);

		PELRINEXMonoSingleton<BattleRewardManager>.Instance.ApplyResult(result, currentModeCommonType, currentModeTableIndex);

		Json.JSONNode shopNode = result["shop"];
		if (shopNode != null)
		{
			Singleton<UserData2>.Instance.ApplyShop(shopNode);
		}

		var dlg = UiHelper.GetDialog<BattlePlayDlg>();
		dlg.SetRewardPanels(currentModeCommonType);
	}

	void OnModeEndFail(params object[] args){}

}
