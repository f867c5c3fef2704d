/*
 * Reads all news config rows and maps each id, news type and chance into a business NewsConfig.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class NewsConfigDao
    {
        private static ZALNOLOR.Business.NewsConfig Map(ZALNOLOR.Models.DB.NewsConfig newsConfig)
        {
            return new ZALNOLOR.Business.NewsConfig
            {
                NewsConfigId = newsConfig.NewsConfigId,
                NewsType = newsConfig.NewsType,
                Chance = newsConfig.Chance,
            };
        }

        /// <summary>
        /// Chance values are returned exactly as stored. Nothing here checks that they add up to
        /// any total across rows.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.NewsConfig> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.NewsConfig>().ToList().Select(Map);
        }
    }
}
