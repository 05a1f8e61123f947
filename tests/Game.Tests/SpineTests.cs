using PELRINEX.Libs;
using UnityEngine;
using Xunit;

// A battle hit effect from its prefab, pooled by the battle's effect manager: played without a timer, its animation's end hides it and frees it for reuse.
public class SpineTests
{
	[Fact]
	public void HitEffectHidesItselfWhenItsAnimationCompletes()
	{
		Engine.Reset();
		BattleEffectManager effects = PELRINEXMonoSingleton<BattleEffectManager>.Instance;
		effects.Spawn(EffectComponent.EffectKind.Shot, "Fx_Shot", 1, false);
		EffectComponent hit = effects.GetEffect("Fx_Shot", EffectComponent.EffectKind.Shot, false);
		hit.PlayAnimation("Hit_1", false, 0f);
		Engine.Run(0.05f);
		Assert.True(hit.isActive);

		Engine.Run(3f);
		Assert.False(hit.isActive);
		Assert.Same(hit, effects.GetEffect("Fx_Shot", EffectComponent.EffectKind.Shot, false));
	}
}
