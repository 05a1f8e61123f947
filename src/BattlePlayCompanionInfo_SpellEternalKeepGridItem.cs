using UnityEngine;
using PELRINEX.Libs;

/// <summary>
/// 배틀 플레이 캐릭터 정보 - 영구 소환사 그리드 아이템
/// </summary>
public class BattlePlayCompanionInfo_SpellEternalKeepGridItem : InfinityGridItem
{
    #region Variables

    /// <summary>
    /// 영구 소환사 타입 설정 텍스트 라벨들
    /// </summary>
    public enum SpellKeepSlot
    {
        CompanionInfo_Sprite_SEKSpellType,          // 소환사  스프라이트
        CompanionInfo_Sprite_SEKSpellIcon,          // 소환사  스프라이트
        CompanionInfo_Sprite_SEKSpellImageText,     // 소환사  스프라이트
        CompanionInfo_Label_SEKSpellTurn,           // 영구 턴 라벨
        CompanionInfo_Label_SEKSpellText,           // 영구 소환사 이름
        CompanionInfo_Label_SEKSpellDescText,       // 영구 소환사 설명
    }

    /// <summary>
    /// 컴페니온 데이터
    /// </summary>
    private SpellEternalKeepData companionData;

    private BattlePlayDlg battlePlayDlg;

    #endregion Variables

    #region Mono

    protected override void OnInit()
    {
        base.OnInit();

        // Registers the SpellKeepSlot entries; the enum names must match the UI elements this item
        // binds to.
        RegisterElements<SpellKeepSlot>();
    }

    protected override void OnRelease()
    {
        base.OnRelease();
    }

    #endregion Mono

    #region Methods

    /// <summary>
    /// 슬롯 갱신
    /// </summary>
    public override void SetGridData(object[] obj)
    {
        base.SetGridData(obj);

        // Element 1 of the grid data holds the companion data; if it is missing or another type,
        // the field becomes null and the row is left as it was.
        companionData = obj[1] as SpellEternalKeepData;

        RefreshSlot();
    }

    public override void UpdateGridItem()
    {
        base.UpdateGridItem();

        // Nothing is set yet, so there is nothing to redraw.
        if (companionData == null) { return; }

        RefreshSlot();
    }

    /// <summary>
    /// GridSlot 갱신
    /// </summary>
    private void RefreshSlot()
    {
        if (companionData == null) { return; }

        // Found once and cached for later refreshes.
        if (battlePlayDlg == null) { battlePlayDlg = UiHelper.FindDialog<BattlePlayDlg>(); }

        // The spell is looked up by the same two values the battle code uses for spell kind and
        // effect type. No matching record leaves every slot as the last item drawn, which matters
        // when grid items are reused.
        var spellData = Singleton<SpellTable>.Instance.Get(companionData.data.timing, companionData.data.effectType);
        if (spellData == null) { return; }

        // 배경
        SetElementSprite(SpellKeepSlot.CompanionInfo_Sprite_SEKSpellType, string.Format("SpellBack_{0}", spellData.Shape));
        // 아이콘
        SetElementSprite(SpellKeepSlot.CompanionInfo_Sprite_SEKSpellIcon, spellData.IconPath);
        // 이미지텍스트
        SetElementSprite(SpellKeepSlot.CompanionInfo_Sprite_SEKSpellImageText, spellData.Tag);

        var spellKind = companionData.data.timing;

        // Only the eternal keep kind shows "E" in the turn label; any other kind shows "?" because
        // no turn count is shown here.
        switch (spellKind)
        {
            case EffectTiming.Spell_Eternal_Keep:
                {
                    // 영구 턴수 텍스트
                    SetElementText(SpellKeepSlot.CompanionInfo_Label_SEKSpellTurn, string.Format("E"));
                    break;
                }

            default:
                {
                    // 영구 턴수 텍스트
                    SetElementText(SpellKeepSlot.CompanionInfo_Label_SEKSpellTurn, string.Format("?"));
                    break;
                }
        }

        // 영구 소환사 이름 텍스트
        SetElementText(SpellKeepSlot.CompanionInfo_Label_SEKSpellText, spellData.Name);
        // 영구 소환사 설명 텍스트
        SetElementText(SpellKeepSlot.CompanionInfo_Label_SEKSpellDescText, spellData.Description);
    }

    #endregion Methods
}
