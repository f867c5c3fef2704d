/*
 * Maps a row of the user_news_record table: a news id, its publish moment in game time stored as a
 * float, and the henchman, investment and decoration ids it refers to.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_news_record")]
    public class UserNewsRecord : IDataAccessObject
    {
        /// <summary>
        /// Key is generated on insert.
        /// </summary>
        [PrimaryKeyAttribute, AutoIncrementAttribute, ColumnAttribute("user_news_record_id")]
        public int UserNewsRecordId { get; set; }
        [ColumnAttribute("news_id")]
        public int NewsId { get; set; }
        [ColumnAttribute("publish_game_time")]
        public float PublishGameTime { get; set; }
        [ColumnAttribute("henchman_id")]
        public int HenchmanId { get; set; }
        [ColumnAttribute("investment_id")]
        public int InvestmentId { get; set; }
        [ColumnAttribute("investment_amount")]
        public long InvestmentAmount { get; set; }
        [ColumnAttribute("decoration_id")]
        public int DecorationId { get; set; }
    }
}
