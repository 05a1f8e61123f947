/*
 * Fills one grid row with a spell turn's sprites, turn count, name and description. SetGridData
 * stores the SpellTurnData and redraws, and UpdateGridItem redraws again when the row is
 * refreshed. Refresh finds the spell's display data in SpellTable by the turn's timing and effect
 * type, and stops early if either is missing.
 */
using UnityEngine;

public class BattlePlayCompanionInfo_SpellTurnGridItem : InfinityGridItem
{
    SpellTurnData spellTurn;

    BattlePlayDlg battlePlayDlg;

    public enum SpellTurnElement
    {
        CompanionInfo_Sprite_STSpellType,
        CompanionInfo_Sprite_STSpellIcon,
        CompanionInfo_Sprite_STSpellImageText,
        CompanionInfo_Label_STSpellTurn,
        CompanionInfo_Label_STSpellText,
        CompanionInfo_Label_STSpellDescText,
    }

    protected override void OnInit()
    {
        base.OnInit();
        BindElements<SpellTurnElement>();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);
        // Only the second slot is read; any value that is not a SpellTurnData becomes null through
        // the cast, and Refresh then leaves the row unchanged.
        spellTurn = obj[1] as SpellTurnData;
        Refresh();
    }

    public override void UpdateGridItem()
    {
        base.UpdateGridItem();

        if (spellTurn == null)
        {
            return;
        }

        Refresh();
    }

    void Refresh()
    {
        if (spellTurn == null)
            return;

        if (battlePlayDlg == null)
        { battlePlayDlg = UiHelper.FindDialog<BattlePlayDlg>(); }

        // A null result leaves every widget showing its previous values.
        SpellData spellData = Singleton<SpellTable>.Instance.Get(spellTurn.data.timing, spellTurn.data.effectType);
        if (spellData == null)
            return;

        // The background sprite name is built from the shape, so a Shape of 3 gives "SpellBack_3".
        SetSprite(SpellTurnElement.CompanionInfo_Sprite_STSpellType, string.Format("SpellBack_{0}", spellData.Shape));
        SetSprite(SpellTurnElement.CompanionInfo_Sprite_STSpellIcon, spellData.IconPath);
        SetSprite(SpellTurnElement.CompanionInfo_Sprite_STSpellImageText, spellData.Tag);

        EffectTiming timing = spellTurn.data.timing;
        // Current-phase spells show "P" in place of a count; any other timing shows the duration,
        // so a duration of 2 shows "2".
        switch (timing)
        {
            case EffectTiming.Spell_Inter_CurPhase:
                SetLabel(SpellTurnElement.CompanionInfo_Label_STSpellTurn, string.Format("{0}", "P"));
                break;
            default:
                SetLabel(SpellTurnElement.CompanionInfo_Label_STSpellTurn, string.Format("{0}", spellTurn.data.duration));
                break;
        }

        SetLabel(SpellTurnElement.CompanionInfo_Label_STSpellText, spellData.Name);
        SetLabel(SpellTurnElement.CompanionInfo_Label_STSpellDescText, spellData.Description);
    }
}
