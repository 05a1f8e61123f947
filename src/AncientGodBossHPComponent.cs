/*
 * Builds the ancient god boss's HP gauge in InitializeGauge, spawning five parts (inner and outer
 * light, inner glow, inner gauge, outer gauge) from paths in the battle scriptable's
 * EnemyBossSecondaryPaths data.
 */
using PELRINEX.Libs;
using UIType = HPBaseComponent.GaugeType;

public class AncientGodBossHPComponent : HPBaseComponent
{
	#region Abstract methods implement
	protected override void InitializeGauge()
	{
		BattleScriptable.EnemyBossData enemyData = PELRINEXScriptableManager.Instance.GetBattleScriptable().EnemyBossSecondaryPaths;
		SpawnGaugePart(UIType.GaugeLight_Inner, enemyData.hpGaugeLightPath_Inner);
		SpawnGaugePart(UIType.GaugeLight_Outer, enemyData.hpGaugeLightPath_Outer);
		SpawnGaugePart(UIType.GlowGauge_Inner, enemyData.hpGlowGaugePath_Inner);
		SpawnGaugePart(UIType.InnerGauge, enemyData.hpInnerGaugePath);
		SpawnGaugePart(UIType.OuterGauge, enemyData.hpOuterGaugePath);
	}
	#endregion
}
