/// <summary>
/// Builds a companion ally's action stamina gauge when initialized, spawning its light, glow, inner
/// and outer parts from the companion stamina paths in the battle scriptable.
/// </summary>
public class CompanionAllyActionStaminaComponent : ActionStaminaBaseComponent
    {
        #region Private Methods

        protected override void OnInitialized()
        {
            // The path set is read once here and reused for the four spawns below.
            var companionActionStaminaData = PELRINEXScriptableManager.Instance.GetBattleScriptable().CompanionActionStaminaPaths;
            SpawnGaugePart(GaugePart.GaugeLight, companionActionStaminaData.gaugeLightPath);
            SpawnGaugePart(GaugePart.GlowGauge, companionActionStaminaData.glowGaugePath);
            SpawnGaugePart(GaugePart.InnerGauge, companionActionStaminaData.innerGaugePath);
            SpawnGaugePart(GaugePart.OuterGauge, companionActionStaminaData.outerGaugePath);
        }


        #endregion
    }
