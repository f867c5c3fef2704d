/*
 * Reads the initial config table. It maps each row's starting coin, gem and intel amounts, first
 * gacha henchman id and initial mission profit count into a business InitialConfig.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class InitialConfigDao
    {
        private static ZALNOLOR.Business.InitialConfig Map(ZALNOLOR.Models.DB.InitialConfig initialConfig)
        {
            return new ZALNOLOR.Business.InitialConfig
            {
                InitialCoin = initialConfig.InitialCoin,
                InitialGem = initialConfig.InitialGem,
                InitialIntel = initialConfig.InitialIntel,
                FirstGachaHenchmanId = initialConfig.FirstGachaHenchmanId,
                InitialMissionProfitCount = initialConfig.InitialMissionProfitCount,
            };
        }

        /// <summary>
        /// The result is a sequence, not a single config. An empty table gives no entries, and
        /// extra rows give extra configs.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.InitialConfig> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.InitialConfig>().ToList().Select(Map);
        }
    }
}
