/*
 * Agent is a plain record of settable properties with no logic; nothing in the class checks that
 * each Min multiplier is at most its Max partner, or that Weight is positive.
 */
namespace ZALNOLOR.Business
{
    public class Agent
    {
        public int AgentId { get; set; }
        public string Name { get; set; }
        public string Continent { get; set; }
        public float HealthMinMultiplier { get; set; }
        public float HealthMaxMultiplier { get; set; }
        public float CombatMinMultiplier { get; set; }
        public float CombatMaxMultiplier { get; set; }
        public float HitPeriod { get; set; }
        public float CritChance { get; set; }
        public string PayoutCurrencyType { get; set; }
        public long PayoutCurrencyAmount { get; set; }
        public int Weight { get; set; }
        public int PrerequisiteQuestId { get; set; }
        public bool TutorialOnly { get; set; }
    }
}
