/*
 * Plays a three-part Spine effect when a spell is gained and hides it when the middle part
 * finishes. Awake builds the parts from prefab paths in the battle scriptable and parents them
 * under this object. Initialize starts the SpellGet animation on each part and picks a skin for
 * each from the text, the spell kind and the turn. The end of ImpactSpine's animation deactivates
 * the whole object. Show/Activate and Hide/StopAndHide keep isDisplay matching the object's active
 * state.
 */
using System.Collections;
using PELRINEX.Libs;
using Spine;
using Spine.Unity;
using UnityEngine;

//=====================================================
public class SpellGetComponent : MonoBehaviour
{
    /// <summary>
    /// Passed to _SetAttachment, where it is looked up as an animation name on all three skeletons.
    /// </summary>
    private static readonly string _kSkinName = "SpellGet";

    public SkeletonAnimation CastSpine;   
    public SkeletonAnimation ImpactSpine;      
    public SkeletonAnimation GroundSpine;  

    private IEnumerator _corAni;
    /// <summary>
    /// Reads activeSelf, so an inactive parent does not make this false, unlike isDisplay, which
    /// only the methods below change.
    /// </summary>
    public  bool        isActive { get { return gameObject.activeSelf; } }
    public  bool        isDisplay { get; private set; }

    void Awake()
    {
        BattleScriptable _pfbs = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();

        var _pfbAuraBack  = _pfbs.SpellGetPath;
        var _pfbSpellGet  = _pfbs.SpellFxPath;
        var _pfbAuraFront = _pfbs.SkillDetailPath;

        var _goAuraBack  = UiHelper.LoadResourcesPrefab<GameObject>(_pfbAuraBack);
        var _goSpellGet  = UiHelper.LoadResourcesPrefab<GameObject>(_pfbSpellGet);
        var _goAuraFront = UiHelper.LoadResourcesPrefab<GameObject>(_pfbAuraFront);

        var _clsAuraBack  = Instantiate(_goAuraBack);
        var _clsSpellGet  = Instantiate(_goSpellGet);
        var _clsAuraFront = Instantiate(_goAuraFront);

        // Passing false keeps each prefab's local position, rotation and scale relative to this
        // object instead of its world placement.
        _clsAuraBack  .transform.SetParent(transform, false);
        _clsSpellGet  .transform.SetParent(transform, false);
        _clsAuraFront .transform.SetParent(transform, false);

        CastSpine   = _clsAuraBack .GetComponent<SkeletonAnimation>();
        ImpactSpine = _clsSpellGet .GetComponent<SkeletonAnimation>();
        GroundSpine = _clsAuraFront.GetComponent<SkeletonAnimation>();

        // Only ImpactSpine reports completion, so its animation length decides how long the group
        // stays visible.
        ImpactSpine.state.Complete += OnCompleteTrackEntry;
    }

    void OnDestroy()
    {
        // The instantiated effect objects are destroyed with this component and the references are
        // cleared.
        if(CastSpine   != null && CastSpine  .gameObject != null) { Destroy(CastSpine  .gameObject); CastSpine   = null; }
        if(ImpactSpine != null && ImpactSpine.gameObject != null) { Destroy(ImpactSpine.gameObject); ImpactSpine = null; }
        if(GroundSpine != null && GroundSpine.gameObject != null) { Destroy(GroundSpine.gameObject); GroundSpine = null; }
    }

    //데이터 설정
    public void Initialize(string pText, SpellKind pInfoType, int pTurn)
    {
        // Animations are set before skins, each on track 0 without looping; a name the helpers
        // cannot find is skipped and that skeleton keeps its current state.
        _SetAttachment(CastSpine  , _kSkinName);
        _SetAttachment(ImpactSpine, _kSkinName);
        _SetAttachment(GroundSpine, _kSkinName);

        _SetAnimationSkin(CastSpine  , pText);
        _SetAnimationSkin(ImpactSpine, pInfoType.ToString());
        // The turn becomes a skin name as plain digits, e.g. turn 3 selects skin "3".
        _SetAnimationSkin(GroundSpine, string.Format("{0}", pTurn));
    }

    //보이기
    public void Activate()
    {
        gameObject.SetActive(true);
        isDisplay = true;
    }

    //숨기기
    public void StopAndHide()
    {
        // Clearing ImpactSpine's tracks drops its current animation, so a later Activate does not
        // resume it; the other two skeletons keep their tracks.
        ImpactSpine.state.ClearTracks();
        gameObject.SetActive(false);
        isDisplay = false;
    }

    //보이기
    public void Show()
    {
        gameObject.SetActive(true);
        isDisplay = true;
    }

    //숨기기
    public void Hide()
    {
        gameObject.SetActive(false);
        isDisplay = false;
    }

    public void SetParentTransform(Transform pParent, bool pBoolean)
    {
        gameObject.transform.SetParent(pParent, pBoolean);
    }

    //게임오브젝트의 좌표 설정
    public void SetPosition(Vector3 pVector)
    {
        transform.position = pVector;
    }

    //스킨을 설정
    void _SetAnimationSkin(SkeletonAnimation pAnimation, string pSkinName)
    {
        SkeletonContext newSkin = UiHelper.FindSkin(pAnimation, pSkinName);
        if (null != newSkin)
        {
            // With no matching skin the skeleton keeps whatever skin it had.
            pAnimation.skeleton.SetSkin(newSkin);
        }
    }

    //애니메이션 클립을 설정
    void _SetAttachment(SkeletonAnimation pAnimation, string pAttachmentName)
    {
        AnimationLibrary.Animation newAnimation = UiHelper.FindSpineAnimation(pAnimation, pAttachmentName);
        if (null != newAnimation)
        {
            // Replaces whatever runs on track 0, playing the clip once.
            pAnimation.state.SetAnimation(0, newAnimation, false);
        }
    }

    //애니메이션이 끝나면.
    void OnCompleteTrackEntry(TrackEntry trackEntry)
    {
        _OnCompleteTrackEntry();
    }

    //애니메이션이 끝나면.
    void _OnCompleteTrackEntry()
    {
        // Runs from the Complete event subscribed in Awake.
        gameObject.SetActive(false);
        isDisplay = false;
    }
}
