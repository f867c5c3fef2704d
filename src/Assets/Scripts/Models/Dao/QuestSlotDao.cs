/*
 * Loads all quest slot rows and maps each slot number, slot type and prerequisite quest id to a
 * business QuestSlot.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class QuestSlotDao
    {
        private static ZALNOLOR.Business.QuestSlot Map(ZALNOLOR.Models.DB.QuestSlot questSlot)
        {
            return new ZALNOLOR.Business.QuestSlot
            {
                Slot = questSlot.Slot,
                QuestSlotType = questSlot.QuestSlotType,
                PrerequisiteQuestId = questSlot.PrerequisiteQuestId,
            };
        }

        /// <summary>
        /// There is one table read per call, and Map reruns each time the returned sequence is
        /// enumerated.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.QuestSlot> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.QuestSlot>().ToList().Select(Map);
        }
    }
}
