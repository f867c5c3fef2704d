/*
 * Maps the henchman_skill_level table. Each row gives a float amount for one henchman id, skill id
 * and level.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("henchman_skill_level")]
	public class HenchmanSkillLevel : IDataAccessObject{
		public HenchmanSkillLevel()
        {
        }

		[PrimaryKey][AutoIncrement]
		[Column("henchman_skill_level_id")]
		public int HenchmanSkillLevelId {
			get;
			set;
		}

		/// <summary>
		/// HenchmanId, HenchmanSkillId and Level are each indexed on their own, with no composite
		/// uniqueness, so duplicate henchman, skill and level rows are allowed.
		/// </summary>
		[Indexed]
		[Column("henchman_id")]
		public int HenchmanId {
			get;
			set;
		}
		
		[Indexed]
		[Column("henchman_skill_id")]
		public int HenchmanSkillId {
			get;
			set;
		}
		
		[Column("display_skill_name")]
		public string DisplaySkillName {
			get;
			set;
		}
		
		[Indexed]
		[Column("level")]
		public int Level {
			get;
			set;
		}
		
		[Column("amount")]
		public float Amount {
			get;
			set;
		}
    }
}
