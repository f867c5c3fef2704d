/*
 * Plain data records with public settable properties and no logic of their own; AchievementType
 * holds two string constants, MaxCoin and CoinPerSecond, each equal to its own name.
 */
namespace ZALNOLOR.Business
{
    public class Achievement
    {
        public int AchievementId { get; set; }
        public string SocialAchievementId { get; set; }
        public string Name { get; set; }
        public int Rating { get; set; }
        public string AchievementType { get; set; }
        public string Icon { get; set; }
        public long Amount { get; set; }
        public string RewardType { get; set; }
        public int RewardAmount { get; set; }
    }

    public class AchievementType
    {
        public const string MaxCoin = "MaxCoin";
        public const string CoinPerSecond = "CoinPerSecond";
    }
}
