/*
 * Builds the ancient god boss's action-stamina gauge when the base component calls OnInitialized,
 * spawning four gauge parts from the paths in the battle scriptable's EnemyBossSecondaryPaths
 * data.
 */
using PELRINEX.Libs;
using UIType = ActionStaminaBaseComponent.GaugePart;

public class AncientGodBossActionStaminaComponent : ActionStaminaBaseComponent
{
	#region Abstract methods implement
	protected override void OnInitialized()
	{
		// The stamina parts and the HP gauge both read their paths from this same
		// EnemyBossSecondaryPaths record.
		BattleScriptable.EnemyBossData data = PELRINEXScriptableManager.Instance.GetBattleScriptable().EnemyBossSecondaryPaths;
		SpawnGaugePart(UIType.GaugeLight, data.actionStaminaGaugeLightPath);
		SpawnGaugePart(UIType.GlowGauge, data.actionStaminaGlowGaugePath);
		SpawnGaugePart(UIType.InnerGauge, data.actionStaminaInnerGaugePath);
		SpawnGaugePart(UIType.OuterGauge, data.actionStaminaOuterGaugePath);
	}
	#endregion
}
