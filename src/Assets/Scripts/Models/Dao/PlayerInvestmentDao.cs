/*
 * Reads every player investment row and maps it to a business PlayerInvestment. Each one carries
 * its name, description, icon, investment type, unlock currency type and amount, the unit price
 * range, price change unit, units per share, maximum share count and refresh time.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class PlayerInvestmentDao
    {
        /// <summary>
        /// UnitMaxPrice is copied before UnitMinPrice, but each goes to the property of the same
        /// name, so the order has no effect. Neither price bound is checked against the other.
        /// </summary>
        private static ZALNOLOR.Business.PlayerInvestment Map(ZALNOLOR.Models.DB.PlayerInvestment playerInvestment)
        {
            return new ZALNOLOR.Business.PlayerInvestment
            {
                PlayerInvestmentId = playerInvestment.PlayerInvestmentId,
                InvestmentName = playerInvestment.InvestmentName,
                InvestmentDescription = playerInvestment.InvestmentDescription,
                Icon = playerInvestment.Icon,
                InvestmentType = playerInvestment.InvestmentType,
                UnlockCurrencyType = playerInvestment.UnlockCurrencyType,
                UnlockCurrencyAmount = playerInvestment.UnlockCurrencyAmount,
                UnitMaxPrice = playerInvestment.UnitMaxPrice,
                UnitMinPrice = playerInvestment.UnitMinPrice,
                ChangePriceUnit = playerInvestment.ChangePriceUnit,
                UnitPerShare = playerInvestment.UnitPerShare,
                MaxShareCount = playerInvestment.MaxShareCount,
                InvestmentRefreshTime = playerInvestment.InvestmentRefreshTime,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.PlayerInvestment> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.PlayerInvestment>().ToList().Select(Map);
        }
    }
}
