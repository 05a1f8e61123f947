/*
 * Builds the HP gauge for a secondary companion. The base class's gauge initialization hook reads
 * the secondary companion HP paths and spawns five parts, with the light part split into inner and
 * outer.
 */
using PELRINEX.Libs;

public class CompanionEnemyHPComponent : HPBaseComponent
{
    public CompanionEnemyHPComponent()
    {
    }

    protected override void InitializeGauge()
    {
        BattleScriptable.CompanionHPPathData hpPathData = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable().CompanionHPPathsSecondary;
        this.SpawnGaugePart(GaugeType.GaugeLight_Inner, hpPathData.gaugeLightPath_Inner);
        this.SpawnGaugePart(GaugeType.GaugeLight_Outer, hpPathData.gaugeLightPath_Outer);
        // Glow is spawned only for the inner layer; no outer glow part is created here.
        this.SpawnGaugePart(GaugeType.GlowGauge_Inner, hpPathData.glowGaugePath_Inner);
        this.SpawnGaugePart(GaugeType.InnerGauge, hpPathData.innerGaugePath);
        this.SpawnGaugePart(GaugeType.OuterGauge, hpPathData.outerGaugePath);
    }
}
