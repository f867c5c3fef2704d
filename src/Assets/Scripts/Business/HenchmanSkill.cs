/*
 * HenchmanSkill is a plain record of display fields; HenchmanSkillId holds one int constant,
 * SleepImmunity.
 */
namespace ZALNOLOR.Business
{
    public class HenchmanSkill
    {
        public int HenchmanSkillId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Icon { get; set; }
    }

    public class HenchmanSkillId
    {
        public const int SleepImmunity = 136;
    }
}
