/*
 * Shows one companion cell in an infinite grid view. SetGridData takes the CompanionGridItem from
 * the second slot of the data array, and UpdateGridItem reloads that companion from user data by
 * its index. Both then call Refresh, which draws the selection mark, level, grade, element, class,
 * representative mark, thumbnail and an upgrade-available badge onto the registered elements.
 * CanUpgrade tries level-up, promotion, equip-step and skill materials in that order and returns
 * true at the first check that passes. A click hands the stored companion to the parent dialog,
 * which Refresh looks up once.
 */
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// 무한 GridView 에서 개별 요소 구현
/// </summary>
public class CompanionListViewGridItem : InfinityGridItem {
    /// <summary>
    /// Each member names a UI element that _Init registers. SetSprite, SetLabel, SetActive and
    /// GetElement address elements by these values.
    /// </summary>
    public enum CompanionGridElement {
        Companion_Sprite_LVSelect,
        Companion_Sprite_LVFrameGrade,
        Companion_Sprite_LVLevelGrade,
        Companion_Sprite_LVElement,
        Companion_Sprite_LVClass,
        Companion_Sprite_UpgradeAble,

        /// <summary>
        /// 대표 동료 표시
        /// </summary>
        Companion_Sprite_RepresentCompanion,
        /// <summary>
        /// 캐릭터 썸네일 이미지
        /// </summary>
        Companion_UI2DSprite_LVThumbnail,

        Companion_Label_LVLevel,
    }

    /// <summary>
    /// The grid entry shared with the list. SetSelected writes its isSelected flag, and
    /// UpdateGridItem replaces its data.
    /// </summary>
    private CompanionGridItem _infoData;
    /// <summary>
    /// Stays null until the first Refresh that has data. Clicks before then do nothing.
    /// </summary>
    private CompanionDlg _parentGUI;

    /// <summary>
    /// 생성자
    /// </summary>
    public CompanionListViewGridItem() : base() { }

    /// <summary>
    /// 초기화 함수
    /// </summary>
    protected override void _Init() {
        base._Init();

        // Registration has to come before Refresh looks up any element.
        RegisterElements<CompanionGridElement>();

        // 버튼 이벤트 처리
        UIEventListener.Get(gameObject).onClick += _OnEvent;
    }

    protected override void _UnInit() {
        base._UnInit();
    }

    /// <summary>
    /// 해당 그리드에 데이터 설정
    /// </summary>
    /// <param name="obj"></param>
    public override void SetGridData(object[] obj) {
        base.SetGridData(obj);

        // If slot 1 is not a CompanionGridItem, `as` yields null. Refresh and UpdateGridItem then
        // return early and the cell keeps whatever it showed before.
        _infoData = obj[1] as CompanionGridItem;

        Refresh();
    }

    public override void UpdateGridItem() {
        base.UpdateGridItem();

        if (_infoData == null) {
            return;
        }

        // Reloads by index so that changes made after the grid was filled, such as a level-up,
        // show on this cell.
        _infoData.data = Singleton<UserData2>.Instance.GetCompanion(_infoData.data.Info.index);

        Refresh();
    }

    private void Refresh() {
        if (_infoData == null) {
            return;
        }

        if (_parentGUI == null) {
            _parentGUI = UiHelper.FindForm<CompanionDlg>();
        }

        // Writes back the stored flag so the selection sprite matches it.
        SetSelected(_infoData.isSelected);

        // 캐릭터 레벨, 등급 이미지, 캐릭터 레벨 숫자
        SetSprite(CompanionGridElement.Companion_Sprite_LVLevelGrade, Companion.GetLevelGradeIconPath(_infoData.data.Info.grade));
        // D2 pads to at least two digits: level 5 shows "05", level 12 shows "12", level 123 shows
        // "123".
        SetLabel(CompanionGridElement.Companion_Label_LVLevel, string.Format("{0:D2}", _infoData.data.Info.level));

        // 캐릭터 등급 프레임 
        SetSprite(CompanionGridElement.Companion_Sprite_LVFrameGrade, Companion.GetGradeIconPath(_infoData.data.Info.grade));
        // 동료 속성
        SetSprite(CompanionGridElement.Companion_Sprite_LVElement, Companion.GetElementIconPath(_infoData.data.Info.element));
        // 동료 클래스
        SetSprite(CompanionGridElement.Companion_Sprite_LVClass, Companion.GetClassIconPath(_infoData.data.Info.classType));

        // 대표 동료 표시
        SetActive(CompanionGridElement.Companion_Sprite_RepresentCompanion, Singleton<UserData2>.Instance.typicalCompanionIndex == _infoData.data.Info.index);

        // 캐릭터 썸네일
        string path = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionThumbnail, Companion.GetCompanionThumbnail(_infoData.data.Info.index));
        UI2DSprite texImg = GetElement<UI2DSprite>(CompanionGridElement.Companion_UI2DSprite_LVThumbnail);
        texImg.sprite2D = UiHelper.LoadResource<Sprite>(path);

        // 업그레이드 가능 여부
        SetActive(CompanionGridElement.Companion_Sprite_UpgradeAble, bool.Equals(CanUpgrade(), true));
    }

    /// <summary>
    /// 특정 동료 관련 강화 가능여부 체크
    /// 재료와 고급 강화 재료, 스킬 강화 재료를 비교하여 가능여부 판단
    /// </summary>
    /// <returns></returns>
    private bool CanUpgrade() {
        #region 기본 레벨 업 조건 체크
        // 만렙 아니면
        if (!_infoData.data.IsMaxLevel()) {
            // 레벨업 테이블 정보
            LevelUpData dataLevelup = Singleton<LevelUpTable>.Instance.GetLevelUpData(_infoData.data.Info.rarity, _infoData.data.Info.level + 1);
            // Only the first Ingredient entry for the next level is checked. For example, at level
            // 9 the row for level 10 is used.
            ItemMatcher dataLvupMatCondition = dataLevelup.Entries.Find(x => x.ItemKind == RewardType.Ingredient);

            // 기본 재료 조건 부합
            if (Singleton<UserData2>.Instance.CheckCondition(dataLvupMatCondition.ItemKind, dataLvupMatCondition.Id, dataLvupMatCondition.SecondaryId) == true) {
                return true;
            }
        }
        #endregion

        #region 승급 조건 체크
        if (Companion.HasNextGrade(_infoData.data.Info.grade)) {
            // The promotion row is keyed by element and the current grade cast to int.
            EvolutionStage levelupAwake = Singleton<EvolutionTable>.Instance.Get(_infoData.data.Info.element, (int)_infoData.data.Info.grade);
            ItemMatcher item = levelupAwake.Drops.Find(x => x.ItemKind == RewardType.Ingredient);

            if (Singleton<UserData2>.Instance.CheckCondition(item.ItemKind, item.Id, item.SecondaryId) == true) {
                return true;
            }
        }
        #endregion

        #region 진화 조건 체크
        // Runs only while the equip step total is below 200. The row checked is the one for
        // equipStep + 1.
        bool uniqueCondition = (_infoData.data.GetEquipStepTotal() < 200);
        if (uniqueCondition) {
            CompanionData2 data = Singleton<CompanionTable>.Instance.Get(_infoData.data.Info.index);
            CompanionStatRow stepData = Singleton<EquipStepTable>.Instance.GetStep(data.EquipStepIndex, _infoData.data.Equipment.equipStep + 1);
            // Non-ingredient entries are skipped. Any one satisfied ingredient is enough.
            for (int i = 0; i < stepData.materialCondition.Count; i++) {
                if (stepData.materialCondition[i].ItemKind != RewardType.Ingredient) {
                    continue;
                }

                // 조건 충족
                if (Singleton<UserData2>.Instance.CheckCondition(RewardType.Ingredient, stepData.materialCondition[i].Id, stepData.materialCondition[i].SecondaryId) == true) {
                    return true;
                }
            }
        }
        #endregion

        #region 스킬 강화 체크
        // Each normal, ultimate and awaken-passive skill adds its upgradeStep to skillLv and 3 to
        // maxSkillLv. For example, normal at 3, ultimate at 1 and one passive at 0 give 4 against
        // 9, so the skill checks run. When every skill is at 3, they are skipped.
        int maxSkillLv = 0;
        int skillLv = 0;
        SkillData skillColumn = null;
        UpgradeStateData skillTooltipData = null;

        #region 일반 스킬
        skillTooltipData = _infoData.data.Skills.Find(x => x.Definition == SkillFilter.NormalSkill);
        if (skillTooltipData != null) {
            skillLv += skillTooltipData.upgradeStep;
            maxSkillLv += 3;
        }
        #endregion

        #region 궁극 스킬
        skillTooltipData = _infoData.data.Skills.Find(x => x.Definition == SkillFilter.UltimateSkill);
        if (skillTooltipData != null) {
            skillLv += skillTooltipData.upgradeStep;
            skillColumn = Singleton<SkillTable3>.Instance.Get(skillTooltipData.Level);
            maxSkillLv += 3;
        }
        #endregion

        #region 패시브 스킬 (각성 스킬)
        List<UpgradeStateData> listData = _infoData.data.Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill);
        if (listData.Count != 0) {
            for (int i = 0; i < listData.Count; i++) {
                skillLv += listData[i].upgradeStep;
                maxSkillLv += 3;
            }
        }
        #endregion

        // 기본 3스킬 체크
        if (skillLv < maxSkillLv) {
            #region 스킬 강화 카드
            // 테이블에 적혀 있는 스킬 강화 아이템 정보
            CardStackCost sData = Singleton<CardStackCostManager>.Instance.GetCost(ConsumeItemType.UseCardStack, _infoData.data.Info.rarity);
            // Compares the companion's exp with the DungeonLevel field of the card-stack cost row
            // for its rarity.
            if (_infoData.data.Info.exp >= sData.DungeonLevel) {
                return true;
            }
            #endregion

            #region 스킬 강화 재료
            // 재료
            sData = Singleton<CardStackCostManager>.Instance.GetCost(ConsumeItemType.UseIngredient, _infoData.data.Info.rarity);
            // Uses the first Ingredient entry in the material cost row for this rarity.
            ItemMatcher materialItem = null;
            for (int i = 0; i < sData.materialCondition.Count; i++) {
                if (sData.materialCondition[i].ItemKind == RewardType.Ingredient) {
                    materialItem = sData.materialCondition[i];
                    break;
                }
            }

            if (Singleton<UserData2>.Instance.CheckCondition(materialItem.ItemKind, materialItem.Id, materialItem.SecondaryId) == true) {
                return true;
            }
            #endregion
        }
        #endregion

        // Reached only when none of the four checks succeeded.
        return false;
    }

    /// <summary>
    /// Public so the dialog can change the highlight. The flag is stored on the shared entry so
    /// later Refresh calls keep it.
    /// </summary>
    public void SetSelected(bool select) {
        _infoData.isSelected = select;
        SetActive(CompanionGridElement.Companion_Sprite_LVSelect, select);
    }

    /// <summary>
    /// 보관된 데이터로 부모 창에 동료 선택 전달
    /// </summary>
    /// <param name="go"></param>
    private void _OnEvent(GameObject go) {
        // Skips the call when no parent dialog was found.
        if (_parentGUI) {
            _parentGUI.SelectCompanion(_infoData.data);
        }
    }
}
