/*
 * Maps henchman state between business objects and stored records keyed by HenchmanId. That state
 * covers level, earn and action timers, health and ownership flags. A static dictionary of stored
 * records is filled by GetAll and kept current by Create and Remove. Map reuses a cached record
 * when the id is known. Each public write maps first and then calls the record's own Create, Save
 * or Remove.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Models{

    public static class UserHenchmanDao {

        #region Private Properties
        private static Dictionary<int, UserHenchman> _dbObjectDictionary = new Dictionary<int, UserHenchman>();
        #endregion

        #region Pivate Method
        private static UserHenchman Map(ZALNOLOR.Business.UserHenchman userHenchman){
            // Map copies every field, including the id, so the stored record mirrors the business
            // object. A field left out here and in the reverse Map below would not be carried
            // across.
            UserHenchman dbUserHenchman = _dbObjectDictionary.ContainsKey(userHenchman.HenchmanId) ? _dbObjectDictionary[userHenchman.HenchmanId] : new UserHenchman();
            dbUserHenchman.HenchmanId = userHenchman.HenchmanId;
			dbUserHenchman.Level = userHenchman.Level;
			dbUserHenchman.SkillLevel = userHenchman.SkillLevel;
			dbUserHenchman.EarnCoinRemainTime = userHenchman.EarnCoinRemainTime;
			dbUserHenchman.EarnIntelRemainTime = userHenchman.EarnIntelRemainTime;
			dbUserHenchman.EarnGemRemainTime = userHenchman.EarnGemRemainTime;
			dbUserHenchman.ActionRemainTime = userHenchman.ActionRemainTime;
			dbUserHenchman.ActionType = userHenchman.ActionType;
			dbUserHenchman.CurrentHealth = userHenchman.CurrentHealth;
			dbUserHenchman.TotalHealth = userHenchman.TotalHealth;
			dbUserHenchman.IsOwned = userHenchman.IsOwned;
			dbUserHenchman.IsNew = userHenchman.IsNew;
            return dbUserHenchman;
        }
        private static ZALNOLOR.Business.UserHenchman Map(UserHenchman userHenchman){
            return new ZALNOLOR.Business.UserHenchman(){
                HenchmanId = userHenchman.HenchmanId,
                Level = userHenchman.Level,
				SkillLevel = userHenchman.SkillLevel,
				EarnCoinRemainTime = userHenchman.EarnCoinRemainTime,
				EarnIntelRemainTime = userHenchman.EarnIntelRemainTime,
				EarnGemRemainTime = userHenchman.EarnGemRemainTime,
				ActionRemainTime = userHenchman.ActionRemainTime,
				ActionType = userHenchman.ActionType,
				CurrentHealth = userHenchman.CurrentHealth,
				TotalHealth = userHenchman.TotalHealth,
				IsOwned = userHenchman.IsOwned,
				IsNew = userHenchman.IsNew
            };
        }
        #endregion

        #region Public Methods
        public static IEnumerable<ZALNOLOR.Business.UserHenchman> GetAll(){
            var dbUserHenchmanList = IDataAccessObjectExtensionMethods.Connection.Table<UserHenchman>().ToList();
            // Rebuilding the cache here drops any records cached earlier. ToDictionary throws if
            // two rows share a HenchmanId.
            _dbObjectDictionary = dbUserHenchmanList.ToDictionary(x => x.HenchmanId);
            return dbUserHenchmanList.Select(Map);
        }

        public static void Create(this ZALNOLOR.Business.UserHenchman userHenchman){
            var dbUserHenchman = Map(userHenchman);
            dbUserHenchman.Create();
            // The record is cached only after its Create returns, so a Create that throws leaves
            // the cache unchanged.
            _dbObjectDictionary.Add(dbUserHenchman.HenchmanId, dbUserHenchman);
            userHenchman.HenchmanId = dbUserHenchman.HenchmanId;
        }

        public static void Save(this ZALNOLOR.Business.UserHenchman userHenchman){
            Map(userHenchman).Save();
        }

        public static void Remove(this ZALNOLOR.Business.UserHenchman userHenchman){
            Map(userHenchman).Remove();
            // With the cache entry gone, a later Map for this id builds a new record instead of
            // reusing the removed one.
            _dbObjectDictionary.Remove(userHenchman.HenchmanId);
        }
        #endregion
    }
}
