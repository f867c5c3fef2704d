/*
 * Reads the henchman count configuration table through the shared static connection and maps each
 * row into a HenchmanCountConfig. Map copies the active count, mission timing, agent visit range
 * and sleep cooldown values unchanged.
 */
using ZALNOLOR.Business;
using Melsatra.Data;
using System.Collections.Generic;
using System.Linq;

namespace ZALNOLOR.Models
{
    public static class HenchmanCountConfigDao
    {
        /// <summary>
        /// AgentVisitPeriodMin and AgentVisitPeriodMax are copied without checking that min does
        /// not exceed max.
        /// </summary>
        private static HenchmanCountConfig Map(DB.HenchmanCountConfig henchmanCountConfig)
        {
            return new HenchmanCountConfig
            {
                HenchmanCountConfigId = henchmanCountConfig.HenchmanCountConfigId,
                ActiveHenchmanCount = henchmanCountConfig.ActiveHenchmanCount,
                NextStartMissionTime = henchmanCountConfig.NextStartMissionTime,
                NextFinishMissionTime = henchmanCountConfig.NextFinishMissionTime,
                AgentVisitPeriodMin = henchmanCountConfig.AgentVisitPeriodMin,
                AgentVisitPeriodMax = henchmanCountConfig.AgentVisitPeriodMax,
                HenchmanSleepCooldownTime = henchmanCountConfig.HenchmanSleepCooldownTime
            };
        }

        /// <summary>
        /// Every call queries the table afresh, and nothing is cached between calls.
        /// </summary>
        public static IEnumerable<HenchmanCountConfig> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.HenchmanCountConfig>().ToList().Select(Map);
        }
    } 
}
