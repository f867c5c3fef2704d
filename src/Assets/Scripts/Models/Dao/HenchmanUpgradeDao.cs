/*
 * Loads every henchman upgrade row and converts it to a business HenchmanUpgrade. Each one carries
 * its growth type and level, earnings, accuracy, health, the combat min/max range, the upgrade
 * currency type and cost, and an agent combat multiplier.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class HenchmanUpgradeDao
    {
        /// <summary>
        /// Each value is copied as stored. CombatMin and CombatMax are not checked against each
        /// other, and no per-level values are computed here.
        /// </summary>
        private static ZALNOLOR.Business.HenchmanUpgrade Map(ZALNOLOR.Models.DB.HenchmanUpgrade henchmanUpgrade)
        {
            return new ZALNOLOR.Business.HenchmanUpgrade
            {
                HenchmanUpgradeId = henchmanUpgrade.HenchmanUpgradeId,
                GrowthType = henchmanUpgrade.GrowthType,
                Level = henchmanUpgrade.Level,
                EarnCoin = henchmanUpgrade.EarnCoin,
                EarnIntel = henchmanUpgrade.EarnIntel,
                Accuracy = henchmanUpgrade.Accuracy,
                Health = henchmanUpgrade.Health,
                CombatMin = henchmanUpgrade.CombatMin,
                CombatMax = henchmanUpgrade.CombatMax,
                UpgradeCurrencyType = henchmanUpgrade.UpgradeCurrencyType,
                UpgradeCurrencyCost = henchmanUpgrade.UpgradeCurrencyCost,
                AgentCombatMultiplier = henchmanUpgrade.AgentCombatMultiplier,
            };
        }

        /// <summary>
        /// There is one table read per call, and the returned sequence reruns Map on every
        /// enumeration.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.HenchmanUpgrade> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.HenchmanUpgrade>().ToList().Select(Map);
        }
    }
}
