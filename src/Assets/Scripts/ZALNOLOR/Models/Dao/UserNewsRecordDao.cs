/*
 * Keeps news records in storage by mapping them to records keyed by UserNewsRecordId. Each record
 * ties a news id and publish game time to a henchman, an investment and a decoration. GetAll reads
 * all rows and caches the stored records. Map converts a business record onto its cached
 * counterpart when one exists, and Create, Save and Remove then call the stored record's own
 * methods.
 */
using System.Collections.Generic;
using System.Linq;
using Melsatra.Data;
using ZALNOLOR.Models.DB;

namespace ZALNOLOR.Models{

    public static class UserNewsRecordDao {

        #region Private Properties
        /// <summary>
        /// Starts empty, so every Map before the first GetAll builds a new record.
        /// </summary>
        private static Dictionary<int, UserNewsRecord> _dbObjectDictionary = new Dictionary<int, UserNewsRecord>();
        #endregion

        #region Pivate Method
        private static UserNewsRecord Map(ZALNOLOR.Business.UserNewsRecord userNewsRecord){
            UserNewsRecord dbUserNewsRecord = _dbObjectDictionary.ContainsKey(userNewsRecord.UserNewsRecordId) ? _dbObjectDictionary[userNewsRecord.UserNewsRecordId] : new UserNewsRecord();
            dbUserNewsRecord.UserNewsRecordId = userNewsRecord.UserNewsRecordId;
            dbUserNewsRecord.NewsId = userNewsRecord.NewsId;
			dbUserNewsRecord.PublishGameTime = userNewsRecord.PublishGameTime;
			dbUserNewsRecord.HenchmanId = userNewsRecord.HenchmanId;
			dbUserNewsRecord.InvestmentId = userNewsRecord.InvestmentId;
			dbUserNewsRecord.InvestmentAmount = userNewsRecord.InvestmentAmount;
			dbUserNewsRecord.DecorationId = userNewsRecord.DecorationId;
            return dbUserNewsRecord;
        }
        private static ZALNOLOR.Business.UserNewsRecord Map(UserNewsRecord userNewsRecord){
            return new ZALNOLOR.Business.UserNewsRecord(){
                UserNewsRecordId = userNewsRecord.UserNewsRecordId,
                NewsId = userNewsRecord.NewsId,
				PublishGameTime = userNewsRecord.PublishGameTime,
				HenchmanId = userNewsRecord.HenchmanId,
				InvestmentId = userNewsRecord.InvestmentId,
				InvestmentAmount = userNewsRecord.InvestmentAmount,
				DecorationId = userNewsRecord.DecorationId
            };
        }
        #endregion

        #region Public Methods
        public static IEnumerable<ZALNOLOR.Business.UserNewsRecord> GetAll(){
            var dbUserNewsRecordList = IDataAccessObjectExtensionMethods.Connection.Table<UserNewsRecord>().ToList();
            // Replacing the dictionary discards any records Create had added before this reload.
            _dbObjectDictionary = dbUserNewsRecordList.ToDictionary(x => x.UserNewsRecordId);
            return dbUserNewsRecordList.Select(Map);
        }

        public static void Create(this ZALNOLOR.Business.UserNewsRecord userNewsRecord){
            var dbUserNewsRecord = Map(userNewsRecord);
            dbUserNewsRecord.Create();
            _dbObjectDictionary.Add(dbUserNewsRecord.UserNewsRecordId, dbUserNewsRecord);
            // The cache entry is added before the id is copied back, so both use the id the record
            // holds after its Create.
            userNewsRecord.UserNewsRecordId = dbUserNewsRecord.UserNewsRecordId;
        }

        public static void Save(this ZALNOLOR.Business.UserNewsRecord userNewsRecord){
            Map(userNewsRecord).Save();
        }

        public static void Remove(this ZALNOLOR.Business.UserNewsRecord userNewsRecord){
            // Remove acts on the record mapped from the business object's current field values.
            Map(userNewsRecord).Remove();
        }
        #endregion
    }
}
