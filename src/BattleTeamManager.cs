/*
 * Builds battle teams from JSON and keeps the current pair in a singleton. A BattleTeam parses one
 * team node: first its kind, then a flat list of actor entries split into TeamCompanion groups by
 * per-phase counts, then per-group user values. Each actor's base fields come partly from the JSON
 * and partly from the CompanionTable row for its index. Callers parse two teams, pass them to
 * SetTeams and read them back as first/ally and second/enemy. ClearTeams and singleton destruction
 * drop both references.
 */
using PELRINEX.Libs;
using System;
using System.Collections.Generic;
using UnityEngine;

public class BattleTeamManager : PELRINEXMonoSingleton<BattleTeamManager> {
    public class BattleTeam {
        public BattleTeam() {
        }

        /// <summary>
        /// Order matters: battleTeamType must be set before ParseEntries, which switches on it, and
        /// ParseEntries must run before ParseUsers, which indexes the companions it creates.
        /// </summary>
        public void ParseTeam(Json.JSONNode teamNode) {
            battleTeamType = (PlayerKind)teamNode["type"].AsInt;

            JsonArray entryJsonArray = teamNode["entry"].AsArray;

            JsonArray phaseJsonArray = teamNode["phase"].AsArray;

            JsonArray userJsonArray = teamNode["user"].AsArray;

            ParseEntries(entryJsonArray, phaseJsonArray);

            ParseUsers(userJsonArray);
        }

        public bool IsValidIndex(int index) {
            return index >= 0 && index < companions.Count;
        }

        public BattleTeamManager.TeamCompanion GetRow(int index) {
            // Out-of-range indexes, negative ones included, yield null rather than throwing.
            if (IsValidIndex(index)) {
                return companions[index];
            }

            return null;
        }

        public PlayerKind battleTeamType { get; private set; }

        public int GetRowCount() {
            return companions.Count;
        }

        public int GetCount() => GetRowCount();

        public BattleTeamManager.TeamCompanion GetTeam(int index) => GetRow(index);

        private void ParseEntries(JsonArray entries, JsonArray phases) {
            // Clearing first means a repeated parse replaces the groups instead of appending to
            // them.
            companions.Clear();

            int entryIndex = 0;

            // Each phase value is a member count that consumes the next entries in order; with
            // phases [2,3], companion 0 gets entries 0–1 and companion 1 gets entries 2–4, so
            // entries must hold at least the sum of the counts.
            for (int i = 0; i < phases.Count; ++i) {
                var entry = new TeamCompanion();

                companions.Add(entry);

                int memberCount = phases[i].AsInt;

                for (int j = 0; j < memberCount; ++j) {
                    var ad = new ActorData();

                    entry.actors.Add(ad);

                    Json.JSONNode actorData = entries[entryIndex++];

                    ad.baseData.index = actorData["idx"].AsInt;

                    ad.baseData.grade = (ItemRarity)actorData["grade"].AsInt;

                    // Group, target, rarity, element, cost and shot priority come from the table
                    // row for idx, not from the JSON.
                    var gameConfigData = Singleton<CompanionTable>.Instance.GetById(ad.baseData.index);

                    ad.baseData.group = gameConfigData.Group;

                    ad.baseData.target = gameConfigData.Target;

                    ad.baseData.rarity = gameConfigData.Rarity;

                    ad.baseData.element = gameConfigData.Element;

                    ad.baseData.cost = gameConfigData.Cost;

                    ad.shotPriority = gameConfigData.Version;

                    switch (battleTeamType) {
                        case PlayerKind.Pc: {
                                ad.teamType = PlayerKind.Pc;

                                break;
                            }

                        case PlayerKind.Monster: {
                                ad.teamType = PlayerKind.Monster;

                                break;
                            }

                        // Any other team kind is reported as an enum setting error, and the
                        // actor's teamType is left unassigned.
                        default: {
                                string s = string.Format("{0}의 {1} 설정이 되어 있지않습니다", battleTeamType.GetType().Name, battleTeamType);

                                ErrorProcessManager.Instance.ReportError(ErrorProcessManager.ErrorCategory.EnumSetting, s, 1);

                                break;
                            }
                    }

                    Json.JSONNode lvData = actorData["data"];

                    ad.baseData.level = lvData["Lv"].AsInt;

                    ad.baseData.speed = lvData["Speed"].AsInt;

                    // Stats are keyed by the strings "1" to "8"; current HP starts equal to max
                    // HP.
                    Json.JSONNode statuses = lvData["Status"];

                    ad.statData.maxHP = statuses[1.ToString()].AsInt;

                    ad.statData.curHP = ad.statData.maxHP;

                    ad.statData.atk = statuses[2.ToString()].AsInt;

                    ad.statData.critical = statuses[3.ToString()].AsInt;

                    ad.statData.criticalDamage = statuses[4.ToString()].AsInt;

                    ad.statData.defence = statuses[5.ToString()].AsInt;

                    ad.statData.damageReduce = statuses[6.ToString()].AsInt;

                    ad.statData.infect = statuses[7.ToString()].AsInt;

                    ad.statData.resist = statuses[8.ToString()].AsInt;

                    JsonArray skillsArray = lvData["Skill"].AsArray;

                    // Each skill object passes its idx and upgrade to AddSkill in array order.
                    for (int skillCnt = 0; skillCnt < skillsArray.Count; ++skillCnt) {
                        ad.AddSkill(skillsArray[skillCnt]["idx"].AsInt, skillsArray[skillCnt]["upgrade"].AsInt);
                    }
                }
            }
        }

        private void ParseUsers(JsonArray users) {
            // User i applies to companion i, so there must not be more users than phases; extra
            // companions keep the default level and subCompanionIndex.
            for (int i = 0; i < users.Count; ++i) {
                Json.JSONNode userData = users[i];

                TeamCompanion entry = companions[i];

                entry.level = userData["level"].AsInt;

                entry.subCompanionIndex = userData["subCompanionIndex"].AsInt;
            }
        }

        private List<TeamCompanion> companions = new List<TeamCompanion>();
    }

    public class TeamCompanion {
        public TeamCompanion() {
        }

        public int level;

        public int subCompanionIndex;

        public List<ActorData> actors = new List<ActorData>();

        /// <summary>
        /// Both properties return the same list as actors, so changes through any of them are
        /// shared.
        /// </summary>
        public List<ActorData> pActorList => actors;

        public List<ActorData> Members => actors;
    }

    protected override void OnSingletonDestroy() {
        ClearTeams();
    }

    /// <summary>
    /// The manager stores the given teams by reference; the caller builds and parses them
    /// beforehand.
    /// </summary>
    public void SetTeams(BattleTeamManager.BattleTeam first, BattleTeamManager.BattleTeam second) {
        ClearTeams();

        firstTeam = first;

        secondTeam = second;
    }

    public void ClearTeams() {
        firstTeam = null;

        secondTeam = null;
    }

    public BattleTeam GetFirstTeam() {
        return firstTeam;
    }

    /// <summary>
    /// Ally maps to the first team and enemy to the second; both return null after ClearTeams or
    /// before SetTeams.
    /// </summary>
    public BattleTeam GetAllyTeams() => GetFirstTeam();

    public BattleTeam GetEnemyTeams() => GetSecondTeam();

    public BattleTeam GetSecondTeam() {
        return secondTeam;
    }

    private BattleTeam firstTeam;

    private BattleTeam secondTeam;
}
