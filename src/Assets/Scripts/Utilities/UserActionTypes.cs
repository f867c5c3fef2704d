/*
 * String constants naming the action states of each kind of office character. Every value spells
 * its constant's own name.
 */
namespace ZALNOLOR.Utilities
{
    /// <summary>
    /// Henchman states: the idle variants, the mission come and leave transitions (with a failed
    /// leave), the fight and its two outcomes, and the quest start and return.
    /// </summary>
    public class UserHenchmanAction
    {
        public const string Idle = "Idle";
        public const string IdleAwake = "IdleAwake";
        public const string IdleFrenzy = "IdleFrenzy";
        public const string IdleSleep = "IdleSleep";
        public const string IdleStop = "IdleStop";
        public const string StartMissionComeTransition = "StartMissionComeTransition";
        public const string StartMissionLeaveTransition = "StartMissionLeaveTransition";
        public const string FinishMissionComeTransition = "FinishMissionComeTransition";
        public const string FinishMissionLeaveTransition = "FinishMissionLeaveTransition";
        public const string FinishMissionLeaveTransitionFail = "FinishMissionLeaveTransitionFail";
        public const string FightTransition = "FightTransition";
        public const string HenchmanWin = "HenchmanWin";
        public const string HenchmanWinTransition = "HenchmanWinTransition";
        public const string AgentWin = "AgentWin";
        public const string AgentWinTransition = "AgentWinTransition";
        public const string QuestStartTransition = "QuestStartTransition";
        public const string QuestReturnTransition = "QuestReturnTransition";
    }

    /// <summary>
    /// Several values here repeat the henchman's (FightTransition, HenchmanWin, AgentWin and their
    /// transitions), so a bare string does not tell which character it belongs to.
    /// </summary>
    public class UserAgentAction
    {
        public const string ComeTransition = "ComeTransition";
        public const string FightTransition = "FightTransition";
        public const string Fight = "Fight";
        public const string HenchmanWin = "HenchmanWin";
        public const string HenchmanWinTransition = "HenchmanWinTransition";
        public const string AgentWin = "AgentWin";
        public const string AgentWinTransition = "AgentWinTransition";
        /// <summary>
        /// Cooldown, like ComeTransition, also appears in the Evil Leader, salesman and
        /// recommend-henchman sets.
        /// </summary>
        public const string Cooldown = "Cooldown";
    }

    /// <summary>
    /// The only set with both a Leave and a LeaveTransition value.
    /// </summary>
    public class UserEvilLeaderAction
    {
        public const string ComeTransition = "ComeTransition";
        public const string Active = "Active";
        public const string Leave = "Leave";
        public const string LeaveTransition = "LeaveTransition";
        public const string Cooldown = "Cooldown";
    }

    /// <summary>
    /// UserSalesmanAction and UserRecommendHenchmanAction hold the same four values.
    /// </summary>
    public class UserSalesmanAction
    {
        public const string ComeTransition = "ComeTransition";
        public const string Active = "Active";
        public const string LeaveTransition = "LeaveTransition";
        public const string Cooldown = "Cooldown";
    }

    public class UserRecommendHenchmanAction
    {
        public const string ComeTransition = "ComeTransition";
        public const string Active = "Active";
        public const string LeaveTransition = "LeaveTransition";
        public const string Cooldown = "Cooldown";
    }
}
