/*
 * Builds the element boss's action-stamina gauge when the base component initializes, spawning its
 * light, glow, inner and outer parts from the enemy-boss paths held in the battle scriptable.
 */
using PELRINEX.Libs;
using eGauge = ActionStaminaBaseComponent.GaugePart;

public class ElementBossActionStaminaComponent : ActionStaminaBaseComponent
{
	protected override void OnInitialized()
	{
		var enemyBossData = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable().EnemyBossPaths;
		SpawnGaugePart(eGauge.GaugeLight, enemyBossData.actionStaminaGaugeLightPath);
		SpawnGaugePart(eGauge.GlowGauge, enemyBossData.actionStaminaGlowGaugePath);
		SpawnGaugePart(eGauge.InnerGauge, enemyBossData.actionStaminaInnerGaugePath);
		SpawnGaugePart(eGauge.OuterGauge, enemyBossData.actionStaminaOuterGaugePath);
	}
}
