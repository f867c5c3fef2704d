/*
 * Maps the henchman_skill table, with an auto-incremented id and a name, description and icon
 * string for each skill row.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("henchman_skill")]
	public class HenchmanSkill : IDataAccessObject{
		public HenchmanSkill()
        {
        }

		/// <summary>
		/// HenchmanSkillLevel.HenchmanSkillId holds values of this key, but no foreign key ties the
		/// two.
		/// </summary>
		[PrimaryKey][AutoIncrement]
		[Column("henchman_skill_id")]
		public int HenchmanSkillId {
			get;
			set;
		}
		
		[Column("name")]
		public string Name {
			get;
			set;
		}

		[Column("description")]
		public string Description {
			get;
			set;
		}
		
		[Column("icon")]
		public string Icon {
			get;
			set;
		}        
    }
}
