/*
 * Maps a row of the user_player table with the player's name, character id and a pending action
 * type plus its remaining time.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_player")]
    public class UserPlayer : IDataAccessObject
    {
        /// <summary>
        /// Generated by the database when the row is inserted.
        /// </summary>
        [PrimaryKeyAttribute, AutoIncrementAttribute, ColumnAttribute("user_player_id")]
        public int UserPlayerId { get; set; }
        [ColumnAttribute("player_name")]
        public string PlayerName { get; set; }
        [ColumnAttribute("player_character_id")]
        public int PlayerCharacterId { get; set; }
        [ColumnAttribute("action_type")]
        public string ActionType { get; set; }
        [ColumnAttribute("action_remain_time")]
        public int ActionRemainTime { get; set; }
    }
}
