/*
 * Maps user_player_skill rows: a skill level plus a pending action and its remaining time.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_player_skill")]
    public class UserPlayerSkill : IDataAccessObject
    {
        /// <summary>
        /// This key is supplied by the caller and does not auto-increment. Inserting the same skill
        /// id twice violates the primary key.
        /// </summary>
        [PrimaryKeyAttribute, ColumnAttribute("player_skill_id")]
        public int PlayerSkillId { get; set; }
        [ColumnAttribute("level")]
        public int Level { get; set; }
        [ColumnAttribute("action_type")]
        public string ActionType { get; set; }
        [ColumnAttribute("action_remain_time")]
        public int ActionRemainTime { get; set; }
    }
}
