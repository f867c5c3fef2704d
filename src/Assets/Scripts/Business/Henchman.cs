/*
 * Henchman is a plain record of settable properties with no logic; periods are ints, chances and
 * multipliers floats, and nothing here bounds the chances to a range.
 */
namespace ZALNOLOR.Business
{
    public class Henchman
    {
        public int HenchmanId { get; set; }
        public string Name { get; set; }
        public string HenchmanType { get; set; }
        public string GrowthType { get; set; }
        /// <summary>
        /// EarnHenchmanPanelView shows Rank with an R in front, so rank 3 appears as R3.
        /// </summary>
        public int Rank { get; set; }
        public string Platform { get; set; }
        /// <summary>
        /// HenchmanView passes HenchmanId and Body to CharacterAnimator.AssignCharacter to set the
        /// drawn figure.
        /// </summary>
        public string Body { get; set; }
        public int EarnCoinPeriod { get; set; }
        public int EarnIntelPeriod { get; set; }
        public int EarnGemPeriod { get; set; }
        public float GemChance { get; set; }
        public float HitPeriod { get; set; }
        public float CritChance { get; set; }
        public float BonusAccuracyMultiplier { get; set; }
        public float TradeSuccessIntelMultiplier { get; set; }
        public float TradeFailIntelMultiplier { get; set; }
        public int FailDisablePeriod { get; set; }
        public int RecoverPeriod { get; set; }
        public float MovementSpeed { get; set; }
        public int RecommendGem { get; set; }
        public float FrenzyChance { get; set; }
    }
}
