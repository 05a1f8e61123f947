/*
 * Builds the action stamina gauge for a secondary companion. The overridden initialization hook
 * reads the battle scriptable's secondary companion path set and spawns one gauge part for each of
 * the light, glow, inner and outer slots.
 */
using PELRINEX.Libs;

public class CompanionEnemyActionStaminaComponent : ActionStaminaBaseComponent
{
    public CompanionEnemyActionStaminaComponent()
    {
    }

    protected override void OnInitialized()
    {
        // The path set is read from the scriptable manager singleton when initialization runs, so
        // its secondary paths must already be loaded.
        BattleScriptable.CompanionActionStaminaPathData actionStaminaPathData = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable().CompanionActionStaminaPathsSecondary;
        this.SpawnGaugePart(ActionStaminaBaseComponent.GaugePart.GaugeLight, actionStaminaPathData.gaugeLightPath);
        this.SpawnGaugePart(ActionStaminaBaseComponent.GaugePart.GlowGauge, actionStaminaPathData.glowGaugePath);
        this.SpawnGaugePart(ActionStaminaBaseComponent.GaugePart.InnerGauge, actionStaminaPathData.innerGaugePath);
        this.SpawnGaugePart(ActionStaminaBaseComponent.GaugePart.OuterGauge, actionStaminaPathData.outerGaugePath);
    }
}
