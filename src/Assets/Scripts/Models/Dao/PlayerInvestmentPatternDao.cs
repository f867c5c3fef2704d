/*
 * Loads all player investment pattern rows and maps each one to a business
 * PlayerInvestmentPattern, with its investment id, pattern, up chance, price change bound and
 * refresh count.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class PlayerInvestmentPatternDao
    {
        /// <summary>
        /// Each row maps to exactly one object. Rows are not grouped by InvestmentId or Pattern
        /// here.
        /// </summary>
        private static ZALNOLOR.Business.PlayerInvestmentPattern Map(ZALNOLOR.Models.DB.PlayerInvestmentPattern playerInvestmentPattern)
        {
            return new ZALNOLOR.Business.PlayerInvestmentPattern
            {
                PlayerInvestmentPatternId = playerInvestmentPattern.PlayerInvestmentPatternId,
                InvestmentId = playerInvestmentPattern.InvestmentId,
                Pattern = playerInvestmentPattern.Pattern,
                UpChance = playerInvestmentPattern.UpChance,
                ChangePriceBound = playerInvestmentPattern.ChangePriceBound,
                RefreshCount = playerInvestmentPattern.RefreshCount,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.PlayerInvestmentPattern> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.PlayerInvestmentPattern>().ToList().Select(Map);
        }
    }
}
