/*
 * Stores mail entries, with amount, action timer and ad-watch state, by converting business mail
 * objects to records keyed by UserMailId. GetAll reloads the table and resets the static cache.
 * Create, Save and Remove map through the cache and delegate to the record's own persistence
 * calls.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Models{

    public static class UserMailDao {

        #region Private Properties
        private static Dictionary<int, UserMail> _dbObjectDictionary = new Dictionary<int, UserMail>();
        #endregion

        #region Pivate Method
        private static UserMail Map(ZALNOLOR.Business.UserMail userMail){
            // UserMailId identifies the entry and MailId is a separate field, so two entries may
            // share a MailId.
            UserMail dbUserMail = _dbObjectDictionary.ContainsKey(userMail.UserMailId) ? _dbObjectDictionary[userMail.UserMailId] : new UserMail();
            dbUserMail.UserMailId = userMail.UserMailId;
            dbUserMail.MailId = userMail.MailId;
			dbUserMail.Amount = userMail.Amount;
			dbUserMail.ActionType = userMail.ActionType;
			dbUserMail.ActionRemainTime = userMail.ActionRemainTime;
			dbUserMail.AdsWatched = userMail.AdsWatched;
            return dbUserMail;
        }
        private static ZALNOLOR.Business.UserMail Map(UserMail userMail){
            return new ZALNOLOR.Business.UserMail(){
                UserMailId = userMail.UserMailId,
                MailId = userMail.MailId,
				Amount = userMail.Amount,
				ActionType = userMail.ActionType,
				ActionRemainTime = userMail.ActionRemainTime,
				AdsWatched = userMail.AdsWatched
            };
        }
        #endregion

        #region Public Methods
        public static IEnumerable<ZALNOLOR.Business.UserMail> GetAll(){
            var dbUserMailList = IDataAccessObjectExtensionMethods.Connection.Table<UserMail>().ToList();
            // Replacing the dictionary discards records cached before this load.
            _dbObjectDictionary = dbUserMailList.ToDictionary(x => x.UserMailId);
            return dbUserMailList.Select(Map);
        }

        public static void Create(this ZALNOLOR.Business.UserMail userMail){
            var dbUserMail = Map(userMail);
            dbUserMail.Create();
            _dbObjectDictionary.Add(dbUserMail.UserMailId, dbUserMail);
            // Dictionary.Add throws if UserMailId is already cached, for example when Create runs
            // on an object that GetAll loaded.
            userMail.UserMailId = dbUserMail.UserMailId;
        }

        public static void Save(this ZALNOLOR.Business.UserMail userMail){
            Map(userMail).Save();
        }

        public static void Remove(this ZALNOLOR.Business.UserMail userMail){
            Map(userMail).Remove();
        }
        #endregion
    }
}
