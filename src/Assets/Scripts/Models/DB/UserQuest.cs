/*
 * Maps user_quest rows: the henchman assigned to a quest and the pending action with its remaining
 * time.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_quest")]
    public class UserQuest : IDataAccessObject
    {
        /// <summary>
        /// The quest id is the key itself, so there is one row per quest.
        /// </summary>
        [ColumnAttribute("quest_id"), PrimaryKeyAttribute]
        public int QuestId { get; set; }
        [ColumnAttribute("henchman_id")]
        public int HenchmanId { get; set; }
        [ColumnAttribute("action_remain_time")]
        public int ActionRemainTime { get; set; }
        [ColumnAttribute("action_type")]
        public string ActionType { get; set; }
    }
}
