/*
 * Maps the henchman_count_config table. Its rows pair an active henchman count with int timing
 * values under an auto-incremented key.
 */
using Melsatra.Data;
using SQLite4Unity3d;

namespace ZALNOLOR.Models.DB {
	[Table("henchman_count_config")]
	public class HenchmanCountConfig : IDataAccessObject{
		public HenchmanCountConfig()
        {
        }

		[PrimaryKey][AutoIncrement]
		[Column("henchman_count_config_id")]
		public int HenchmanCountConfigId {
			get;
			set;
		}

		/// <summary>
		/// ActiveHenchmanCount has no unique or index attribute, so several rows may share the same
		/// count.
		/// </summary>
		[Column("active_henchman_count")]
		public int ActiveHenchmanCount {
			get;
			set;
		}
		
		[Column("next_start_mission_time")]
		public int NextStartMissionTime {
			get;
			set;
		}
		
		[Column("next_finish_mission_time")]
		public int NextFinishMissionTime {
			get;
			set;
		}

		/// <summary>
		/// The agent visit period is stored as separate min and max int columns, and nothing here
		/// keeps the min at or below the max.
		/// </summary>
		[Column("agent_visit_period_min")]
		public int AgentVisitPeriodMin {
			get;
			set;
		}
		
		[Column("agent_visit_period_max")]
		public int AgentVisitPeriodMax {
			get;
			set;
		}

		[Column("henchman_sleep_cooldown_time")]
		public int HenchmanSleepCooldownTime {
			get;
			set;
		}		
    }
}
