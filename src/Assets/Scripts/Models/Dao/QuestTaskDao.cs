/*
 * Reads every quest task row into business QuestTask objects, each holding its quest id, dynamic
 * quest id, task type and reference value.
 */
using System.Collections.Generic;
using System.Linq;
using ZALNOLOR.Business;
using ZALNOLOR.Models.DB;
using Melsatra.Data;
using UnityEngine;

namespace ZALNOLOR.Models
{
    public static class QuestTaskDao
    {
        private static ZALNOLOR.Business.QuestTask Map(ZALNOLOR.Models.DB.QuestTask questTask)
        {
            // QuestId and DynamicQuestId are both copied as they are. Map does not choose between
            // them.
            return new ZALNOLOR.Business.QuestTask
            {
                QuestTaskId = questTask.QuestTaskId,
                QuestId = questTask.QuestId,
                DynamicQuestId = questTask.DynamicQuestId,
                TaskType = questTask.TaskType,
                ReferenceValue = questTask.ReferenceValue,
            };
        }

        public static IEnumerable<ZALNOLOR.Business.QuestTask> GetAll()
        {
            return IDataAccessObjectExtensionMethods.Connection.Table<ZALNOLOR.Models.DB.QuestTask>().ToList().Select(Map);
        }
    }
}
