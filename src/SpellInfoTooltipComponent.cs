/*
 * Fills a spell tooltip from one entry of an actor's spell duration list. RefreshTooltip reads the
 * entry selected by durationIndex, looks up its spell row by timing and effect type, and sends
 * each field to a setter that writes one label or sprite. Callers set spellTurnComponent and
 * durationIndex before refreshing.
 */
using UnityEngine;

using PELRINEX.Libs;

//=====================================================
public class SpellInfoTooltipComponent : MonoBehaviour
{
    public SpellTurnComponent   spellTurnComponent      { get; set; }
    public GameObject           rootObject;
    /// <summary>
    /// One-based: 1 reads the first entry of spellDurationList, so 0 is out of range.
    /// </summary>
    public int                  durationIndex;
    public UILabel              titleLabel;
    public UILabel              descriptionLabel;
    public UISprite             iconSprite;
    public UISprite             backSprite;
    public UISprite             frameSprite;
    public UILabel              phaseLabel;

    public void SetRootActive(bool pEnable)
    {
        rootObject.SetActive(pEnable);
    }

    public void RefreshTooltip()
    {        
        var _spell   = spellTurnComponent.actorData.spellDurationList[durationIndex - 1];
        var _spellA  = Singleton<SpellTable>.Instance.Get(_spell.timing, _spell.effectType);
        // With no matching spell row the tooltip keeps its previous contents.
        if(null == _spellA) return;

        SetTitle                    (      _spellA.Name      );
        SetDescription              (      _spellA.Description    );
        SetIcon                     (      _spellA.IconPath );
        SetFrame                    (      _spellA.Tag );
        SetBackground               (      _spellA.Shape        );
        SetPhaseText                (      _spellA.Target,_spell.duration);
    }

    public void SetTitle(string pStr)
    {
        titleLabel.text = pStr;
    }

    public void SetDescription(string pStr)
    {
        descriptionLabel.text = pStr;
    }

    public void SetIcon(string pStr)
    {
        iconSprite.spriteName = pStr;
    }    

    public void SetFrame(string pStr)
    {
        // The spell's Tag arrives here and becomes backSprite's sprite name.
        backSprite.spriteName = pStr;
    }

    public void SetBackground(SpellKind pKind)
    {
        // The kind's enum name picks the sprite, e.g. Buff gives "SpellBack_Buff".
        frameSprite.spriteName = string.Format("SpellBack_{0}", pKind);
    }

    public void SetPhaseText(EffectTiming pType, int pPhase)
    {
        // Target Spell_Inter_CurPhase shows "P"; any other target shows the remaining duration,
        // e.g. 2 shows "2".
        if(pType == EffectTiming.Spell_Inter_CurPhase)
        {
            phaseLabel.text = string.Format("P");
            return;
        }

        phaseLabel.text = string.Format("{0}", pPhase);
    }
}
