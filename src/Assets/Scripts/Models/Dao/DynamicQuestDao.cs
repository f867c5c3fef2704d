/*
 * Reads the dynamic quest table through the shared static connection and returns business-layer
 * DynamicQuest objects. Map copies seventeen fields straight across, so reward, start-cost and
 * prerequisite values reach callers exactly as stored.
 */
using ZALNOLOR.Business;
using Melsatra.Data;
using System.Collections.Generic;
using System.Linq;

namespace ZALNOLOR.Models
{
    public static class DynamicQuestDao
    {
        /// <summary>
        /// A new column on the table type also needs an assignment here; any property not listed
        /// keeps whatever value a new DynamicQuest starts with.
        /// </summary>
        private static DynamicQuest Map(DB.DynamicQuest dynamicQuest)
        {
            return new DynamicQuest
            {
                DynamicQuestId = dynamicQuest.DynamicQuestId,
                PrerequisiteQuestId = dynamicQuest.PrerequisiteQuestId,
                Name = dynamicQuest.Name,
                Description = dynamicQuest.Description,
                SuccessText = dynamicQuest.SuccessText,
                FailText = dynamicQuest.FailText,
                Continent = dynamicQuest.Continent,
                Icon = dynamicQuest.Icon,
                CoinReward = dynamicQuest.CoinReward,
                IntelReward = dynamicQuest.IntelReward,
                GemReward = dynamicQuest.GemReward,
                PhaseTokenReward = dynamicQuest.PhaseTokenReward,
                RewardHenchmanId = dynamicQuest.RewardHenchmanId,
                StartCurrencyType = dynamicQuest.StartCurrencyType,
                StartCurrencyAmount = dynamicQuest.StartCurrencyAmount,
                StartPeriod = dynamicQuest.StartPeriod,
                HenchmanRank = dynamicQuest.HenchmanRank
            };
        }

        /// <summary>
        /// ToList loads all rows at once, and the mapping then runs lazily on each enumeration.
        /// </summary>
        public static IEnumerable<DynamicQuest> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<DB.DynamicQuest>().ToList().Select(Map);
        }
    } 
}
