/*
 * Loads each mission zone row, with its id, an accuracy value and four zone values, into a
 * business MissionZone.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class MissionZoneDao
    {
        /// <summary>
        /// Zone1 to Zone4 are copied as four separate properties rather than a collection. Map does
        /// no arithmetic on them or on Accuracy.
        /// </summary>
        private static ZALNOLOR.Business.MissionZone Map(ZALNOLOR.Models.DB.MissionZone missionZone)
        {
            return new ZALNOLOR.Business.MissionZone
            {
                MissionZoneId = missionZone.MissionZoneId,
                Accuracy = missionZone.Accuracy,
                Zone1 = missionZone.Zone1,
                Zone2 = missionZone.Zone2,
                Zone3 = missionZone.Zone3,
                Zone4 = missionZone.Zone4,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.MissionZone> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.MissionZone>().ToList().Select(Map);
        }
    }
}
