/*
 * Carries one hit from caster to target as a single object. The caller's inputs, named with a p
 * prefix, sit beside the working values the hit routine fills in: loaded effects, effect indexes
 * and names, the damage text, the dialog and the power thresholds. Keeping these here keeps them
 * alive across the routine's steps, and State, Current and Disposed hold the routine's own
 * progress.
 */
using System.Collections.Generic;
using PELRINEX.Libs;
using UnityEngine;

public partial class BattlePhaseManager : PELRINEXMonoSingleton<BattlePhaseManager>
{
	/// <summary>
	/// The inputs and locals of the hit routine whose steps are in BattlePhaseManager.DamageSteps.cs.
	/// </summary>
	private sealed partial class DamageState
	{
		internal BattlePhaseManager Owner;
		internal CompanionActor pCasterActor;
		internal CompanionActor pTargetActor;
		internal int pFrame;
		internal int pSkillShotFxIndex;
		/// <summary>
		/// The applied and displayed power arrive as separate inputs, so the number shown need not
		/// equal the one applied.
		/// </summary>
		internal int pApplyPowerVal;
		internal int pDisplayPowerValue;
		internal CombatJudgement pJudgeType;

		internal object Current;
		internal bool Disposed;
		internal int State;

		internal BattleScriptable BattleData;
		internal EffectData2 ShotFx;
		internal EffectComponent ShotEffect;
		internal EffectComponent GlobalEffect;
		internal JudgeComponent Judge;
		internal DamageText DamageText;
		internal BattlePlayDlg PlayDialog;
		internal List<int> IndexList;
		internal Vector3 DamageScale;
		internal string BaseFxName;
		internal string EffectName;
		internal string DirectFxName;
		internal string DisplayName;
		internal string AnchorName;
		internal int BaseFxIndex;
		internal int PowerFxIndex;
		internal int DirectFxIndex;
		internal int GroundFxIndex;
		internal int PowerGrade;
		internal int ResultFxIndex;
		internal int JudgeEffectIndex;
		internal int SlotDistance;
		internal int TargetCurrentHp;
		internal int LowPowerThreshold;
		internal int MidPowerThreshold;
		internal int HighPowerThreshold;
		internal float RandomOffsetX;
		internal float RandomOffsetY;
		internal bool IsFinished;
	}
}
