using PELRINEX.Libs;

public class CompanionEnemyHPComponent : HPBaseComponent
{
    public CompanionEnemyHPComponent()
    {
    }

    /// <summary>
    /// Builds the five HP gauge parts for companion-type enemies from the secondary companion HP
    /// path set. There is no outer glow part; only the inner one is spawned.
    /// </summary>
    protected override void ApplyHPGaugePaths()
    {
        BattleScriptable.CompanionHPPathData hpPathData = PELRINEXMonoSingleton<PELRINEXScriptableManager>.Instance.GetBattleScriptable().CompanionHPPathsSecondary;
        this.SpawnGaugePart(HPBaseComponent.HPPart.GaugeLight_Inner, hpPathData.gaugeLightPath_Inner);
        this.SpawnGaugePart(HPBaseComponent.HPPart.GaugeLight_Outer, hpPathData.gaugeLightPath_Outer);
        this.SpawnGaugePart(HPBaseComponent.HPPart.GlowGauge_Inner, hpPathData.glowGaugePath_Inner);
        this.SpawnGaugePart(HPBaseComponent.HPPart.InnerGauge, hpPathData.innerGaugePath);
        this.SpawnGaugePart(HPBaseComponent.HPPart.OuterGauge, hpPathData.outerGaugePath);
    }
}
