/*
 * Reads every mission row and maps it to a business Mission. Each one holds its type, currency
 * type, name, investment icon, decoration and resource ids, blueprint coin portion, and the
 * resource share count range and price.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class MissionDao
    {
        /// <summary>
        /// DecorationId and ResourceId stay raw ids and are not resolved to objects.
        /// ResourceShareCountMin and ResourceShareCountMax are copied without checking their order.
        /// </summary>
        private static ZALNOLOR.Business.Mission Map(ZALNOLOR.Models.DB.Mission mission)
        {
            return new ZALNOLOR.Business.Mission
            {
                MissionId = mission.MissionId,
                MissionType = mission.MissionType,
                CurrencyType = mission.CurrencyType,
                MissionName = mission.MissionName,
                InvestmentIcon = mission.InvestmentIcon,
                DecorationId = mission.DecorationId,
                BlueprintCoinPortion = mission.BlueprintCoinPortion,
                ResourceId = mission.ResourceId,
                ResourceShareCountMin = mission.ResourceShareCountMin,
                ResourceShareCountMax = mission.ResourceShareCountMax,
                ResourceSharePrice = mission.ResourceSharePrice,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.Mission> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.Mission>().ToList().Select(Map);
        }
    }
}
