/*
 * Handles user buff persistence. GetAll loads the table and caches rows by UserBuffId. The Create,
 * Save and Remove extensions copy BuffType, RemainTime and Amount onto the cached row for that id,
 * or onto a new one, before calling the data layer.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class UserBuffDao {
        private static Dictionary<int, DB.UserBuff> _dbObjectDictionary = new Dictionary<int, DB.UserBuff>();
        private static System.Func<DB.UserBuff, Business.UserBuff> _selector = Map;
        private static System.Func<DB.UserBuff, int> _keySelector = (x) => x.UserBuffId;

        private static DB.UserBuff Map(Business.UserBuff userBuff) {
            // A buff whose id is not cached gets a new DB object. For example, a buff built in
            // code with the default UserBuffId 0 maps to a fresh row, unless 0 is already cached.
            var resultDbObject = _dbObjectDictionary.ContainsKey(userBuff.UserBuffId) ? _dbObjectDictionary[userBuff.UserBuffId] : new DB.UserBuff();
            resultDbObject.UserBuffId = userBuff.UserBuffId;
            resultDbObject.BuffType = userBuff.BuffType;
            resultDbObject.RemainTime = userBuff.RemainTime;
            resultDbObject.Amount = userBuff.Amount;
            return resultDbObject;
        }

        private static Business.UserBuff Map(DB.UserBuff userBuff) {
            return new Business.UserBuff {
                UserBuffId = userBuff.UserBuffId,
                    BuffType = userBuff.BuffType,
                    RemainTime = userBuff.RemainTime,
                    Amount = userBuff.Amount
            };
        }

        public static IEnumerable<Business.UserBuff> GetAll() {
            var result = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserBuff>().ToList();
            // Each call rebuilds the cache from the rows just read. Duplicate UserBuffId values
            // make ToDictionary throw.
            _dbObjectDictionary = result.ToDictionary(_keySelector);
            return result.Select(_selector);
        }

        public static void Create(this Business.UserBuff userBuff) {
            var resultDbObject = Map(userBuff);
            resultDbObject.Create();
            _dbObjectDictionary.Add(resultDbObject.UserBuffId, resultDbObject);
            // Writes back the id found on the row after Create, so the business object and the
            // cache share one key.
            userBuff.UserBuffId = resultDbObject.UserBuffId;
        }

        public static void Save(this Business.UserBuff userBuff) {
            Map(userBuff).Save();
        }

        public static void Remove(this Business.UserBuff userBuff) {
            Map(userBuff).Remove();
        }
    }
}
