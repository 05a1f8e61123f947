/*
 * Fills the evolution and equipment sections of the companion dialog from table data and the
 * player's holdings, and counts how many upgrade steps a repeated upgrade could cover. Each
 * refresh method looks up the next stage's cost rows and picks out the ingredient and money
 * entries. It checks each entry with UserData2.HasEnough, toggles the paired able/unable objects
 * and labels, and stores the results in CanEnchant, ingredientEnough and hasMoney. Both refreshes
 * write those three fields, so whichever ran last decides them. The repeat methods walk forward
 * stage by stage, summing costs per item, and count the stages the player can pay for in full.
 */
using System.Collections.Generic;

public partial class CompanionDlg : UIForm
{
	//진화
	private void RefreshEvolution(Companion companion)
	{
		// With no CompanionTable row for this index, nothing is redrawn and the three enchant
		// flags keep their previous values.
		if (Singleton<CompanionTable>.Instance.Get(companion.Info.index) == null)
		{
			return;
		}

		// hasNextGrade chooses between two layouts: the proceeding objects with costs and a
		// next-grade marker, or the max object showing only the current level cap.
		bool hasNextGrade = Companion.HasNextGrade(companion.Info.Grade);
		SetElementActive(CompanionUiElement.Evolution_Object_Proceeding, hasNextGrade);
		SetElementActive(CompanionUiElement.Evolution_Object_Max, !hasNextGrade);

		ItemRarity currentGrade = companion.Info.Grade;
		//다음 진화시 등급 표기
		ItemRarity nextGrade = Companion.GetNextGrade(companion.Info.Grade);

		if (true == hasNextGrade)
		{
			// At most one marker is shown, the one equal to nextGrade; a grade other than these
			// four leaves all four hidden.
			SetElementActive(CompanionUiElement.Evolution_Object_ToRare, ItemRarity.Rare == nextGrade);
			SetElementActive(CompanionUiElement.Evolution_Object_ToMagic, ItemRarity.Magic == nextGrade);
			SetElementActive(CompanionUiElement.Evolution_Object_ToHero, ItemRarity.Hero == nextGrade);
			SetElementActive(CompanionUiElement.Evolution_Object_ToLegend, ItemRarity.Legend == nextGrade);

			//진화 텍스트
			SetElementText(CompanionUiElement.Evolution_Label_MaxLevelCurrent,	string.Format("{0}", Companion.GetMaxLevel(currentGrade)));
			SetElementText(CompanionUiElement.Evolution_Label_MaxLevelNext,		string.Format("{0}", Companion.GetMaxLevel(nextGrade)));

			//진화제료 획득
			EvolutionStage evolutionStage = Singleton<EvolutionTable>.Instance.Get(
				companion.Info.EvolutionId, (int)currentGrade);

			// Consumes is scanned by kind, so if several entries share a kind, the last one is
			// kept. SecondaryId is passed to HasEnough and printed as the cost, so it is used here
			// as the required amount.
			ItemMatcher ingredient = null; //고유의뢰서
			ItemMatcher money = null; //루비
			for (int index = 0; index < evolutionStage.Consumes.Count; ++index)
			{
				if (evolutionStage.Consumes[index].ItemKind.Equals(RewardType.Ingredient))
				{
					ingredient = evolutionStage.Consumes[index];
				}
				else if (evolutionStage.Consumes[index].ItemKind.Equals(RewardType.Money))
				{
					money = evolutionStage.Consumes[index];
				}
			}

			// Each label gets "{0:n0}" formatting, e.g. 1500 shows with a group separator such as
			// "1,500".
			bool hasIngredient = Singleton<UserData2>.Instance.HasEnough(ingredient.ItemKind, ingredient.Id, ingredient.SecondaryId);
			SetElementSprite(CompanionUiElement.Evolution_Icon_Ingredient, UiHelper.GetItemIconName(ingredient.ItemKind, ingredient.Id));
			SetElementActive(CompanionUiElement.Evolution_Label_IngredientConsumeValueAble, hasIngredient);
			SetElementActive(CompanionUiElement.Evolution_Label_IngredientConsumeValueUnable, !hasIngredient);
			if(true == hasIngredient)
			{
				SetElementText(CompanionUiElement.Evolution_Label_IngredientConsumeValueAble, string.Format("{0:n0}", ingredient.SecondaryId));
			}
			else
			{
				SetElementText(CompanionUiElement.Evolution_Label_IngredientConsumeValueUnable, string.Format("{0:n0}", ingredient.SecondaryId));
			}

			bool hasMoneyEnough = Singleton<UserData2>.Instance.HasEnough(money.ItemKind, money.Id, money.SecondaryId);
			// The evolution able/unable objects follow only the ingredient check; money is shown
			// separately through the ruby objects.
			SetElementActive(CompanionUiElement.Evolution_Object_EvolutionAble, hasIngredient);
			SetElementActive(CompanionUiElement.Evolution_Object_EvolutionUnable, !hasIngredient);
			SetElementActive(CompanionUiElement.Evolution_Object_RubyAble, hasMoneyEnough);
			SetElementActive(CompanionUiElement.Evolution_Object_RubyUnable, !hasMoneyEnough);
			if (true == hasMoneyEnough)
			{
				SetElementText(CompanionUiElement.Evolution_Label_RubyConsumeValueAble, string.Format("{0:n0}", money.SecondaryId));
			}
			else
			{
				SetElementText(CompanionUiElement.Evolution_Label_RubyConsumeValueUnable, string.Format("{0:n0}", money.SecondaryId));
			}

			// RefreshEquipmentStats writes these same three fields, so their values reflect
			// whichever panel was refreshed last.
			CanEnchant = hasIngredient && hasMoneyEnough;
			ingredientEnough = hasIngredient;
			hasMoney = hasMoneyEnough;
		}
		else
		{
			// At the top grade only the max level label is written, and the enchant flags are left
			// unchanged.
			SetElementText(CompanionUiElement.Evolution_Label_MaxLevel, string.Format("{0}", Companion.GetMaxLevel(currentGrade)));
		}
	}

	//진화 반복 반영
	private void SetEvolveRepeat(bool isRepeat)
	{
		SetElementActive(CompanionUiElement.Evolution_Object_RepeatAble, isRepeat);
		SetElementActive(CompanionUiElement.Evolution_Object_RepeatUnable, !isRepeat);

		// With repeat off, the selected step count stays at 1.
		SelectedEvolutionStep = 1;	//숫자를 체크해서 진화 가능수를 셋팅한다.

		if(true == isRepeat)
		{
			// With repeat on, counting restarts from zero, and each stage that is fully affordable
			// adds one.
			SelectedEvolutionStep = 0;

			int idCompanionGradeCurrent = (int)selectedCompanion.Info.Grade;

			// Grades are compared as ints against 5; a companion at or above it returns here with
			// a count of zero.
			int idCompanionGradeRepeatEnd = 5;
			if(idCompanionGradeCurrent >= idCompanionGradeRepeatEnd)
			{
				return;
			}

			EvolutionStage evolutionStage = null;
			ItemMatcher consumeData = null; //Ingredient, Money
			List<ItemMatcher> compareConsume = new List<ItemMatcher>(); //Ingredient, Money
			ItemMatcher findConsume = null;

			//확인
			for(int i = idCompanionGradeCurrent; i < idCompanionGradeRepeatEnd; ++i)
			{
				// Stages are fetched by the companion's EvolutionId and the grade value i, from
				// the current grade up to 4. For example, grade 3 checks stages 3 and 4.
				evolutionStage = Singleton<EvolutionTable>.Instance.Get(
					selectedCompanion.Info.EvolutionId, i);

				// Only the first DropCount entries of Consumes are checked for each stage.
				for(int j = 0; j < evolutionStage.DropCount; ++j)
				{
					consumeData = evolutionStage.Consumes[j];

					//모을 재료 검사
					findConsume = compareConsume.Find(x => x.ItemKind == consumeData.ItemKind && x.Id == consumeData.Id);
					// Costs are merged per ItemKind and Id across stages, so HasEnough sees the
					// running total, not just this stage's cost. Example: ingredient costs of 10
					// and then 20 with 25 held pass the first check (10), fail the second (30),
					// and leave the count at 1.
					if(null == findConsume)
					{
						findConsume = new ItemMatcher();
						findConsume.ItemKind = consumeData.ItemKind;
						findConsume.Id = consumeData.Id;
						findConsume.SecondaryId = consumeData.SecondaryId;
						compareConsume.Add(findConsume);
					}
					else
					{
						findConsume.SecondaryId += consumeData.SecondaryId;
					}

					if (false == Singleton<UserData2>.Instance.HasEnough(findConsume.ItemKind, findConsume.Id, findConsume.SecondaryId))
					{
						// Returning here leaves SelectedEvolutionStep equal to the number of
						// stages already covered in full.
						return;
					}
				}

				SelectedEvolutionStep++;
			}
		}
	}

	//장비 활성
	private void SetEquipmentPanelActive(bool isActive)
	{
		SetElementActive(CompanionUiElement.Companion_Panel_Equipment, isActive);
	}

	//장비 갱신
	private void ShowEquipment(Companion companion)
	{
		// The stats refresh runs before the repeat count; the repeat count uses isDetailView as
		// its on/off switch.
		SetEquipmentPanelActive(true);
		RefreshEquipmentStats(companion);
		SetEquipRepeat(isDetailView);
	}

	//장비 성장
	private void RefreshEquipmentStats(Companion companion)
	{
		int equipStepTotal = companion.GetEquipStepTotal();

		// 300 is treated as the full total. For example, a step total of 150 gives 0.5, which P0
		// formats as fifty percent and which also sets the slider.
		float accomplish = equipStepTotal / 300f;
		SetElementText(CompanionUiElement.Equipment_Label_EquipAccomplishPercent, string.Format("{0:P0}", accomplish));
		SetElementSlider(CompanionUiElement.Equipment_Slider_EquipAccomplish, accomplish);

		//Info
		SetElementText(CompanionUiElement.Equipment_Label_Critical, string.Format("{0:n0}", companion.GetEquipmentStat(CharacterStat.Critical)));
		// For every stat the increase label is hidden and the question label is shown; nothing in
		// this method shows the increases again.
		SetElementActive(CompanionUiElement.Equipment_Label_CriticalIncrease, false);
		SetElementActive(CompanionUiElement.Equipment_Label_CriticalQuestion, true);

		SetElementText(CompanionUiElement.Equipment_Label_CriticalDamage, string.Format("{0:n0}", companion.GetEquipmentStat(CharacterStat.CriticalDamage)));
		SetElementActive(CompanionUiElement.Equipment_Label_CriticalDamageIncrease, false);
		SetElementActive(CompanionUiElement.Equipment_Label_CriticalDamageQuestion, true);

		SetElementText(CompanionUiElement.Equipment_Label_Defence, string.Format("{0:n0}", companion.GetEquipmentStat(CharacterStat.Defence)));
		SetElementActive(CompanionUiElement.Equipment_Label_DefenceIncrease, false);
		SetElementActive(CompanionUiElement.Equipment_Label_DefenceQuestion, true);

		SetElementText(CompanionUiElement.Equipment_Label_DamageReduce, string.Format("{0:n0}", companion.GetEquipmentStat(CharacterStat.DamageReduce)));
		SetElementActive(CompanionUiElement.Equipment_Label_DamageReduceIncrease, false);
		SetElementActive(CompanionUiElement.Equipment_Label_DamageReduceQuestion, true);

		SetElementText(CompanionUiElement.Equipment_Label_Infect, string.Format("{0:n0}", companion.GetEquipmentStat(CharacterStat.Infect)));
		SetElementActive(CompanionUiElement.Equipment_Label_InfectIncrease, false);
		SetElementActive(CompanionUiElement.Equipment_Label_InfectQuestion, true);

		SetElementText(CompanionUiElement.Equipment_Label_Resist, string.Format("{0:n0}", companion.GetEquipmentStat(CharacterStat.Resist)));
		SetElementActive(CompanionUiElement.Equipment_Label_ResistIncrease, false);
		SetElementActive(CompanionUiElement.Equipment_Label_ResistQuestion, true);

		CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get(companion.Info.index);
		List<CompanionStatRow> equipSteps = Singleton<EquipStepTable>.Instance.GetGroup(companionData.EquipStepIndex);
		// The step is at max when equipStep equals the Cost of the group's last row, so Cost is
		// used as the step number. An empty group would fail on this index.
		bool isMaxStep = companion.Equipment.equipStep == equipSteps[equipSteps.Count-1].Cost;

		//Evolution
		SetElementActive(CompanionUiElement.Equipment_Object_Proceeding, !isMaxStep);
		SetElementActive(CompanionUiElement.Equipment_Object_Max, isMaxStep);

		//장비 옵션 다음단계
		if(false == isMaxStep)
		{
			// The next row is looked up by EquipGroupId and equipStep + 1, while the max above
			// comes from the group named by the table's EquipStepIndex.
			CompanionStatRow nextStep = Singleton<EquipStepTable>.Instance.GetStep(
				companion.Equipment.EquipGroupId, companion.Equipment.equipStep + 1);
			ItemMatcher ingredient = null; //고유의뢰서
			ItemMatcher money = null; //루비

			// nextStep.Count bounds the scan of Consumes; as in the evolution case, the last entry
			// of each kind wins.
			for (int index = 0; index < nextStep.Count; ++index)
			{
				if (nextStep.Consumes[index].ItemKind.Equals(RewardType.Ingredient))
				{
					ingredient = nextStep.Consumes[index];
				}
				else if (nextStep.Consumes[index].ItemKind.Equals(RewardType.Money))
				{
					money = nextStep.Consumes[index];
				}
			}

			bool hasIngredient = Singleton<UserData2>.Instance.HasEnough(ingredient.ItemKind, ingredient.Id, ingredient.SecondaryId);
			SetElementSprite(CompanionUiElement.Equipment_Icon_Ingredient, UiHelper.GetItemIconName(ingredient.ItemKind, ingredient.Id));
			SetElementActive(CompanionUiElement.Equipment_Label_IngredientConsumeValueAble, hasIngredient);
			SetElementActive(CompanionUiElement.Equipment_Label_IngredientConsumeValueUnable, !hasIngredient);
			if(true == hasIngredient)
			{
				SetElementText(CompanionUiElement.Equipment_Label_IngredientConsumeValueAble, string.Format("{0:n0}", ingredient.SecondaryId));
			}
			else
			{
				SetElementText(CompanionUiElement.Equipment_Label_IngredientConsumeValueUnable, string.Format("{0:n0}", ingredient.SecondaryId));
			}

			bool hasMoneyEnough = Singleton<UserData2>.Instance.HasEnough(money.ItemKind, money.Id, money.SecondaryId);
			SetElementActive(CompanionUiElement.Equipment_Object_EquipAble, hasIngredient);
			SetElementActive(CompanionUiElement.Equipment_Object_EquipUnable, !hasIngredient);
			SetElementActive(CompanionUiElement.Equipment_Object_RubyAble, hasMoneyEnough);
			SetElementActive(CompanionUiElement.Equipment_Object_RubyUnable, !hasMoneyEnough);
			if (true == hasMoneyEnough)
			{
				SetElementText(CompanionUiElement.Equipment_Label_RubyConsumeValueAble, string.Format("{0:n0}", money.SecondaryId));
			}
			else
			{
				SetElementText(CompanionUiElement.Equipment_Label_RubyConsumeValueUnable, string.Format("{0:n0}", money.SecondaryId));
			}

			// These overwrite any values RefreshEvolution left in the shared flags.
			CanEnchant = hasIngredient && hasMoneyEnough;
			ingredientEnough = hasIngredient;
			hasMoney = hasMoneyEnough;
		}
	}

	//장비 반복 반영
	private void SetEquipRepeat(bool isRepeat)
	{
		SetElementActive(CompanionUiElement.Equipment_Object_RepeatAble, isRepeat);
		SetElementActive(CompanionUiElement.Equipment_Object_RepeatUnable, !isRepeat);

		// With repeat off, the count stays at 1 step.
		SelectedEquipmentStep = 1;	//숫자를 체크해서 장비 강화 가능수를 셋팅한다.

		if(true == isRepeat)
		{
			SelectedEquipmentStep = 0;

			CompanionData2 companionData = Singleton<CompanionTable>.Instance.Get(
				selectedCompanion.Info.index);
			List<CompanionStatRow> equipSteps = Singleton<EquipStepTable>.Instance.GetGroup(companionData.EquipStepIndex);

			// The last row's Cost is the highest step and the inclusive upper bound of the loop
			// below; at max step the loop never runs and the count stays 0.
			int idEquipStepMax = equipSteps[equipSteps.Count-1].Cost;

			CompanionStatRow equipStepRow = null;
			ItemMatcher consumeData = null; //Ingredient, Money
			List<ItemMatcher> compareConsume = new List<ItemMatcher>(); //Ingredient, Money
			ItemMatcher findConsume = null;

			//확인
			for(int i = selectedCompanion.Equipment.equipStep + 1; i <= idEquipStepMax; ++i)
			{
				// Steps are read one by one from equipStep + 1, so the count is how many
				// consecutive next steps are affordable.
				equipStepRow = Singleton<EquipStepTable>.Instance.GetStep(
					selectedCompanion.Equipment.EquipGroupId, i);

				for(int j = 0; j < equipStepRow.Count; ++j)
				{
					consumeData = equipStepRow.Consumes[j];

					//모을 재료 검사
					findConsume = compareConsume.Find(x => x.ItemKind == consumeData.ItemKind && x.Id == consumeData.Id);
					if(null == findConsume)
					{
						findConsume = new ItemMatcher();
						findConsume.ItemKind = consumeData.ItemKind;
						findConsume.Id = consumeData.Id;
						findConsume.SecondaryId = consumeData.SecondaryId;
						compareConsume.Add(findConsume);
					}
					else
					{
						findConsume.SecondaryId += consumeData.SecondaryId;
					}

					// Costs add up per kind and Id across steps as in the evolution count; the
					// first shortfall ends the count at the steps already covered.
					if (false == Singleton<UserData2>.Instance.HasEnough(findConsume.ItemKind, findConsume.Id, findConsume.SecondaryId))
					{
						return;
					}
				}

				SelectedEquipmentStep++;
			}
		}
	}

	//스킬 인챈트 활성
	private void SetSkillEnchantPanelActive(bool isActive)
	{
		SetElementActive(CompanionUiElement.Companion_Panel_SkillEnchant, isActive);
	}

	//스킬 인챈트 갱신
	private void ShowSkillEnchant(Companion companion)
	{
		// The panel opens first, then the enchant UI, then info for the Normal awaken slot, and
		// finally the repeat setting from isDetailView.
		SetSkillEnchantPanelActive(true);
		SetEnchantUI(companion);
		ShowSkillEnchantInfo(companion, AwakenSkillSlot.Normal);
		SetRepeat(isDetailView);
	}
}
