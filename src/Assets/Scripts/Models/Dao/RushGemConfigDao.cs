/*
 * Reads every rush gem configuration row through the shared connection and copies its id,
 * MaxPeriod and GemMultiplier into business objects. Nothing is written back.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class RushGemConfigDao {
        private static System.Func<DB.RushGemConfig, Business.RushGemConfig> _selector = Map;

        private static Business.RushGemConfig Map(DB.RushGemConfig rushGemConfig) {
            return new Business.RushGemConfig {
                RushGemConfigId = rushGemConfig.RushGemConfigId,
                    MaxPeriod = rushGemConfig.MaxPeriod,
                    GemMultiplier = rushGemConfig.GemMultiplier
            };
        }

        public static IEnumerable<Business.RushGemConfig> GetAll() {
            // ToList reads the table once, and the deferred Select builds new business objects
            // each time the result is enumerated.
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.RushGemConfig>().ToList().Select(_selector);
        }
    }
}
