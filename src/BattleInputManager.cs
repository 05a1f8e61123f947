/*
 * Turns presses on the battle camera into companion selections, long-press info popups and skill
 * target choices, and runs each frame from Update only while the state is Tap and the battle is
 * not paused. ProcessInput feeds touch phases (mobile) or mouse button 0 (editor) into
 * OnInputBegan, OnInputHold and OnInputEnded. These share selectedActor, selectedTooltip,
 * holdTimer and currentSelectType across frames. Holding on the same companion until holdTimer
 * reaches zero opens the companion info dialog, while releasing on it applies the current
 * companion's skill targeting. Both outcomes move the state out of Tap until SetInputState is
 * called again.
 */
using PELRINEX.Libs;
using UnityEngine;

public class BattleInputManager : PELRINEXMonoSingleton<BattleInputManager>
{
    /// <summary>
    /// Only Tap lets Update process input; this class itself sets Complete after a target is chosen
    /// and CompanionInfo after a long press, which stops all processing until something calls
    /// SetInputState.
    /// </summary>
    public enum InputState
    {
        None,
        Tap,
        Complete,
        CompanionInfo
    }

    public InputState currentInputState { get; private set; }

    /// <summary>
    /// Records what the current press landed on, so the hold and release handlers know whether to
    /// track an actor or close a tooltip.
    /// </summary>
    public enum SelectType
    {
        None,
        Actor,
        SpellTooltip
    }

    public SelectType currentSelectType { get; private set; }

    /// <summary>
    /// Spell tooltips are also found through this mask in OnInputBegan, so their colliders must sit
    /// on the companion layer to be hit at all.
    /// </summary>
    private int companionLayerMask = default; // Layer

    private Camera battleCamera = default;

    private CompanionActor selectedActor = default;

    private SpellInfoTooltipComponent selectedTooltip = default;

    /// <summary>
    /// Seconds left before a held press on an actor opens companion info; refilled from
    /// CompanionInfoTouchDelay on each actor press and counted down only in OnInputHold.
    /// </summary>
    private float holdTimer = default;

    /// <summary>
    /// fingerId of the touch that owns the current gesture, or -1 when no finger is tracked; while
    /// set, new touches cannot start another gesture.
    /// </summary>
    private int touchFingerId = -1; // Touch Input

    protected override void OnSingletonAwake()
    {
        currentInputState = InputState.None;
        currentSelectType = SelectType.None;
    }

    protected override void OnSingletonStart()
    {
        // Every raycast in the input handlers goes through this camera and mask, so both must be
        // set before the state first becomes Tap.
        battleCamera = CameraManager.Instance.GetCamera(CameraManager.CameraType.Battle);
        companionLayerMask = LayerUtility.GetLayerMask(LayerUtility.LayerKind.CompanionActor);
    }

    protected override void OnSingletonDestroy()
    {
        battleCamera = null;
        selectedActor = null;
    }

    private void Update()
    {
        // While paused the whole gesture freezes, including holdTimer, because it only decreases
        // inside OnInputHold.
        if (BattlePlayManager.Instance.isPause) // Field input block
        {
            return;
        }

        switch(currentInputState)
        {
            case InputState.Tap:
                ProcessInput();
                break;
        }
    }

    private void ProcessInput() // Battle Input Function
    {
        // A pointer over UI skips the frame entirely, so a held actor press neither counts down
        // nor ends while over UI.
        if (UICamera.isOverUI)
        {
            return;
        }

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) // Mobile
        {
            // Each branch breaks after handling one touch, so at most one event is processed per
            // frame and the first matching touch wins.
            for (int i = 0; i < Input.touchCount; i++)
            {
                Touch touch = Input.GetTouch(i);

                // If the press hits nothing, OnInputBegan returns false, the finger is not tracked
                // and a later touch can still start a gesture.
                if (touch.phase == TouchPhase.Began && touchFingerId == -1)
                {
                    if (OnInputBegan(touch.position))
                    {
                        touchFingerId = touch.fingerId;
                        break;
                    }
                }
                else if (touchFingerId == touch.fingerId && (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved))
                {
                    OnInputHold(touch.position);
                    break;
                }
                else if (touch.phase == TouchPhase.Ended && touchFingerId == touch.fingerId)
                {
                    OnInputEnded(touch.position);
                    touchFingerId = -1;
                    break;
                }
            }
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) // Editor
        {
            // The editor path tracks no finger and ignores OnInputBegan's result; hold and release
            // on a missed press do nothing because currentSelectType stays None.
            if (Input.GetMouseButtonDown(0) == true)
            {
                OnInputBegan(Input.mousePosition);
            }
            else if (Input.GetMouseButton(0) == false)
            {
                // Reached on the frame the button is released, when GetMouseButton is already
                // false but GetMouseButtonUp is true.
                if (Input.GetMouseButtonUp(0) == true)
                {
                    OnInputEnded(Input.mousePosition);
                }
            }
            else
            {
                OnInputHold(Input.mousePosition);
            }
        }
    }

    private bool OnInputBegan(Vector2 screenPosition) // Began
    {
        // Casts from the screen point up to 100 units against 2D colliders on the companion layer.
        Ray ray = battleCamera.ScreenPointToRay(screenPosition);

        RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 100.0f, companionLayerMask);

        if (hit.collider != null)
        {
            // The actor check runs first, so a collider carrying both an actor and a tooltip
            // component is treated as an actor.
            CompanionActor target = hit.transform.GetComponent<CompanionActor>();

            if (target != null)
            {
                currentSelectType = SelectType.Actor;
                selectedActor = target;

                // Target Selection Effect~!
                if ((target.isAlive == true) && (target != null))
                {
                    target.PlayTouchPress();
                }

                var data = PELRINEXScriptableManager.Instance.GetBattleScriptable();

                // For example, a delay of 0.5 means roughly half a second of hold frames on the
                // same actor before the info dialog opens.
                holdTimer = data.CompanionInfoTouchDelay;

                // True tells the touch path to lock onto this finger.
                return true;
            }

            SpellInfoTooltipComponent tooltipComponent = hit.transform.GetComponent<SpellInfoTooltipComponent>();

            if (tooltipComponent != null)
            {
                // The tooltip opens at once on press, ignores holds and is hidden again on release
                // in OnInputEnded.
                currentSelectType = SelectType.SpellTooltip;

                tooltipComponent.SetRootActive(true);
                tooltipComponent.RefreshTooltip();

                selectedTooltip = tooltipComponent;

                return true;
            }
        }

        // Also returned when the collider has neither component.
        return false;
    }

    private void OnInputHold(Vector2 screenPosition) // Move & Stationary
    {
        if (currentSelectType == SelectType.SpellTooltip)
        {
            return;
        }

        if (currentSelectType == SelectType.Actor)
        {
            // Clamped at zero; for example 0.05 minus a 0.033 frame leaves 0.017, and the next
            // frame clamps to 0 and opens the info dialog.
            holdTimer -= Time.deltaTime;
            holdTimer = Mathf.Max(0.0f, holdTimer);

            Ray ray = battleCamera.ScreenPointToRay(screenPosition);

            RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 100.0f, companionLayerMask);

            if (hit.collider == null)
            {
                // Dragging off the actor cancels the press, so a later release is not treated as a
                // target choice because currentSelectType is None.
                CancelSelection();
                return;
            }

            CompanionActor target = hit.transform.GetComponent<CompanionActor>();

            if (target == null || selectedActor != target)
            {
                // Moving onto a different actor cancels the press as well.
                CancelSelection();
                return;
            }

            if (holdTimer <= 0.0f)
            {
                // Leaving Tap stops Update from processing further input, so a still-tracked
                // touchFingerId is only cleared when SetInputState resets it.
                currentInputState = InputState.CompanionInfo;
                currentSelectType = SelectType.None;

                CancelSelection();

                BattlePlayDlg dlg = UiHelper.GetDialog<BattlePlayDlg>();

                dlg.ShowCompanionInfo(target.GetCurrentDataCopy());
            }
        }
    }

    private void OnInputEnded(Vector2 screenPosition) // End
    {
        // Each early return below also skips the reset at the end, leaving currentSelectType and
        // selectedActor as they were until the next press or SetInputState.
        if (currentSelectType == SelectType.Actor)
        {
            Ray ray = battleCamera.ScreenPointToRay(screenPosition);

            RaycastHit2D hit = Physics2D.GetRayIntersection(ray, 100.0f, companionLayerMask);

            if (hit.collider == null)
            {
                return;
            }

            CompanionActor target = hit.transform.GetComponent<CompanionActor>();

            if (target == null || selectedActor != target)
            {
                return;
            }

            // The companion whose turn it is decides which skill is being aimed; without one
            // nothing is chosen.
            CompanionActor currentActor = BattlePhaseManager.Instance.GetCurrentCompanion();

            if (currentActor == null)
            {
                return;
            }

            if (selectedActor == target)
            {
                target.PlayTouchUp();
            }

            int selectSkillIndex = -1;

            // The skill comes from the current companion's cost state; any other state aborts with
            // the selection kept.
            switch (currentActor.currentSkillCostState)
            {
                case CompanionActor.SkillCostState.NormalSkill:
                    selectSkillIndex = currentActor.normalSkillIndex;
                    break;
                case CompanionActor.SkillCostState.UltimateSkill:
                    selectSkillIndex = currentActor.ultimateSkillIndex;
                    break;
                default:
                    return;
            }

            SkillData skillData = Singleton<SkillTable3>.Instance.GetData(selectSkillIndex);

            // None and CasterTargeting are never chosen by a tap; EnemyTargeting needs a non-ally,
            // AllyTargeting needs an ally, and a dead target is always refused; AllTargeting
            // accepts either side.
            bool isSelectable = true;

            if (skillData.skillTargeting == TargetingMode.None)
            {
                isSelectable = false;
            }

            if (skillData.skillTargeting == TargetingMode.CasterTargeting)
            {
                isSelectable = false;
            }

            if (skillData.skillTargeting == TargetingMode.EnemyTargeting && target.isAlly == true)
            {
                isSelectable = false;
            }

            if (skillData.skillTargeting == TargetingMode.AllyTargeting && target.isAlly == false)
            {
                isSelectable = false;
            }

            if (target.isAlive == false)
            {
                isSelectable = false;
            }

            if (isSelectable == true)
            {
                // Only these three modes act; a refused or unhandled target leaves the state at
                // Tap and just clears the selection below.
                switch (skillData.skillTargeting)
                {
                    case TargetingMode.AllTargeting:
                        // Complete stops further battle input until SetInputState is called.
                        currentInputState = InputState.Complete;
                        target.PlayTouchUp();

                        // AllTargeting walks both groups: the tapped actor gets the selected view
                        // and its spawnListIndex stored as the enemy or ally target, matching the
                        // group it is found in, and every other alive actor's target view is
                        // turned off.
                        var spawnList = BattleSpawnListManager.Instance.GetEnemyGroup();

                        for (int i = 0; i < spawnList.GetCount(); ++i)
                        {
                            if (spawnList.GetActor(i) == target)
                            {
                                spawnList.GetActor(i).DeactivateTargetViewSelected();  // 타겟이 단일 대상인 경우 다른 대상들은 ui 해제
                                BattlePhaseManager.Instance.SetEnemyTargetIndex(spawnList.GetActor(i).spawnListIndex);
                            }
                            else
                            {
                                if (spawnList.GetActor(i).isAlive == true)
                                {
                                    spawnList.GetActor(i).DeactivateTargetView();
                                }
                            }
                        }

                        // 다른 spawnlist의 actor들의 타겟팅을 풀어준다
                        var spawnListOtherSide = BattleSpawnListManager.Instance.GetAllyGroup();

                        for (int i = 0; i < spawnListOtherSide.GetCount(); ++i)
                        {
                            if (spawnListOtherSide.GetActor(i) == target)
                            {
                                spawnListOtherSide.GetActor(i).DeactivateTargetViewSelected();
                                BattlePhaseManager.Instance.SetAllyTargetIndex(spawnListOtherSide.GetActor(i).spawnListIndex);
                            }
                            else
                            {
                                if (spawnListOtherSide.GetActor(i).isAlive == true)
                                {
                                    spawnListOtherSide.GetActor(i).DeactivateTargetView();
                                }
                            }
                        }
                        break;
                    case TargetingMode.EnemyTargeting:
                        currentInputState = InputState.Complete;
                        target.PlayTouchUp();

                        // EnemyTargeting only updates the enemy group and the enemy target index.
                        var otherSpawnList = BattleSpawnListManager.Instance.GetEnemyGroup();

                        for (int i = 0; i < otherSpawnList.GetCount(); ++i)
                        {
                            if (otherSpawnList.GetActor(i) == target)
                            {
                                otherSpawnList.GetActor(i).DeactivateTargetViewSelected();  // 타겟이 단일 대상인 경우 다른 대상들은 ui 해제
                                BattlePhaseManager.Instance.SetEnemyTargetIndex(otherSpawnList.GetActor(i).spawnListIndex);
                            }
                            else
                            {
                                if (otherSpawnList.GetActor(i).isAlive == true)
                                {
                                    otherSpawnList.GetActor(i).DeactivateTargetView();
                                }
                            }
                        }
                        break;
                    case TargetingMode.AllyTargeting:
                        currentInputState = InputState.Complete;
                        target.PlayTouchUp();

                        // AllyTargeting only updates the ally group and the ally target index.
                        var spawnListInSideList = BattleSpawnListManager.Instance.GetAllyGroup();

                        for (int i = 0; i < spawnListInSideList.GetCount(); ++i)
                        {
                            if (spawnListInSideList.GetActor(i) == target)
                            {
                                spawnListInSideList.GetActor(i).DeactivateTargetViewSelected();  // 타겟이 단일 대상인 경우 다른 대상들은 ui 해제
                                BattlePhaseManager.Instance.SetAllyTargetIndex(spawnListInSideList.GetActor(i).spawnListIndex);
                            }
                            else
                            {
                                if (spawnListInSideList.GetActor(i).isAlive == true)
                                {
                                    spawnListInSideList.GetActor(i).DeactivateTargetView();
                                }
                            }
                        }
                        break;
                }
            }

            // Cleared whether or not the tapped actor was accepted.
            selectedActor = null;
        }
        else if (currentSelectType == SelectType.SpellTooltip)
        {
            // Hidden on release wherever the pointer ended.
            selectedTooltip.SetRootActive(false);
            selectedTooltip = null;
        }

        // Reached only when the actor path did not return early.
        currentSelectType = SelectType.None;
    }

    /// <summary>
    /// Releases the press visual only for an alive actor, matching the guard in OnInputBegan;
    /// holdTimer and touchFingerId are left alone, so the tracked finger's later Ended still calls
    /// OnInputEnded, which does nothing with None.
    /// </summary>
    private void CancelSelection()
    {
        if (selectedActor != null && selectedActor.isAlive == true)
        {
            selectedActor.PlayTouchUp();
        }

        selectedActor = null;
        currentSelectType = SelectType.None;
    }

    /// <summary>
    /// None and Tap both clear all gesture state; Complete and CompanionInfo only change the state
    /// and keep any selection, and passing Tap is how input is re-armed after a choice or an info
    /// popup.
    /// </summary>
    public void SetInputState(InputState state)
    {
        currentInputState = state;

        switch (state)
        {
            case InputState.None:
                currentSelectType = SelectType.None;

                selectedActor = null;
                selectedTooltip = null;
                holdTimer = 0.0f;

                touchFingerId = -1;
                break;
            case InputState.Tap:
                currentSelectType = SelectType.None;

                selectedActor = null;
                selectedTooltip = null;
                holdTimer = 0.0f;

                touchFingerId = -1;
                break;
        }
    }
}
