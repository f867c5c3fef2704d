/*
 * Maps a row of the user_player_investment table with the state of one investment. It holds the
 * owned share count, buy price, four chart prices plus the current price, a refresh countdown, a
 * price pattern with its remaining count, an unlock flag and a linked news id.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_player_investment")]
    public class UserPlayerInvestment : IDataAccessObject
    {
        [ColumnAttribute("user_player_investment_id"), PrimaryKeyAttribute, AutoIncrementAttribute]
        public int UserPlayerInvestmentId { get; set; }
        [ColumnAttribute("investment_id")]
        public int InvestmentId { get; set; }
        [ColumnAttribute("share_count")]
        public int ShareCount { get; set; }
        /// <summary>
        /// Prices here are stored as float, while UserMission keeps its buy and sell prices as
        /// long.
        /// </summary>
        [ColumnAttribute("buy_price")]
        public float BuyPrice { get; set; }
        /// <summary>
        /// The four-point chart history is kept as four separate scalar columns, because a mapped
        /// row holds no arrays.
        /// </summary>
        [ColumnAttribute("chart_price_1")]
        public float ChartPrice1 { get; set; }
        [ColumnAttribute("chart_price_2")]
        public float ChartPrice2 { get; set; }
        [ColumnAttribute("chart_price_3")]
        public float ChartPrice3 { get; set; }
        [ColumnAttribute("chart_price_4")]
        public float ChartPrice4 { get; set; }
        [ColumnAttribute("current_price")]
        public float CurrentPrice { get; set; }
        [ColumnAttribute("remain_refresh_time")]
        public int RemainRefreshTime { get; set; }
        [ColumnAttribute("current_pattern")]
        public int CurrentPattern { get; set; }
        [ColumnAttribute("remain_pattern_count")]
        public int RemainPatternCount { get; set; }
        [ColumnAttribute("unlocked")]
        public bool Unlocked { get; set; }
        [ColumnAttribute("news_id")]
        public int NewsId { get; set; }
    }
}
