/*
 * Drives one entry of a round-order display made of a view and a thumbnail, both created with the
 * component and parented under its transform in Awake. SetActor picks the view's skin from turn
 * state and team, and the thumbnail's skin from the companion table. While shown, a coroutine
 * moves the thumbnail onto a bone of the view every frame. Animations are sent by the same name to
 * both parts.
 */
using System.Collections;
using UnityEngine;

public class RoundOrderObjectComponent : MonoBehaviour
{
    /// <summary>
    /// Handle of the running FollowAnchor coroutine, kept so Show and Hide can stop it; null
    /// whenever nothing is following.
    /// </summary>
    private IEnumerator followRoutine;
    private RoundOrderView view = new RoundOrderView();
    private SpineThumbnail thumbnail = new SpineThumbnail();

    public bool isActive
    {
        get { return gameObject.activeSelf; }
    }

    public int slot { get; set; }

    private void Awake()
    {
        view.Load();
        thumbnail.Init();
        // Passing false keeps each part's local transform, so it sits relative to this object
        // instead of keeping its world placement.
        view.SetParent(transform, false);
        thumbnail.SetParent(transform, false);
    }

    private void OnDestroy()
    {
        // Releases what Awake loaded and created.
        view.Unload();
        thumbnail.Destroy();
    }

    public void Show()
    {
        // The object is activated before starting the coroutine, since Unity cannot start a
        // coroutine on an inactive object; an earlier routine is stopped first so repeated Show
        // calls leave only one running.
        gameObject.SetActive(true);
        if (followRoutine != null)
        {
            StopCoroutine(followRoutine);
            followRoutine = null;
        }
        followRoutine = FollowAnchor();
        StartCoroutine(followRoutine);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        // Clearing the handle keeps followRoutine null while nothing is following.
        if (followRoutine != null)
        {
            StopCoroutine(followRoutine);
            followRoutine = null;
        }
    }

    public void AttachTo(Transform parent, bool worldPositionStays)
    {
        gameObject.transform.SetParent(parent, worldPositionStays);
    }

    public void SetPosition(Vector3 position)
    {
        transform.position = position;
    }

    /// <summary>
    /// While shown, this lasts only until the next frame, because FollowAnchor overwrites the
    /// thumbnail position every frame.
    /// </summary>
    public void SetOffset(Vector3 offset)
    {
        thumbnail.SetPosition(offset);
    }

    public void SetActor(CompanionActor actor, bool isActiveTurn)
    {
        TurnState state = isActiveTurn ? TurnState.ActiveTurn : TurnState.Waiting;
        // Any actor type other than Ally counts as Enemy, so the skin is "ActiveTurn_Ally" or
        // "ActiveTurn_Enemy" on an active turn, otherwise "Ally" or "Enemy".
        string team = actor.actorType == CompanionActor.ActorType.Ally ? "Ally" : "Enemy";
        if (state == TurnState.ActiveTurn)
        {
            view.ApplySkin(string.Format("{0}_{1}", TurnState.ActiveTurn, team));
        }
        else
        {
            view.ApplySkin(string.Format("{0}", team));
        }
        // The thumbnail skin is looked up by the actor's base data index.
        CompanionData2 data = Singleton<CompanionTable>.Instance.GetData(actor.GetCurrentData().baseData.index);
        thumbnail.SetSkin(data.Thumbnail);
    }

    public void PlayAnimation(ObjectAnimation animation, bool loop)
    {
        thumbnail.SetAnimation(GetAnimationName(animation), loop);
        view.SetAnimation(GetAnimationName(animation), loop);
    }

    public void StopAnimation(ObjectAnimation animation, bool reset)
    {
        thumbnail.AddAnimation(GetAnimationName(animation), reset);
        view.AddAnimation(GetAnimationName(animation), reset);
    }

    public float GetProgress()
    {
        return view.GetAnimationEnd();
    }

    private static string GetAnimationName(ObjectAnimation animation)
    {
        // The seven ActiveTurn values gain an underscore after their prefix, so ActiveTurn3
        // becomes "ActiveTurn_3"; every other value, such as Move_Plus_2, is returned as its enum
        // name. The range test relies on ActiveTurn1 to ActiveTurn7 keeping the consecutive values
        // 0 to 6.
        string name = animation.ToString();
        if (animation >= ObjectAnimation.ActiveTurn1 && animation <= ObjectAnimation.ActiveTurn7)
        {
            return "ActiveTurn_" + name.Substring("ActiveTurn".Length);
        }
        return name;
    }

    private IEnumerator FollowAnchor()
    {
        while (true)
        {
            // Slot 0 tracks the ThumbnailNode bone and any other slot the ThumbnailActiveTurnNode
            // bone; the loop runs until Hide or Show stops it.
            Vector3 bonePosition = view.GetBonePosition(slot == 0 ? AnchorPoint.ThumbnailNode : AnchorPoint.ThumbnailActiveTurnNode);
            thumbnail.SetPosition(bonePosition);
            yield return null;
        }
    }

    public enum ObjectAnimation
    {
        ActiveTurn1 = 0,
        ActiveTurn2 = 1,
        ActiveTurn3 = 2,
        ActiveTurn4 = 3,
        ActiveTurn5 = 4,
        ActiveTurn6 = 5,
        ActiveTurn7 = 6,
        Appear = 7,
        Die = 8,
        Disappear = 9,
        Idle = 10,
        Rotate = 11,
        Move_Minus_1 = 12,
        Move_Minus_2 = 13,
        Move_Minus_3 = 14,
        Move_Minus_4 = 15,
        Move_Minus_5 = 16,
        Move_Minus_6 = 17,
        Move_Minus_7 = 18,
        Move_Plus_1 = 19,
        Move_Plus_2 = 20,
        Move_Plus_3 = 21,
        Move_Plus_4 = 22,
        Move_Plus_5 = 23,
        Move_Plus_6 = 24,
        Move_Plus_7 = 25,
        UseSkill = 26,
    }

    private enum TurnState
    {
        ActiveTurn = 0,
        Waiting = 1,
        SkillActiveTurn = 2,
        SkillWaiting = 3,
    }
}
