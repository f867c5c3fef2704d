/*
 * Maps salesman records keyed by UserSalesmanId between the business and database types, and
 * persists them through the shared data connection. GetAll reloads the table and rebuilds a static
 * row cache. Map reuses the cached row for a known id when Create, Save or Remove turns a business
 * object back into a row.
 */
using System.Collections.Generic;
using System.Linq;
using DBUserSalesman = ZALNOLOR.Models.DB.UserSalesman;
using BUserSalesman = ZALNOLOR.Business.UserSalesman;
using Melsatra.Data;

namespace ZALNOLOR.Models
{
    public static class UserSalesmanDao
    {
        /// <summary>
        /// Rows by UserSalesmanId; GetAll replaces it as a whole.
        /// </summary>
        private static Dictionary<int, DBUserSalesman> _dbObjectDictionary = new Dictionary<int, DBUserSalesman>();
        
        private static DBUserSalesman Map(BUserSalesman userSalesman)
        {
            // Reuses the cached row for this id or starts a new one, then overwrites all five
            // fields, Discount included.
            DBUserSalesman dbUserSalesman = _dbObjectDictionary.ContainsKey(userSalesman.UserSalesmanId) 
                ? _dbObjectDictionary[userSalesman.UserSalesmanId] 
                : new DBUserSalesman();
            
            dbUserSalesman.UserSalesmanId = userSalesman.UserSalesmanId;
            dbUserSalesman.DecorationId = userSalesman.DecorationId;
            dbUserSalesman.ActionType = userSalesman.ActionType;
            dbUserSalesman.ActionRemainTime = userSalesman.ActionRemainTime;
            dbUserSalesman.Discount = userSalesman.Discount;
            
            return dbUserSalesman;
        }
        
        private static BUserSalesman Map(DBUserSalesman userSalesman)
        {
            // Always a new business object, separate from the cached row.
            return new BUserSalesman
            {
                UserSalesmanId = userSalesman.UserSalesmanId,
                DecorationId = userSalesman.DecorationId,
                ActionType = userSalesman.ActionType,
                ActionRemainTime = userSalesman.ActionRemainTime,
                Discount = userSalesman.Discount
            };
        }

        public static IEnumerable<BUserSalesman> GetAll()
        {
            var dbUserSalesmans = IDataAccessObjectExtensionMethods.Connection.Table<DBUserSalesman>().ToList();
            // Throws if two rows share a UserSalesmanId.
            _dbObjectDictionary = dbUserSalesmans.ToDictionary(x => x.UserSalesmanId);
            // Select is lazy, so each enumeration maps the rows anew.
            return dbUserSalesmans.Select(Map);
        }

        public static void Create(this BUserSalesman userSalesman)
        {
            var dbUserSalesman = Map(userSalesman);
            dbUserSalesman.Create();
            // Add throws if the id is already cached.
            _dbObjectDictionary.Add(dbUserSalesman.UserSalesmanId, dbUserSalesman);
            // Passes back any id that Create set on the row.
            userSalesman.UserSalesmanId = dbUserSalesman.UserSalesmanId;
        }

        public static void Save(this BUserSalesman userSalesman)
        {
            // Through Map, a cached row for this id is updated in memory before it is saved.
            Map(userSalesman).Save();
        }

        public static void Remove(this BUserSalesman userSalesman)
        {
            Map(userSalesman).Remove();
        }
    }
}
