/*
 * Maps user_quest_task rows, recording a 64-bit value for a quest task in a given slot.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_quest_task")]
    public class UserQuestTask : IDataAccessObject
    {
        /// <summary>
        /// This key is generated, and nothing here makes a slot and task pair unique.
        /// </summary>
        [ColumnAttribute("user_quest_task_id"), PrimaryKeyAttribute, AutoIncrementAttribute]
        public int UserQuestTaskId { get; set; }
        [ColumnAttribute("slot")]
        public int Slot { get; set; }
        [ColumnAttribute("quest_task_id")]
        public int QuestTaskId { get; set; }
        [ColumnAttribute("value")]
        public long Value { get; set; }
    }
    
}
