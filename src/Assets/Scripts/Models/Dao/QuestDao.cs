/*
 * Reads every quest row and maps it to a business Quest. Each one holds a prerequisite quest id,
 * name and outcome texts, continent, icon, coin, intel, gem and phase token rewards, a reward
 * henchman id, start currency and period, henchman rank and an accuracy override.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class QuestDao
    {
        /// <summary>
        /// Every value is copied as stored. PrerequisiteQuestId and RewardHenchmanId stay raw ids,
        /// and OverrideAccuracy is passed through rather than applied.
        /// </summary>
        private static ZALNOLOR.Business.Quest Map(ZALNOLOR.Models.DB.Quest quest)
        {
            return new ZALNOLOR.Business.Quest
            {
                QuestId = quest.QuestId,
                PrerequisiteQuestId = quest.PrerequisiteQuestId,
                Name = quest.Name,
                Description = quest.Description,
                SuccessText = quest.SuccessText,
                FailText = quest.FailText,
                Continent = quest.Continent,
                Icon = quest.Icon,
                CoinReward = quest.CoinReward,
                IntelReward = quest.IntelReward,
                GemReward = quest.GemReward,
                PhaseTokenReward = quest.PhaseTokenReward,
                RewardHenchmanId = quest.RewardHenchmanId,
                StartCurrencyType = quest.StartCurrencyType,
                StartCurrencyAmount = quest.StartCurrencyAmount,
                StartPeriod = quest.StartPeriod,
                HenchmanRank = quest.HenchmanRank,
                OverrideAccuracy = quest.OverrideAccuracy,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.Quest> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.Quest>().ToList().Select(Map);
        }
    }
}
