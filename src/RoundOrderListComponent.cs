/*
 * Drives a six-slot turn-order strip drawn on a Spine skeleton. Each RefreshRoundOrder call
 * compares the new actor list with the previous one and sorts the differences into swap phases. A
 * coroutine then plays those phases in a fixed order: use skill, die, disappear, move, appear.
 * Down, up and shot routines play an animation on the strip's own skeleton and re-anchor every
 * slot object to its slot bone each frame while it runs. ResetRoundOrder stops all coroutines and
 * clears the saved state, so the next refresh treats every actor as newly appearing.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

/// <summary>
/// Needs a SkeletonAnimation on the same GameObject, read in Awake, and bones named by
/// AnchorPoint.SlotBones for at least slotCount slots.
/// </summary>
public class RoundOrderListComponent : MonoBehaviour {
    private SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Number of slot objects built in Awake; it also caps how many actors a refresh can show.
    /// </summary>
    private readonly int slotCount = 6;
    /// <summary>
    /// Slot objects indexed by slot number, so index 0 is the active-turn slot; they are created
    /// once and reused by showing and hiding them.
    /// </summary>
    private List<RoundOrderObjectComponent> roundOrderObjects = new List<RoundOrderObjectComponent>();
    /// <summary>
    /// Filled by RefreshRoundOrder and read by UpdateRoundOrderRoutine; a key is present only when
    /// its phase has at least one entry.
    /// </summary>
    private Dictionary<RoundOrderSwapType, List<RoundOrderSwapData>> roundOrderSwapDataMap = new Dictionary<RoundOrderSwapType, List<RoundOrderSwapData>>();
    /// <summary>
    /// Slot layout from the last refresh. During a diff, entries are removed from it, so an entry's
    /// list position can differ from its slotIndex.
    /// </summary>
    private List<RoundOrderSlotData> previousSlotDataList = new List<RoundOrderSlotData>();
    /// <summary>
    /// Slot layout built from the actors passed to the current refresh, one entry per shown slot in
    /// order.
    /// </summary>
    private List<RoundOrderSlotData> currentSlotDataList = new List<RoundOrderSlotData>();
    /// <summary>
    /// The routine fields are kept so a restart or ResetRoundOrder can stop the running instance
    /// first.
    /// </summary>
    private System.Collections.IEnumerator updateRoutine;
    private System.Collections.IEnumerator downRoutine;
    private System.Collections.IEnumerator upRoutine;
    private System.Collections.IEnumerator shotRoutine;
    /// <summary>
    /// A single cached yield instruction, reused by SwapRoutine instead of allocating one per
    /// yield.
    /// </summary>
    private UnityEngine.WaitForEndOfFrame waitForEndOfFrame = new UnityEngine.WaitForEndOfFrame();

    /// <summary>
    /// Depth nudges applied to a moving slot object before its move animation; the minus direction
    /// uses a larger z offset than the plus direction.
    /// </summary>
    private static readonly Vector3 plusMoveOffset = new Vector3(0.0f, 0.0f, 0.001f);
    private static readonly Vector3 minusMoveOffset = new Vector3(0.0f, 0.0f, 0.002f);

    public bool isActive {
        get { return gameObject.activeSelf; }
    }

    /// <summary>
    /// True from the start of UpdateRoundOrderRoutine until all its phases finish, or until
    /// ResetRoundOrder clears it.
    /// </summary>
    public bool isRoundOrderUpdate { get; private set; }
    public bool isRoundOrderDown { get; private set; }
    public bool isRoundOrderUp { get; private set; }
    public bool isRoundOrderShot { get; private set; }

    /// <summary>
    /// True while any of the down, up or shot routines is moving slot objects to follow the
    /// skeleton's bones.
    /// </summary>
    public bool isRoundOrderBoneTracking {
        get { return (isRoundOrderDown || isRoundOrderUp || isRoundOrderShot); }
    }
    /// <summary>
    /// Phase kinds. UpdateRoundOrderRoutine plays them in the order UseSkill, Die, Disapper, Move,
    /// Appear, not in declaration order.
    /// </summary>
    private enum RoundOrderSwapType
    {
        UseSkill,
        Appear,
        Disapper,
        Move,
        Die,
    }

    /// <summary>
    /// One slot change. A fromSlot or toSlot of -1 means the actor enters from outside the strip or
    /// leaves it.
    /// </summary>
    private class RoundOrderSwapData
    {
        public CompanionActor actor;
        public int fromSlot;
        public int toSlot;
        public RoundOrderSwapType swapType;
    }

    /// <summary>
    /// Pairs an actor with the slot it held when the layout was built.
    /// </summary>
    private class RoundOrderSlotData
    {
        public CompanionActor actor;
        public int slotIndex;
    }

    /// <summary>
    /// Builds the slot objects once and places each at its slot bone.
    /// </summary>
    private void Awake() {
        var scriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        skeletonAnimation = GetComponent<SkeletonAnimation>();

        // The idle state is set before any bone position is read below.
        PlayAnimation(EffectNames.IdleState, false);

        RoundOrderObjectComponent roundOrderObject = null;
        // Creates RoundOrderObject1 to RoundOrderObject6 and gives each its zero-based slot.
        for (int i = 0; i < slotCount; i++) {
            GameObject objectClone = new GameObject(
                string.Format("RoundOrderObject{0}", i + 1), new []{ typeof(RoundOrderObjectComponent) });
            roundOrderObject = objectClone.GetComponent<RoundOrderObjectComponent>();
            // Adds the component only if constructing the GameObject with that type did not
            // already yield one.
            if (roundOrderObject == null) {
                roundOrderObject = objectClone.AddComponent<RoundOrderObjectComponent>();
            }

            roundOrderObjects.Add(roundOrderObject);
            roundOrderObject.slot = i;
            roundOrderObject.AttachTo(transform, false);
            roundOrderObject.SetPosition(GetBonePosition(AnchorPoint.SlotBones[i]));
            // Slot 0 gets the active-turn scale and every other slot the common scale.
            roundOrderObject.SetOffset(i == 0 ? scriptable.RoundOrderPaths.activeTurnScale : scriptable.RoundOrderPaths.commonTurnScale);
        }
    }

    /// <summary>
    /// Returns the strip to its empty state. With previousSlotDataList cleared, the next
    /// RefreshRoundOrder takes the first-refresh branch and plays every actor as an Appear.
    /// </summary>
    public void ResetRoundOrder() {
        isRoundOrderUpdate = false;
        isRoundOrderDown = false;
        isRoundOrderUp = false;
        isRoundOrderShot = false;

        // The flags were already cleared above because a stopped coroutine never reaches the lines
        // that clear its flag.
        if (updateRoutine != null) {
            StopCoroutine(updateRoutine);
            updateRoutine = null;
        }
        if (downRoutine != null) {
            StopCoroutine(downRoutine);
            downRoutine = null;
        }
        if (upRoutine != null) {
            StopCoroutine(upRoutine);
            upRoutine = null;
        }
        if (shotRoutine != null) {
            StopCoroutine(shotRoutine);
            shotRoutine = null;
        }

        roundOrderSwapDataMap.Clear();
        previousSlotDataList.Clear();
        currentSlotDataList.Clear();

        // Only visible slot objects are hidden; the objects themselves are kept for reuse.
        for (int i = 0; i < roundOrderObjects.Count; i++) {
            if (roundOrderObjects[i].isActive) {
                roundOrderObjects[i].Hide();
            }
        }
    }

    /// <summary>
    /// Diffs the new order against the previous one and starts the animation. Actors are matched by
    /// GetOriginalData().totalSlotIndex, not by reference.
    /// </summary>
    public void RefreshRoundOrder(List<CompanionActor> actors) {
        RoundOrderSlotData roundOrderSlotData = null;
        // Takes the smaller of the actor count and the slot count, so with 8 actors only the first
        // 6 get slots.
        int count = actors.Count < roundOrderObjects.Count ? actors.Count : roundOrderObjects.Count;
        currentSlotDataList.Clear();
        for (int i = 0; i < count; i++) {
            roundOrderSlotData = new RoundOrderSlotData();
            currentSlotDataList.Add(roundOrderSlotData);
            roundOrderSlotData.slotIndex = i;
            roundOrderSlotData.actor = actors[i];
        }

        roundOrderSwapDataMap.Clear();
        // A non-empty previous layout means this is an update. Otherwise every current actor
        // appears, as handled in the else branch.
        if (previousSlotDataList.Count != 0) {
            RoundOrderSlotData preRoundOrderSlotData = null;
            RoundOrderSlotData curRoundOrderSlotData = null;
            RoundOrderSwapData roundOrderSwapData = null;
            List<RoundOrderSwapData> roundOrderSwapDataList = null;

            roundOrderSwapDataList = new List<RoundOrderSwapData>();
            // The UseSkill test compares only the front slot of the old and new layouts.
            preRoundOrderSlotData = previousSlotDataList[0];
            curRoundOrderSlotData = currentSlotDataList[0];
            // The old front actor counts as having used its skill when a different actor now leads
            // and it is not at max action stamina. It is removed so the later phases ignore it.
            if (preRoundOrderSlotData.actor.GetOriginalData().totalSlotIndex != curRoundOrderSlotData.actor.GetOriginalData().totalSlotIndex &&
                !preRoundOrderSlotData.actor.isMaxActionStamina) {
                roundOrderSwapData = new RoundOrderSwapData();
                roundOrderSwapDataList.Add(roundOrderSwapData);
                roundOrderSwapData.actor = preRoundOrderSlotData.actor;
                roundOrderSwapData.fromSlot = 0;
                roundOrderSwapData.toSlot = -1;
                roundOrderSwapData.swapType = RoundOrderSwapType.UseSkill;
                // Because the actor is removed here, it can come back in the Appear phase if it is
                // still in the new list. For example, old [A,B,C] and new [B,C,A] give UseSkill A,
                // Move B 1→0, Move C 2→1, and Appear A at 2.
                previousSlotDataList.RemoveAt(0);
            }
            if (roundOrderSwapDataList.Count != 0) {
                roundOrderSwapDataMap.Add(RoundOrderSwapType.UseSkill, roundOrderSwapDataList);
            }

            roundOrderSwapDataList = new List<RoundOrderSwapData>();
            // The cursor advances only past kept entries. A removal shifts the next entry into the
            // same position, so the loop runs the original count of times without skipping any
            // entry.
            int preBoundOrderSlotIndex = 0;
            // Trace for old [A alive, B dead, C alive]: A moves the cursor to 1; B is removed,
            // leaving [A,C] with the cursor still at 1; C moves it to 2. Result: Die B from its
            // old slot 1.
            for (int i = previousSlotDataList.Count, j = 0; j < i; j++) {
                preRoundOrderSlotData = previousSlotDataList[preBoundOrderSlotIndex];
                if (preRoundOrderSlotData.actor.isAlive) {
                    preBoundOrderSlotIndex++;
                    continue;
                }

                roundOrderSwapData = new RoundOrderSwapData();
                roundOrderSwapDataList.Add(roundOrderSwapData);
                roundOrderSwapData.actor = preRoundOrderSlotData.actor;
                roundOrderSwapData.fromSlot = preRoundOrderSlotData.slotIndex;
                roundOrderSwapData.toSlot = -1;
                roundOrderSwapData.swapType = RoundOrderSwapType.Die;
                previousSlotDataList.Remove(preRoundOrderSlotData);
            }
            if (roundOrderSwapDataList.Count != 0) {
                roundOrderSwapDataMap.Add(RoundOrderSwapType.Die, roundOrderSwapDataList);
            }

            roundOrderSwapDataList = new List<RoundOrderSwapData>();
            preBoundOrderSlotIndex = 0;
            // Same cursor scheme. Living actors with no match in the new layout leave the strip,
            // and dead ones left here are skipped.
            for (int i = previousSlotDataList.Count, j = 0; j < i; j++) {
                preRoundOrderSlotData = previousSlotDataList[preBoundOrderSlotIndex];
                if (!preRoundOrderSlotData.actor.isAlive) {
                    preBoundOrderSlotIndex++;
                    continue;
                }

                // The lambda reads preRoundOrderSlotData at the moment Find runs, which is within
                // the same iteration.
                curRoundOrderSlotData = currentSlotDataList.Find(x => 
                x.actor.GetOriginalData().totalSlotIndex == preRoundOrderSlotData.actor.GetOriginalData().totalSlotIndex);
                if (curRoundOrderSlotData == null) {
                    roundOrderSwapData = new RoundOrderSwapData();
                    roundOrderSwapDataList.Add(roundOrderSwapData);
                    roundOrderSwapData.actor = preRoundOrderSlotData.actor;
                    roundOrderSwapData.fromSlot = preRoundOrderSlotData.slotIndex;
                    roundOrderSwapData.toSlot = -1;
                    roundOrderSwapData.swapType = RoundOrderSwapType.Disapper;
                    previousSlotDataList.Remove(preRoundOrderSlotData);
                } else {
                    preBoundOrderSlotIndex++;
                }
            }
            if (roundOrderSwapDataList.Count != 0) {
                roundOrderSwapDataMap.Add(RoundOrderSwapType.Disapper, roundOrderSwapDataList);
            }

            // Only survivors whose slot index changed produce a Move. An unchanged slot yields
            // nothing, and an actor missing from the new layout (-1) is excluded.
            roundOrderSwapDataList = new List<RoundOrderSwapData>();
            for (int i = 0; i < previousSlotDataList.Count; i++) {
                preRoundOrderSlotData = previousSlotDataList[i];
                if (!preRoundOrderSlotData.actor.isAlive) {
                    continue;
                }

                // curBoundOrderSlotIndex is a position in currentSlotDataList, which equals its
                // slotIndex because that list is built in order.
                int curBoundOrderSlotIndex = currentSlotDataList.FindIndex(x =>
                x.actor.GetOriginalData().totalSlotIndex == preRoundOrderSlotData.actor.GetOriginalData().totalSlotIndex);
                if (preRoundOrderSlotData.slotIndex != curBoundOrderSlotIndex &&
                    curBoundOrderSlotIndex != -1) {
                    roundOrderSwapData = new RoundOrderSwapData();
                    roundOrderSwapDataList.Add(roundOrderSwapData);
                    roundOrderSwapData.actor = preRoundOrderSlotData.actor;
                    roundOrderSwapData.fromSlot = preRoundOrderSlotData.slotIndex;
                    roundOrderSwapData.toSlot = curBoundOrderSlotIndex;
                    roundOrderSwapData.swapType = RoundOrderSwapType.Move;
                }
            }
            if (roundOrderSwapDataList.Count != 0) {
                roundOrderSwapDataMap.Add(RoundOrderSwapType.Move, roundOrderSwapDataList);
            }

            // Any new-layout actor no longer in the trimmed previous list appears at its slot.
            // This covers actors that are new and actors removed above by UseSkill, Die or
            // Disapper.
            roundOrderSwapDataList = new List<RoundOrderSwapData>();
            for (int i = 0; i < currentSlotDataList.Count; i++) {
                curRoundOrderSlotData = currentSlotDataList[i];

                int preSlotIndex = previousSlotDataList.FindIndex(x =>
                x.actor.GetOriginalData().totalSlotIndex == curRoundOrderSlotData.actor.GetOriginalData().totalSlotIndex);
                if (preSlotIndex == -1) {
                    roundOrderSwapData = new RoundOrderSwapData();
                    roundOrderSwapDataList.Add(roundOrderSwapData);
                    roundOrderSwapData.actor = curRoundOrderSlotData.actor;
                    roundOrderSwapData.fromSlot = -1;
                    roundOrderSwapData.toSlot = curRoundOrderSlotData.slotIndex;
                    roundOrderSwapData.swapType = RoundOrderSwapType.Appear;
                }
            }
            if (roundOrderSwapDataList.Count != 0) {
                roundOrderSwapDataMap.Add(RoundOrderSwapType.Appear, roundOrderSwapDataList);
            }
        } else {
            // First refresh: every actor appears at its own slot.
            RoundOrderSlotData slotData = null;
            RoundOrderSwapData roundOrderSwapData = null;
            List<RoundOrderSwapData> roundOrderSwapDataList = new List<RoundOrderSwapData>();
            for (int i = 0; i < currentSlotDataList.Count; i++) {
                slotData = currentSlotDataList[i];
                roundOrderSwapData = new RoundOrderSwapData();
                roundOrderSwapDataList.Add(roundOrderSwapData);
                roundOrderSwapData.actor = slotData.actor;
                roundOrderSwapData.fromSlot = -1;
                roundOrderSwapData.toSlot = slotData.slotIndex;
                roundOrderSwapData.swapType = RoundOrderSwapType.Appear;
            }
            if (roundOrderSwapDataList.Count != 0) {
                // Orders appearances by target slot, so entry 0, whose timing SwapRoutine waits
                // on, is the lowest slot.
                roundOrderSwapDataList.Sort((RoundOrderSwapData x, RoundOrderSwapData y) => { return x.toSlot.CompareTo(y.toSlot); });
                roundOrderSwapDataMap.Add(RoundOrderSwapType.Appear, roundOrderSwapDataList);
            }
        }

        // The new layout becomes the baseline for the next refresh. The entry objects are shared
        // by both lists until currentSlotDataList is rebuilt.
        previousSlotDataList.Clear();
        previousSlotDataList.AddRange(currentSlotDataList);

        // A refresh during an unfinished animation stops it and starts over with the new diff.
        if (updateRoutine != null) {
            StopCoroutine(updateRoutine);
            updateRoutine = null;
        }
        updateRoutine = UpdateRoundOrderRoutine();
        StartCoroutine(updateRoutine);
    }

    /// <summary>
    /// The three Start methods each restart their routine if it is already running rather than
    /// running two at once.
    /// </summary>
    public void StartDownRoutine() {
        if (downRoutine != null) {
            StopCoroutine(downRoutine);
            downRoutine = null;
        }
        downRoutine = DownRoutine();
        StartCoroutine(downRoutine);
    }

    public void StartUpRoutine() {
        if (upRoutine != null) {
            StopCoroutine(upRoutine);
            upRoutine = null;
        }
        upRoutine = UpRoutine();
        StartCoroutine(upRoutine);
    }

    public void StartShotRoutine() {
        if (shotRoutine != null) {
            StopCoroutine(shotRoutine);
            shotRoutine = null;
        }
        shotRoutine = ShotRoutine();
        StartCoroutine(shotRoutine);
    }

    /// <summary>
    /// Plays the prepared phases one after another. Each yielded SwapRoutine finishes before the
    /// next phase starts.
    /// </summary>
    private System.Collections.IEnumerator UpdateRoundOrderRoutine() {
        isRoundOrderUpdate = true;

        // Waits one frame before reading the swap map.
        yield return null;

        if (roundOrderSwapDataMap.Count != 0) {
            List<RoundOrderSwapData> roundOrderSwapDataList = null;
            if (roundOrderSwapDataMap.TryGetValue(RoundOrderSwapType.UseSkill, out roundOrderSwapDataList) == true) {
                yield return SwapRoutine(RoundOrderSwapType.UseSkill, roundOrderSwapDataList);
            }
            if (roundOrderSwapDataMap.TryGetValue(RoundOrderSwapType.Die, out roundOrderSwapDataList) == true) {
                yield return SwapRoutine(RoundOrderSwapType.Die, roundOrderSwapDataList);
            }
            if (roundOrderSwapDataMap.TryGetValue(RoundOrderSwapType.Disapper, out roundOrderSwapDataList) == true) {
                yield return SwapRoutine(RoundOrderSwapType.Disapper, roundOrderSwapDataList);
            }
            if (roundOrderSwapDataMap.TryGetValue(RoundOrderSwapType.Move, out roundOrderSwapDataList) == true) {
                yield return SwapRoutine(RoundOrderSwapType.Move, roundOrderSwapDataList);
            }
            if (roundOrderSwapDataMap.TryGetValue(RoundOrderSwapType.Appear, out roundOrderSwapDataList) == true) {
                yield return SwapRoutine(RoundOrderSwapType.Appear, roundOrderSwapDataList);
            }
        }

        isRoundOrderUpdate = false;
    }

    /// <summary>
    /// Animates one phase for all of its entries together. The wait length is taken from entry 0's
    /// object in every case except Move, which waits for the longest.
    /// </summary>
    private System.Collections.IEnumerator SwapRoutine(RoundOrderSwapType pRoundOrderSwapType,
        List<RoundOrderSwapData> pRoundOrderSwapDataList) {
        // Re-anchors every slot object to its bone before the phase starts, in case the skeleton
        // moved them.
        UpdateObjectPositions();

        RoundOrderSwapData currentSwapData = null;
        switch (pRoundOrderSwapType) {
            case RoundOrderSwapType.UseSkill: {
                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];

                    roundOrderObjects[currentSwapData.fromSlot].PlayAnimation(RoundOrderObjectComponent.ObjectAnimation.UseSkill, false);
                }

                // Entry 0 decides the wait, which assumes every entry's animation takes the same
                // time.
                currentSwapData = pRoundOrderSwapDataList[0];
                yield return new WaitForSeconds(roundOrderObjects[currentSwapData.fromSlot].GetProgress());

                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];

                    roundOrderObjects[currentSwapData.fromSlot].Hide();
                }

                break;
            }
            case RoundOrderSwapType.Appear: {
                // 等regenerationposition更新之後再直行
                yield return waitForEndOfFrame;

                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];

                    roundOrderObjects[currentSwapData.toSlot].Show();
                    // The second argument marks whether the object sits in the active-turn slot 0.
                    roundOrderObjects[currentSwapData.toSlot].SetActor(currentSwapData.actor, currentSwapData.toSlot == 0);
                    roundOrderObjects[currentSwapData.toSlot].PlayAnimation(RoundOrderObjectComponent.ObjectAnimation.Appear, false);
                    roundOrderObjects[currentSwapData.toSlot].StopAnimation(RoundOrderObjectComponent.ObjectAnimation.Idle, true);
                }

                currentSwapData = pRoundOrderSwapDataList[0];
                yield return new WaitForSeconds(roundOrderObjects[currentSwapData.toSlot].GetProgress());
                break;
            }
            case RoundOrderSwapType.Disapper: {
                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];

                    roundOrderObjects[currentSwapData.fromSlot].PlayAnimation(RoundOrderObjectComponent.ObjectAnimation.Disappear, false);
                }

                currentSwapData = pRoundOrderSwapDataList[0];
                yield return new WaitForSeconds(roundOrderObjects[currentSwapData.fromSlot].GetProgress());

                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];

                    roundOrderObjects[currentSwapData.fromSlot].Hide();
                }

                break;
            }
            // Moves are shown by animating each object from its old slot. The final state is then
            // rebuilt by hiding the sources and filling the targets.
            case RoundOrderSwapType.Move: {
                float moveWaitTime = 0.0f;
                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];
                    // The signed distance picks the animation. Slot 3 to slot 1 gives -2, so
                    // "Move_Minus_2"; slot 1 to slot 4 gives "Move_Plus_3". These names must match
                    // ObjectAnimation members for ParseEnum.
                    int slotDistance = currentSwapData.toSlot -
                                       currentSwapData.fromSlot;
                    bool slotDistanceIsMinus = slotDistance < 0;
                    string wantedAnim = slotDistanceIsMinus
                        ? "Move_Minus_" + Mathf.Abs(slotDistance)
                        : "Move_Plus_" + Mathf.Abs(slotDistance);
                    // The object restarts from its bone position plus the depth offset for its
                    // direction.
                    roundOrderObjects[currentSwapData.fromSlot].SetPosition(
                        GetBonePosition(AnchorPoint.SlotBones[currentSwapData.fromSlot]) +
                        (slotDistanceIsMinus ? minusMoveOffset : plusMoveOffset));
                    roundOrderObjects[currentSwapData.fromSlot].PlayAnimation(
                        UiHelper.ParseEnum<RoundOrderObjectComponent.ObjectAnimation>(wantedAnim), false);
                    // Keeps the longest animation time so the single wait below covers every move.
                    moveWaitTime = Mathf.Max(moveWaitTime, roundOrderObjects[currentSwapData.fromSlot].GetProgress());
                }

                yield return new WaitForSeconds(moveWaitTime);

                // Only the first entry that lands in slot 0 plays an extra active-turn animation.
                // Its name uses the distance covered, so fromSlot 2 gives "ActiveTurn2".
                for (int swapIndex = 0; swapIndex < pRoundOrderSwapDataList.Count; swapIndex++) {
                    currentSwapData = pRoundOrderSwapDataList[swapIndex];
                    if (currentSwapData.toSlot != 0) {
                        continue;
                    }

                    int activeTurnDelta = currentSwapData.toSlot - currentSwapData.fromSlot;
                    string activeTurnAnimName = "ActiveTurn" + Mathf.Abs(activeTurnDelta);
                    roundOrderObjects[currentSwapData.fromSlot].PlayAnimation(
                        UiHelper.ParseEnum<RoundOrderObjectComponent.ObjectAnimation>(activeTurnAnimName), false);
                    yield return new WaitForSeconds(roundOrderObjects[currentSwapData.fromSlot].GetProgress());
                    break;
                }

                // Waits one more end of frame before the slot objects are swapped.
                yield return waitForEndOfFrame;

                // All sources are hidden before any target is shown. A slot that is both a source
                // and a target therefore ends up shown, whatever order the entries are in.
                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];

                    roundOrderObjects[currentSwapData.fromSlot].Hide();
                }

                // A target may already be visible when it was not a source, so it is shown only if
                // it is inactive. It then takes the moving actor and loops idle.
                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];

                    if (!roundOrderObjects[currentSwapData.toSlot].isActive) {
                        roundOrderObjects[currentSwapData.toSlot].Show();
                    }
                    roundOrderObjects[currentSwapData.toSlot].SetActor(currentSwapData.actor, currentSwapData.toSlot == 0);
                    roundOrderObjects[currentSwapData.toSlot].PlayAnimation(RoundOrderObjectComponent.ObjectAnimation.Idle, true);
                }
                break;
            }
            case RoundOrderSwapType.Die: {
                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];

                    roundOrderObjects[currentSwapData.fromSlot].PlayAnimation(RoundOrderObjectComponent.ObjectAnimation.Die, false);
                }

                currentSwapData = pRoundOrderSwapDataList[0];
                yield return new WaitForSeconds(roundOrderObjects[currentSwapData.fromSlot].GetProgress());

                for (int i = 0; i < pRoundOrderSwapDataList.Count; i++) {
                    currentSwapData = pRoundOrderSwapDataList[i];

                    roundOrderObjects[currentSwapData.fromSlot].Hide();
                }

                break;
            }
        }
    }

    /// <summary>
    /// Snaps each slot object to the current world position of its slot bone.
    /// </summary>
    private void UpdateObjectPositions() {
        for (int i = 0; i < roundOrderObjects.Count; i++) {
            roundOrderObjects[i].SetPosition(GetBonePosition(AnchorPoint.SlotBones[i]));
        }
    }

    /// <summary>
    /// Leaves the current skin unchanged when UiHelper.FindSkin returns null.
    /// </summary>
    public void SetSkin(string skinName) {
        SkeletonContext item = UiHelper.FindSkin(skeletonAnimation, skinName);
        if (item != null) {
            skeletonAnimation.Skeleton.SetSkin(item);
        }
    }

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void SetParent(Transform parent, bool worldPositionStays) {
        gameObject.transform.SetParent(parent, worldPositionStays);
    }

    public void SetPosition(Vector3 position) {
        transform.position = position;
    }
    
    /// <summary>
    /// Plays the downgrade state on the strip's skeleton. For the animation's length it re-anchors
    /// the slot objects every frame so they follow the animated bones.
    /// </summary>
    private System.Collections.IEnumerator DownRoutine() {
        isRoundOrderDown = true;

        PlayAnimation(EffectNames.DowngradeState, false);

        // When the track is empty, GetAnimationEnd returns 0, so the loop is skipped and only the
        // final re-anchor runs.
        float waitTime = GetAnimationEnd();
        // Counts down by frame time. The last frame can overshoot the animation end by up to one
        // frame.
        while (waitTime > 0.0f) {
            UpdateObjectPositions();
            waitTime -= Time.deltaTime;
            yield return null;
        }

        // A last re-anchor after the countdown so the objects match the bones' final pose.
        UpdateObjectPositions();
        isRoundOrderDown = false;
    }

    /// <summary>
    /// Same scheme as DownRoutine, using the upgrade state and the isRoundOrderUp flag.
    /// </summary>
    private System.Collections.IEnumerator UpRoutine() {
        isRoundOrderUp = true;

        PlayAnimation(EffectNames.UpgradeState, false);

        float waitTime = GetAnimationEnd();
        while (waitTime > 0.0f) {
            UpdateObjectPositions();
            waitTime -= Time.deltaTime;
            yield return null;
        }

        UpdateObjectPositions();
        isRoundOrderUp = false;
    }
    
    /// <summary>
    /// Same scheme, playing the animation named "Shot_1".
    /// </summary>
    private System.Collections.IEnumerator ShotRoutine() {
        isRoundOrderShot = true;

        PlayAnimation("Shot_" + 1, false);

        float waitTime = GetAnimationEnd();
        while (waitTime > 0.0f) {
            UpdateObjectPositions();
            waitTime -= Time.deltaTime;
            yield return null;
        }

        UpdateObjectPositions();
        isRoundOrderShot = false;
    }

    /// <summary>
    /// Replaces whatever plays on track 0. An animation name that is not found is ignored.
    /// </summary>
    public void PlayAnimation(string animationName, bool loop) {
        AnimationLibrary.Animation wantedAnim = UiHelper.FindAnimation(skeletonAnimation, animationName);
        if (wantedAnim != null) {
            skeletonAnimation.state.SetAnimation(0, wantedAnim, loop);
        }
    }

    /// <summary>
    /// Queues the animation on track 0 after the current one, with a delay of 0.
    /// </summary>
    public void AddAnimation(string animationName, bool loop) {
        AnimationLibrary.Animation wantedAnim = UiHelper.FindAnimation(skeletonAnimation, animationName);
        if (wantedAnim != null) {
            skeletonAnimation.state.AddAnimation(0, wantedAnim, loop, 0.0f);
        }
    }

    /// <summary>
    /// Returns the end time of the animation on track 0, or 0 when nothing is playing. The
    /// bone-following routines use it as their duration in seconds.
    /// </summary>
    public float GetAnimationEnd() {
        TrackEntry currentAnim = skeletonAnimation.state.GetCurrent(0);
        if (currentAnim != null) {
            return currentAnim.AnimationEnd;
        }
        return 0.0f;
    }

    public Bone FindBone(string boneName) {
        return skeletonAnimation.skeleton.FindBone(boneName);
    }

    /// <summary>
    /// Bone WorldX and WorldY are in skeleton space, so they are passed through the skeleton's
    /// transform to get a world position. A missing bone falls back to the skeleton's own position.
    /// </summary>
    public Vector3 GetBonePosition(string boneName) {
        Bone bone = FindBone(boneName);
        if (bone != null) {
            return skeletonAnimation.transform.TransformPoint(new Vector3(bone.WorldX, bone.WorldY));
        }
        return skeletonAnimation.transform.position;
    }
}
