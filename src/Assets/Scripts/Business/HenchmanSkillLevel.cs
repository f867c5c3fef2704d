/*
 * HenchmanSkillLevel is a plain record linking a HenchmanId and a HenchmanSkillId at one Level to
 * a float Amount.
 */
namespace ZALNOLOR.Business
{
    public class HenchmanSkillLevel
    {
        public int HenchmanSkillLevelId { get; set; }
        public int HenchmanId { get; set; }
        public int HenchmanSkillId { get; set; }
        public string DisplaySkillName { get; set; }
        public int Level { get; set; }
        public float Amount { get; set; }
    }
}
