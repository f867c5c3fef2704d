/*
 * Keeps per-user counters and flags for gem and coin income and spending, henchman results, sales,
 * video views and similar actions, and lists StatsAction string keys for them. UserStats declares
 * PropertyChanged, but every member is an auto-property, so nothing in this class raises the event
 * and changes go unannounced. Coin totals use long, while gem amounts and event counts use int.
 */
using System.ComponentModel;

namespace ZALNOLOR.Business
{
    public class UserStats: INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public int UserStatsId { get; set; }

        public string Tutorial { get; set; }
        public bool Retained { get; set; }
        public bool Paid { get; set; }

        /// <summary>
        /// Gem income is kept per source (purchases, mail with and without video, evil leader,
        /// achievements) rather than as one total, so any overall figure has to be summed from
        /// these fields.
        /// </summary>
        public int GemsBought { get; set; }
        public int PhaseTokenBought { get; set; }
        public int MailWithVideoGems { get; set; }
        public int MailWithoutVideoGems { get; set; }
        public int EvilLeaderGems { get; set; }
        public int AchievementGems { get; set; }

        /// <summary>
        /// Spending counters are split by currency: coin spends are long and gem spends are int, so
        /// large coin totals do not overflow an int.
        /// </summary>
        public int MakeItRainGemSpent { get; set; }
        public int PowerOfHoldingGemSpent { get; set; }
        public int SkillRefreshGemSpent { get; set; }
        public long DecorationCoinSpent { get; set; }
        public int DecorationGemSpent { get; set; }
        /// <summary>
        /// Profit and loss are stored as two separate non-netted totals, so a net result is profit
        /// minus loss, for example 500 minus 200 gives 300.
        /// </summary>
        public long HenchmanCoinProfit { get; set; }
        public long HenchmanCoinLoss { get; set; }
        public int HenchmanGemProfit { get; set; }
        public int HenchmanGemLoss { get; set; }
        public long HenchmanUpgradeCoinsSpent { get; set; }
        public int EvilLeaderSuccessCount { get; set; }
        public int EvilLeaderFailCount { get; set; }
        public int StockSellCount { get; set; }
        public int ResourceSellCount { get; set; }
        public int HenchmanCoinGachaCount { get; set; }
        public int HenchmanGemGachaCount { get; set; }

        /// <summary>
        /// Duplicate counts are kept apart from the gacha counts above, so for one currency the
        /// unique results equal the gacha count minus the duplicate count.
        /// </summary>
        public int HenchmanCoinDuplicateCount { get; set; }
        public int HenchmanGemDuplicateCount { get; set; }
        public int VideoViews { get; set; }
        public int NoPayLeaveCount { get; set; }
        public int RecoverGemCount { get; set; }
        public int RecommendHenchmanGemCount { get; set; }

        public long MaxPlayerInvestmentProfit { get; set; }

        public bool StarterPackBought { get; set; }
        public bool RateUsPopup { get; set; }
        public int SuccessTrade{ get; set; }

        public bool FBFollowGem{ get; set; }
    }
    /// <summary>
    /// Each constant's value is identical to its own identifier, and most of them also spell the
    /// name of a UserStats property.
    /// </summary>
    public class StatsAction
    {
        public const string GemsBought = "GemsBought";
        public const string PhaseTokenBought = "PhaseTokenBought";
        public const string MailWithVideoGems = "MailWithVideoGems";
        public const string MailWithoutVideoGems = "MailWithoutVideoGems";
        public const string EvilLeaderGems = "EvilLeaderGems";
        public const string AchievementGems = "AchievementGems";
        public const string MakeItRainGemSpent = "MakeItRainGemSpent";
        public const string PowerOfHoldingGemSpent = "PowerOfHoldingGemSpent";
        public const string SkillRefreshGemSpent = "SkillRefreshGemSpent";
        public const string DecorationCoinSpent = "DecorationCoinSpent";
        public const string DecorationGemSpent = "DecorationGemSpent";
        public const string HenchmanCoinProfit = "HenchmanCoinProfit";
        public const string HenchmanCoinLoss = "HenchmanCoinLoss";
        public const string HenchmanGemProfit = "HenchmanGemProfit";
        public const string HenchmanGemLoss = "HenchmanGemLoss";
        /// <summary>
        /// This key's value is HenchmanUpgradeCoinSpent, while the matching UserStats property is
        /// HenchmanUpgradeCoinsSpent, so a lookup by exact name would not pair them.
        /// </summary>
        public const string HenchmanUpgradeCoinSpent = "HenchmanUpgradeCoinSpent";
        public const string EvilLeaderSuccessCount = "EvilLeaderSuccessCount";
        public const string EvilLeaderFailCount = "EvilLeaderFailCount";
        public const string StockSellCount = "StockSellCount";
        public const string ResourceSellCount = "ResourceSellCount";
        public const string HenchmanCoinGachaCount = "HenchmanCoinGachaCount";
        public const string HenchmanGemGachaCount = "HenchmanGemGachaCount";
        public const string HenchmanCoinDuplicateCount = "HenchmanCoinDuplicateCount";
        public const string HenchmanGemDuplicateCount = "HenchmanGemDuplicateCount";
        public const string VideoViews = "VideoViews";
        public const string NoPayLeaveCount = "NoPayLeaveCount";
        public const string RecoverGemCount = "RecoverGemCount";
        public const string RecommendHenchmanGemCount = "RecommendHenchmanGemCount";
        public const string StarterPackBought = "StarterPackBought";
        /// <summary>
        /// JustRemoveAds has no UserStats property of that name. Tutorial, Retained, Paid and
        /// MaxPlayerInvestmentProfit have no key here.
        /// </summary>
        public const string JustRemoveAds = "JustRemoveAds";
        public const string RateUsPopup = "RateUsPopup";
        public const string SuccessTrade = "SuccessTrade";
        public const string FBFollowGem = "FBFollowGem"; 
    }
}
