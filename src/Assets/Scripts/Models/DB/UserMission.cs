/*
 * Maps a row of the user_mission table, holding a mission's spot, share count, buy and sell
 * prices, finish zone and pending action with its remaining time.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_mission")]
    public class UserMission : IDataAccessObject
    {
        /// <summary>
        /// This key is auto-incremented, and nothing here makes mission_id unique. More than one
        /// row may carry the same MissionId, so lookups by mission go through that column rather
        /// than this key.
        /// </summary>
        [ColumnAttribute("user_mission_id"), AutoIncrementAttribute, PrimaryKeyAttribute]
        public int UserMissionId { get; set; }
        [ColumnAttribute("mission_id")]
        public int MissionId { get; set; }
        [ColumnAttribute("spot")]
        public int Spot { get; set; }
        [ColumnAttribute("resource_share_count")]
        public int ResourceShareCount { get; set; }
        [ColumnAttribute("buy_price")]
        public long BuyPrice { get; set; }
        [ColumnAttribute("sell_price")]
        public long SellPrice { get; set; }
        [ColumnAttribute("finish_zone")]
        public int FinishZone { get; set; }
        [ColumnAttribute("action_type")]
        public string ActionType { get; set; }
        [ColumnAttribute("action_remain_time")]
        public int ActionRemainTime { get; set; }
    }
}
