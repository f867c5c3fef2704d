/*
 * Loads all quest task type rows and maps each id, quest type, task type, description and icon to
 * a business QuestTaskType.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class QuestTaskTypeDao
    {
        private static ZALNOLOR.Business.QuestTaskType Map(ZALNOLOR.Models.DB.QuestTaskType questTaskType)
        {
            return new ZALNOLOR.Business.QuestTaskType
            {
                QuestTaskTypeId = questTaskType.QuestTaskTypeId,
                QuestType = questTaskType.QuestType,
                TaskType = questTaskType.TaskType,
                Description = questTaskType.Description,
                Icon = questTaskType.Icon,
            };
        }

        /// <summary>
        /// Rows are fetched into a list now, and the business objects are built again on each
        /// enumeration of the result.
        /// </summary>
        public static IEnumerable<ZALNOLOR.Business.QuestTaskType> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.QuestTaskType>().ToList().Select(Map);
        }
    }
}
