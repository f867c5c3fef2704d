/*
 * Maps quest records keyed by QuestId between the business and database types, and persists them
 * through the shared data connection. GetAll rebuilds a static row cache, and Map reuses cached
 * rows on the way back. Create adds to the cache and Remove deletes the row and then drops its
 * entry.
 */
using System.Collections.Generic;
using System.Linq;
using DBUserQuest = ZALNOLOR.Models.DB.UserQuest;
using BUserQuest = ZALNOLOR.Business.UserQuest;
using Melsatra.Data;

namespace ZALNOLOR.Models
{
    public static class UserQuestDao
    {
        /// <summary>
        /// Rows by QuestId; GetAll replaces the whole dictionary.
        /// </summary>
        private static Dictionary<int, DBUserQuest> _dbObjectDictionary = new Dictionary<int, DBUserQuest>();
        
        private static DBUserQuest Map(BUserQuest userQuest)
        {
            // With QuestId 5 cached, this returns that same row, and the assignments below
            // overwrite HenchmanId, ActionType and ActionRemainTime on it; otherwise a new row is
            // filled.
            DBUserQuest dbUserQuest = _dbObjectDictionary.ContainsKey(userQuest.QuestId) 
                ? _dbObjectDictionary[userQuest.QuestId] 
                : new DBUserQuest();
            
            dbUserQuest.QuestId = userQuest.QuestId;
            dbUserQuest.HenchmanId = userQuest.HenchmanId;
            dbUserQuest.ActionType = userQuest.ActionType;
            dbUserQuest.ActionRemainTime = userQuest.ActionRemainTime;
            
            return dbUserQuest;
        }
        
        private static BUserQuest Map(DBUserQuest userQuest)
        {
            // A new business object each time, so callers never hold the cached row.
            return new BUserQuest
            {
                QuestId = userQuest.QuestId,
                HenchmanId = userQuest.HenchmanId,
                ActionType = userQuest.ActionType,
                ActionRemainTime = userQuest.ActionRemainTime
            };
        }

        public static IEnumerable<BUserQuest> GetAll()
        {
            var dbUserQuests = IDataAccessObjectExtensionMethods.Connection.Table<DBUserQuest>().ToList();
            // Throws if two rows share a QuestId.
            _dbObjectDictionary = dbUserQuests.ToDictionary(x => x.QuestId);
            // Lazy projection: every enumeration maps the loaded rows again.
            return dbUserQuests.Select(Map);
        }

        public static void Create(this BUserQuest userQuest)
        {
            var dbUserQuest = Map(userQuest);
            dbUserQuest.Create();
            // Add throws when the QuestId is already in the cache.
            _dbObjectDictionary.Add(dbUserQuest.QuestId, dbUserQuest);
            userQuest.QuestId = dbUserQuest.QuestId;
        }

        public static void Save(this BUserQuest userQuest)
        {
            Map(userQuest).Save();
        }

        public static void Remove(this BUserQuest userQuest)
        {
            Map(userQuest).Remove();
            // Removing the entry after the delete keeps Map from handing back the deleted row for
            // this QuestId.
            _dbObjectDictionary.Remove(userQuest.QuestId);
        }
    }
}
