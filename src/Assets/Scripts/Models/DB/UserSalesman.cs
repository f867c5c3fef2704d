/*
 * Maps user_salesman rows: a decoration on offer, a pending action with its remaining time, and a
 * discount stored as a float.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_salesman")]
    public class UserSalesman : IDataAccessObject
    {
        /// <summary>
        /// The key is generated by the database on insert.
        /// </summary>
        [ColumnAttribute("user_salesman_id"), AutoIncrementAttribute, PrimaryKeyAttribute]
        public int UserSalesmanId { get; set; }
        [ColumnAttribute("decoration_id")]
        public int DecorationId { get; set; }
        [ColumnAttribute("action_type")]
        public string ActionType { get; set; }
        [ColumnAttribute("action_remain_time")]
        public int ActionRemainTime { get; set; }
        [ColumnAttribute("discount")]
        public float Discount { get; set; }
    }
}
