/*
 * Converts player investment records between the business type and the database row type, and
 * persists them through the shared data connection. GetAll loads every row, rebuilds a static
 * cache keyed by UserPlayerInvestmentId and returns business copies. Create, Save and Remove turn
 * a business object back into a row through Map, which reuses the cached row when the id is known.
 * The cache is the only state these methods share, so calling GetAll first lets later writes work
 * on the same row instances that were loaded.
 */
using System.Collections.Generic;
using System.Linq;
using DBUserPlayerInvestment = ZALNOLOR.Models.DB.UserPlayerInvestment;
using BUserPlayerInvestment = ZALNOLOR.Business.UserPlayerInvestment;
using Melsatra.Data;

namespace ZALNOLOR.Models
{
    public static class UserPlayerInvestmentDao
    {
        /// <summary>
        /// Rows last loaded or created, keyed by id; GetAll replaces the whole dictionary instead
        /// of merging into it.
        /// </summary>
        private static Dictionary<int, DBUserPlayerInvestment> _dbObjectDictionary = new Dictionary<int, DBUserPlayerInvestment>();
        
        /// <summary>
        /// Builds the row side: if id 7 is cached, the same row object comes back with all fourteen
        /// fields overwritten from the business object; an unknown id gets a fresh row with the
        /// same values.
        /// </summary>
        private static DBUserPlayerInvestment Map(BUserPlayerInvestment userPlayerInvestment)
        {
            DBUserPlayerInvestment dbUserPlayerInvestment = _dbObjectDictionary.ContainsKey(userPlayerInvestment.UserPlayerInvestmentId) 
                ? _dbObjectDictionary[userPlayerInvestment.UserPlayerInvestmentId] 
                : new DBUserPlayerInvestment();
            
            dbUserPlayerInvestment.UserPlayerInvestmentId = userPlayerInvestment.UserPlayerInvestmentId;
            dbUserPlayerInvestment.InvestmentId = userPlayerInvestment.InvestmentId;
            dbUserPlayerInvestment.ShareCount = userPlayerInvestment.ShareCount;
            dbUserPlayerInvestment.BuyPrice = userPlayerInvestment.BuyPrice;
            dbUserPlayerInvestment.CurrentPrice = userPlayerInvestment.CurrentPrice;
            dbUserPlayerInvestment.ChartPrice1 = userPlayerInvestment.ChartPrice1;
            dbUserPlayerInvestment.ChartPrice2 = userPlayerInvestment.ChartPrice2;
            dbUserPlayerInvestment.ChartPrice3 = userPlayerInvestment.ChartPrice3;
            dbUserPlayerInvestment.ChartPrice4 = userPlayerInvestment.ChartPrice4;
            dbUserPlayerInvestment.RemainRefreshTime = userPlayerInvestment.RemainRefreshTime;
            dbUserPlayerInvestment.CurrentPattern = userPlayerInvestment.CurrentPattern;
            dbUserPlayerInvestment.RemainPatternCount = userPlayerInvestment.RemainPatternCount;
            dbUserPlayerInvestment.Unlocked = userPlayerInvestment.Unlocked;
            dbUserPlayerInvestment.NewsId = userPlayerInvestment.NewsId;
            
            return dbUserPlayerInvestment;
        }
        
        /// <summary>
        /// Always returns a new business object, so edits to it reach the cached row only when the
        /// other Map copies them back.
        /// </summary>
        private static BUserPlayerInvestment Map(DBUserPlayerInvestment userPlayerInvestment)
        {
            return new BUserPlayerInvestment
            {
                UserPlayerInvestmentId = userPlayerInvestment.UserPlayerInvestmentId,
                InvestmentId = userPlayerInvestment.InvestmentId,
                ShareCount = userPlayerInvestment.ShareCount,
                BuyPrice = userPlayerInvestment.BuyPrice,
                CurrentPrice = userPlayerInvestment.CurrentPrice,
                ChartPrice1 = userPlayerInvestment.ChartPrice1,
                ChartPrice2 = userPlayerInvestment.ChartPrice2,
                ChartPrice3 = userPlayerInvestment.ChartPrice3,
                ChartPrice4 = userPlayerInvestment.ChartPrice4,
                RemainRefreshTime = userPlayerInvestment.RemainRefreshTime,
                CurrentPattern = userPlayerInvestment.CurrentPattern,
                RemainPatternCount = userPlayerInvestment.RemainPatternCount,
                Unlocked = userPlayerInvestment.Unlocked,
                NewsId = userPlayerInvestment.NewsId
            };
        }

        public static IEnumerable<BUserPlayerInvestment> GetAll()
        {
            // ToList reads the table once, so the same list feeds both the cache and the result.
            var dbUserPlayerInvestments = IDataAccessObjectExtensionMethods.Connection.Table<DBUserPlayerInvestment>().ToList();
            // ToDictionary throws if two rows share an id.
            _dbObjectDictionary = dbUserPlayerInvestments.ToDictionary(x => x.UserPlayerInvestmentId);
            // Select is lazy, so each enumeration of the result builds new business objects from
            // the loaded rows.
            return dbUserPlayerInvestments.Select(Map);
        }

        public static void Create(this BUserPlayerInvestment userPlayerInvestment)
        {
            var dbUserPlayerInvestment = Map(userPlayerInvestment);
            dbUserPlayerInvestment.Create();
            // Dictionary.Add throws if this id is already cached, for example when the business id
            // already matched a loaded row.
            _dbObjectDictionary.Add(dbUserPlayerInvestment.UserPlayerInvestmentId, dbUserPlayerInvestment);
            // Copies the row's id back, so the caller sees any key that Create set on the row.
            userPlayerInvestment.UserPlayerInvestmentId = dbUserPlayerInvestment.UserPlayerInvestmentId;
        }

        public static void Save(this BUserPlayerInvestment userPlayerInvestment)
        {
            // Goes through Map, so a cached row for this id is updated in memory as well as
            // written.
            Map(userPlayerInvestment).Save();
        }

        public static void Remove(this BUserPlayerInvestment userPlayerInvestment)
        {
            Map(userPlayerInvestment).Remove();
        }
    }
}
