/*
 * Keeps one awaken-skill view per key, built hidden under this manager and shown on request, plus
 * awaken counters per caster group that drive the battle dialog's cooldown display. AddAwakenSkill
 * fills the view dictionary and GetAwakenSkill turns a character index into a companion label to
 * fetch a view. ClearAwakenSkills releases all views, including on singleton teardown. A count
 * change runs from ConsumeAwakenCount into PlayAwakenAnimationForUsingCount, which picks the
 * dialog call by side.
 */
using BattleAwakenBuilder = UltimateSkillView;
using System;
using System.Collections.Generic;
using PELRINEX.Libs;
using Spine.Unity;
using UnityEngine;

public class BattleAwakenManager : PELRINEXMonoSingleton<BattleAwakenManager>
{
	/// <summary>
	/// Keyed by the string given to AddAwakenSkill, but GetAwakenSkill looks up by the companion's
	/// Label, so the two must match for a view to be found.
	/// </summary>
	private Dictionary<string, BattleAwakenBuilder> _battleAwakenBuilders = new Dictionary<string, BattleAwakenBuilder>();

	/// <summary>
	/// Read by GetAwakenCount and ConsumeAwakenCount; a group with no entry reads as 0, and
	/// consuming for it does nothing.
	/// </summary>
	private Dictionary<BattleAIManager.CasterGroup, AwakenUsage> _classRealUsingCount = new Dictionary<BattleAIManager.CasterGroup, AwakenUsage>();

	protected override void OnSingletonDestroy()
	{
		ClearAwakenSkills();
	}

	public void AddAwakenSkill(string awakenCharIndex, int preload)
	{
		string skeletonName = ResourcePathResolver.GetResourcePath(ResourcePathResolver.ResourceKind.CompanionAwakenSkillSpineDataName, awakenCharIndex);
		BattleAwakenBuilder battleAwakenBuilder = new BattleAwakenBuilder();
		battleAwakenBuilder.Create(skeletonName);
		battleAwakenBuilder.SetParent(base.transform, false);
		battleAwakenBuilder.SetLayer(LayerUtility.LayerKind.UltimateSkill);
		battleAwakenBuilder.Hide();
		// Dictionary.Add throws on a repeated key, so each key can be added only once until
		// ClearAwakenSkills empties the map.
		_battleAwakenBuilders.Add(awakenCharIndex, battleAwakenBuilder);
	}

	public void ClearAwakenSkills()
	{
		if (_battleAwakenBuilders.Count != 0)
		{
			BattleAwakenBuilder battleAwakenBuilder = null;
			Dictionary<string, BattleAwakenBuilder>.ValueCollection.Enumerator enumerator = _battleAwakenBuilders.Values.GetEnumerator();
			while (enumerator.MoveNext())
			{
				battleAwakenBuilder = enumerator.Current;
				if (battleAwakenBuilder != null)
				{
					// Null entries are skipped, and the map is cleared afterwards either way.
					battleAwakenBuilder.Release();
				}
			}
			_battleAwakenBuilders.Clear();
		}
	}

	[Obsolete("사용 금지")]
	public void SetAwakenCount(BattleAIManager.CasterGroup targetParty, int preemptiveCount)
	{
	}

	[Obsolete("사용 금지")]
	public void ConsumeAwakenCount(BattleAIManager.CasterGroup targetParty)
	{
		if (_classRealUsingCount.TryGetValue(targetParty, out var value))
		{
			// The old value is kept before decrementing so the display step can tell a drop from a
			// rise.
			value.PreviousCount = value.CurrentCount;
			value.CurrentCount--;
			PlayAwakenAnimationForUsingCount(value);
		}
	}

	public BattleAwakenBuilder GetAwakenSkill(int firstCharacterIndex)
	{
		BattleAwakenBuilder result = null;
		CompanionData2 companionTableData = Singleton<CompanionTable>.Instance.Get(firstCharacterIndex);
		string key = companionTableData.Label;
		if (_battleAwakenBuilders.TryGetValue(key, out result))
		{
			// Each key holds a single view, so a second request while it is still shown is
			// reported as exceeding the count.
			if (!result.isActive)
			{
				result.Show();
				return result;
			}
			string output = $"{this} 에서 {1} 카운트를 초과 하였습니다";
			PELRINEXMonoSingleton<ErrorProcessManager>.Instance.CriticalErrorHandling(ErrorProcessManager.ErrorCategory.Unknown, output, 1);
		}
		string output2 = $"생성되지 않은 Companion_Old 각성 스킬 데이터 입니다. Index : {firstCharacterIndex}";
		PELRINEXMonoSingleton<ErrorProcessManager>.Instance.CriticalErrorHandling(ErrorProcessManager.ErrorCategory.Unknown, output2, 1);
		return null;
	}

	public int GetAwakenCount(BattleAIManager.CasterGroup targetParty)
	{
		if (_classRealUsingCount.TryGetValue(targetParty, out var value))
		{
			return value.CurrentCount;
		}
		return 0;
	}

	private void PlayAwakenAnimationForUsingCount(AwakenUsage usingRealCount)
	{
		if (usingRealCount != null)
		{
			// True only when the count went up; after a consume, e.g. 3 to 2, it is false.
			bool updateGameplayMessage = usingRealCount.CurrentCount > usingRealCount.PreviousCount;
			// Groups other than these two parties update nothing.
			switch (usingRealCount.Side)
			{
			case BattleAIManager.CasterGroup.FirstParty:
			{
				BattlePlayDlg battlePlayDlg = UiHelper.GetDlg<BattlePlayDlg>();
				battlePlayDlg.ObsoleteSetCoolDown(usingRealCount.CurrentCount, updateGameplayMessage);
				break;
			}
			case BattleAIManager.CasterGroup.SecondParty:
			{
				BattlePlayDlg battlePlayDlg = UiHelper.GetDlg<BattlePlayDlg>();
				battlePlayDlg.ObsoleteSetAwakenCoolDown(usingRealCount.CurrentCount, updateGameplayMessage);
				break;
			}
			}
		}
	}

	/// <summary>
	/// A class rather than a struct, so changes made through the reference from TryGetValue persist
	/// in the dictionary.
	/// </summary>
	private class AwakenUsage
	{
		public BattleAIManager.CasterGroup Side;

		public int PreviousCount;

		public int CurrentCount;
	}
}
