/*
 * Persists decoration spots, each identified by UserDecorationSpotId and holding a DecorationId,
 * DecorationType, Show flag and EarnCurrencyRemainTime. GetAll caches rows by spot id. Create,
 * Save and Remove copy a business spot onto its cached row, or onto a new one, and call the data
 * layer. Remove also evicts the row from the cache.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class UserDecorationSpotDao {
        private static Dictionary<int, DB.UserDecorationSpot> _dbObjectDictionary = new Dictionary<int, DB.UserDecorationSpot>();
        private static System.Func<DB.UserDecorationSpot, Business.UserDecorationSpot> _selector = Map;
        /// <summary>
        /// Keyed by the spot id, not by DecorationId, so several cached spots may refer to the same
        /// decoration.
        /// </summary>
        private static System.Func<DB.UserDecorationSpot, int> _keySelector = (x) => x.UserDecorationSpotId;

        private static DB.UserDecorationSpot Map(Business.UserDecorationSpot userDecorationSpot) {
            // Example: with spots 1 and 2 cached, saving spot 2 with a changed DecorationId copies
            // all five fields onto cached row 2 and saves that instance. Spot 3 would get a new
            // row object.
            var resultDbObject = _dbObjectDictionary.ContainsKey(userDecorationSpot.UserDecorationSpotId) ? _dbObjectDictionary[userDecorationSpot.UserDecorationSpotId] : new DB.UserDecorationSpot();
            resultDbObject.UserDecorationSpotId = userDecorationSpot.UserDecorationSpotId;
            resultDbObject.DecorationId = userDecorationSpot.DecorationId;
            resultDbObject.DecorationType = userDecorationSpot.DecorationType;
            resultDbObject.Show = userDecorationSpot.Show;
            resultDbObject.EarnCurrencyRemainTime = userDecorationSpot.EarnCurrencyRemainTime;
            return resultDbObject;
        }

        private static Business.UserDecorationSpot Map(DB.UserDecorationSpot userDecorationSpot) {
            return new Business.UserDecorationSpot {
                UserDecorationSpotId = userDecorationSpot.UserDecorationSpotId,
                    DecorationId = userDecorationSpot.DecorationId,
                    DecorationType = userDecorationSpot.DecorationType,
                    Show = userDecorationSpot.Show,
                    EarnCurrencyRemainTime = userDecorationSpot.EarnCurrencyRemainTime
            };
        }

        public static IEnumerable<Business.UserDecorationSpot> GetAll() {
            var result = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserDecorationSpot>().ToList();
            // Replaces the whole cache, so spots created earlier but missing from this table read
            // are no longer cached.
            _dbObjectDictionary = result.ToDictionary(_keySelector);
            return result.Select(_selector);
        }

        public static void Create(this Business.UserDecorationSpot userDecorationSpot) {
            var resultDbObject = Map(userDecorationSpot);
            resultDbObject.Create();
            _dbObjectDictionary.Add(resultDbObject.UserDecorationSpotId, resultDbObject);
            userDecorationSpot.UserDecorationSpotId = resultDbObject.UserDecorationSpotId;
        }

        public static void Save(this Business.UserDecorationSpot userDecorationSpot) {
            Map(userDecorationSpot).Save();
        }

        public static void Remove(this Business.UserDecorationSpot userDecorationSpot) {
            Map(userDecorationSpot).Remove();
            // Evicts after the data-layer Remove, so Map and Create treat this id as unknown
            // afterwards.
            _dbObjectDictionary.Remove(userDecorationSpot.UserDecorationSpotId);
        }
    }
}
