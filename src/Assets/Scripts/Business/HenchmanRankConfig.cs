/*
 * HenchmanRankConfig is a plain record with Rank as its only identifying field and no logic; coin
 * caps are longs, gem amounts ints, and nothing here keeps each Min field at or below its Max
 * partner.
 */
namespace ZALNOLOR.Business
{
    public class HenchmanRankConfig
    {
        public int Rank { get; set; }
        public float CoinGachaChance { get; set; }
        public float GemGachaChance { get; set; }
        public int MissionCoinWeight { get; set; }
        public int MissionGemWeight { get; set; }
        public int MissionResourceWeight { get; set; }
        public int MissionBlueprintWeight { get; set; }
        public float MissionMinCoinPortion { get; set; }
        public float MissionMaxCoinPortion { get; set; }
        public long MissionMinCoinCap { get; set; }
        public long MissionMaxCoinCap { get; set; }
        public int MissionMinBuyInGem { get; set; }
        public int MissionMaxBuyInGem { get; set; }
        public int MissionRecoverGem { get; set; }
    }
}
