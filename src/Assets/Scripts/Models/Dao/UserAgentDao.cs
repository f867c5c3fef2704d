/*
 * Keeps user agent records in step with their table. GetAll loads every row and caches it by
 * UserAgentId. Create, Save and Remove map a business agent onto the cached row for its id, or
 * onto a fresh row, then hand it to the data layer. Health, combat range and action timer values
 * are copied without checks.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class UserAgentDao {
        /// <summary>
        /// Row cache keyed by UserAgentId. GetAll swaps in a new dictionary, and Create adds the
        /// row it inserted.
        /// </summary>
        private static Dictionary<int, DB.UserAgent> _dbObjectDictionary = new Dictionary<int, DB.UserAgent>();
        /// <summary>
        /// Binds to the DB-to-business Map overload, which is picked by the delegate's parameter
        /// type.
        /// </summary>
        private static System.Func<DB.UserAgent, Business.UserAgent> _selector = Map;
        private static System.Func<DB.UserAgent, int> _keySelector = (x) => x.UserAgentId;

        private static DB.UserAgent Map(Business.UserAgent userAgent) {
            // The lookup before copying means an already loaded agent's single DB instance is
            // mutated on every Save. Its fields change even if the later data-layer call fails.
            var resultDbObject = _dbObjectDictionary.ContainsKey(userAgent.UserAgentId) ? _dbObjectDictionary[userAgent.UserAgentId] : new DB.UserAgent();
            resultDbObject.UserAgentId = userAgent.UserAgentId;
            resultDbObject.AgentId = userAgent.AgentId;
            resultDbObject.ActionType = userAgent.ActionType;
            resultDbObject.ActionRemainTime = userAgent.ActionRemainTime;
            resultDbObject.CurrentHealth = userAgent.CurrentHealth;
            resultDbObject.TotalHealth = userAgent.TotalHealth;
            resultDbObject.CombatMin = userAgent.CombatMin;
            resultDbObject.CombatMax = userAgent.CombatMax;
            return resultDbObject;
        }

        private static Business.UserAgent Map(DB.UserAgent userAgent) {
            return new Business.UserAgent {
                UserAgentId = userAgent.UserAgentId,
                    AgentId = userAgent.AgentId,
                    ActionType = userAgent.ActionType,
                    ActionRemainTime = userAgent.ActionRemainTime,
                    CurrentHealth = userAgent.CurrentHealth,
                    TotalHealth = userAgent.TotalHealth,
                    CombatMin = userAgent.CombatMin,
                    CombatMax = userAgent.CombatMax
            };
        }

        public static IEnumerable<Business.UserAgent> GetAll() {
            var result = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserAgent>().ToList();
            // Rows cached by an earlier GetAll or Create are dropped here, so the cache holds only
            // the rows just read. Duplicate ids make ToDictionary throw.
            _dbObjectDictionary = result.ToDictionary(_keySelector);
            return result.Select(_selector);
        }

        public static void Create(this Business.UserAgent userAgent) {
            var resultDbObject = Map(userAgent);
            resultDbObject.Create();
            _dbObjectDictionary.Add(resultDbObject.UserAgentId, resultDbObject);
            // Puts the id found on the row after Create back onto the business agent, so it maps
            // to the cached row next time.
            userAgent.UserAgentId = resultDbObject.UserAgentId;
        }

        public static void Save(this Business.UserAgent userAgent) {
            Map(userAgent).Save();
        }

        public static void Remove(this Business.UserAgent userAgent) {
            Map(userAgent).Remove();
        }
    }
}
