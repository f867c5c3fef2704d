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
            var businessCoinGacha = new ZALNOLOR.Business.CoinGachaConfig()
            {
                CoinGachaConfigId = coinGachaConfig.CoinGachaConfigId,
                CoinGachaCount = coinGachaConfig.CoinGachaCount,
                GachaCoin = coinGachaConfig.GachaCoin
            };
            return businessCoinGacha;
        }

        public static IEnumerable<ZALNOLOR.Business.CoinGachaConfig> GetAll()
        {
            var CoinGachaConfig = IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.CoinGachaConfig>()
                .ToList()
                .Select(Map);
            return CoinGachaConfig;
        }
    }
}
