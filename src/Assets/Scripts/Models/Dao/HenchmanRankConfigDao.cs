/*
 * Loads every stored henchman rank configuration row and turns each one into its business-layer
 * counterpart. GetAll pulls the whole table into a list through the shared connection. It then
 * projects each row through Map, which copies the rank, the gacha chances, the mission weights and
 * the mission coin and gem bounds field by field.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class HenchmanRankConfigDao
    {
        /// <summary>
        /// Both imported namespaces define a HenchmanRankConfig, so the full names keep the source
        /// and target types apart. Map only copies values and does not check any min/max pair
        /// against the other.
        /// </summary>
        private static ZALNOLOR.Business.HenchmanRankConfig Map(ZALNOLOR.Models.DB.HenchmanRankConfig henchmanRankConfig)
        {
            return new ZALNOLOR.Business.HenchmanRankConfig
            {
                Rank = henchmanRankConfig.Rank,
                CoinGachaChance = henchmanRankConfig.CoinGachaChance,
                GemGachaChance = henchmanRankConfig.GemGachaChance,
                MissionCoinWeight = henchmanRankConfig.MissionCoinWeight,
                MissionGemWeight = henchmanRankConfig.MissionGemWeight,
                MissionResourceWeight = henchmanRankConfig.MissionResourceWeight,
                MissionBlueprintWeight = henchmanRankConfig.MissionBlueprintWeight,
                MissionMinCoinPortion = henchmanRankConfig.MissionMinCoinPortion,
                MissionMaxCoinPortion = henchmanRankConfig.MissionMaxCoinPortion,
                MissionMinCoinCap = henchmanRankConfig.MissionMinCoinCap,
                MissionMaxCoinCap = henchmanRankConfig.MissionMaxCoinCap,
                MissionMinBuyInGem = henchmanRankConfig.MissionMinBuyInGem,
                MissionMaxBuyInGem = henchmanRankConfig.MissionMaxBuyInGem,
                MissionRecoverGem = henchmanRankConfig.MissionRecoverGem,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.HenchmanRankConfig> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.HenchmanRankConfig>().ToList().Select(Map);
        }
    }
}
