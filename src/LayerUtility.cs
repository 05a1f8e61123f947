using UnityEngine;
public class LayerUtility
{
    public static int GetLayerMask(LayerKind kind)
    {
        if (kind == LayerKind.CompanionActor)
        {
            return LayerMask.GetMask("CompanionActor");
        }
        string message = string.Format("{0} 타입 : {1} 적용 되지 않은 타입을 사용 하였습니다", kind.GetType().Name, kind);
        // Every kind except CompanionActor is reported under the Layer category and gets -1, which
        // callers must check before using the result as a mask.
        PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Layer, message, 1);
        return -1;
    }

    /// <summary>
    /// Returns -1 for kinds without a case. NameToLayer also gives -1 when the project has no layer
    /// of that name, so these strings must match the layer names exactly, spaces included.
    /// </summary>
    public static int GetLayerIndex(LayerKind kind)
    {
        switch (kind)
        {
            case LayerKind.CompanionActor:
                return LayerMask.NameToLayer("CompanionActor");
            case LayerKind.Background:
                return LayerMask.NameToLayer("Background");
            case LayerKind.BattleEffectUnder:
                return LayerMask.NameToLayer("Battle Effect Under");
            case LayerKind.BattleEffect:
                return LayerMask.NameToLayer("Battle Effect");
            case LayerKind.NGUI:
                return LayerMask.NameToLayer("NGUI");
            case LayerKind.UltimateSkill:
                return LayerMask.NameToLayer("UltimateSkill");
            case LayerKind.Default:
                return LayerMask.NameToLayer("Default");
            default:
                string message = string.Format("{0} 타입 : {1} 적용 되지 않은 타입을 사용 하였습니다", kind.GetType().Name, kind);
                PELRINEX.Libs.PELRINEXMonoSingleton<ErrorProcessManager>.Instance.ReportError(ErrorProcessManager.ErrorCategory.Layer, message, 1);
                return -1;
        }
    }

    public static int GetLayer(LayerKind kind) { return GetLayerIndex(kind); }
    public static int FindLayerInfo(LayerKind kind) { return GetLayerIndex(kind); }

    public enum LayerKind
    {
        CompanionActor,
        Background,
        BattleEffectUnder,
        BattleEffect,
        NGUI,
        UltimateSkill,
        Default,
    }
}
