/*
 * Converts user events between business objects and stored records keyed by EventId, using a
 * static cache of stored records. GetAll reads the whole table and rebuilds the cache. Create,
 * Save and Remove map a business object onto its cached record, or onto a new one, and pass that
 * record to the data layer's own Create, Save or Remove. Calling GetAll first lets later writes
 * reuse the loaded records instead of building fresh ones.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Models{

    public static class UserEventDao {

        #region Private Properties
        private static Dictionary<int, UserEvent> _dbObjectDictionary = new Dictionary<int, UserEvent>();
        #endregion

        #region Pivate Method
        private static UserEvent Map(ZALNOLOR.Business.UserEvent userEvent){
            // Reuses the cached record for a known id, so changes land on the same instance. An
            // unknown id gets a new record, which is cached only if Create is called.
            UserEvent dbUserEvent = _dbObjectDictionary.ContainsKey(userEvent.EventId) ? _dbObjectDictionary[userEvent.EventId] : new UserEvent();
            dbUserEvent.EventId = userEvent.EventId;
            dbUserEvent.BonusCollected = userEvent.BonusCollected;
            return dbUserEvent;
        }
        private static ZALNOLOR.Business.UserEvent Map(UserEvent userEvent){
            return new ZALNOLOR.Business.UserEvent(){
                EventId = userEvent.EventId,
                BonusCollected = userEvent.BonusCollected
            };
        }
        #endregion

        #region Public Methods
        public static IEnumerable<ZALNOLOR.Business.UserEvent> GetAll(){
            var dbUserEventList = IDataAccessObjectExtensionMethods.Connection.Table<UserEvent>().ToList();
            _dbObjectDictionary = dbUserEventList.ToDictionary(x => x.EventId);
            return dbUserEventList.Select(Map);
        }

        public static void Create(this ZALNOLOR.Business.UserEvent userEvent){
            var dbUserEvent = Map(userEvent);
            dbUserEvent.Create();
            // Dictionary.Add throws if this id is already cached, for example when Create runs on
            // an object that GetAll loaded.
            _dbObjectDictionary.Add(dbUserEvent.EventId, dbUserEvent);
            userEvent.EventId = dbUserEvent.EventId;
        }

        public static void Save(this ZALNOLOR.Business.UserEvent userEvent){
            Map(userEvent).Save();
        }

        public static void Remove(this ZALNOLOR.Business.UserEvent userEvent){
            Map(userEvent).Remove();
            _dbObjectDictionary.Remove(userEvent.EventId);
        }
        #endregion
    }
}
