/*
 * Maps quest task records keyed by UserQuestTaskId between the business and database types, and
 * persists them through the shared data connection. GetAll reloads every row into a static cache.
 * Create, Save and Remove all pass through Map, which reuses a cached row when the id matches.
 * Slot here is an ordinary field, not a key.
 */
using System.Collections.Generic;
using System.Linq;
using DBUserQuestTask = ZALNOLOR.Models.DB.UserQuestTask;
using BUserQuestTask = ZALNOLOR.Business.UserQuestTask;
using Melsatra.Data;

namespace ZALNOLOR.Models
{
    public static class UserQuestTaskDao
    {
        /// <summary>
        /// Rows by UserQuestTaskId, rebuilt wholesale by GetAll and extended by Create.
        /// </summary>
        private static Dictionary<int, DBUserQuestTask> _dbObjectDictionary = new Dictionary<int, DBUserQuestTask>();
        
        private static DBUserQuestTask Map(BUserQuestTask userQuestTask)
        {
            // The lookup uses UserQuestTaskId only, so two tasks with the same Slot still get
            // separate rows; the four fields are then overwritten.
            DBUserQuestTask dbUserQuestTask = _dbObjectDictionary.ContainsKey(userQuestTask.UserQuestTaskId) 
                ? _dbObjectDictionary[userQuestTask.UserQuestTaskId] 
                : new DBUserQuestTask();
            
            dbUserQuestTask.UserQuestTaskId = userQuestTask.UserQuestTaskId;
            dbUserQuestTask.Slot = userQuestTask.Slot;
            dbUserQuestTask.QuestTaskId = userQuestTask.QuestTaskId;
            dbUserQuestTask.Value = userQuestTask.Value;
            
            return dbUserQuestTask;
        }
        
        /// <summary>
        /// Builds a new business object on each call.
        /// </summary>
        private static BUserQuestTask Map(DBUserQuestTask userQuestTask)
        {
            return new BUserQuestTask
            {
                UserQuestTaskId = userQuestTask.UserQuestTaskId,
                Slot = userQuestTask.Slot,
                QuestTaskId = userQuestTask.QuestTaskId,
                Value = userQuestTask.Value
            };
        }

        public static IEnumerable<BUserQuestTask> GetAll()
        {
            var dbUserQuestTasks = IDataAccessObjectExtensionMethods.Connection.Table<DBUserQuestTask>().ToList();
            // Throws if two rows share a UserQuestTaskId.
            _dbObjectDictionary = dbUserQuestTasks.ToDictionary(x => x.UserQuestTaskId);
            // Select is lazy, so the rows are mapped again on each enumeration.
            return dbUserQuestTasks.Select(Map);
        }

        public static void Create(this BUserQuestTask userQuestTask)
        {
            var dbUserQuestTask = Map(userQuestTask);
            dbUserQuestTask.Create();
            // Add throws if the id is already present in the cache.
            _dbObjectDictionary.Add(dbUserQuestTask.UserQuestTaskId, dbUserQuestTask);
            // Hands any id that Create assigned back to the caller's object.
            userQuestTask.UserQuestTaskId = dbUserQuestTask.UserQuestTaskId;
        }

        public static void Save(this BUserQuestTask userQuestTask)
        {
            // Updates the cached row in memory through Map before it is written.
            Map(userQuestTask).Save();
        }

        public static void Remove(this BUserQuestTask userQuestTask)
        {
            Map(userQuestTask).Remove();
        }
    }
}
