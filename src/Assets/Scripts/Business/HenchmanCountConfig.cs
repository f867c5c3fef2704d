/*
 * HenchmanCountConfig is a plain record of int settings; nothing here checks that
 * AgentVisitPeriodMin is at most AgentVisitPeriodMax.
 */
namespace ZALNOLOR.Business
{
    public class HenchmanCountConfig
    {
        public int HenchmanCountConfigId { get; set; }
        public int ActiveHenchmanCount { get; set; }
        public int NextStartMissionTime { get; set; }
        public int NextFinishMissionTime { get; set; }
        public int AgentVisitPeriodMin { get; set; }
        public int AgentVisitPeriodMax { get; set; }
        public int HenchmanSleepCooldownTime { get; set; }
    }
}
