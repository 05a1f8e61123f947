/*
 * Shows a spell's name as a floating text line, colors it by spell kind, plays an animator state
 * and hides itself when that state ends. Awake maps levels 1 and 2 to child line objects and their
 * labels. ShowEffect looks up the spell and actor rows by timing and effect type and passes them
 * to ShowEffectData. ShowEffectData turns on only the line for the spell's level, writes the name
 * and colors, and restarts the coroutine that plays "EffType" and then calls Deactivate.
 */
using System.Collections;
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;
using Object = UnityEngine.Object;

//=====================================================
public class SpellInfoComponent : MonoBehaviour
{
    private Animator            _animator;
    private IEnumerator         _corAni;
    /// <summary>
    /// Keyed by spell level; only keys 1 and 2 are added, in Awake.
    /// </summary>
    private Dictionary<int, _LineItem>    _FontSizeList = new Dictionary<int, _LineItem>();

    public  bool        isActive { get { return gameObject.activeSelf; } }
    
    //컴포넌트의 초기화
    void Awake()
    {
        // Child paths carry the level: i = 0 gives level 1, "SpellInfo_Object_Line1" and
        // "SpellInfo_Label_L1SpellInfoText". These children must exist, or Awake throws when it
        // reads .gameObject from a null Find result.
        for(int i = 0; i < 2; i++)
        {
            int _nLayer = i + 1;

            var _infoItem       = new _LineItem();
            _FontSizeList   .Add(_nLayer, _infoItem);
            _infoItem.LineObject = transform.Find(string.Format("SpellInfo_UIPosition_AniPosition/SpellInfo_Object_Line{0}",          _nLayer)).gameObject;
            _infoItem.LineLabel  = _infoItem.LineObject.transform.Find(string.Format("SpellInfo_Label_L{0}SpellInfoText", _nLayer)).GetComponent<UILabel>();
        }
        
        _animator = GetComponent<Animator>();
    }

    public void ShowEffect(EffectTiming pTiming, EffectCatalog.EffType pEffType, CombatJudgement pJudgement)
    {
        var _spellAction = Singleton<SpellTable>.Instance.Get(pTiming, pEffType);
        var _actorData   = Singleton<DataTable>.Instance.Get(pTiming);
        ShowEffectData(_spellAction, _actorData, pJudgement);
    }

    //데이터 설정
    public void ShowEffectData(SpellData pSpellAction, ActorData2 pActorData, CombatJudgement pJudgement)
    {
        // A disabled spell only hides the component; no label or color is set.
        if (false == pSpellAction.IsEnabled)
        {
            Deactivate();
            return;
        }

        // 크기에 따른 라인 오브젝트 설정
        foreach(var _pair in _FontSizeList)
        {
            // Only the line whose key equals the level stays active; a level with no entry, such
            // as 3, hides every line and reaches the error branch below.
            _pair.Value.LineObject.SetActive(_pair.Key == pSpellAction.Level);
        }

        _LineItem _layerItem;
        if(_FontSizeList .TryGetValue(pSpellAction.Level, out _layerItem))
        {
            // Built from the actor id and spell shape, e.g. id 7 with shape Buff gives "7_Buff".
            string _strInfoType = string.Format("{0}_{1}", pActorData.Id, pSpellAction.Shape);

            _SetActive        (_layerItem.LineLabel, pSpellAction.Name);
            _SetSpellInfoColor(ref _layerItem, pSpellAction.Shape, pJudgement, pSpellAction.Level, _strInfoType);

            // Stopping the previous coroutine lets a repeated show replay the animation from the
            // start instead of being hidden early by an older timer.
            if (null != _corAni)
            {
                StopCoroutine(_corAni);
                _corAni = null;
            }

            _corAni = _CoroutineAniFinish("EffType");
            StartCoroutine(_corAni);
        }
        else
        {
            var _log = string.Format("찾을 수 없는 UILineSize ({0})입니다", pSpellAction.Level);
            // Reported with category Unknown; every line stays hidden and the component stays
            // active.
            PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Unknown, _log, 1);
        }
    }

    //보이기
    public void Activate()
    {
        gameObject.SetActive(true);
    }

    //숨기기
    public void Deactivate()
    {
        gameObject.SetActive(false);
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

    //액티브 설정
    void _SetActive(UILabel pLabel, string pInfo)
    {
        pLabel.text = pInfo;
    }

    /// <summary>
    /// Buff uses PrimaryTint with HighlightTint as the effect color, Debuff uses SecondaryTint with
    /// ShadowTint, and Neutral uses TertiaryTint with OutlineTint. Other kinds, or a missing battle
    /// scriptable, leave the colors from the last show.
    /// </summary>
    void _SetSpellInfoColor(ref _LineItem pInfo, SpellKind pType, CombatJudgement pJudgement, int pSize, string pStrInfoType)
    {
        var _battleScriptable = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable();
        if (null == _battleScriptable) return;
        
        switch(pType)
        {
            case SpellKind.Buff:
                if(pSize == 1)
                {
                    pInfo.LineLabel .color       = _battleScriptable.PrimaryTint;
                    pInfo.LineLabel .effectColor = _battleScriptable.HighlightTint;
                }
                else
                {
                    pInfo.LineLabel .color       = _battleScriptable.PrimaryTint;
                    pInfo.LineLabel .effectColor = _battleScriptable.HighlightTint;
                }
                break;
                
            case SpellKind.Debuff:
                if(pSize == 1)
                {
                    pInfo.LineLabel .color       = _battleScriptable.SecondaryTint;
                    pInfo.LineLabel .effectColor = _battleScriptable.ShadowTint;
                }
                else
                {
                    pInfo.LineLabel .color       = _battleScriptable.SecondaryTint;
                    pInfo.LineLabel .effectColor = _battleScriptable.ShadowTint;
                }
                break;
                
            case SpellKind.Neutral:
                if(pSize == 1)
                {
                    pInfo.LineLabel .color       = _battleScriptable.TertiaryTint;
                    pInfo.LineLabel .effectColor = _battleScriptable.OutlineTint;
                }
                else
                {
                    pInfo.LineLabel .color       = _battleScriptable.TertiaryTint;
                    pInfo.LineLabel .effectColor = _battleScriptable.OutlineTint;
                }
                break;
                
            default:
                break;
        }        
    }

    IEnumerator _CoroutineAniFinish(string pAnimationName)
    {
        // Rebind resets the animator, and Update(0) applies the Play at once, so the state info
        // read next belongs to the new state and not to the one that was playing.
        _animator.Rebind();
        _animator.Play(pAnimationName);
        _animator.Update(0f);
        // Waits the length, in seconds, of the current state on layer 0, then hides the component.
        yield return new WaitForSeconds(_animator.GetCurrentAnimatorStateInfo(0).length);
        Deactivate();
    }

    //크기별 UI 오브젝트의 정보
    class _LineItem
    {
        public GameObject   LineObject;
        public UILabel      LineLabel;
    };
}
