/*
 * Moves evil-leader progress between business objects and storage, keyed by UserEvilLeaderId. A
 * static dictionary caches the stored records that GetAll loads. Map on a business object updates
 * the cached record for its id, or a new record if there is none. Create, Save and Remove then
 * pass that record to the data layer, and Create also adds it to the cache.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Models{

    public static class UserEvilLeaderDao {

        #region Private Properties
        private static Dictionary<int, UserEvilLeader> _dbObjectDictionary = new Dictionary<int, UserEvilLeader>();
        #endregion

        #region Pivate Method
        private static UserEvilLeader Map(ZALNOLOR.Business.UserEvilLeader userEvilLeader){
            // Example: after GetAll loads ids 1 and 2, saving a business object with id 2
            // overwrites the fields of cached record 2 before saving it. Id 5 yields a new record
            // carrying id 5.
            UserEvilLeader dbUserEvilLeader = _dbObjectDictionary.ContainsKey(userEvilLeader.UserEvilLeaderId) ? _dbObjectDictionary[userEvilLeader.UserEvilLeaderId] : new UserEvilLeader();
            dbUserEvilLeader.UserEvilLeaderId = userEvilLeader.UserEvilLeaderId;
            dbUserEvilLeader.Index = userEvilLeader.Index;
			dbUserEvilLeader.Amount = userEvilLeader.Amount;
			dbUserEvilLeader.RequireAmount = userEvilLeader.RequireAmount;
			dbUserEvilLeader.ActionType = userEvilLeader.ActionType;
			dbUserEvilLeader.ActionRemainTime = userEvilLeader.ActionRemainTime;
			dbUserEvilLeader.NextRequireAmount = userEvilLeader.NextRequireAmount;
            return dbUserEvilLeader;
        }
        private static ZALNOLOR.Business.UserEvilLeader Map(UserEvilLeader userEvilLeader){
            return new ZALNOLOR.Business.UserEvilLeader(){
                UserEvilLeaderId = userEvilLeader.UserEvilLeaderId,
                Index = userEvilLeader.Index,
				Amount = userEvilLeader.Amount,
				RequireAmount = userEvilLeader.RequireAmount,
				ActionType = userEvilLeader.ActionType,
				ActionRemainTime = userEvilLeader.ActionRemainTime,
				NextRequireAmount = userEvilLeader.NextRequireAmount
            };
        }
        #endregion

        #region Public Methods
        public static IEnumerable<ZALNOLOR.Business.UserEvilLeader> GetAll(){
            var dbUserEvilLeaderList = IDataAccessObjectExtensionMethods.Connection.Table<UserEvilLeader>().ToList();
            // ToDictionary throws if two rows share a UserEvilLeaderId, so the cache is not
            // replaced.
            _dbObjectDictionary = dbUserEvilLeaderList.ToDictionary(x => x.UserEvilLeaderId);
            // Select runs lazily, so every enumeration of the result builds new business objects
            // from the loaded list.
            return dbUserEvilLeaderList.Select(Map);
        }

        public static void Create(this ZALNOLOR.Business.UserEvilLeader userEvilLeader){
            var dbUserEvilLeader = Map(userEvilLeader);
            dbUserEvilLeader.Create();
            _dbObjectDictionary.Add(dbUserEvilLeader.UserEvilLeaderId, dbUserEvilLeader);
            // The id is read back from the record after its Create and written onto the business
            // object, so the caller holds whatever id the record ends up with.
            userEvilLeader.UserEvilLeaderId = dbUserEvilLeader.UserEvilLeaderId;
        }

        public static void Save(this ZALNOLOR.Business.UserEvilLeader userEvilLeader){
            Map(userEvilLeader).Save();
        }

        public static void Remove(this ZALNOLOR.Business.UserEvilLeader userEvilLeader){
            Map(userEvilLeader).Remove();
        }
        #endregion
    }
}
