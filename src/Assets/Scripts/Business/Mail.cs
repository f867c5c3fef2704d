/*
 * Holds one configured mail reward row and two sets of string constants for mail states and mail
 * kinds. MailType and MailActionType only name the values the row's strings are compared against,
 * so data must match their spelling and case exactly.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;

    public class Mail
    {
        public int MailId { get; set; }
        public string Description { get; set; }
        public string MailType { get; set; }
        public bool WatchAds { get; set; }
        public float Amount { get; set; }
        /// <summary>
        /// MinCoinCap and MaxCoinCap are longs while Amount is a float, and nothing here checks
        /// that the minimum stays below the maximum.
        /// </summary>
        public long MinCoinCap { get; set; }
        public long MaxCoinCap { get; set; }
        public int Duration { get; set; }
        public int Weight { get; set; } // 가중치
    }

    public class MailActionType
    {
        public const string Present = "Present";
        public const string Cooldown = "Cooldown";
    }

    public class MailType
    {
        public const string CoinDrop = "CoinDrop";
        public const string GemDrop = "GemDrop";
        public const string MajorTrade = "MajorTrade";
        public const string AutoEarnCoin = "AutoEarnCoin";
    }
}
