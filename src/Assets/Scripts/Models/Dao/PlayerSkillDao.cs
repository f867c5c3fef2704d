/*
 * Reads every player skill row and maps it to a business PlayerSkill. Each one carries its order,
 * names, description, icon, skill type, and the id and level of a required skill.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class PlayerSkillDao
    {
        private static ZALNOLOR.Business.PlayerSkill Map(ZALNOLOR.Models.DB.PlayerSkill playerSkill)
        {
            return new ZALNOLOR.Business.PlayerSkill
            {
                PlayerSkillId = playerSkill.PlayerSkillId,
                Order = playerSkill.Order,
                Name = playerSkill.Name,
                DisplayName = playerSkill.DisplayName,
                Description = playerSkill.Description,
                Icon = playerSkill.Icon,
                PlayerSkillType = playerSkill.PlayerSkillType,
                RequirePlayerSkillId = playerSkill.RequirePlayerSkillId,
                RequirePlayerSkillLevel = playerSkill.RequirePlayerSkillLevel,
            };
        }

        /// <summary>
        /// Rows are not sorted by Order, and RequirePlayerSkillId is not resolved, so any chain of
        /// prerequisites is left for callers to follow.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.PlayerSkill> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.PlayerSkill>().ToList().Select(Map);
        }
    }
}
