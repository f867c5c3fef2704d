namespace ZALNOLOR.Views
{
    // The walks a character view knows (CharacterView.CharacterPath is keyed by these).
    public enum CharacterPathType
    {
        /// <summary>
        /// EvilLeaderView rests at the first spot of ComeTransition and of LeaveTransition.
        /// </summary>
        ComeTransition,
        LeaveTransition,
        DisableTransition,
        DisableReturn,
        FightTransition,
        AgentWinLeaveTransition,
        HenchmanWinLeaveTransition
    }
}
