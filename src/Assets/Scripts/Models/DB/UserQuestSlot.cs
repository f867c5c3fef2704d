/*
 * Maps user_quest_slot rows, one per slot, each naming a quest, a dynamic quest, a henchman and a
 * pending action with its remaining time.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_quest_slot")]
    public class UserQuestSlot : IDataAccessObject
    {
        /// <summary>
        /// The slot number is the key and is chosen by the caller, so the table holds at most one
        /// row per slot.
        /// </summary>
        [ColumnAttribute("slot"), PrimaryKeyAttribute]
        public int Slot { get; set; }
        [ColumnAttribute("quest_id")]
        public int QuestId { get; set; }
        [ColumnAttribute("dynamic_quest_id")]
        public int DynamicQuestId { get; set; }
        [ColumnAttribute("henchman_id")]
        public int HenchmanId { get; set; }
        [ColumnAttribute("action_remain_time")]
        public int ActionRemainTime { get; set; }
        [ColumnAttribute("action_type")]
        public string ActionType { get; set; }

    }
}
