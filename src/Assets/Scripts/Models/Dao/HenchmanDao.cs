/*
 * Loads the henchman table through the shared static connection and turns each row into a
 * business-layer Henchman. GetAll materializes the rows with ToList and maps them lazily through
 * Map, which copies the earning periods, combat chances, trade multipliers and movement values
 * across unchanged.
 */
using ZALNOLOR.Business;
using Melsatra.Data;
using System.Collections.Generic;
using System.Linq;

namespace ZALNOLOR.Models
{
    public static class HenchmanDao
    {
        /// <summary>
        /// Chance and multiplier fields such as GemChance, CritChance and FrenzyChance pass through
        /// with no range check, so their scale is whatever the table stores.
        /// </summary>
        private static Henchman Map(DB.Henchman henchman)
        {
            return new Henchman
            {
                HenchmanId = henchman.HenchmanId,
                Name = henchman.Name,
                HenchmanType = henchman.HenchmanType,
                GrowthType = henchman.GrowthType,
                Rank = henchman.Rank,
                Platform = henchman.Platform,
                Body = henchman.Body,
                EarnCoinPeriod = henchman.EarnCoinPeriod,
                EarnIntelPeriod = henchman.EarnIntelPeriod,
                EarnGemPeriod = henchman.EarnGemPeriod,
                GemChance = henchman.GemChance,
                HitPeriod = henchman.HitPeriod,
                CritChance = henchman.CritChance,
                BonusAccuracyMultiplier = henchman.BonusAccuracyMultiplier,
                TradeSuccessIntelMultiplier = henchman.TradeSuccessIntelMultiplier,
                TradeFailIntelMultiplier = henchman.TradeFailIntelMultiplier,
                FailDisablePeriod = henchman.FailDisablePeriod,
                RecoverPeriod = henchman.RecoverPeriod,
                MovementSpeed = henchman.MovementSpeed,
                RecommendGem = henchman.RecommendGem,
                FrenzyChance = henchman.FrenzyChance
            };
        }

        /// <summary>
        /// Each enumeration of the result yields new Henchman objects.
        /// </summary>
        public static IEnumerable<Henchman> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.Henchman>().ToList().Select(Map);
        }
    } 
}
