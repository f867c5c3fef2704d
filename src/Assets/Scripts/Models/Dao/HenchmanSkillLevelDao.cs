/*
 * Reads every henchman skill level row and maps it to a business HenchmanSkillLevel. The
 * HenchmanId and HenchmanSkillId stay plain ids, and the referenced henchman or skill is not
 * looked up here.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class HenchmanSkillLevelDao
    {
        private static ZALNOLOR.Business.HenchmanSkillLevel Map(ZALNOLOR.Models.DB.HenchmanSkillLevel henchmanSkillLevel)
        {
            return new ZALNOLOR.Business.HenchmanSkillLevel
            {
                HenchmanSkillLevelId = henchmanSkillLevel.HenchmanSkillLevelId,
                HenchmanId = henchmanSkillLevel.HenchmanId,
                HenchmanSkillId = henchmanSkillLevel.HenchmanSkillId,
                DisplaySkillName = henchmanSkillLevel.DisplaySkillName,
                Level = henchmanSkillLevel.Level,
                Amount = henchmanSkillLevel.Amount,
            };
        }

        /// <summary>
        /// Rows come back in whatever order the table query yields, with no sort by level. An empty
        /// table gives an empty sequence.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.HenchmanSkillLevel> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.HenchmanSkillLevel>().ToList().Select(Map);
        }
    }
}
