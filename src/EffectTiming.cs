/// <summary>
/// Timing kinds for an effect: instant, spell-turn based, temporary, current-phase, or dispel.
/// </summary>
public enum EffectTiming
{
	None,
	Instant,
	Spell_Turn_Keep,
	Spell_Turn_Repeat_Instant,
	Spell_Turn_After_Instant,
	Spell_Turn_After_Keep,
	Spell_Eternal_Keep,
	Spell_Temp_NextAnyEff,
	Spell_Temp_NextAllEff,
	Spell_Inter_CurPhase,
	Dispel_Duration,
	Dispel_Eternal
}
