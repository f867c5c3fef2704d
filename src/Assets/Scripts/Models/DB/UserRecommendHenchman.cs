/*
 * Maps user_recommend_henchman rows: a recommended henchman id with a pending action type and its
 * remaining time.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_recommend_henchman")]
    public class UserRecommendHenchman : IDataAccessObject
    {
        /// <summary>
        /// Generated on insert, so the same henchman may appear in more than one row.
        /// </summary>
        [ColumnAttribute("user_recommend_henchman_id"), AutoIncrementAttribute, PrimaryKeyAttribute]
        public int UserRecommendHenchmanId { get; set; }
        [ColumnAttribute("henchman_id")]
        public int HenchmanId { get; set; }
        [ColumnAttribute("action_type")]
        public string ActionType { get; set; }
        [ColumnAttribute("action_remain_time")]
        public int ActionRemainTime { get; set; }
    }
}
