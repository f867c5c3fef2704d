/*
 * Persists which henchman sits in which spot and whether it is shown, mapping business objects to
 * stored records keyed by UserHenchmanSpotId. GetAll loads the table and caches the records by id.
 * The write methods convert through Map, which prefers the cached record for the id, and then call
 * the record's Create, Save or Remove.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Models{

    public static class UserHenchmanSpotDao {

        #region Private Properties
        private static Dictionary<int, UserHenchmanSpot> _dbObjectDictionary = new Dictionary<int, UserHenchmanSpot>();
        #endregion

        #region Pivate Method
        private static UserHenchmanSpot Map(ZALNOLOR.Business.UserHenchmanSpot userHenchmanSpot){
            // An id absent from the cache, such as one saved before GetAll ran, gets a new record.
            // Only Create adds such a record to the cache.
            UserHenchmanSpot dbUserHenchmanSpot = _dbObjectDictionary.ContainsKey(userHenchmanSpot.UserHenchmanSpotId) ? _dbObjectDictionary[userHenchmanSpot.UserHenchmanSpotId] : new UserHenchmanSpot();
            dbUserHenchmanSpot.UserHenchmanSpotId = userHenchmanSpot.UserHenchmanSpotId;
            dbUserHenchmanSpot.HenchmanId = userHenchmanSpot.HenchmanId;
			dbUserHenchmanSpot.Spot = userHenchmanSpot.Spot;
			dbUserHenchmanSpot.Show = userHenchmanSpot.Show;
            return dbUserHenchmanSpot;
        }
        private static ZALNOLOR.Business.UserHenchmanSpot Map(UserHenchmanSpot userHenchmanSpot){
            return new ZALNOLOR.Business.UserHenchmanSpot(){
                UserHenchmanSpotId = userHenchmanSpot.UserHenchmanSpotId,
                HenchmanId = userHenchmanSpot.HenchmanId,
				Spot = userHenchmanSpot.Spot,
				Show = userHenchmanSpot.Show
            };
        }
        #endregion

        #region Public Methods
        public static IEnumerable<ZALNOLOR.Business.UserHenchmanSpot> GetAll(){
            var dbUserHenchmanSpotList = IDataAccessObjectExtensionMethods.Connection.Table<UserHenchmanSpot>().ToList();
            // The key is the spot row id, not HenchmanId, so one HenchmanId may appear in several
            // cached records.
            _dbObjectDictionary = dbUserHenchmanSpotList.ToDictionary(x => x.UserHenchmanSpotId);
            return dbUserHenchmanSpotList.Select(Map);
        }

        public static void Create(this ZALNOLOR.Business.UserHenchmanSpot userHenchmanSpot){
            var dbUserHenchmanSpot = Map(userHenchmanSpot);
            dbUserHenchmanSpot.Create();
            _dbObjectDictionary.Add(dbUserHenchmanSpot.UserHenchmanSpotId, dbUserHenchmanSpot);
            // Writing the id back lets later Save and Remove calls on the same business object
            // find the cached record.
            userHenchmanSpot.UserHenchmanSpotId = dbUserHenchmanSpot.UserHenchmanSpotId;
        }

        public static void Save(this ZALNOLOR.Business.UserHenchmanSpot userHenchmanSpot){
            Map(userHenchmanSpot).Save();
        }

        public static void Remove(this ZALNOLOR.Business.UserHenchmanSpot userHenchmanSpot){
            Map(userHenchmanSpot).Remove();
        }
        #endregion
    }
}
