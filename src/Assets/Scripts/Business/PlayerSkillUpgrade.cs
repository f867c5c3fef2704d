/*
 * One row per skill level, tied to a PlayerSkill through PlayerSkillId, giving that level's
 * upgrade price plus its Amount, Duration and CooldownTime numbers.
 */
namespace ZALNOLOR.Business
{
    using SQLite4Unity3d;
    public class PlayerSkillUpgrade
    {
        public int PlayerSkillUpgradeId { get; set; }
        public int PlayerSkillId { get; set; }
        public int Level { get; set; }
        public string UpgradeCurrencyType { get; set; }
        public long UpgradeCurrencyCost { get; set; }
        public float Amount { get; set; }
        public int Duration { get; set; }
        public int CooldownTime { get; set; }
    }
}
