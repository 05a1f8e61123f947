/*
 * Wraps one boss instance made from a prefab and its Spine SkeletonAnimation. SpawnBoss picks the
 * prefab path from the battle scriptable by BossType, removes any previous instance, instantiates
 * the prefab and caches its SkeletonAnimation. The animation, skin, transform and visibility
 * methods all act on that cached object and component, so they need SpawnBoss to have succeeded
 * first. Animations always run on Spine track 0, and the isActive and isDisplay flags record the
 * last visibility call.
 */
using Spine;
using Spine.Unity;
using UnityEngine;
using PELRINEX.Libs;

public class BossView {
    public enum BossType {
        Element = 0,
        AncientGod,
    }

    public int BossId;

    public bool isActive { get; private set; }
    public bool isDisplay { get; private set; }

    public BossType bossType { get; private set; }

    private GameObject _object;

    private SkeletonAnimation _spineAnimation;

    public void SpawnBoss(BossType arg_type) {
        // bossType is stored before any early return, so it holds the requested type even when the
        // spawn fails and no object exists.
        bossType = arg_type;

        // The previous instance is removed first, so repeated spawns leave no old object behind,
        // and any failed spawn below ends with no object.
        DestroyBoss();

        var scriptable = PELRINEXScriptableManager.Instance.GetBattleScriptable();
        if(scriptable == null) {
            return;
        }

        string resourcePath = string.Empty;
        switch(arg_type) {
        case BossType.Element: 
            resourcePath = scriptable.EnemyBossPaths.upgradeStepPath;
            break;
        case BossType.AncientGod: 
            resourcePath = scriptable.EnemyBossSecondaryPaths.upgradeStepPath;
            break;
        // Reached only for values outside the two named members, such as a cast (BossType)5. The
        // error is reported under EnumSetting and nothing is spawned.
        default:

            string errMsg = string.Format("{0}의 {1} 설정이 되어 있지않습니다", arg_type.GetType().Name, arg_type);
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, errMsg, 1);
            return;
        }

        if(string.IsNullOrEmpty(resourcePath)) {
            string errMsg = string.Format("리소스 경로가 없습니다");
            ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.ResourceLoad, errMsg, 1);
            return;
        }

        GameObject founded = UiHelper.LoadResource<GameObject>(resourcePath);
        _object = GameObject.Instantiate(founded);
        // The component is looked up once here and cached, and every animation and skin method
        // goes through this reference.
        _spineAnimation = _object.GetComponent<SkeletonAnimation>();
    }

    public void DestroyBoss() {
        // The component reference is cleared even when no object exists.
        _spineAnimation = null;
        
        if(_object != null) {
            // Unity destroys the object at the end of the frame, but the field is cleared at once,
            // so later calls in the same frame no longer see it.
            GameObject.Destroy(_object);
            _object = null;
        }
    }

    public void SetAnimation(string reqEntState, bool arg_loop) {
        // Track 0 is replaced only when a matching animation is found. Otherwise the call does
        // nothing.
        AnimationLibrary.Animation resultAnimate = UiHelper.FindSpineAnimation(_spineAnimation, reqEntState);
        if(resultAnimate != null) {
            _spineAnimation.state.SetAnimation(0, resultAnimate, arg_loop);
        }
    }

    public void QueueAnimation(string arg_state, bool arg_loop) {
        AnimationLibrary.Animation resultAnimate = UiHelper.FindSpineAnimation(_spineAnimation, arg_state);
        if(resultAnimate != null) {
            // The queued entry starts right after the current entry on track 0 ends, with a delay
            // of 0.
            _spineAnimation.state.QueueAnimation(0, resultAnimate, arg_loop, 0f);
        }
    }

    public float GetCurrentAnimationEnd() {
        TrackEntry currentState = _spineAnimation.state.GetCurrent(0);
        // An empty track 0 gives an end time of 0.
        if(currentState == null) {
            return 0;
        }

        return currentState.AnimationEnd;
    }

    public bool IsAnimating() {
        TrackEntry currentState = _spineAnimation.state.GetCurrent(0);
        if(currentState == null) {
            return false;
        }

        // The boss counts as animating while another entry is queued or the current one has not
        // finished a full play. For example, a single non-looping entry halfway through gives
        // true, and after it ends with nothing queued it gives false.
        return currentState.Next != null || !currentState.IsComplete;
    }

    public void SetSkinByIndex(int arg_skinIndex) {
        // The skin is looked up by the index's decimal text, so index 2 searches for "2".
        SkeletonContext resultSkin = UiHelper.FindSpineSkin(_spineAnimation, arg_skinIndex.ToString());
        if(resultSkin != null) {
            _spineAnimation.Skeleton.SetSkin(resultSkin);
        }
    }

    public void SetParent(Transform parent, bool arg_active) {
        // The second argument is Unity's worldPositionStays flag.
        _object.transform.SetParent(parent, arg_active);
    }

    public void SetPosition(Vector3 position) {
        _object.transform.position = position;
    }

    public Transform GetTransform() {
        return _object.transform;
    }

    public void Activate() {
        _object.SetActive(true);
        // Activate and Deactivate set both flags, while Show and Hide change only isDisplay, so a
        // hidden boss keeps isActive true.
        isActive = true;
        isDisplay = true;
    }

    public void Deactivate() {
        _object.SetActive(false);
        isActive = false;
        isDisplay = false;
    }

    public void Show() {
        _object.SetActive(true);
        isDisplay = true;
    }

    public void Hide() {
        _object.SetActive(false);
        isDisplay = false;
    }

}
