using GaugePart = HPBaseComponent.GaugeType;
/// <summary>
/// Companion ally HP gauge; unlike the stamina gauge it splits the light into inner and outer
/// parts, beside one inner glow.
/// </summary>
public class CompanionAllyHPComponent : HPBaseComponent
    {
        #region Private Methods


        protected override void InitializeGauge()
        {
            // Paths come from the companion HP entry of the shared battle settings.
            var companionHPData = PELRINEXScriptableManager.Instance.GetBattleScriptable().CompanionHPPaths;
            SpawnGaugePart(GaugePart.GaugeLight_Inner, companionHPData.gaugeLightPath_Inner);
            SpawnGaugePart(GaugePart.GaugeLight_Outer, companionHPData.gaugeLightPath_Outer);
            SpawnGaugePart(GaugePart.GlowGauge_Inner, companionHPData.glowGaugePath_Inner);
            SpawnGaugePart(GaugePart.InnerGauge, companionHPData.innerGaugePath);
            SpawnGaugePart(GaugePart.OuterGauge, companionHPData.outerGaugePath);
        }



        #endregion
    }
