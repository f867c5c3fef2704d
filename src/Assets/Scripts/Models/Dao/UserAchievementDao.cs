/*
 * Moves user achievements between the table and business objects. GetAll loads all rows and caches
 * them by UserAchievementId. The Create, Save and Remove extensions copy a business object onto
 * the cached row for its id, or onto a new one, before calling the data layer.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class UserAchievementDao {
        /// <summary>
        /// Row cache keyed by id. GetAll replaces the whole dictionary, and Create adds the row it
        /// inserted.
        /// </summary>
        private static Dictionary<int, DB.UserAchievement> _dbObjectDictionary = new Dictionary<int, DB.UserAchievement>();
        private static System.Func<DB.UserAchievement, Business.UserAchievement> _selector = Map;
        private static System.Func<DB.UserAchievement, int> _keySelector = (x) => x.UserAchievementId;

        private static DB.UserAchievement Map(Business.UserAchievement userAchievement) {
            // Reusing the cached row means Save updates that very instance. For example, after
            // GetAll loads ids 2 and 4, an achievement with id 4 overwrites row 4's fields, while
            // id 9 gets a new DB object.
            var resultDbObject = _dbObjectDictionary.ContainsKey(userAchievement.UserAchievementId) ? _dbObjectDictionary[userAchievement.UserAchievementId] : new DB.UserAchievement();
            resultDbObject.UserAchievementId = userAchievement.UserAchievementId;
            resultDbObject.AchievementType = userAchievement.AchievementType;
            resultDbObject.Rating = userAchievement.Rating;
            resultDbObject.Amount = userAchievement.Amount;
            return resultDbObject;
        }

        private static Business.UserAchievement Map(DB.UserAchievement userAchievement) {
            return new Business.UserAchievement {
                UserAchievementId = userAchievement.UserAchievementId,
                    AchievementType = userAchievement.AchievementType,
                    Rating = userAchievement.Rating,
                    Amount = userAchievement.Amount
            };
        }

        public static IEnumerable<Business.UserAchievement> GetAll() {
            var result = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserAchievement>().ToList();
            // ToDictionary throws if two rows share a UserAchievementId.
            _dbObjectDictionary = result.ToDictionary(_keySelector);
            return result.Select(_selector);
        }

        public static void Create(this Business.UserAchievement userAchievement) {
            var resultDbObject = Map(userAchievement);
            resultDbObject.Create();
            // Add throws if the id left on the row by Create is already cached.
            _dbObjectDictionary.Add(resultDbObject.UserAchievementId, resultDbObject);
            // Copies back the id the data layer left on the row, so later Save and Remove calls
            // find the same cached instance.
            userAchievement.UserAchievementId = resultDbObject.UserAchievementId;
        }

        public static void Save(this Business.UserAchievement userAchievement) {
            Map(userAchievement).Save();
        }

        public static void Remove(this Business.UserAchievement userAchievement) {
            Map(userAchievement).Remove();
        }
    }
}
