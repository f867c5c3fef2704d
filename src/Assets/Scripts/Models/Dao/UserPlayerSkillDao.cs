/*
 * Maps player skill records keyed by PlayerSkillId between the business and database types, and
 * persists them through the shared data connection. GetAll refreshes a static row cache from the
 * table. Create, Save and Remove go through Map, which reuses the cached row for a known id, and
 * Remove also drops that id from the cache after deleting.
 */
using System.Collections.Generic;
using System.Linq;
using DBUserPlayerSkill = ZALNOLOR.Models.DB.UserPlayerSkill;
using BUserPlayerSkill = ZALNOLOR.Business.UserPlayerSkill;
using Melsatra.Data;

namespace ZALNOLOR.Models
{
    public static class UserPlayerSkillDao
    {
        /// <summary>
        /// Rows by PlayerSkillId; GetAll and Create fill it and Remove prunes it.
        /// </summary>
        private static Dictionary<int, DBUserPlayerSkill> _dbObjectDictionary = new Dictionary<int, DBUserPlayerSkill>();
        
        /// <summary>
        /// Reuses the cached row for this PlayerSkillId if there is one, otherwise makes a new row,
        /// then overwrites all four fields.
        /// </summary>
        private static DBUserPlayerSkill Map(BUserPlayerSkill userPlayerSkill)
        {
            DBUserPlayerSkill dbUserPlayerSkill = _dbObjectDictionary.ContainsKey(userPlayerSkill.PlayerSkillId) 
                ? _dbObjectDictionary[userPlayerSkill.PlayerSkillId] 
                : new DBUserPlayerSkill();
            
            dbUserPlayerSkill.PlayerSkillId = userPlayerSkill.PlayerSkillId;
            dbUserPlayerSkill.Level = userPlayerSkill.Level;
            dbUserPlayerSkill.ActionType = userPlayerSkill.ActionType;
            dbUserPlayerSkill.ActionRemainTime = userPlayerSkill.ActionRemainTime;
            
            return dbUserPlayerSkill;
        }
        
        /// <summary>
        /// Returns a fresh business object on every call, detached from the cached row.
        /// </summary>
        private static BUserPlayerSkill Map(DBUserPlayerSkill userPlayerSkill)
        {
            return new BUserPlayerSkill
            {
                PlayerSkillId = userPlayerSkill.PlayerSkillId,
                Level = userPlayerSkill.Level,
                ActionType = userPlayerSkill.ActionType,
                ActionRemainTime = userPlayerSkill.ActionRemainTime
            };
        }

        public static IEnumerable<BUserPlayerSkill> GetAll()
        {
            var dbUserPlayerSkills = IDataAccessObjectExtensionMethods.Connection.Table<DBUserPlayerSkill>().ToList();
            // ToDictionary throws if two rows share a PlayerSkillId.
            _dbObjectDictionary = dbUserPlayerSkills.ToDictionary(x => x.PlayerSkillId);
            return dbUserPlayerSkills.Select(Map);
        }

        public static void Create(this BUserPlayerSkill userPlayerSkill)
        {
            var dbUserPlayerSkill = Map(userPlayerSkill);
            dbUserPlayerSkill.Create();
            // Add throws if the id is already cached.
            _dbObjectDictionary.Add(dbUserPlayerSkill.PlayerSkillId, dbUserPlayerSkill);
            // Carries back any id that Create set on the row.
            userPlayerSkill.PlayerSkillId = dbUserPlayerSkill.PlayerSkillId;
        }

        public static void Save(this BUserPlayerSkill userPlayerSkill)
        {
            Map(userPlayerSkill).Save();
        }

        public static void Remove(this BUserPlayerSkill userPlayerSkill)
        {
            Map(userPlayerSkill).Remove();
            // Runs after the delete, so a later Map for this id builds a new row instead of
            // reusing the deleted one.
            _dbObjectDictionary.Remove(userPlayerSkill.PlayerSkillId);
        }
    }
}
