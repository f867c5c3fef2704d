/*
 * Loads every player skill upgrade row and maps it to a business PlayerSkillUpgrade, with its
 * skill id, level, upgrade currency type and cost, amount, duration and cooldown time.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class PlayerSkillUpgradeDao
    {
        private static ZALNOLOR.Business.PlayerSkillUpgrade Map(ZALNOLOR.Models.DB.PlayerSkillUpgrade playerSkillUpgrade)
        {
            return new ZALNOLOR.Business.PlayerSkillUpgrade
            {
                PlayerSkillUpgradeId = playerSkillUpgrade.PlayerSkillUpgradeId,
                PlayerSkillId = playerSkillUpgrade.PlayerSkillId,
                Level = playerSkillUpgrade.Level,
                UpgradeCurrencyType = playerSkillUpgrade.UpgradeCurrencyType,
                UpgradeCurrencyCost = playerSkillUpgrade.UpgradeCurrencyCost,
                Amount = playerSkillUpgrade.Amount,
                Duration = playerSkillUpgrade.Duration,
                CooldownTime = playerSkillUpgrade.CooldownTime,
            };
        }

        /// <summary>
        /// Rows for all skills and levels come back together. Nothing here groups them by
        /// PlayerSkillId or orders them by Level, and an empty table yields an empty sequence.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.PlayerSkillUpgrade> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.PlayerSkillUpgrade>().ToList().Select(Map);
        }
    }
}
