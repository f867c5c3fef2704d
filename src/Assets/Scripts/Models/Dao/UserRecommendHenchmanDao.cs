/*
 * Maps recommended henchman records keyed by UserRecommendHenchmanId between the business and
 * database types, and persists them through the shared data connection. GetAll reloads the table
 * and rebuilds a static row cache. Create, Save and Remove convert through Map, which returns the
 * cached row for a known id, so writes after a load update the same row instances.
 */
using System.Collections.Generic;
using System.Linq;
using DBUserRecommendHenchman = ZALNOLOR.Models.DB.UserRecommendHenchman;
using BUserRecommendHenchman = ZALNOLOR.Business.UserRecommendHenchman;
using Melsatra.Data;

namespace ZALNOLOR.Models
{
    public static class UserRecommendHenchmanDao
    {
        /// <summary>
        /// Rows by UserRecommendHenchmanId; GetAll replaces the dictionary and Create adds to it.
        /// </summary>
        private static Dictionary<int, DBUserRecommendHenchman> _dbObjectDictionary = new Dictionary<int, DBUserRecommendHenchman>();
        
        private static DBUserRecommendHenchman Map(BUserRecommendHenchman userRecommendHenchman)
        {
            // If id 4 is cached, this returns that row and the lines below overwrite HenchmanId,
            // ActionType and ActionRemainTime on it; otherwise a new row gets the values.
            DBUserRecommendHenchman dbUserRecommendHenchman = _dbObjectDictionary.ContainsKey(userRecommendHenchman.UserRecommendHenchmanId) 
                ? _dbObjectDictionary[userRecommendHenchman.UserRecommendHenchmanId] 
                : new DBUserRecommendHenchman();
            
            dbUserRecommendHenchman.UserRecommendHenchmanId = userRecommendHenchman.UserRecommendHenchmanId;
            dbUserRecommendHenchman.HenchmanId = userRecommendHenchman.HenchmanId;
            dbUserRecommendHenchman.ActionType = userRecommendHenchman.ActionType;
            dbUserRecommendHenchman.ActionRemainTime = userRecommendHenchman.ActionRemainTime;
            
            return dbUserRecommendHenchman;
        }
        
        private static BUserRecommendHenchman Map(DBUserRecommendHenchman userRecommendHenchman)
        {
            // A new business object each call; changing it does not alter the cached row.
            return new BUserRecommendHenchman
            {
                UserRecommendHenchmanId = userRecommendHenchman.UserRecommendHenchmanId,
                HenchmanId = userRecommendHenchman.HenchmanId,
                ActionType = userRecommendHenchman.ActionType,
                ActionRemainTime = userRecommendHenchman.ActionRemainTime
            };
        }

        public static IEnumerable<BUserRecommendHenchman> GetAll()
        {
            var dbUserRecommendHenchmans = IDataAccessObjectExtensionMethods.Connection.Table<DBUserRecommendHenchman>().ToList();
            // ToDictionary throws if two rows share an id.
            _dbObjectDictionary = dbUserRecommendHenchmans.ToDictionary(x => x.UserRecommendHenchmanId);
            // Lazy projection over the loaded list; each enumeration creates new business objects.
            return dbUserRecommendHenchmans.Select(Map);
        }

        public static void Create(this BUserRecommendHenchman userRecommendHenchman)
        {
            var dbUserRecommendHenchman = Map(userRecommendHenchman);
            dbUserRecommendHenchman.Create();
            // Add throws when this id is already cached.
            _dbObjectDictionary.Add(dbUserRecommendHenchman.UserRecommendHenchmanId, dbUserRecommendHenchman);
            // Copies the row's id back to the business object after Create.
            userRecommendHenchman.UserRecommendHenchmanId = dbUserRecommendHenchman.UserRecommendHenchmanId;
        }

        public static void Save(this BUserRecommendHenchman userRecommendHenchman)
        {
            // Map writes the fields into the cached row, if any, before the save.
            Map(userRecommendHenchman).Save();
        }

        public static void Remove(this BUserRecommendHenchman userRecommendHenchman)
        {
            Map(userRecommendHenchman).Remove();
        }
    }
}
