/*
 * Loads every achievement row through the shared database connection and converts each into the
 * business-layer Achievement type. GetAll reads the whole table with ToList before mapping, so the
 * query runs when GetAll is called, while Map runs lazily each time the caller enumerates the
 * result.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

using Melsatra.Data;

using ZALNOLOR.Models.DB;
using ZALNOLOR.Business;

namespace ZALNOLOR.Models
{
	public static class AchievementDao
	{
        /// <summary>
        /// Copies fields one to one, with no conversion or defaults.
        /// </summary>
        private static ZALNOLOR.Business.Achievement Map(ZALNOLOR.Models.DB.Achievement achievement)
        {
            return new ZALNOLOR.Business.Achievement()
            {
                AchievementId = achievement.AchievementId,
                SocialAchievementId = achievement.SocialAchievementId,
                Name = achievement.Name,
                Rating = achievement.Rating,
                AchievementType = achievement.AchievementType,
                Icon = achievement.Icon,
                Amount = achievement.Amount,
                RewardType = achievement.RewardType,
                RewardAmount = achievement.RewardAmount
            };
        }

        public static IEnumerable<ZALNOLOR.Business.Achievement> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.Achievement>()
                .ToList()
                .Select(Map);
        }
	}
}
