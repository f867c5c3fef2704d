namespace ZALNOLOR.Views
{
    // Active player skills by their player_skill id (PlayerSkillId), under the names HUDSkillButtonView uses:
    // DoubleFireRate is the henchman buff (202), whose buff effect goes when it cools down; AutoHeal is
    // Massive Coin (201), whose timer shows only while it cools down.
    public enum PlayerSkillIndex
    {
        AutoHeal = 201,
        DoubleFireRate = 202
    }
}
