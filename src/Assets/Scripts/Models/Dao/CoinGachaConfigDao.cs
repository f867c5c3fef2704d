/*
 * Returns every coin gacha configuration row as a business-layer CoinGachaConfig. The whole table
 * is read eagerly with ToList, and its id, count and coin value are copied field by field as the
 * result is enumerated.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Melsatra.Data;

using ZALNOLOR.Models.DB;
using ZALNOLOR.Business;

namespace ZALNOLOR.Models
{
    public static class CoinGachaConfigDao
    {
        private static ZALNOLOR.Business.CoinGachaConfig Map(ZALNOLOR.Models.DB.CoinGachaConfig coinGachaConfig)
        {
            return new ZALNOLOR.Business.CoinGachaConfig()
            {
                CoinGachaConfigId = coinGachaConfig.CoinGachaConfigId,
                CoinGachaCount = coinGachaConfig.CoinGachaCount,
                GachaCoin = coinGachaConfig.GachaCoin
            };
        }

        public static IEnumerable<ZALNOLOR.Business.CoinGachaConfig> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.CoinGachaConfig>()
                .ToList()
                .Select(Map);
        }
    }
}
