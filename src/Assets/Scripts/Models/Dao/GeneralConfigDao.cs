/*
 * Loads all key/value configuration rows through the shared static connection as GeneralConfig
 * objects.
 */
using ZALNOLOR.Business;
using Melsatra.Data;
using System.Collections.Generic;
using System.Linq;

namespace ZALNOLOR.Models
{
    public static class GeneralConfigDao
    {
        private static GeneralConfig Map(DB.GeneralConfig generalConfig)
        {
            return new GeneralConfig
            {
                GeneralConfigId = generalConfig.GeneralConfigId,
                Key = generalConfig.Key,
                Value = generalConfig.Value
            };
        }

        /// <summary>
        /// Duplicate keys come through as separate entries, and Value is copied as stored without
        /// any parsing.
        /// </summary>
        public static IEnumerable<GeneralConfig> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.GeneralConfig>().ToList().Select(Map);
        }
    } 
}
