/*
 * DynamicQuest is a plain record with no logic: the coin reward and start currency amount are
 * longs, the other rewards ints, and RewardHenchmanId and PrerequisiteQuestId are bare int ids
 * with no object reference.
 */
namespace ZALNOLOR.Business
{
    public class DynamicQuest
    {
        public int DynamicQuestId { get; set; }
        public int PrerequisiteQuestId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string SuccessText { get; set; }
        public string FailText { get; set; }
        public string Continent { get; set; }
        public string Icon { get; set; }
        public long CoinReward { get; set; }
        public int IntelReward { get; set; }
        public int GemReward { get; set; }
        public int PhaseTokenReward { get; set; }
        public int RewardHenchmanId { get; set; }
        public string StartCurrencyType { get; set; }
        public long StartCurrencyAmount { get; set; }
        public int StartPeriod { get; set; }
        public int HenchmanRank { get; set; }
    }
}
