/*
 * Runs the title screen. On open it queues the startup steps for the current platform and starts
 * one coroutine. That coroutine plays the logo and title Spine animations, waits for a network
 * connection and the GameSparks service, and logs the user in through a state machine. It then
 * runs each queued server, patch, user-data and sound step behind a progress slider, and waits for
 * Start or Last Battle before switching to the lobby. Button handlers only set flags that the
 * coroutines poll each frame. Several failure callbacks call OnOpen, which resets the screen and
 * restarts the whole sequence.
 */
using PELRINEX.Libs;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Title dialog that owns the startup coroutines and the flags its buttons set.
/// </summary>
public class TitleDlg : UIForm {
	/// <summary>
	/// Keys for the dialog's UI elements. OnInit registers the whole enum, and every SetActive,
	/// SetText and GetElement call below looks an element up by one of these values.
	/// </summary>
	public enum TitleElement {
		Title_Label_Language,
		Title_Label_Version,
		Title_Label_Startable,
		Title_Label_ServerState,
		Title_Button_Start,
		Title_Button_GoogleLogIn,
		Title_Button_LastBattle,
		Title_Button_UnableLastBattle,
		Title_Slider_Loading,

		Title_SpinePosition_Title,
		Title_Floor_SpinePos,

		Title_Object_GoogleLogIn,
		Title_Object_Connecting,
	}

	/// <summary>
	/// True while the network-check popup is showing. CheckNetwork waits on it and
	/// OnNetworkCheckConfirm clears it.
	/// </summary>
	private bool isNetworkCheckPending = false;

	/// <summary>
	/// Set by LoadUserInfo and cleared only by OnUserInfoResponse, so after a failed request it
	/// stays set until OnOpen resets it.
	/// </summary>
	private bool isUserInfoWait = false;
	/// <summary>
	/// Start flag polled by WaitForStart and reset by OnOpen.
	/// </summary>
	private bool isStartClicked = false;

	/// <summary>
	/// Slider progress carried between LoadingProgress calls. Each call animates from
	/// loadingStartValue to loadingTargetValue and then stores the target as the next start.
	/// </summary>
	private float loadingStartValue = 0.0f;
	private float loadingTargetValue = 0.0f;



	/// <summary>
	/// None means no account has been chosen. PlatformAccountLogin waits until the Google button
	/// sets this, and login failures put it back to None so the user is asked again.
	/// </summary>
	private LoginPlatform userAccountType = LoginPlatform.None;

	private SpineCharacterView introSpine = new SpineCharacterView();
	private SpineCharacterView titleSpine = new SpineCharacterView();

	/// <summary>
	/// Store URL taken from the version-check response and opened by OnClickUpdate.
	/// </summary>
	private string updateUrl = string.Empty;



	/// <summary>
	/// Remaining startup steps, consumed front to back by TitleProcess. Its Count also sets the
	/// size of each progress-bar segment.
	/// </summary>
	private Queue<TitleDlgState> titleDlgStates = new Queue<TitleDlgState>();
	private enum TitleDlgState {
		ServerState,
		ServerAppVersion,
		ServerTimeSync,
		ServerPatch,

		TableLoad,

		UserInfo,
		SoundLoad,
	}

	/// <summary>
	/// States of the loop in LoginRoutine. Connect ends the loop, and Wait pauses one second before
	/// retrying the platform login.
	/// </summary>
	private enum ServerLoginState {
		PlatformAccount,
		Registration,
		Authentication,

		Connect,

		Wait,
	}

	/// <summary>
	/// titleRoutine is the outer TitleProcess coroutine and currentRoutine is the step it is
	/// waiting on. Both are kept so they can be stopped before a restart or on close.
	/// </summary>
	private IEnumerator titleRoutine = null;
	private IEnumerator currentRoutine = null;

	public TitleDlg() { }

	public override void OnInit() {
		base.OnInit();

		RegisterElements<TitleElement>();
	}

	public override void RegisterButtonEvents() {
		base.RegisterButtonEvents();

		AddButtonEvent<UIButton>(TitleElement.Title_Button_Start, OnClickStart);
		AddButtonEvent<UIButton>(TitleElement.Title_Button_GoogleLogIn, OnClickGoogleLogIn);
		AddButtonEvent<UIButton>(TitleElement.Title_Button_LastBattle, OnClickLastBattle);
		AddButtonEvent<UIButton>(TitleElement.Title_Button_UnableLastBattle, OnClickUnableLastBattle);
	}

	/// <summary>
	/// Resets every flag, control and progress value before a start. Besides the normal open path,
	/// failure callbacks and the update button also call this, which makes the whole title sequence
	/// start over.
	/// </summary>
	public override void OnOpen() {
		base.OnOpen();

		SetStartable(false);
		SetLastBattleVisible(false);
		SetUnableLastBattleVisible(false);

		SetLoadingVisible(false);
		SetGoogleLogInVisible(false);
		SetConnectingVisible(false);

		isNetworkCheckPending = false;
		isUserInfoWait = false;
		isStartClicked = false;


		SetVersionText(Application.version);
		SetLanguageText(Singleton<UserData2>.Instance.GetLanguageText());

		loadingStartValue = 0.0f;
		loadingTargetValue = 0.0f;
		SetLoadingValue(0.0f);

		// InitTitleStates stops any running routines first, so calling OnOpen mid-sequence does
		// not leave two copies running. An empty queue means nothing is started and only the quit
		// popup remains.
		InitTitleStates();
		if(titleDlgStates.Count != 0) {
			titleRoutine = TitleProcess();
			StartCoroutine(titleRoutine);
		}
	}

	public override void OnClose() {
		base.OnClose();

		// Both must be stopped because the inner step was started with its own StartCoroutine and
		// would keep running if only the outer routine were stopped.
		if(titleRoutine != null) {
			StopCoroutine(titleRoutine);
			titleRoutine = null;
		}

		if(currentRoutine != null) {
			StopCoroutine(currentRoutine);
			currentRoutine = null;
		}

		introSpine.Release();
		titleSpine.Release();
	}

	/// <summary>
	/// These handlers only set a flag once. The coroutines waiting on the flags do the actual work,
	/// so repeated clicks have no extra effect.
	/// </summary>
	private void OnClickStart() {
		if(!isStartClicked)
			isStartClicked = true;
	}



	private void OnClickGoogleLogIn() {
		if(userAccountType == LoginPlatform.None)
			userAccountType = LoginPlatform.Google;
	}

	/// <summary>
	/// The request is stored on the shared user data, so WaitForStart and any other reader see the
	/// same flag.
	/// </summary>
	private void OnClickLastBattle() {
		if(!Singleton<UserData2>.Instance.isLastBattleRequested)
			Singleton<UserData2>.Instance.isLastBattleRequested = true;
	}

	private void OnClickUnableLastBattle() {
		PELRINEXMonoSingleton<PELRINEXPopupMessageManager>.Instance.ShowMessage(PELRINEXPopupMessageManager.MessageType.Battle_UnableLastBattle, null);
	}



	/// <summary>
	/// Disabling the button as well as hiding the label keeps clicks from setting isStartClicked
	/// before WaitForStart enables it.
	/// </summary>
	private void SetStartable(bool isStartable) {
		SetActive(TitleElement.Title_Label_Startable, isStartable);
		GetElement<UIButton>(TitleElement.Title_Button_Start).isEnabled = isStartable;
	}

	private void SetLastBattleVisible(bool isVisible) {
		SetActive(TitleElement.Title_Button_LastBattle, isVisible);
	}

	private void SetUnableLastBattleVisible(bool isVisible) {
		SetActive(TitleElement.Title_Button_UnableLastBattle, isVisible);
	}

	private void SetLoadingVisible(bool isVisible) {
		SetActive(TitleElement.Title_Slider_Loading, isVisible);
	}

	private void SetGoogleLogInVisible(bool isVisible) {
		SetActive(TitleElement.Title_Object_GoogleLogIn, isVisible);
	}

	private void SetConnectingVisible(bool isVisible) {
		SetActive(TitleElement.Title_Object_Connecting, isVisible);
	}

	private void SetVersionText(string version) {
		SetText(TitleElement.Title_Label_Version, version);
	}

	private void SetLanguageText(string language) {
		SetText(TitleElement.Title_Label_Language, language);
	}

	private void SetLoadingValue(float value) {
		SetSliderValue(TitleElement.Title_Slider_Loading, value);
	}



	/// <summary>
	/// Builds the startup queue for the running platform. Only Android gets steps: server state,
	/// app version, time sync, patch, user info, then sound. Any other platform shows an
	/// unsupported-device popup whose confirm quits the app, and the queue stays empty.
	/// </summary>
	private void InitTitleStates() {
		if(titleRoutine != null) {
			StopCoroutine(titleRoutine);
			titleRoutine = null;
		}

		if(currentRoutine != null) {
			StopCoroutine(currentRoutine);
			currentRoutine = null;
		}

		titleDlgStates.Clear();

		switch(Application.platform) {
		case RuntimePlatform.Android:
			titleDlgStates.Enqueue(TitleDlgState.ServerState);
			titleDlgStates.Enqueue(TitleDlgState.ServerAppVersion);

			titleDlgStates.Enqueue(TitleDlgState.ServerTimeSync);
			titleDlgStates.Enqueue(TitleDlgState.ServerPatch);

			titleDlgStates.Enqueue(TitleDlgState.UserInfo);

			titleDlgStates.Enqueue(TitleDlgState.SoundLoad);
			break;

		default:
			PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.UnableDevice, Application.Quit);
			return;
		}

		// The queue can only be empty here if the Android branch enqueued nothing, so that case is
		// reported as an error.
		if(titleDlgStates.Count == 0) {
			string message = string.Format("{0} - titleDlgStatesQueue 카운트 {1}으로 되어 있습니다", Application.platform, titleDlgStates.Count);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);
		}
	}

	private void OnNetworkCheckConfirm() {
		isNetworkCheckPending = false;
	}

	/// <summary>
	/// Runs the whole startup sequence. Each step is stored in currentRoutine before it is waited
	/// on, so OnClose or InitTitleStates can stop it.
	/// </summary>
	private IEnumerator TitleProcess() {
		// Frees unused assets and forces a garbage collection before the title content loads.
		yield return Resources.UnloadUnusedAssets();
		System.GC.Collect();
		System.GC.WaitForPendingFinalizers();

		currentRoutine = PlayTitleSpine();
		yield return StartCoroutine(currentRoutine);

		currentRoutine = CheckNetwork();
		yield return StartCoroutine(currentRoutine);

		currentRoutine = ConnectGameSparks();
		yield return StartCoroutine(currentRoutine);

		currentRoutine = LoginRoutine();
		yield return StartCoroutine(currentRoutine);

		// Before each step the bar moves forward one segment. The step is dequeued only
		// afterwards, so LoadingProgress counts the step that is about to run.
		SetLoadingVisible(true);
		while(titleDlgStates.Count != 0) {
			currentRoutine = LoadingProgress();
			yield return StartCoroutine(currentRoutine);

			TitleDlgState titleDlgState = titleDlgStates.Dequeue();
			switch(titleDlgState) {
			case TitleDlgState.ServerState:
				currentRoutine = CheckServerState();
				yield return StartCoroutine(currentRoutine);
				break;

			case TitleDlgState.ServerAppVersion:
				currentRoutine = CheckAppVersion();
				yield return StartCoroutine(currentRoutine);
				break;

			case TitleDlgState.ServerPatch:
				currentRoutine = PatchTables();
				yield return StartCoroutine(currentRoutine);
				break;

			case TitleDlgState.ServerTimeSync:
				currentRoutine = SyncServerTime();
				yield return StartCoroutine(currentRoutine);
				break;

			case TitleDlgState.TableLoad:
				currentRoutine = LoadTables();
				yield return StartCoroutine(currentRoutine);
				break;

			case TitleDlgState.UserInfo:
				currentRoutine = LoadUserInfo();
				yield return StartCoroutine(currentRoutine);
				break;

			case TitleDlgState.SoundLoad:
				currentRoutine = LoadSound();
				yield return StartCoroutine(currentRoutine);
				break;

			default:
				string message = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", titleDlgState.GetType().Name, titleDlgState);
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);
				// An unknown step ends the sequence here and leaves the title screen as it is.
				yield break;
			}
		}

		// Reached only after every queued step has finished.
		NoticeDlg noticeDlg = UiHelper.OpenDlg<NoticeDlg>();

		currentRoutine = WaitForStart();
		yield return StartCoroutine(currentRoutine);
	}

	/// <summary>
	/// Animates the slider over one segment. The target is 1 divided by the number of remaining
	/// steps, so with six queued steps the targets are 1/6, 1/5, 1/4, 1/3, 1/2 and finally 1, which
	/// leaves the bar full. offsetTime scales the speed with the count: with 6 steps it is 24, and
	/// at about 60 frames a second the lerp factor grows by roughly 0.4 per frame.
	/// </summary>
	private IEnumerator LoadingProgress() {
		float offsetTime = 4.0f * titleDlgStates.Count;
		float deltaTime = 0.0f;
		float deltaValue = 0.0f;

		loadingTargetValue = 1.0f / titleDlgStates.Count;
		// Mathf.Lerp clamps its factor at 1, so deltaValue eventually equals the target exactly
		// and the loop ends.
		while(deltaValue < loadingTargetValue) {
			deltaValue = Mathf.Lerp(loadingStartValue, loadingTargetValue, deltaTime);

			SetLoadingValue(deltaValue);
			deltaTime += (Time.smoothDeltaTime * offsetTime);

			yield return null;
		}

		loadingStartValue = loadingTargetValue;
	}

	/// <summary>
	/// Plays the intro logo animation once, waits its full length and releases it. It then creates
	/// the title character at the same anchor and starts its idle animation. The end-of-frame waits
	/// put creating and releasing the Spine objects on separate frames.
	/// </summary>
	private IEnumerator PlayTitleSpine() {
		DlgScriptable dlgScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetDlgScriptable();

		Vector3 spinePosition = GetTransform(TitleElement.Title_SpinePosition_Title).position;
		UIPanel spineUIPanel = GetElement<UIPanel>(TitleElement.Title_Floor_SpinePos);
		WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();


		yield return waitForEndOfFrame;


		introSpine.Create(dlgScriptable.TitleDlgLogoPath, spineUIPanel);
		introSpine.SetPosition(spinePosition);
		introSpine.PlayAnimation(EffectNames.TitleIntro, false);
		yield return new WaitForSeconds(introSpine.GetAnimationLength());
		introSpine.Release();


		yield return waitForEndOfFrame;


		titleSpine.Create(dlgScriptable.TitleDlgPath, spineUIPanel);
		// The title Spine sits at the intro anchor, shifted 0.001 on z.
		titleSpine.SetPosition(spinePosition + new Vector3(0.0f, 0.0f, 0.001f));
		titleSpine.PlayAnimation(EffectNames.TitleIdle, false);

		yield return null;


		yield return waitForEndOfFrame;
	}

	/// <summary>
	/// Loops until the network manager reports a connection. Each time the check fails, it waits a
	/// second, shows the network-check popup and blocks until the popup is confirmed before
	/// checking again.
	/// </summary>
	private IEnumerator CheckNetwork() {
		yield return null;

		while(!PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.IsConnected()) {
			if(!isNetworkCheckPending) {
				yield return new WaitForSeconds(1.0f);

				isNetworkCheckPending = true;
				PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.Network_Check, OnNetworkCheckConfirm);
			}

			yield return new WaitWhile(() => {
				return isNetworkCheckPending;
			});
		}
	}

	/// <summary>
	/// EnsurePlatform is called first. The connecting indicator then stays visible until the
	/// GameSparks manager reports it is available.
	/// </summary>
	private IEnumerator ConnectGameSparks() {
		PELRINEXMonoSingleton<PELRINEXGameSparksManager>.Instance.EnsurePlatform();
		WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

		yield return waitForEndOfFrame;


		SetConnectingVisible(true);
		while(!PELRINEXMonoSingleton<PELRINEXGameSparksManager>.Instance.IsAvailable()) {
			yield return null;
		}


		yield return waitForEndOfFrame;


		SetConnectingVisible(false);
	}

	/// <summary>
	/// Login state machine. PlatformAccount gets an account and moves to Authentication. An
	/// UNRECOGNISED error leads to Registration, which returns to Authentication on success. LOCKED
	/// leads to Wait, which retries the platform login after a second, and other errors drop back
	/// to PlatformAccount with no account chosen. The request callbacks assign serverLoginState,
	/// and the coroutine polls until the callback has run, so the next pass sees the new state.
	/// </summary>
	private IEnumerator LoginRoutine() {
		yield return null;

		// Starts from the account type saved on the user data, so a returning user skips the
		// selection and goes straight to sign-in.
		userAccountType = Singleton<UserData2>.Instance.userAccountType;
		ServerLoginState serverLoginState = ServerLoginState.PlatformAccount;

		while(serverLoginState != ServerLoginState.Connect) {
			switch(serverLoginState) {
			case ServerLoginState.PlatformAccount:
				yield return PlatformAccountLogin();

				switch(userAccountType) {
				// With None the state stays PlatformAccount, so the next pass runs the platform
				// login again.
				case LoginPlatform.None: {
						string message = string.Format("{0}에서 UserAccountType.{1}는 시스템 오류 입니다", serverLoginState, userAccountType);
						PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);
					}
					break;

				case LoginPlatform.Local:
				case LoginPlatform.Google:
					serverLoginState = ServerLoginState.Authentication;
					break;

				default: {
						userAccountType = LoginPlatform.None;

						string message = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", userAccountType.GetType().Name, userAccountType);
						PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);
					}
					break;
				}
				break;

			case ServerLoginState.Registration: {
					bool isUserRegistrationWait = true;

					// The account type and the Google email are sent as segment data, with the
					// user name and password taken from the user data.
					GSRequestData requestData = new GSRequestData();
					requestData.AddString("AccountType", userAccountType.ToString());
					requestData.AddString("AccountID", Singleton<GoogleSignInManager>.Instance.GetPlayerEmail());

					new RegistrationRequest()
						.SetDisplayName(string.Empty)
						.SetUserName(Singleton<UserData2>.Instance.accountId)
						.SetPassword(Singleton<UserData2>.Instance.accountPassword)
						.SetSegments(requestData)
						.Send((response) => {
							isUserRegistrationWait = false;
							if(!response.HasErrors) {
								serverLoginState = ServerLoginState.Authentication;
							} else {
								JSONNode errorNode = JsonParser.Parse(response.Errors.JSON);
								// A taken user name and any other error both clear the account and
								// return to the platform login. Only the other errors are
								// reported.
								if(errorNode["USERNAME"].Value.Equals("TAKEN")) {
									serverLoginState = ServerLoginState.PlatformAccount;
									userAccountType = LoginPlatform.None;
								} else {
									serverLoginState = ServerLoginState.PlatformAccount;
									userAccountType = LoginPlatform.None;

									string message = string.Format("Registration : {0}", response.Errors.JSON.ToString());
									PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);
								}
							}
						});

					while(isUserRegistrationWait) {
						yield return null;
					}
				}
				break;

			case ServerLoginState.Authentication: {
					bool isUserAuthenticationWait = true;

					new AuthenticationRequest()
						.SetUserName(Singleton<UserData2>.Instance.accountId)
						.SetPassword(Singleton<UserData2>.Instance.accountPassword)
						.Send((response) => {
							isUserAuthenticationWait = false;
							if(!response.HasErrors) {
								serverLoginState = ServerLoginState.Connect;
								// On success the server's display name becomes the nickname. The
								// account type is saved only when it has changed.
								Singleton<UserData2>.Instance.SetNickName(response.DisplayName);

								if(Singleton<UserData2>.Instance.userAccountType != userAccountType) {
									Singleton<UserData2>.Instance.SetUserAccountType(userAccountType);
								}
							} else {
								JSONNode errorNode = JsonParser.Parse(response.Errors.JSON);
								if(errorNode["DETAILS"].Value.Equals("UNRECOGNISED")) {
									serverLoginState = ServerLoginState.Registration;
								} else if(errorNode["DETAILS"].Value.Equals("LOCKED")) {
									serverLoginState = ServerLoginState.Wait;
									userAccountType = LoginPlatform.None;
								} else {
									serverLoginState = ServerLoginState.PlatformAccount;
									userAccountType = LoginPlatform.None;

									string message = string.Format("Authentication : {0}", response.Errors.JSON.ToString());
									PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);
								}
							}
						});

					while(isUserAuthenticationWait) {
						yield return null;
					}
				}
				break;

			case ServerLoginState.Wait:
				serverLoginState = ServerLoginState.PlatformAccount;
				yield return new WaitForSeconds(1.0f);
				break;

			default:
				string errorText = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", serverLoginState.GetType().Name, serverLoginState);
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, errorText);

				// After an unknown state is reported, the routine stays here.
				while(true) {
					yield return null;
				}
			}
		}

		// Even after reaching Connect, this waits until the GameSparks manager reports the session
		// as authenticated.
		while(!PELRINEXMonoSingleton<PELRINEXGameSparksManager>.Instance.IsAuthenticated()) {
			yield return null;
		}
	}

	/// <summary>
	/// Queries the server state. Only state 1 sets isComplete; the other states show a popup or
	/// report an error and leave the step waiting. A request error reports and restarts the
	/// sequence through OnOpen.
	/// </summary>
	private IEnumerator CheckServerState() {
		yield return null;

		bool isComplete = false;

		new LogEventRequest()
			.SetEventKey("TestConnect")
			.Send((response) => {
				if(!response.HasErrors) {
					JSONNode responseNode = JsonParser.Parse(response.ScriptData.JSON);

					switch(responseNode["state"].AsInt) {
					case 0:
						PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.Server_NotExist, null);
						break;

					case 1:
						isComplete = true;
						break;

					case 2:
						PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.Server_Checking, null);
						break;

					case 3:
						PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.Server_Update, null);
						break;

					case 5:
						PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.Server_Closed, null);
						break;

					case 6:
						PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.Server_End, null);
						break;

					default:
						string message = string.Format("ServerState : ({0}) 등록 되지 않은 서버 상태 입니다", responseNode["state"].AsInt);
						PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);
						break;
					}
				} else {
					string message = string.Format("ServerState : {0}", response.Errors.JSON.ToString());
					PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);

					OnOpen();
				}
			});

		while(!isComplete) {
			yield return null;
		}
	}

	/// <summary>
	/// Sends the app version and language to the platform's version-check event. isVersionCheck
	/// starts true and the callback sets it to the server's update flag. False lets the step
	/// finish; true keeps it waiting while a popup offers the store link. A platform with no event
	/// key reports, shows the quitting popup and waits without end.
	/// </summary>
	private IEnumerator CheckAppVersion() {
		yield return null;

		bool isVersionCheck = true;

		string serverEventKey = string.Empty;
		switch(Application.platform) {
		case RuntimePlatform.Android:
			serverEventKey = "TestVersionAndroidCheck";
			break;
		}

		if(string.IsNullOrEmpty(serverEventKey)) {
			string message = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", Application.platform.GetType().Name, Application.platform);
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);
			PELRINEXMonoSingleton<PELRINEXSystemPopupManager>.Instance.ShowPopupWithTitle(PELRINEXSystemPopupManager.SystemPopupType.UnableDevice, Application.Quit);
			while(true) {
				yield return null;
			}
		}

		new LogEventRequest()
			.SetEventKey(serverEventKey)
			.SetEventAttribute("Version", Application.version)
			.SetEventAttribute("Language", (int)Singleton<UserData2>.Instance.GetLanguage())
			.Send((response) => {
				if(!response.HasErrors) {
					switch(Application.platform) {
					case RuntimePlatform.Android:
						JSONNode responseNode = JSONNode.Parse(response.ScriptData.JSON);

						bool isUpdate = responseNode["result"]["update"].AsBool;
						isVersionCheck = isUpdate;

						if(isUpdate) {
							updateUrl = (string)responseNode["result"]["url"];
							UiHelper.ShowMessagePopup((string)responseNode["result"]["content"], OnClickUpdate);
						}
						break;
					}
				} else {
					string message = string.Format("AppVersion : {0}", response.Errors.JSON.ToString());
					PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);

					OnOpen();
				}
			});

		while(isVersionCheck) {
			yield return null;
		}
	}

	/// <summary>
	/// Starts the bundle patch check, waits first for the patch list and then for the table patch,
	/// and loads the bundle tables. The table manager singleton is destroyed after loading. The
	/// user data tables are then initialised and refreshed from the new data.
	/// </summary>
	private IEnumerator PatchTables() {
		PELRINEXMonoSingleton<AssetBundleTableManager_Old>.Instance.StartPatchCheck();

		while(!PELRINEXMonoSingleton<AssetBundleTableManager_Old>.Instance.isPatchListComplete) {
			yield return null;
		}

		while(!PELRINEXMonoSingleton<AssetBundleTableManager_Old>.Instance.isTablePatchComplete) {
			yield return null;
		}

		DataTableLoader.LoadBundleTables();


		PELRINEXMonoSingleton<AssetBundleTableManager_Old>.Instance.DestroySingleton();

		Singleton<UserData2>.Instance.InitializeTables();

		Singleton<UserData2>.Instance.RefreshTableData();
	}

	/// <summary>
	/// Estimates the offset between the client and server clocks from one round trip.
	/// </summary>
	private IEnumerator SyncServerTime() {
		yield return null;

		bool isComplete = false;

		long preTime = (long)(System.DateTime.UtcNow - UserData.UnixEpoch).TotalMilliseconds;


		new LogEventRequest()
			.SetEventKey("TestTimeSync")
			.Send((response) => {
				if(!response.HasErrors) {
					isComplete = true;

					long postTime = (long)(System.DateTime.UtcNow - UserData.UnixEpoch).TotalMilliseconds;
					JSONNode responseNode = JsonParser.Parse(response.ScriptData.JSON);

					// utcTime is read as a string and parsed to a long, in the same units as
					// preTime and postTime.
					long serverTime = long.Parse((string)responseNode["data"]["utcTime"]);
					long roundTripTime = postTime - preTime;


					// Assumes the server stamped its time halfway through the round trip. Example:
					// pre 1000, post 1200 and server 5100 give a round trip of 200, a half of 100,
					// a difference of 3900 and an offset of 4000.
					long halfRoundTripTime = roundTripTime / 2;

					long timeDifference = serverTime - postTime;
					long timeOffset = timeDifference + halfRoundTripTime;

					UserData.SetServerTimeOffset(timeOffset);
				} else {
					string message = string.Format("TimeSync : {0}", response.Errors.JSON.ToString());
					PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);

					OnOpen();
				}
			});

		while(!isComplete) {
			yield return null;
		}
	}

	/// <summary>
	/// Loads the tables from local resources rather than bundles, then initialises and refreshes
	/// the user data tables as PatchTables does.
	/// </summary>
	private IEnumerator LoadTables() {
		yield return null;
		
		DataTableLoader.LoadResourceTables();
		Singleton<UserData2>.Instance.InitializeTables();
		Singleton<UserData2>.Instance.RefreshTableData();
	}

	/// <summary>
	/// Waits first for the network manager to finish sending, then for the response handler to
	/// clear isUserInfoWait. On failure the flag stays set and OnUserInfoFailed restarts the
	/// sequence through OnOpen.
	/// </summary>
	private IEnumerator LoadUserInfo() {
		isUserInfoWait = true;
		PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.SendRequest(PELRINEXNetworkManager_Old.RequestType.UserInfo, OnUserInfoResponse, OnUserInfoFailed);
		while(PELRINEXMonoSingleton<PELRINEXNetworkManager_Old>.Instance.isSending) {
			yield return null;
		}

		while(isUserInfoWait) {
			yield return null;
		}
	}

	private IEnumerator WaitPlatform() {
		yield return null;

		bool isComplete = false;

		switch(Application.platform) {
		case RuntimePlatform.Android:
			isComplete = true;
			break;

		case RuntimePlatform.IPhonePlayer:
			break;
		}

		while(!isComplete) {
			yield return null;
		}
	}

	/// <summary>
	/// Starts the title background music from the sound scriptable, then finishes on the next
	/// frame.
	/// </summary>
	private IEnumerator LoadSound() {
		SoundScriptable soundScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetSoundScriptable();

		PELRINEXMonoSingleton<SoundManager>.Instance.PlayBackgroundMusicById(soundScriptable.BgmSoundId);
		yield return null;
	}

	/// <summary>
	/// Shows Last Battle only when a last play mode is recorded and the user data says it can be
	/// played; otherwise it shows the unable button. It then enables Start and waits until either
	/// Start is clicked or a last battle is requested.
	/// </summary>
	private IEnumerator WaitForStart() {
		bool isLastModePlay = Singleton<UserData2>.Instance.lastPlayModeCommonType != ContentCategory.None && Singleton<UserData2>.Instance.CanPlayLastMode(Singleton<UserData2>.Instance.lastPlayModeCommonType, Singleton<UserData2>.Instance.lastPlayModeTableIndex);

		SetLastBattleVisible(isLastModePlay);
		SetUnableLastBattleVisible(!isLastModePlay);

		SetStartable(true);

		SetLoadingVisible(false);
		titleSpine.PlayAnimation(EffectNames.TitleReady, true);


		while(true) {
			if(Singleton<UserData2>.Instance.isLastBattleRequested || isStartClicked) {
				break;
			}

			yield return null;
		}

		SetStartable(false);
		SetLastBattleVisible(false);
		SetUnableLastBattleVisible(false);

		// The controls are already hidden, so no second request can be made during the start
		// animation, the intro story and the switch to the lobby.
		titleSpine.PlayAnimation(EffectNames.TitleStart, true);

		yield return new WaitForSeconds(titleSpine.GetAnimationLength());

		yield return StoryDlg.PlayAppFirstIntro();

		Singleton<GameStateManager>.Instance.Change(GameStateManager.GameType.Lobby, false);
	}

	/// <summary>
	/// Gets platform credentials for the chosen account type. On mobile the Google button shows
	/// only while no type is chosen. A Google account waits for sign-in and uses the player id and
	/// email as user name and password. A missing id or password clears the type. The credentials,
	/// or empty strings when none, are written to the user data for the authentication request.
	/// </summary>
	private IEnumerator PlatformAccountLogin() {
		yield return null;

		string tempIDText = string.Empty;
		string tempPassText = string.Empty;

		switch(Application.platform) {
		case RuntimePlatform.Android:
		case RuntimePlatform.IPhonePlayer:
			bool isUserAccountSelect = userAccountType == LoginPlatform.None;
			SetGoogleLogInVisible(isUserAccountSelect);

			while(userAccountType == LoginPlatform.None) {
				yield return null;
			}

			isUserAccountSelect = userAccountType == LoginPlatform.None;
			SetGoogleLogInVisible(isUserAccountSelect);

			switch(userAccountType) {
			case LoginPlatform.Google:
				Singleton<GoogleSignInManager>.Instance.CheckPlayServices();

				while(!Singleton<GoogleSignInManager>.Instance.IsSignedIn()) {
					yield return null;
				}

				tempIDText = Singleton<GoogleSignInManager>.Instance.GetPlayerId();
				tempPassText = Singleton<GoogleSignInManager>.Instance.GetPlayerEmail();
				break;

			default:
				userAccountType = LoginPlatform.None;

				string message = string.Format("{0}의 {1} 설정이 되어 있지 않습니다", userAccountType.GetType().Name, userAccountType);
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);
				break;
			}
			break;
		}

		if(userAccountType != LoginPlatform.None) {
			if(string.IsNullOrEmpty(tempIDText)) {
				string message = string.Format("{0}의 계정 ID를 찾을 수 없습니다", userAccountType);
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);

				userAccountType = LoginPlatform.None;
			} else if(string.IsNullOrEmpty(tempPassText)) {
				string message = string.Format("{0}의 계정 비밀번호를 찾을 수 없습니다", userAccountType);
				PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.TitleProcess, message);

				userAccountType = LoginPlatform.None;
			}
		}

		if(userAccountType == LoginPlatform.None) {
			Singleton<UserData2>.Instance.accountId = string.Empty;
			Singleton<UserData2>.Instance.accountPassword = string.Empty;
		} else {
			Singleton<UserData2>.Instance.accountId = tempIDText;
			Singleton<UserData2>.Instance.accountPassword = tempPassText;
		}
	}

	/// <summary>
	/// Opens the store page, then restarts the title sequence, so the version check runs again.
	/// </summary>
	private void OnClickUpdate() {
		Application.OpenURL(updateUrl);
		OnOpen();
	}

	/// <summary>
	/// Fills the user data from the user-info JSON section by section. The inventory is cleared
	/// before it is set and then refreshed. isUserInfoWait is cleared last, so LoadUserInfo is
	/// released only after every section is set.
	/// </summary>
	private void OnUserInfoResponse(params object[] args) {
		string responseText = args[0] as string;
		JSONNode userInfoNode = JsonParser.Parse(responseText);

		Singleton<UserData2>.Instance.SetBaseInfo(userInfoNode["base"]);

		Singleton<UserData2>.Instance.SetMasterIcon(userInfoNode["masterIcon"]);
		Singleton<UserData2>.Instance.SetReservation(userInfoNode["reservation"]);
		Singleton<UserData2>.Instance.SetAdventure(userInfoNode["adventure"]);

		Singleton<UserData2>.Instance.ClearInventory();
		Singleton<UserData2>.Instance.SetInventory(userInfoNode["inven"].AsArray);
		Singleton<UserData2>.Instance.RefreshInventory();
		Singleton<UserData2>.Instance.SetChest(userInfoNode["chest"]);
		Singleton<UserData2>.Instance.SetBuilding(userInfoNode["building"]);
		Singleton<UserData2>.Instance.SetAttraction(userInfoNode["attraction"]);
		Singleton<UserData2>.Instance.SetShop(userInfoNode["shop"]);
		Singleton<UserData2>.Instance.SetOpenContents(userInfoNode["openContents"]);
		Singleton<UserData2>.Instance.SetTutorial(userInfoNode["tutorial"]);
		Singleton<UserData2>.Instance.SetRotation(userInfoNode["rotation"]);
		Singleton<UserData2>.Instance.RefreshUserData();

		isUserInfoWait = false;
	}

	/// <summary>
	/// Reports the failure text and restarts the title sequence.
	/// </summary>
	private void OnUserInfoFailed(params object[] args) {
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.FailedPacket, args[0] as string);

		OnOpen();
	}
}
