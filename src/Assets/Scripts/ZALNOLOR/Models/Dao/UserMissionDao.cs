/*
 * Persists missions, including spot, prices, finish zone and action timer, by mapping business
 * missions to records keyed by UserMissionId. The static cache filled by GetAll lets Map update a
 * loaded record in place, and Create adds new records to it. Each write maps first and then calls
 * the record's Create, Save or Remove.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Models{

    public static class UserMissionDao {

        #region Private Properties
        private static Dictionary<int, UserMission> _dbObjectDictionary = new Dictionary<int, UserMission>();
        #endregion

        #region Pivate Method
        private static UserMission Map(ZALNOLOR.Business.UserMission userMission){
            // Example: with record 4 cached, mapping a business mission with id 4 rewrites all
            // nine fields of that record. With id 0 and no cached 0, a new record is built.
            UserMission dbUserMission = _dbObjectDictionary.ContainsKey(userMission.UserMissionId) ? _dbObjectDictionary[userMission.UserMissionId] : new UserMission();
            dbUserMission.UserMissionId = userMission.UserMissionId;
            dbUserMission.MissionId = userMission.MissionId;
			dbUserMission.Spot = userMission.Spot;
			dbUserMission.ResourceShareCount = userMission.ResourceShareCount;
			dbUserMission.BuyPrice = userMission.BuyPrice;
			dbUserMission.SellPrice = userMission.SellPrice;
			dbUserMission.FinishZone = userMission.FinishZone;
			dbUserMission.ActionType = userMission.ActionType;
			dbUserMission.ActionRemainTime = userMission.ActionRemainTime;
            return dbUserMission;
        }
        private static ZALNOLOR.Business.UserMission Map(UserMission userMission){
            return new ZALNOLOR.Business.UserMission(){
                UserMissionId = userMission.UserMissionId,
                MissionId = userMission.MissionId,
				Spot = userMission.Spot,
				ResourceShareCount = userMission.ResourceShareCount,
				BuyPrice = userMission.BuyPrice,
				SellPrice = userMission.SellPrice,
				FinishZone = userMission.FinishZone,
				ActionType = userMission.ActionType,
				ActionRemainTime = userMission.ActionRemainTime
            };
        }
        #endregion

        #region Public Methods
        public static IEnumerable<ZALNOLOR.Business.UserMission> GetAll(){
            var dbUserMissionList = IDataAccessObjectExtensionMethods.Connection.Table<UserMission>().ToList();
            _dbObjectDictionary = dbUserMissionList.ToDictionary(x => x.UserMissionId);
            // The table is read once, when ToList runs, while Select defers building business
            // objects until the result is enumerated.
            return dbUserMissionList.Select(Map);
        }

        public static void Create(this ZALNOLOR.Business.UserMission userMission){
            var dbUserMission = Map(userMission);
            dbUserMission.Create();
            _dbObjectDictionary.Add(dbUserMission.UserMissionId, dbUserMission);
            // Copying the id back after Create keeps the business object and the cache keyed
            // alike.
            userMission.UserMissionId = dbUserMission.UserMissionId;
        }

        public static void Save(this ZALNOLOR.Business.UserMission userMission){
            // Save does not add a new record to the cache, so saving an uncached id twice maps
            // onto two separate records.
            Map(userMission).Save();
        }

        public static void Remove(this ZALNOLOR.Business.UserMission userMission){
            Map(userMission).Remove();
        }
        #endregion
    }
}
