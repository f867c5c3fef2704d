/*
 * Reads all henchman skill rows and maps each one to a business HenchmanSkill with its id, name,
 * description and icon.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class HenchmanSkillDao
    {
        private static ZALNOLOR.Business.HenchmanSkill Map(ZALNOLOR.Models.DB.HenchmanSkill henchmanSkill)
        {
            return new ZALNOLOR.Business.HenchmanSkill
            {
                HenchmanSkillId = henchmanSkill.HenchmanSkillId,
                Name = henchmanSkill.Name,
                Description = henchmanSkill.Description,
                Icon = henchmanSkill.Icon,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.HenchmanSkill> GetAll()
        {
            // ToList fetches the rows once, here. Select is lazy, so each enumeration of the
            // result runs Map again and yields fresh objects.
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.HenchmanSkill>().ToList().Select(Map);
        }
    }
}
