/*
 * Loads every agent row from the shared database connection and returns them as business-layer
 * Agent objects. GetAll materializes the table with ToList and then maps lazily, so each
 * enumeration of the result builds fresh Agent instances from the same row list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Melsatra.Data;

using ZALNOLOR.Models.DB;
using ZALNOLOR.Business;

namespace ZALNOLOR.Models
{
    public static class AgentDao
    {
        /// <summary>
        /// A plain field copy: the min and max multiplier pairs, payout, weight and prerequisite
        /// quest pass through without validation or ordering checks.
        /// </summary>
        private static ZALNOLOR.Business.Agent Map(ZALNOLOR.Models.DB.Agent agent)
        {
            return new ZALNOLOR.Business.Agent()
            {
                AgentId = agent.AgentId,
                Name = agent.Name,
                Continent = agent.Continent,
                HealthMinMultiplier = agent.HealthMinMultiplier,
                HealthMaxMultiplier = agent.HealthMaxMultiplier,
                CombatMinMultiplier = agent.CombatMinMultiplier,
                CombatMaxMultiplier = agent.CombatMaxMultiplier,
                HitPeriod = agent.HitPeriod,
                CritChance = agent.CritChance,
                PayoutCurrencyType = agent.PayoutCurrencyType,
                PayoutCurrencyAmount = agent.PayoutCurrencyAmount,
                Weight = agent.Weight,
                PrerequisiteQuestId = agent.PrerequisiteQuestId,
                TutorialOnly = agent.TutorialOnly,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.Agent> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.Agent>()
                .ToList()
                .Select(Map);
        }
    }
}
