/*
 * Maps the user_stats table, a wide row of counters, totals and flags about the player's progress,
 * purchases and spending. Gem amounts are ints, while coin amounts and the maximum investment
 * profit are longs. SQLite4Unity3d stores every bool column as a 0/1 integer.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB
{
    [TableAttribute("user_stats")]
    public class UserStats : IDataAccessObject
    {
        /// <summary>
        /// The key column is named user_stats, not user_stats_id, so raw SQL against this table
        /// must use that name.
        /// </summary>
        [ColumnAttribute("user_stats"), PrimaryKeyAttribute, AutoIncrementAttribute]
        public int UserStatsId { get; set; }
        /// <summary>
        /// Stored as text, so it can be null on a row where it was never set.
        /// </summary>
        [ColumnAttribute("tutorial")]
        public string Tutorial { get; set; }
        [ColumnAttribute("retained")]
        public bool Retained { get; set; }
        [ColumnAttribute("paid")]
        public bool Paid { get; set; }
        [ColumnAttribute("gems_bought")]
        public int GemsBought { get; set; }
        [ColumnAttribute("phase_token_bought")]
        public int PhaseTokenBought { get; set; }
        /// <summary>
        /// Mail gems are split into two counters, one with video and one without, so a combined
        /// total means summing both.
        /// </summary>
        [ColumnAttribute("mail_with_video_gems")]
        public int MailWithVideoGems { get; set; }
        [ColumnAttribute("mail_without_video_gems")]
        public int MailWithoutVideoGems { get; set; }
        [ColumnAttribute("evil_leader_gems")]
        public int EvilLeaderGems { get; set; }
        [ColumnAttribute("achievement_gems")]
        public int AchievementGems { get; set; }
        [ColumnAttribute("make_it_rain_gem_spent")]
        public int MakeItRainGemSpent { get; set; }
        [ColumnAttribute("power_of_holding_gem_spent")]
        public int PowerOfHoldingGemSpent { get; set; }
        [ColumnAttribute("skill_refresh_gem_spent")]
        public int SkillRefreshGemSpent { get; set; }
        /// <summary>
        /// Coin totals are 64-bit, while gem totals in this class are 32-bit ints. A gem field
        /// wraps past 2,147,483,647 under C#'s default unchecked arithmetic.
        /// </summary>
        [ColumnAttribute("decoration_coin_spent")]
        public long DecorationCoinSpent { get; set; }
        /// <summary>
        /// The stored column is decoration_gem_spend, which differs from the property name, so SQL
        /// queries must use that spelling.
        /// </summary>
        [ColumnAttribute("decoration_gem_spend")]
        public int DecorationGemSpent { get; set; }
        [ColumnAttribute("henchman_coin_profit")]
        public long HenchmanCoinProfit { get; set; }
        [ColumnAttribute("henchman_coin_loss")]
        public long HenchmanCoinLoss { get; set; }
        [ColumnAttribute("henchman_gem_profit")]
        public int HenchmanGemProfit { get; set; }
        [ColumnAttribute("henchman_gem_loss")]
        public int HenchmanGemLoss { get; set; }
        [ColumnAttribute("henchman_upgrade_coins_spent")]
        public long HenchmanUpgradeCoinsSpent { get; set; }
        [ColumnAttribute("evil_leader_success_count")]
        public int EvilLeaderSuccessCount { get; set; }
        [ColumnAttribute("evil_leader_fail_count")]
        public int EvilLeaderFailCount { get; set; }
        [ColumnAttribute("stock_sell_count")]
        public int StockSellCount { get; set; }
        [ColumnAttribute("resource_sell_count")]
        public int ResourceSellCount { get; set; }
        [ColumnAttribute("henchman_coin_gacha_count")]
        public int HenchmanCoinGachaCount { get; set; }
        [ColumnAttribute("henchman_gem_gacha_count")]
        public int HenchmanGemGachaCount { get; set; }
        [ColumnAttribute("henchman_coin_duplicate_count")]
        public int HenchmanCoinDuplicateCount { get; set; }
        [ColumnAttribute("henchman_gem_duplicate_count")]
        public int HenchmanGemDuplicateCount { get; set; }
        [ColumnAttribute("video_views")]
        public int VideoViews { get; set; }
        [ColumnAttribute("no_pay_leave_count")]
        public int NoPayLeaveCount { get; set; }
        [ColumnAttribute("recover_gem_count")]
        public int RecoverGemCount { get; set; }
        [ColumnAttribute("recommend_henchman_gem_count")]
        public int RecommendHenchmanGemCount { get; set; }
        [ColumnAttribute("max_player_investment_profit")]
        public long MaxPlayerInvestmentProfit { get; set; }
        /// <summary>
        /// Bool columns such as this one are stored as integers 0 or 1 and are false on a newly
        /// constructed object.
        /// </summary>
        [ColumnAttribute("starter_pack_bought")]
        public bool StarterPackBought { get; set; }
        [ColumnAttribute("rate_us_popup")]
        public bool RateUsPopup { get; set; }
        [ColumnAttribute("success_trade")]
        public int SuccessTrade { get; set; }
        /// <summary>
        /// The fb_follow_gem column holds a bool flag, not a gem count.
        /// </summary>
        [ColumnAttribute("fb_follow_gem")]
        public bool FBFollowGem { get; set; }

    }
}
