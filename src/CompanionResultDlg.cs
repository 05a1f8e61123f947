/*
 * Shows the result of a companion upgrade (level-up, grade evolution, equipment enchant or skill
 * enchant) as a sequence of animated steps, one per gained step. Each public Show method turns on
 * its panel and starts a coroutine kept in _coroutine_LevelUp. That coroutine fills the labels for
 * one step, replays the panel's Animator clip, waits for the clip's length, repeats for the next
 * step and finally closes the dialog. Before-and-after values are found by counting back from the
 * companion's current state in UserData2, so that data must already hold the upgraded values when
 * a Show method is called.
 */
using UnityEngine;
using System.Collections;

public class CompanionResultDlg : UIForm
{
	/// <summary>
	/// Member names double as widget keys: InitWidgetInfo registers them, and the skill coroutine
	/// builds some names as text and parses them back, so renaming a SkillEnchant_Icon_ member
	/// breaks that lookup.
	/// </summary>
	public enum CompanionResultElement
	{
		CompanionResult_Button_BG,
		CompanionResult_Object_LevelUp,
		CompanionResult_Label_LevelPrevious,
		CompanionResult_Label_MaxLevelPrevious,
		CompanionResult_Label_LevelCurrent,
		CompanionResult_Label_MaxLevelCurrent,
		CompanionResult_Label_AtkPrevious,
		CompanionResult_Label_AtkCurrent,
		CompanionResult_Label_MaxHPPrevious,
		CompanionResult_Label_MaxHPCurrent,
		CompanionResult_Object_Evolution,
		CompanionResult_Label_EvolutionMaxLevelPrevious,
		CompanionResult_Label_EvolutionMaxLevelCurrent,
		CompanionResult_Object_ToRare,
		CompanionResult_Object_ToMagic,
		CompanionResult_Object_ToHero,
		CompanionResult_Object_ToLegend,
		CompanionResult_Object_Equipment,
		CompanionResult_Icon_StatType,
		CompanionResult_Label_StatType,
		CompanionResult_Label_StatIncrease,
		CompanionResult_Object_SkillEnchant,
		SkillEnchant_Icon_NormalSkill,
		SkillEnchant_Icon_UltimateSkill,
		SkillEnchant_Icon_AwakenPassiveSkill,
		SkillEnchant_Label_SkillName,
		SkillEnchant_Label_UpgradeStep,
		SkillEnchant_Label_UpgradeStepEff,
		CompanionResult_Object_NormalSkill,
		CompanionResult_Object_UltimateSkill,
		CompanionResult_Object_AwakenPassiveSkill,
	}

	public override void OnInitialize ()
	{
		base.OnInitialize ();
		InitWidgetInfo<CompanionResultElement> ();
	}

	public override void OnOpen ()
	{
		base.OnOpen ();
		// A click anywhere on the background closes the dialog, which also stops any sequence
		// still playing.
		AddEventBy<UIButton>(CompanionResultElement.CompanionResult_Button_BG, new EventDelegate.ButtonClickDelegate(OnClickBG));
	}

	/// <summary>
	/// One Animator per result panel; the Show methods depend on these being bound before they run.
	/// </summary>
	Animator _levelUp, _evolution, _equipment, _skillEnchant;
	public override void OnBindComponents ()
	{
		base.OnBindComponents ();
		_levelUp = GetComponentBy<Animator> (CompanionResultElement.CompanionResult_Object_LevelUp);
		_evolution = GetComponentBy<Animator> (CompanionResultElement.CompanionResult_Object_Evolution);
		_equipment = GetComponentBy<Animator> (CompanionResultElement.CompanionResult_Object_Equipment);
		_skillEnchant = GetComponentBy<Animator> (CompanionResultElement.CompanionResult_Object_SkillEnchant);
	}

	public override void OnReset ()
	{
		// Hides all four result panels so that only the panel a later Show call enables is
		// visible.
		base.OnReset ();
		SetLevelUpObj (false);
		SetEvolutionObj (false);
		SetEquipmentObj (false);
		SetSkillEnchantObj (false);
	}

    public override void OnClose()
    {
        base.OnClose();
        // This single field holds whichever of the four coroutines was started last, so stopping
        // it here ends any running sequence, not just level-up.
        if (_coroutine_LevelUp != null)
        {
            StopCoroutine(_coroutine_LevelUp);
            _coroutine_LevelUp = null;
        }
    }

	void OnClickBG()
	{
		Close ();
	}

	void SetLevelUpObj(bool eEnable)
	{
		SetObject (CompanionResultElement.CompanionResult_Object_LevelUp, eEnable);
	}

	/// <summary>
	/// Shared by all four Show methods; each call overwrites it without stopping a coroutine that
	/// is already running.
	/// </summary>
	Coroutine _coroutine_LevelUp;
	public void ShowLevelUp(int pCompanionIndex, int pLevelUpCount)
	{
		SetLevelUpObj(true);
		_coroutine_LevelUp = StartCoroutine(TimeLineStart_LevelUp_Coroutine(pCompanionIndex, pLevelUpCount));
	}

	/// <summary>
	/// Steps back from the companion's current level. Example: nowLevel 10 and pLevelUpCount 3 show
	/// 7→8, then 8→9, then 9→10. A count of zero or less skips the loop and closes at once.
	/// </summary>
	IEnumerator TimeLineStart_LevelUp_Coroutine(int pCompanionIndex, int pLevelUpCount)
	{
		Companion eCompanion = Singleton<UserData2>.Instance.GetCompanion (ToggleState.Enable, pCompanionIndex);

		// The level cap comes from the companion's present grade and is shown unchanged on both
		// sides of every step.
		int nMaxLevel = Companion.GetMaxLevel (eCompanion.Info.gradeTable);
		int nLevelCurrent = 0;
		int nLevelPrevious = 0;
		for( int nLevelUpNum = pLevelUpCount; nLevelUpNum > 0; --nLevelUpNum )
		{
			nLevelPrevious = eCompanion.Info.nowLevel - nLevelUpNum;
			nLevelCurrent = nLevelPrevious + 1;

			// D2 pads to two digits, so level 7 shows as "07"; larger numbers are not cut.
			SetLabel( CompanionResultElement.CompanionResult_Label_LevelPrevious, string.Format ( "{0:D2}", nLevelPrevious ) );
			SetLabel( CompanionResultElement.CompanionResult_Label_MaxLevelPrevious, string.Format ( "{0:D2}", nMaxLevel ) );

			SetLabel( CompanionResultElement.CompanionResult_Label_LevelCurrent, string.Format ( "{0:D2}", nLevelCurrent ) );
			SetLabel( CompanionResultElement.CompanionResult_Label_MaxLevelCurrent, string.Format ( "{0:D2}", nMaxLevel ) );

			// Both stats are recomputed from the companion index and a level rather than read from
			// saved values, so the previous side matches what the stat formula gives at the lower
			// level.
			int nMaxHPPrevious = Companion.CalculateStat( CharacterStat.MaxHP, eCompanion.Info.index, nLevelPrevious );
			int nMaxHPCurrent = Companion.CalculateStat( CharacterStat.MaxHP, eCompanion.Info.index, nLevelCurrent );
			int nAtkPrevious = Companion.CalculateStat( CharacterStat.Atk, eCompanion.Info.index, nLevelPrevious );
			int nAtkCurrent = Companion.CalculateStat( CharacterStat.Atk, eCompanion.Info.index, nLevelCurrent );

			// n0 adds group separators and drops decimals, so 12345 shows as "12,345".
			SetLabel( CompanionResultElement.CompanionResult_Label_MaxHPPrevious, string.Format ( "{0:n0}", nMaxHPPrevious ) );
			SetLabel( CompanionResultElement.CompanionResult_Label_MaxHPCurrent, string.Format ( "{0:n0}", nMaxHPCurrent ) );
			SetLabel( CompanionResultElement.CompanionResult_Label_AtkPrevious, string.Format ( "{0:n0}", nAtkPrevious ) );
			SetLabel( CompanionResultElement.CompanionResult_Label_AtkCurrent, string.Format ( "{0:n0}", nAtkCurrent ) );

			// Rebind resets the Animator so the clip starts again from its first frame on every
			// step, even when it is the same state as last time.
			_levelUp.Rebind();
			_levelUp.Play( "Animation_CompResultLevelUp" );
			_levelUp.Update( 0f );
			// The wait length is read after Update(0f) applies Play, so each step lasts as long
			// as the played clip.
			yield return new WaitForSeconds( _levelUp.GetCurrentAnimatorStateInfo(0).length );
		}

		// Closing when the last step ends makes the dialog disappear on its own without a click.
		Close ();
	}

	void SetEvolutionObj(bool eEnable)
	{
		SetObject (CompanionResultElement.CompanionResult_Object_Evolution, eEnable);
	}

	public void ShowEvolution(ItemRarity pCompanionGradeType, int pEvolutionCount)
	{
		SetEvolutionObj(true);
		_coroutine_LevelUp = StartCoroutine(TimeLineStart_Evolution_Coroutine(pCompanionGradeType, pEvolutionCount));
	}

	/// <summary>
	/// Uses the same walk back from the final state as level-up, applied to ItemRarity as ordered
	/// integers. Example: grade Hero with count 2 shows (Hero−2)→(Hero−1), then (Hero−1)→Hero.
	/// </summary>
	IEnumerator TimeLineStart_Evolution_Coroutine(ItemRarity pCompanionGradeType, int pEvolutionCount)
	{
        for( int nEvolutionNum = pEvolutionCount; nEvolutionNum > 0; --nEvolutionNum )
        {
			ItemRarity ePrevious = pCompanionGradeType - nEvolutionNum;
			ItemRarity eCurrent = pCompanionGradeType - nEvolutionNum + 1;
			
            // Exactly one of these four badges is on when the current grade is Rare, Magic, Hero
            // or Legend; any other grade leaves all four off.
            SetObject( CompanionResultElement.CompanionResult_Object_ToRare, eCurrent == ItemRarity.Rare );
            SetObject( CompanionResultElement.CompanionResult_Object_ToMagic, eCurrent == ItemRarity.Magic );
            SetObject( CompanionResultElement.CompanionResult_Object_ToHero, eCurrent == ItemRarity.Hero );
            SetObject( CompanionResultElement.CompanionResult_Object_ToLegend, eCurrent == ItemRarity.Legend );
            // Shows how the level cap changes between the two grades, computed per grade.
            SetLabel( CompanionResultElement.CompanionResult_Label_EvolutionMaxLevelPrevious, string.Format( "{0}", Companion.GetMaxLevel(ePrevious) ) );
            SetLabel( CompanionResultElement.CompanionResult_Label_EvolutionMaxLevelCurrent, string.Format( "{0}", Companion.GetMaxLevel(eCurrent) ) );

			_evolution.Rebind();
			_evolution.Play( "Animation_CompResultEvolution" );
			_evolution.Update( 0f );
			// Waits in the same way as the level-up sequence: the state length is read after
			// Update(0f) has applied Play.
			yield return new WaitForSeconds( _evolution.GetCurrentAnimatorStateInfo(0).length );
        }

		Close ();
	}

	void SetEquipmentObj(bool eEnable)
	{
		SetObject (CompanionResultElement.CompanionResult_Object_Equipment, eEnable);
	}

	public void ShowEquipment(int pCompanionIndex, int pPlusEnchantStep)
	{
		SetEquipmentObj(true);
		_coroutine_LevelUp = StartCoroutine(TimeLineStart_Equipment_Coroutine(pCompanionIndex, pPlusEnchantStep));
	}

	/// <summary>
	/// Walks back from the current equipment step. Example: equipStep 5 with pPlusEnchantStep 2
	/// shows 3→4, then 4→5. Each step shows only one stat and how much it rose.
	/// </summary>
	IEnumerator TimeLineStart_Equipment_Coroutine(int pCompanionIndex, int pPlusEnchantStep)
	{
        // 연출 처리
        Companion eCompanion = Singleton<UserData2>.Instance.GetCompanion(ToggleState.Enable, pCompanionIndex);

        int equipStep = 0;
        int equipStepPrevious = 0;
        for (int equipStepBefore = pPlusEnchantStep; equipStepBefore > 0; equipStepBefore--)
        {
            // The companion's equipment step must already be the upgraded one, because the
            // previous step is derived from it.
            equipStepPrevious = eCompanion.Equipment.equipStep - equipStepBefore;
			equipStep = equipStepPrevious + 1;

            // 강화 수치 추출(이전 강화, 현재 강화)
			CompanionStatRow equipStepData = Singleton<EquipStepTable>.Instance.GetStep( eCompanion.Equipment.equipStepTableIndex, equipStep );

			int max_Cri = equipStepData.Critical;
            int max_CriDmg = equipStepData.CriticalDamage;
            int max_Defence = equipStepData.Defence;
            int max_DamageReduce = equipStepData.DamageReduce;
            int max_Infect = equipStepData.Infect;
            int max_Resist = equipStepData.Resist;

            
            // Stay zero when the new step is 1, so the step-1 row is compared against nothing and
            // its full values count as the increase.
            int prevMax_Cri = 0;
            int prevMax_CriDmg = 0;
            int prevMax_Defence = 0;
            int prevMax_DamageReduce = 0;
            int prevMax_Infect = 0;
            int prevMax_Resist = 0;

			if (equipStep > 1)
			{
				// 이전 강화 수치의 추출
				CompanionStatRow prevEquipStepData = Singleton<EquipStepTable>.Instance.GetStep( eCompanion.Equipment.equipStepTableIndex, equipStepPrevious );

				prevMax_Cri = prevEquipStepData.Critical;
                prevMax_CriDmg = prevEquipStepData.CriticalDamage;
                prevMax_Defence = prevEquipStepData.Defence;
                prevMax_DamageReduce = prevEquipStepData.DamageReduce;
                prevMax_Infect = prevEquipStepData.Infect;
                prevMax_Resist = prevEquipStepData.Resist;
			}

            // 상승한 수치의 추출 및 표시
            int prevStat = 0, curStat = 0;
			// Kept as the fallback, so a row where no stat rose shows Critical with +0.
			CharacterStat equipStatType = CharacterStat.Critical;
			// Checks in the fixed order Critical, CriticalDamage, Defence, DamageReduce, Infect,
			// Resist and picks only the first stat whose table value grew; any later stats that
			// also grew are not shown.
			if (max_Cri > prevMax_Cri)
            {
                equipStatType = CharacterStat.Critical;
                // Raw table values are passed through the companion's scaling before the
                // difference is taken, so the shown increase is in displayed units, not table
                // units.
                prevStat = Companion.CalculateScaledStat(CharacterStat.Critical, prevMax_Cri, eCompanion.Info.index);
                curStat = Companion.CalculateScaledStat(CharacterStat.Critical, max_Cri, eCompanion.Info.index);
            }
            else if (max_CriDmg > prevMax_CriDmg)
            {
                equipStatType = CharacterStat.CriticalDamage;
                prevStat = Companion.CalculateScaledStat(CharacterStat.CriticalDamage, prevMax_CriDmg, eCompanion.Info.index);
                curStat = Companion.CalculateScaledStat(CharacterStat.CriticalDamage, max_CriDmg, eCompanion.Info.index);
            }
            else if (max_Defence > prevMax_Defence)
            {
                equipStatType = CharacterStat.Defence;
				prevStat = Companion.CalculateScaledStat(CharacterStat.Defence, prevMax_Defence, eCompanion.Info.index);
				curStat = Companion.CalculateScaledStat(CharacterStat.Defence, max_Defence, eCompanion.Info.index);
            }
            else if (max_DamageReduce > prevMax_DamageReduce)
            {
                equipStatType = CharacterStat.DamageReduce;
				prevStat = Companion.CalculateScaledStat(CharacterStat.DamageReduce, prevMax_DamageReduce, eCompanion.Info.index);
				curStat = Companion.CalculateScaledStat(CharacterStat.DamageReduce, max_DamageReduce, eCompanion.Info.index);
            }
            else if (max_Infect > prevMax_Infect)
            {
                equipStatType = CharacterStat.Infect;
				prevStat = Companion.CalculateScaledStat(CharacterStat.Infect, prevMax_Infect, eCompanion.Info.index);
				curStat = Companion.CalculateScaledStat(CharacterStat.Infect, max_Infect, eCompanion.Info.index);
            }
            else if (max_Resist > prevMax_Resist)
            {
                equipStatType = CharacterStat.Resist;
				prevStat = Companion.CalculateScaledStat(CharacterStat.Resist, prevMax_Resist, eCompanion.Info.index);
				curStat = Companion.CalculateScaledStat(CharacterStat.Resist, max_Resist, eCompanion.Info.index);
            }

            SetSprite(CompanionResultElement.CompanionResult_Icon_StatType, Companion.GetStatIconName(equipStatType));
			SetLabel(CompanionResultElement.CompanionResult_Label_StatType, Companion.GetStatText(equipStatType));
            // Always prefixed with "+"; a scaled difference of 1234 shows as "+1,234".
            SetLabel(CompanionResultElement.CompanionResult_Label_StatIncrease, string.Format("+{0:n0}", curStat - prevStat));

			_equipment.Rebind();
			_equipment.Play( "Animation_CompResultEquipment" );
			_equipment.Update( 0f );
			yield return new WaitForSeconds( _equipment.GetCurrentAnimatorStateInfo(0).length );
        }

        Close ();
	}

	void SetSkillEnchantObj(bool eEnable)
	{
		SetObject (CompanionResultElement.CompanionResult_Object_SkillEnchant, eEnable);
	}

	public void ShowSkillEnchant(int pCompanionIndex, AwakenSkillSlot pSkillEnchantDataType, int pSkillUpgradeStep, int pPlusStep)
	{
		SetSkillEnchantObj(true);
		_coroutine_LevelUp = StartCoroutine(TimeLineStart_SkillEnchant_Coroutine(pCompanionIndex, pSkillEnchantDataType, pSkillUpgradeStep, pPlusStep));
	}

    /// <summary>
    /// Walks up to the final skill step. Example: pSkillUpgradeStep 4 and pPlusStep 2 show +3, then
    /// +4.
    /// </summary>
    IEnumerator TimeLineStart_SkillEnchant_Coroutine(int pCompanionIndex,
		AwakenSkillSlot pSkillEnchantDataType, int pSkillUpgradeStep, int pPlusStep)
	{
		Companion companion = Singleton<UserData2>.Instance.GetCompanion (ToggleState.Enable, pCompanionIndex);

		int step = 0;

		for (int i = pPlusStep; i > 0; i--) 
		{
			step = pSkillUpgradeStep - i + 1;

			UpgradeStateData compSkill = null;

			// Awaken passive slots 1–3 map by position to the first, second and third passive
			// skills in the order the companion's Skills list holds them.
			switch (pSkillEnchantDataType) {
			case AwakenSkillSlot.Normal:
				compSkill = companion.Skills.Find(x => x.Definition == SkillFilter.NormalSkill);
				break;
			case AwakenSkillSlot.Ultimate:
				compSkill = companion.Skills.Find(x => x.Definition == SkillFilter.UltimateSkill);
				break;
			case AwakenSkillSlot.AwakenPassive1:
				compSkill = companion.Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill)[0];
				break;
			case AwakenSkillSlot.AwakenPassive2:
				compSkill = companion.Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill)[1];
				break;
			case AwakenSkillSlot.AwakenPassive3:
				compSkill = companion.Skills.FindAll(x => x.Definition == SkillFilter.AwakenPassiveSkill)[2];
				break;
			default:
				// Any other slot value is reported through ErrorProcessManager instead of picking
				// a skill.
				string skilTypelString = string.Format("{0}의 {1} 설정이 되어 있지않습니다", pSkillEnchantDataType.GetType().Name, pSkillEnchantDataType);
				PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, skilTypelString, 1);
				break;
			}

			// The skill row is looked up by the found entry's Level value, and its SkillType
			// decides which of the three skill panels is shown.
			SkillData skillTable = Singleton<SkillTable3>.Instance.Get(compSkill.Level);

			SetObject(CompanionResultElement.CompanionResult_Object_NormalSkill, skillTable.SkillType == SkillFilter.NormalSkill);
			SetObject(CompanionResultElement.CompanionResult_Object_UltimateSkill, skillTable.SkillType == SkillFilter.UltimateSkill);
			SetObject(CompanionResultElement.CompanionResult_Object_AwakenPassiveSkill, skillTable.SkillType == SkillFilter.AwakenPassiveSkill);

			// Builds a member name such as "SkillEnchant_Icon_NormalSkill" from the skill type and
			// parses it, so the icon widget follows the skill type without a switch.
			CompanionResultElement skillIcon = UiHelper.ParseEnumOrDefault<CompanionResultElement>(string.Format("SkillEnchant_Icon_{0}", skillTable.SkillType));
			SetSprite(skillIcon, skillTable.IconName);

			AwakenNameData skilInfo = Singleton<SkillNameTable>.Instance.Get(skillTable.Index);
			SetLabel(CompanionResultElement.SkillEnchant_Label_SkillName, skilInfo.Name);
			// The step label is the absolute step number, not the number of steps gained.
			SetLabel(CompanionResultElement.SkillEnchant_Label_UpgradeStep, string.Format("+{0}", step));
			// Tags and Keys are zero-based and hold one entry per step, so step 3 reads index 2.
			// The effect text is the enchant entry's description followed by that step's key.
			EnchantStepRecord skillEnchantTable = Singleton<SkillEnchantEntry>.Instance.Get(skillTable.Tags[step - 1]);
			SetLabel(CompanionResultElement.SkillEnchant_Label_UpgradeStepEff, string.Format("{0} {1}", skillEnchantTable.Description, skillTable.Keys[step - 1]));

			_skillEnchant.Rebind();
			_skillEnchant.Play( "Animation_CompResultSkillEnchant" );
			_skillEnchant.Update( 0f );
			// Each step lasts as long as the skill-enchant clip, measured in the same way as the
			// other panels.
			yield return new WaitForSeconds( _skillEnchant.GetCurrentAnimatorStateInfo(0).length );
		}

		Close ();
	}
    
}
