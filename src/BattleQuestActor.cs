/*
 * Represents one battle quest slot on screen. Awake instantiates an info panel prefab from the
 * configured path and parents it to this actor. Setup then resets the actor, loads four animation
 * players (frame, icon image, background, skeleton) and places the info panel at the frame's info
 * anchor. Each Play method sends the same clip name, taken from an ActorAnimation member, to all
 * four players. Setup must run before any Play method or GetAppearDuration, because the players
 * get their assets only there.
 */
using UnityEngine;

public class BattleQuestActor : MonoBehaviour
{
    /// <summary>
    /// Separate instantiated object owned by this actor; OnDestroy destroys its GameObject and
    /// drops the reference.
    /// </summary>
    private BattleQuestInfoComponent _infoComponent;
    public int slotIndex { get; private set; }
    public int skillIndex { get; private set; }
    /// <summary>
    /// These players all take this actor's transform as parent in Setup, and every Play method
    /// below drives all four with the same clip name.
    /// </summary>
    AnimationPlayer _framePlayerContainer = new AnimationPlayer();
    AnimationPlayer _imagePlayerContainer = new AnimationPlayer();

    AnimationPlayer _bgPlayerContainer = new AnimationPlayer();
    AnimationPlayer _skeletonPlayerContainer = new AnimationPlayer();
    
    void Awake()
    {
        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();

        // Loads the prefab asset by path and then instantiates a copy, so the loaded asset itself
        // is never changed.
        GameObject objInfo = UiHelper.Load<GameObject>(battleScriptable.BattleQuestPaths.infoPath);
        GameObject objInfoComponent = Instantiate(objInfo);

        _infoComponent = objInfoComponent.GetComponent<BattleQuestInfoComponent>();
        // The prefab may lack the component, so one is added; after this _infoComponent is never
        // null.
        if (_infoComponent == null)
        {
            _infoComponent = objInfoComponent.AddComponent<BattleQuestInfoComponent>();
        }
        // Passing false keeps the panel's local offsets relative to the actor instead of its
        // current world placement.
        _infoComponent.AttachTo(transform, false);
    }

    void OnDestroy()
    {
        if (_infoComponent != null && _infoComponent.gameObject != null)
        {
            Destroy(_infoComponent.gameObject);
            _infoComponent = null;
        }
    }


    /// <summary>
    /// 상태를 초기화한다.
    /// </summary>
    public void ResetState()
    {
        // Clears both indices to 0 and resets every player, so Setup on a reused actor starts from
        // a clean state.
        slotIndex = 0;
        skillIndex = 0;
        _framePlayerContainer.Reset();
        _imagePlayerContainer.Reset();
        _bgPlayerContainer.Reset();
        _skeletonPlayerContainer.Reset();
    }
    
    /// <summary>
    /// 실질적인 프레임 설정
    /// </summary>
    public void Setup(QuestSlotData value, int slotIndex)
    {
        ResetState();
        
        // The slot index comes from the caller (the manager passes its loop index); the skill
        // index comes from the slot data.
        this.slotIndex = slotIndex;
        this.skillIndex = value.skillIndex;
        
        BattleScriptable battleScriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        BattleScriptable.BattleQuestPathData questPathData = battleScriptable.BattleQuestPaths;
        
        //프레임 할당
        _framePlayerContainer.SetPlayer(questPathData.framePath);
        _framePlayerContainer.SetTransform(transform, false);
        // pickMaterial is passed as its ToString name; only the frame and background receive this
        // call, not the icon image or skeleton.
        _framePlayerContainer.Set(value.pickMaterial.ToString());
        
        //아이콘 이미지 할당
        _imagePlayerContainer.SetPlayer(questPathData.imagePath);
        _imagePlayerContainer.SetTransform(transform, false);
        
        //배경 할당
        _bgPlayerContainer.SetPlayer(questPathData.bgPath);
        _bgPlayerContainer.SetTransform(transform, false);
        _bgPlayerContainer.Set(value.pickMaterial.ToString());

        
        //재료 아이콘 스파인 및 설정값 세팅
        string skeletonPath = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.BattleQuestStillSpineDataName, value.spineIndex);
        _skeletonPlayerContainer.SetPlayer(skeletonPath);
        _skeletonPlayerContainer.SetTransform(transform, false);

        if (_infoComponent != null)
        {
            // Reads the anchor from the frame player, so the frame must already be set up above
            // this line.
            _infoComponent.SetWorldPosition(_framePlayerContainer.GetAnchorPosition(AnchorPoint.info));
        }
    }
    
    /// <summary>
    /// Member names double as clip names through ToString, so renaming a member changes which clip
    /// is requested.
    /// </summary>
    public enum ActorAnimation
    {
        Appear = 0,
        Idle,
        StartInfo_Start,
        StartInfo_Idle,
        StartInfo_End,
    }
    public void Appear()
    {
        // Each player plays Appear once (loop false) and then queues Idle as a looping follow-up.
        _framePlayerContainer.Play(ActorAnimation.Appear.ToString(), false);
        _framePlayerContainer.PlayNext(ActorAnimation.Idle.ToString(), true);

        _imagePlayerContainer.Play(ActorAnimation.Appear.ToString(), false);
        _imagePlayerContainer.PlayNext(ActorAnimation.Idle.ToString(), true);
        
        _bgPlayerContainer.Play(ActorAnimation.Appear.ToString(), false);
        _bgPlayerContainer.PlayNext(ActorAnimation.Idle.ToString(), true);
        
        _skeletonPlayerContainer.Play(ActorAnimation.Appear.ToString(), false);
        _skeletonPlayerContainer.PlayNext(ActorAnimation.Idle.ToString(), true);
    }
    public void PlayStartInfoStart()
    {
        _framePlayerContainer.Play(ActorAnimation.StartInfo_Start.ToString(), false);
        _imagePlayerContainer.Play(ActorAnimation.StartInfo_Start.ToString(), false);
        
        _bgPlayerContainer.Play(ActorAnimation.StartInfo_Start.ToString(), false);
        _skeletonPlayerContainer.Play(ActorAnimation.StartInfo_Start.ToString(), false);
    }
    public void PlayStartInfoIdle()
    {
        // Only this stage loops; StartInfo_Start and StartInfo_End play once.
        _framePlayerContainer.Play(ActorAnimation.StartInfo_Idle.ToString(), true);
        _imagePlayerContainer.Play(ActorAnimation.StartInfo_Idle.ToString(), true);

        _bgPlayerContainer.Play(ActorAnimation.StartInfo_Idle.ToString(), true);
        _skeletonPlayerContainer.Play(ActorAnimation.StartInfo_Idle.ToString(), true);
    }
    public void PlayStartInfoEnd()
    {
        _framePlayerContainer.Play(ActorAnimation.StartInfo_End.ToString(), false);
        _imagePlayerContainer.Play(ActorAnimation.StartInfo_End.ToString(), false);
        
        _bgPlayerContainer.Play(ActorAnimation.StartInfo_End.ToString(), false);
        _skeletonPlayerContainer.Play(ActorAnimation.StartInfo_End.ToString(), false);
    }
    /// <summary>
    /// Uses only the frame player's longest motion time; the manager waits this long between
    /// sequence stages.
    /// </summary>
    public float GetAppearDuration()
    {
        return _framePlayerContainer.GetMaxMotionTime();
    }
}
