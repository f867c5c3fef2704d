/*
 * Persists user data through one cached DB object. GetAll reads the table and keeps its first row
 * as that object. The Create, Save and Remove extensions copy every business field onto it before
 * calling the data layer. Because only this one instance exists, a business object with a
 * different UserId still overwrites the same instance rather than picking a row by id.
 */
namespace ZALNOLOR.Models {
    using System.Collections.Generic;
    using System.Linq;
    using Melsatra.Data;

    public static class UserDataDao {
        /// <summary>
        /// The only cached row. It is null before GetAll, or after GetAll on an empty table, until
        /// Map creates one.
        /// </summary>
        private static DB.UserData _dbObject;
        private static System.Func<DB.UserData, Business.UserData> _selector = Map;

        /// <summary>
        /// Creates the cached object on first use, then overwrites all eighteen fields in place,
        /// UserId included. Example: after GetAll loads a row with UserId 1, saving an object whose
        /// UserId is 2 rewrites that same instance with UserId 2.
        /// </summary>
        private static DB.UserData Map(Business.UserData userData) {
            if (_dbObject == null) {
                _dbObject = new DB.UserData();
            }
            _dbObject.UserId = userData.UserId;
            _dbObject.UserCoin = userData.UserCoin;
            _dbObject.UserGem = userData.UserGem;
            _dbObject.UserIntel = userData.UserIntel;
            _dbObject.UserPhaseToken = userData.UserPhaseToken;
            _dbObject.Inited = userData.Inited;
            _dbObject.LaunchTime = userData.LaunchTime;
            _dbObject.LaunchVersion = userData.LaunchVersion;
            _dbObject.GameTime = userData.GameTime;
            _dbObject.SignOutTime = userData.SignOutTime;
            _dbObject.StartMissionRemainTime = userData.StartMissionRemainTime;
            _dbObject.FinishMissionRemainTime = userData.FinishMissionRemainTime;
            _dbObject.NewsRemainTime = userData.NewsRemainTime;
            _dbObject.HenchmanSleepRemainTime = userData.HenchmanSleepRemainTime;
            _dbObject.AdsGemRemainTime = userData.AdsGemRemainTime;
            _dbObject.OfflineVaultCoin = userData.OfflineVaultCoin;
            _dbObject.GemGachaRank4Count = userData.GemGachaRank4Count;
            _dbObject.EventGachaDuplicateCount = userData.EventGachaDuplicateCount;
            return _dbObject;
        }

        private static Business.UserData Map(DB.UserData userData) {
            return new Business.UserData {
                UserId = userData.UserId,
                    UserCoin = userData.UserCoin,
                    UserGem = userData.UserGem,
                    UserIntel = userData.UserIntel,
                    UserPhaseToken = userData.UserPhaseToken,
                    Inited = userData.Inited,
                    LaunchTime = userData.LaunchTime,
                    LaunchVersion = userData.LaunchVersion,
                    GameTime = userData.GameTime,
                    SignOutTime = userData.SignOutTime,
                    StartMissionRemainTime = userData.StartMissionRemainTime,
                    FinishMissionRemainTime = userData.FinishMissionRemainTime,
                    NewsRemainTime = userData.NewsRemainTime,
                    HenchmanSleepRemainTime = userData.HenchmanSleepRemainTime,
                    AdsGemRemainTime = userData.AdsGemRemainTime,
                    OfflineVaultCoin = userData.OfflineVaultCoin,
                    GemGachaRank4Count = userData.GemGachaRank4Count,
                    EventGachaDuplicateCount = userData.EventGachaDuplicateCount
            };
        }

        public static IEnumerable<Business.UserData> GetAll() {
            var result = IDataAccessObjectExtensionMethods.Connection.Table<DB.UserData>().ToList();
            // Rows after the first are still returned as business objects but are not cached, so
            // Save and Remove never target them.
            _dbObject = result.FirstOrDefault();
            return result.Select(_selector);
        }

        public static void Create(this Business.UserData userData) {
            var resultDbObject = Map(userData);
            resultDbObject.Create();
            // This is already the object Map returned; the assignment keeps the cache pointing at
            // the created row.
            _dbObject = resultDbObject;
            // Copies back the UserId that the row holds after Create.
            userData.UserId = resultDbObject.UserId;
        }

        public static void Save(this Business.UserData userData) {
            Map(userData).Save();
        }

        public static void Remove(this Business.UserData userData) {
            Map(userData).Remove();
        }
    }
}
