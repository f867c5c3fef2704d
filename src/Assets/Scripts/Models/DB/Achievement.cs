/*
 * Maps one row of the achievement table to an object through SQLite4Unity3d attributes. Table
 * names the table, each Column attribute names the column its property reads and writes, and the
 * class also implements IDataAccessObject from Melsatra.Data.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [Table("achievement")]
    public class Achievement : IDataAccessObject
    {
        /// <summary>
        /// The empty public parameterless constructor lets the SQLite mapper create an instance
        /// before it fills the properties from a row.
        /// </summary>
        public Achievement()
        {
        }

        /// <summary>
        /// AchievementId is an auto-incremented primary key, so SQLite assigns its value on insert
        /// and new rows need not set it.
        /// </summary>
        [AutoIncrement]
        [PrimaryKey]
        [Column("achievement_id")]
        public int AchievementId
        {
            get;
            set;
        }

        [Column("social_achievement_id")]
        public string SocialAchievementId
        {
            get;
            set;
        }

        [Column("name")]
        public string Name
        {
            get;
            set;
        }

        [Column("rating")]
        public int Rating
        {
            get;
            set;
        }

        [Column("achievement_type")]
        public string AchievementType
        {
            get;
            set;
        }

        [Column("icon")]
        public string Icon
        {
            get;
            set;
        }

        /// <summary>
        /// Amount is a long, so values past the int range fit, while RewardAmount is an int.
        /// </summary>
        [Column("amount")]
        public long Amount
        {
            get;
            set;
        }

        [Column("reward_type")]
        public string RewardType
        {
            get;
            set;
        }

        [Column("reward_amount")]
        public int RewardAmount
        {
            get;
            set;
        }
    }
}
