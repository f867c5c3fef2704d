/*
 * Maps a row of the user_mail table: a mail id, a 64-bit amount, an action type with its remaining
 * time, and an ads-watched flag.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_mail")]
    public class UserMail : IDataAccessObject
    {
        /// <summary>
        /// Generated by the database on insert.
        /// </summary>
        [ColumnAttribute("user_mail_id"), AutoIncrementAttribute, PrimaryKeyAttribute]
        public int UserMailId { get; set; }
        [ColumnAttribute("mail_id")]
        public int MailId { get; set; }
        [ColumnAttribute("amount")]
        public long Amount { get; set; }
        [ColumnAttribute("action_type")]
        public string ActionType { get; set; }
        [ColumnAttribute("action_remain_time")]
        public int ActionRemainTime { get; set; }
        [ColumnAttribute("ads_watched")]
        public bool AdsWatched { get; set; }
    }
}
