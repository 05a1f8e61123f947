/*
 * Singleton holding one RouteData instance of effect parameter and effect summary lists, handed
 * out through GetRouteData.
 */
using System.Collections.Generic;
using GameSparks.Api;

using PELRINEX.Libs;
using UnityEngine;

public class BattleRouteManager : PELRINEXMonoSingleton<BattleRouteManager>
{
    public bool isRouteSending { get; private set; }

    private RouteData routeData = new RouteData();

    /// <summary>
    /// Returns the shared instance, so edits by one caller are seen by later callers.
    /// </summary>
    public RouteData GetRouteData()
    {
        return routeData;
    }

    public class RouteData
    {
        public List<BattleSkillManager.EffectParams> Effects = new List<BattleSkillManager.EffectParams>();
        public List<BattleSkillManager.EffectSummary> Buffs = new List<BattleSkillManager.EffectSummary>();
    }
}
