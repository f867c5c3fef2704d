/*
 * Maps rows of the user_henchman_spot table, pairing a henchman id with a spot number and a show
 * flag.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_henchman_spot")]
    public class UserHenchmanSpot : IDataAccessObject
    {
        /// <summary>
        /// The database generates this key when a row is inserted, so a new object needs no id of
        /// its own.
        /// </summary>
        [ColumnAttribute("user_henchman_spot_id"), AutoIncrementAttribute, PrimaryKeyAttribute]
        public int UserHenchmanSpotId { get; set; }
        [ColumnAttribute("henchman_id")]
        public int HenchmanId { get; set; }
        [ColumnAttribute("spot")]
        public int Spot { get; set; }
        [ColumnAttribute("show")]
        public bool Show { get; set; }
    }
}
