/*
 * Persists which decorations the user has, keyed by DecorationId rather than by a separate row id.
 * GetAll caches rows by DecorationId. Create, Save and Remove copy BlueprintCount and IsOwned onto
 * the cached row for that decoration, and Remove also drops the row from the cache.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class UserDecorationDao {
        private static Dictionary<int, DB.UserDecoration> _dbObjectDictionary = new Dictionary<int, DB.UserDecoration>();
        private static System.Func<DB.UserDecoration, Business.UserDecoration> _selector = Map;
        /// <summary>
        /// The key is DecorationId, so at most one row per decoration is cached. Two rows with the
        /// same DecorationId make GetAll throw.
        /// </summary>
        private static System.Func<DB.UserDecoration, int> _keySelector = (x) => x.DecorationId;

        private static DB.UserDecoration Map(Business.UserDecoration userDecoration) {
            var resultDbObject = _dbObjectDictionary.ContainsKey(userDecoration.DecorationId) ? _dbObjectDictionary[userDecoration.DecorationId] : new DB.UserDecoration();
            resultDbObject.DecorationId = userDecoration.DecorationId;
            resultDbObject.BlueprintCount = userDecoration.BlueprintCount;
            resultDbObject.IsOwned = userDecoration.IsOwned;
            return resultDbObject;
        }

        private static Business.UserDecoration Map(DB.UserDecoration userDecoration) {
            return new Business.UserDecoration {
                DecorationId = userDecoration.DecorationId,
                    BlueprintCount = userDecoration.BlueprintCount,
                    IsOwned = userDecoration.IsOwned
            };
        }

        public static IEnumerable<Business.UserDecoration> GetAll() {
            var result = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserDecoration>().ToList();
            _dbObjectDictionary = result.ToDictionary(_keySelector);
            return result.Select(_selector);
        }

        public static void Create(this Business.UserDecoration userDecoration) {
            var resultDbObject = Map(userDecoration);
            resultDbObject.Create();
            _dbObjectDictionary.Add(resultDbObject.DecorationId, resultDbObject);
            // Writes back the DecorationId the row holds after Create.
            userDecoration.DecorationId = resultDbObject.DecorationId;
        }

        public static void Save(this Business.UserDecoration userDecoration) {
            Map(userDecoration).Save();
        }

        public static void Remove(this Business.UserDecoration userDecoration) {
            Map(userDecoration).Remove();
            // Runs after the data-layer Remove. Dropping the entry means a later Create for the
            // same decoration builds a fresh row instead of reusing the removed one, and its Add
            // does not collide.
            _dbObjectDictionary.Remove(userDecoration.DecorationId);
        }
    }
}
