/*
 * Builds the element boss HP gauge on initialization, creating one skeleton per gauge layer (inner
 * and outer light, inner glow, inner gauge and outer gauge) from paths in the battle scriptable's
 * enemy-boss data.
 */
using PELRINEX.Libs;
using eGauge = HPBaseComponent.GaugeType;

public class ElementBossHPComponent : HPBaseComponent
{
	protected override void InitializeGauge()
	{
		var enemyBossData = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable().EnemyBossPaths;
		CreateSkeleton(eGauge.GaugeLight_Inner, enemyBossData.hpGaugeLightPath_Inner);
		CreateSkeleton(eGauge.GaugeLight_Outer, enemyBossData.hpGaugeLightPath_Outer);
		CreateSkeleton(eGauge.GlowGauge_Inner, enemyBossData.hpGlowGaugePath_Inner);
		CreateSkeleton(eGauge.InnerGauge, enemyBossData.hpInnerGaugePath);
		CreateSkeleton(eGauge.OuterGauge, enemyBossData.hpOuterGaugePath);
	}
}
